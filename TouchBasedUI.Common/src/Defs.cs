/*
 * Shared string constants with no logic: some value words (true/false in two casings, On/Off,
 * combo-box item texts, paper and layout words) and a nested table of upper-case attribute key
 * names. Each member is a public const string, so the compiler copies its text into every assembly
 * that reads it. After you change a value here, rebuild every project that uses it, or those
 * projects keep the old text. No code runs and no state is kept, so there is no call order to
 * respect.
 */
using System;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// Static, so it cannot be instantiated. Callers read members as Defs.NAME, or as
    /// Defs.Attributes.NAME for the key table further down.
    /// </summary>
    public static class Defs
    {
        // Define values
        public const String DEF_VAL_TRUE = "TRUE";
        public const String DEF_VAL_TRUE_LC = "true";
        /// <summary>
        /// Same upper-case and lower-case pairing as the true constants above. A case-insensitive
        /// compare against either FALSE constant gives the same result.
        /// </summary>
        public const String DEF_VAL_FALSE = "FALSE";
        public const String DEF_VAL_FALSE_LC = "false";
        /// <summary>
        /// Unlike the rest of this group, On and Off are capitalised only on their first letter.
        /// Exact matches must use this casing, not ON or on.
        /// </summary>
        public const String KEYWORD_ON = "On";
        public const String KEYWORD_OFF = "Off";
        /// <summary>
        /// Item texts None and Edit, used as plain strings. Text compared against them must match
        /// exactly, including the capital first letter.
        /// </summary>
        public const String NONE_COMBO_ITEM = "None";
        public const String EDIT_COMBO_ITEM = "Edit";
        /// <summary>
        /// The only value here with a space and a lower-case word. Text built by joining or
        /// splitting on spaces will not round-trip it as a single token.
        /// </summary>
        public const String DEF_VAL_CUSTOMPAPER = "Custom size";
        public const String DEF_VAL_STANDARD = "Standard";
        public const String DEF_VAL_HIGHCAP = "HighCapacity";
        /// <summary>
        /// Written with an underscore and in upper case, unlike its neighbours. Compare it exactly
        /// as it stands.
        /// </summary>
        public const String DEF_VAL_DEFAULT_COMPARE = "DEFAULT_COMPARE";
        /// <summary>
        /// Nup and Booklet are mixed-case words. They are separate from the upper-case NUP and
        /// BOOKLET key names in Attributes below, which have different text.
        /// </summary>
        public const String DEF_VAL_NUP = "Nup";
        public const String DEF_VAL_BOOKLET = "Booklet";

        /// <summary>
        /// Key names, all in upper case. Most values match their constant name after the DEF_ATTR_
        /// prefix. Where a name is abbreviated, the value is still the full word, so lookups must
        /// use the value and not the name.
        /// </summary>
        static public class Attributes
        {
            /// <summary>
            /// Listed by constant name, with a few exceptions such as ADMIN before ADDQUEUE.
            /// Keeping new entries near their name makes duplicates easier to spot.
            /// </summary>
            public const String DEF_ATTR_ADMIN = "ADMIN";
            public const String DEF_ATTR_ADDQUEUE = "ADDQUEUE";
            /// <summary>
            /// The name is shortened to ALLLANGS, but the stored text is ALLLANGUAGESUPPORT. Text
            /// matched against this constant must carry the long form.
            /// </summary>
            public const String DEF_ATTR_ALLLANGSSUPPORT = "ALLLANGUAGESUPPORT";
            public const String DEF_ATTR_ALPHANUM = "ALPHANUM";
            public const String DEF_ATTR_ALPHANUMEXT = "ALPHANUMEXT";
            public const String DEF_ATTR_ALPHANUMPASS = "ALPHANUMPASS";
            public const String DEF_ATTR_AUTO = "AUTO";
            public const String DEF_ATTR_AUTOCHANGE = "AUTOCHANGE";
            /// <summary>
            /// The name ends in MEM, while the value is the full AVAILABLEMEMORY.
            /// </summary>
            public const String DEF_ATTR_AVAILABLEMEM = "AVAILABLEMEMORY";
            public const String DEF_ATTR_BLUE = "BLUE";
            public const String DEF_ATTR_BOOKLETGUTTER = "BOOKLETGUTTER";
            public const String DEF_ATTR_BOOKLETNUPBORDER = "BOOKLETNUPBORDER";
            public const String DEF_ATTR_BOOKLETNUPCOUNT = "BOOKLETNUPCOUNT";
            public const String DEF_ATTR_BOOKLETNUPLAYOUT = "BOOKLETNUPLAYOUT";
            public const String DEF_ATTR_BOOKLETRIGHTPAGE = "BOOKLETRIGHTPAGE";
            public const String DEF_ATTR_BOOKLETSHEETSPERSET = "BOOKLETSHEETSPERSET";
            public const String DEF_ATTR_BOTTOM = "BOTTOM";
            public const String DEF_ATTR_BPP = "BPP";
            public const String DEF_ATTR_BRIGHTNESS = "BRIGHTNESS";
            public const String DEF_ATTR_CHECKBOX = "CHECKBOX";
            public const String DEF_ATTR_COLOR = "COLOR";
            public const String DEF_ATTR_COLORECO = "COLORECO";
            public const String DEF_ATTR_CONFIRMPRINT = "CONFIRMPRINT";
            public const String DEF_ATTR_CONTRAST = "CONTRAST";
            public const String DEF_ATTR_COPYRIGHTCOLOR = "COPYRIGHTCOLOR";
            public const String DEF_ATTR_COVER = "COVER";
            public const String DEF_ATTR_CUSTOMPAPER = "CUSTOMPAPER";
            public const String DEF_ATTR_CUTSHEET = "CUTSHEET";
            public const String DEF_ATTR_DEFAULTJOBNAME = "DEFAULTJOBNAME";
            /// <summary>
            /// The name says DEFPAGE, but the value is DEFAULTPAGE.
            /// </summary>
            public const String DEF_ATTR_DEFPAGE = "DEFAULTPAGE";
            public const String DEF_ATTR_DEFAULTUSERNAME = "DEFAULTUSERNAME";
            public const String DEF_ATTR_DELETABLE = "DELETABLE";
            public const String DEF_ATTR_DESCRIPTION = "DESCRIPTION";
            public const String DEF_ATTR_DEVICE = "DEVICE";
            public const String DEF_ATTR_DISABLE = "DISABLE";
            /// <summary>
            /// The name says DOCPROPERTY, but the value is DOCUMENTPROPERTY.
            /// </summary>
            public const String DEF_ATTR_DOCPROPERTY = "DOCUMENTPROPERTY";
            public const String DEF_ATTR_DRIVERVERSIONCOLOR = "DRIVERVERSIONCOLOR";
            public const String DEF_ATTR_EDITCUSTOMPAPER = "EDITCUSTOMPAPER";
            public const String DEF_ATTR_EEDSL = "EEDSL";
            public const String DEF_ATTR_ENCRYPTION = "ENCRYPTION";
            public const String DEF_ATTR_ENHANCEDDLG = "ENHANCEDDLG";
            public const String DEF_ATTR_ENHANCEDSLIDER = "ENHANCEDSLIDER";
            public const String DEF_ATTR_ENVELOPE = "ENVELOPE";
            public const String DEF_ATTR_ERRATIO = "ERRATIO";
            public const String DEF_ATTR_FEATURES = "FEATURES";
            public const String DEF_ATTR_FEEDDIRECTION = "FEEDDIRECTION";
            public const String DEF_ATTR_FITPAGE = "FITPAGE";
            public const String DEF_ATTR_FOLDMETHOD = "FOLDMETHOD";
            public const String DEF_ATTR_FPPT = "FPPT";
            public const String DEF_ATTR_GRAY = "GRAY";
            public const String DEF_ATTR_GREEN = "GREEN";
            public const String DEF_ATTR_GUTTER = "GUTTER";
            public const String DEF_ATTR_HEIGHT = "HEIGHT";
            public const String DEF_ATTR_HIDDEN = "HIDDEN";
            public const String DEF_ATTR_HIDEFRONTBACKDIFMARGIN = "HIDEFRONTBACKDIFMARGIN";
            public const String DEF_ATTR_HIDEMODELNAME = "HIDEMODELNAME";
            public const String DEF_ATTR_HIDEUSERID = "HIDEUSERID";
            public const String DEF_ATTR_ICON = "ICON";
            public const String DEF_ATTR_ID = "ID";
            public const String DEF_ATTR_IMAGEALIGNEDRIGHT = "IMAGEALIGNEDRIGHT";
            public const String DEF_ATTR_IMAGEQUALITY = "IMAGEQUALITY";
            public const String DEF_ATTR_JOBINVALIDTKN = "JOBINVALIDTKN";
            public const String DEF_ATTR_JOBMONITOR = "JOBMONITOR";
            public const String DEF_ATTR_KEEPJOBACCOUNTINGVALUE = "KEEPJOBACCOUNTINGVALUE";
            public const String DEF_ATTR_KEEPPRINTMODEVALUE = "KEEPPRINTMODEVALUE";
            public const String DEF_ATTR_KEY = "KEY";
            public const String DEF_ATTR_KOREANSUPPORT = "KOREANSUPPORT";
            public const String DEF_ATTR_LARGE = "LARGE";
            public const String DEF_ATTR_LAYOUT = "LAYOUT";
            public const String DEF_ATTR_LAYOUTVERSION = "LAYOUTVERSION";
            public const String DEF_ATTR_LEFT = "LEFT";
            public const String DEF_ATTR_LEVEL = "LEVEL";
            public const String DEF_ATTR_LOCK = "LOCK";
            public const String DEF_ATTR_LSROTATE = "LSROTATE";
            public const String DEF_ATTR_MAILBOX = "MAILBOX";
            /// <summary>
            /// MAX and MIN are bare keys. The prefixed forms, such as MAXHEIGHT, MINHEIGHT,
            /// MAXWIDTH and MINWIDTH, are separate constants with their own text, not values built
            /// from these two.
            /// </summary>
            public const String DEF_ATTR_MAX = "MAX";
            public const String DEF_ATTR_MAXDOMAINLEN = "MAXDOMAINLEN";
            public const String DEF_ATTR_MAXGUTTER = "MAXGUTTER";
            public const String DEF_ATTR_MAXHEIGHT = "MAXHEIGHT";
            public const String DEF_ATTR_MAXPASS = "MAXPASS";
            public const String DEF_ATTR_MAXPINCODE = "MAXPINCODE";
            public const String DEF_ATTR_MAXRANGE = "MAXRANGE";
            public const String DEF_ATTR_MAXUSERID = "MAXUSERID";
            public const String DEF_ATTR_MAXWIDTH = "MAXWIDTH";
            public const String DEF_ATTR_MDL = "MDL";
            public const String DEF_ATTR_METRIC = "METRIC";
            public const String DEF_ATTR_MIN = "MIN";
            public const String DEF_ATTR_MINGUTTER = "MINGUTTER";
            public const String DEF_ATTR_MINHEIGHT = "MINHEIGHT";
            public const String DEF_ATTR_MINMARGIN = "MINMARGIN";
            public const String DEF_ATTR_MINPASS = "MINPASS";
            public const String DEF_ATTR_MINPINCODE = "MINPINCODE";
            public const String DEF_ATTR_MINRANGE = "MINRANGE";
            public const String DEF_ATTR_MINRATIO = "MINRATIO";
            public const String DEF_ATTR_MINWIDTH = "MINWIDTH";
            public const String DEF_ATTR_MIRROR = "MIRROR";
            public const String DEF_ATTR_MODE = "MODE";
            public const String DEF_ATTR_MODELNAME = "MODELNAME";
            /// <summary>
            /// The value holds the literal characters %u. C# String.Format does not treat %u as a
            /// placeholder, so a numbered key is produced only by replacing that token in code.
            /// Comparing raw text against this constant matches only the unexpanded pattern.
            /// </summary>
            public const String DEF_ATTR_MP_OPTTRAY_N = "MPOPTIONALTRAY%u";
            public const String DEF_ATTR_NAME = "NAME";
            public const String DEF_ATTR_NONREDUCEDBOOKLET = "NONREDUCEDBOOKLET";
            public const String DEF_ATTR_NUPBORDER = "NUPBORDER";
            public const String DEF_ATTR_NUPBORDERSCALE = "NUPBORDERSCALE";
            /// <summary>
            /// NUPCOUNT, NUPLAYOUT and NUPBORDER have BOOKLET-prefixed counterparts higher up. They
            /// are distinct strings, so a lookup under one key finds nothing stored under the
            /// other.
            /// </summary>
            public const String DEF_ATTR_NUPCOUNT = "NUPCOUNT";
            public const String DEF_ATTR_NUPLAYOUT = "NUPLAYOUT";
            public const String DEF_ATTR_OEMNAME = "OEMNAME";
            public const String DEF_ATTR_OEMNAMECOLOR = "OEMNAMECOLOR";
            public const String DEF_ATTR_OPTIONALDADF = "OPTIONALDADF";
            public const String DEF_ATTR_OPTIONALFINISHER = "OPTIONALFINISHER";
            public const String DEF_ATTR_OPTIONALHDD = "OPTIONALHDD";
            public const String DEF_ATTR_OPTIONALIMAGE = "OPTIONALIMAGE";
            /// <summary>
            /// The name abbreviates OUTPUTBIN to OUTBIN, but the value spells out
            /// OPTIONALINNEROUTPUTBIN, as the next constant does with OPTIONALOUTPUTBIN.
            /// </summary>
            public const String DEF_ATTR_OPTIONALINNEROUTBIN = "OPTIONALINNEROUTPUTBIN";
            public const String DEF_ATTR_OPTIONALOUTBIN = "OPTIONALOUTPUTBIN";
            /// <summary>
            /// OPTIONALTRAY carries no digit, and the numbered forms that follow start at 2 and
            /// stop at 6. Each one is a fixed string, separate from the %u pattern above, so adding
            /// a seventh tray needs a new constant.
            /// </summary>
            public const String DEF_ATTR_OPTIONALTRAY = "OPTIONALTRAY";
            public const String DEF_ATTR_OPTIONALTRAY2 = "OPTIONALTRAY2";
            public const String DEF_ATTR_OPTIONALTRAY3 = "OPTIONALTRAY3";
            public const String DEF_ATTR_OPTIONALTRAY4 = "OPTIONALTRAY4";
            public const String DEF_ATTR_OPTIONALTRAY5 = "OPTIONALTRAY5";
            public const String DEF_ATTR_OPTIONALTRAY6 = "OPTIONALTRAY6";
            public const String DEF_ATTR_OUTPUTBIN = "OUTPUTBIN";
            public const String DEF_ATTR_OUTPUTPATH = "OUTPUTPATH";
            public const String DEF_ATTR_OUTPUTTYPE = "OUTPUTTYPE";
            public const String DEF_ATTR_PAPERLENGTH = "PAPERLENGTH";
            /// <summary>
            /// The PAPER keys (LENGTH, SIZE, SOURCE, TYPE, WIDTH) are independent strings. Nothing
            /// in this class ties the PAPER constants to the bare WIDTH and HEIGHT keys.
            /// </summary>
            public const String DEF_ATTR_PAPERSIZE = "PAPERSIZE";
            public const String DEF_ATTR_PAPERSOURCE = "PAPERSOURCE";
            public const String DEF_ATTR_PAPERTYPE = "PAPERTYPE";
            public const String DEF_ATTR_PAPERWIDTH = "PAPERWIDTH";
            public const String DEF_ATTR_PASS = "PASS";
            public const String DEF_ATTR_PATH = "PATH";
            public const String DEF_ATTR_PCLCOMMAND = "PCLCOMMAND";
            public const String DEF_ATTR_PERMISSION = "PERMISSION";
            public const String DEF_ATTR_PIN = "PIN";
            public const String DEF_ATTR_PINCODEINVALIDTKN = "PINCODEINVALIDTKN";
            public const String DEF_ATTR_PJLCOMMAND = "PJLCOMMAND";
            public const String DEF_ATTR_POPUP = "POPUP";
            public const String DEF_ATTR_PORTRAIT = "PORTRAIT";
            public const String DEF_ATTR_POSTERCOUNT = "POSTERCOUNT";
            public const String DEF_ATTR_POSTEROVERLAP = "POSTEROVERLAP";
            /// <summary>
            /// PPDINDEX and PPDKEYWORD are plain names like the rest. Their values are copied as
            /// written, with no prefix added.
            /// </summary>
            public const String DEF_ATTR_PPDINDEX = "PPDINDEX";
            public const String DEF_ATTR_PPDKEYWORD = "PPDKEYWORD";
            public const String DEF_ATTR_PREBOOKLET = "PREBOOKLET";
            public const String DEF_ATTR_PRINTERNAMECOLOR = "PRINTERNAMECOLOR";
            public const String DEF_ATTR_PRINTERNAMEFONTBOLD = "PRINTERNAMEFONTBOLD";
            public const String DEF_ATTR_PRINTERTYPE = "PRINTERTYPE";
            public const String DEF_ATTR_PRINTERTYPECOLOR = "PRINTERTYPECOLOR";
            public const String DEF_ATTR_PRIVATE = "PRIVATE";
            public const String DEF_ATTR_PSBOOKLET = "PSBOOKLET";
            public const String DEF_ATTR_PSFITPAGE = "PSFITPAGE";
            public const String DEF_ATTR_PSNAME = "PSNAME";
            public const String DEF_ATTR_PSPRIVATENS = "PSPRIVATENS";
            public const String DEF_ATTR_PUBLIC = "PUBLIC";
            /// <summary>
            /// The name reads PUBLICY, but the value is YRESOLUTION. It shares no text with PUBLIC
            /// just above, so code that compares against this constant matches YRESOLUTION only.
            /// </summary>
            public const String DEF_ATTR_PUBLICY = "YRESOLUTION";
            public const String DEF_ATTR_PWINVALIDTKN = "PWINVALIDTKN";
            public const String DEF_ATTR_QUERYCHECK = "QUERYCHECK";
            public const String DEF_ATTR_QUERYEXT = "QUERYEXT";
            public const String DEF_ATTR_RED = "RED";
            public const String DEF_ATTR_RESET = "RESET";
            public const String DEF_ATTR_REVERSE = "REVERSE";
            public const String DEF_ATTR_RIGHT = "RIGHT";
            public const String DEF_ATTR_ROTATE = "ROTATE";
            public const String DEF_ATTR_RTL = "RTL";
            public const String DEF_ATTR_RTLBOOKSHELF = "RTLBOOKSHELF";
            public const String DEF_ATTR_SATURATION = "SATURATION";
            public const String DEF_ATTR_SECTION = "SECTION";
            /// <summary>
            /// SECURE, SHARED, PRIVATE and PUBLIC are independent keys. Nothing here relates them
            /// or makes them exclusive of one another.
            /// </summary>
            public const String DEF_ATTR_SECURE = "SECURE";
            public const String DEF_ATTR_SHARED = "SHARED";
            public const String DEF_ATTR_SHOWDMCHANGES = "SHOWDMCHANGES";
            public const String DEF_ATTR_SHOWVERSIONINLOGO = "SHOWVERSIONINLOGO";
            public const String DEF_ATTR_SHOWWARNING = "SHOWWARNING";
            public const String DEF_ATTR_SINGLEPAGE = "SINGLEPAGE";
            public const String DEF_ATTR_SMARTVALIDATE = "SMARTVALIDATE";
            /// <summary>
            /// STARTPOSX and STARTPOSY differ only in their last letter. Swapping them compiles
            /// without any complaint, so check which axis a caller reads.
            /// </summary>
            public const String DEF_ATTR_STARTPOSX = "STARTPOSX";
            public const String DEF_ATTR_STARTPOSY = "STARTPOSY";
            public const String DEF_ATTR_STARTUP = "STARTUP";
            public const String DEF_ATTR_STARTUPCHECK = "STARTUPCHECK";
            public const String DEF_ATTR_STATICPREVIEW = "STATICPREVIEW";
            public const String DEF_ATTR_STORE = "STORE";
            public const String DEF_ATTR_SUPPORTADMINFORCED = "SUPPORTADMINFORCED";
            public const String DEF_ATTR_SUPPORTDOCUMENTBOX = "SUPPORTDOCUMENTBOX";
            public const String DEF_ATTR_SUPPORTIMAGE = "SUPPORTIMAGE";
            public const String DEF_ATTR_SUPPORTNAMECOMPUTER = "SUPPORTNAMECOMPUTER";
            public const String DEF_ATTR_SUPPORTNAMEDOMAIN = "SUPPORTNAMEDOMAIN";
            public const String DEF_ATTR_SUPPORTNAMELOGON = "SUPPORTNAMELOGON";
            public const String DEF_ATTR_SUPPORTUSB = "SUPPORTUSB";
            public const String DEF_ATTR_SUPPRESSPOPUPS = "SUPPRESSPOPUPS";
            public const String DEF_ATTR_TEXTALIGNEDLEFT = "TEXTALIGNEDLEFT";
            public const String DEF_ATTR_TIME = "TIME";
            public const String DEF_ATTR_TOP = "TOP";
            /// <summary>
            /// TRAY1 and TRAY34 are single fixed strings. TRAY34 is one key in its own right, not
            /// two keys or a range built from them.
            /// </summary>
            public const String DEF_ATTR_TRAY1 = "TRAY1";
            public const String DEF_ATTR_TRAY34 = "TRAY34";
            public const String DEF_ATTR_TRAYTYPE = "TRAYTYPE";
            public const String DEF_ATTR_TYPE = "TYPE";
            public const String DEF_ATTR_UIDINVALIDTKN = "UIDINVALIDTKN";
            public const String DEF_ATTR_UNLOCKCONFIRM = "UNLOCKCONFIRM";
            public const String DEF_ATTR_UNLOCKJOBNAME = "UNLOCKJOBNAME";
            /// <summary>
            /// The UNLOCK keys repeat words that also appear as bare keys, such as PASSWORD-like
            /// PASS, USERID, JOBNAME-like DEFAULTJOBNAME, and PERMISSION. Each UNLOCK value is its
            /// own string, so the bare and UNLOCK forms never match one another.
            /// </summary>
            public const String DEF_ATTR_UNLOCKPASSENCRYPTION = "UNLOCKPASSENCRYPTION";
            public const String DEF_ATTR_UNLOCKPASSWORD = "UNLOCKPASSWORD";
            public const String DEF_ATTR_UNLOCKPERMISSION = "UNLOCKPERMISSION";
            public const String DEF_ATTR_UNLOCKUSERID = "UNLOCKUSERID";
            public const String DEF_ATTR_UPDATENOW = "UPDATENOW";
            public const String DEF_ATTR_USEDETAILS = "USEDETAILS";
            public const String DEF_ATTR_USEFILE = "USEFILE";
            /// <summary>
            /// USEGRAPHICSDLLBORDER is kept exactly as written. Compare against the constant rather
            /// than retyping the long literal elsewhere.
            /// </summary>
            public const String DEF_ATTR_USEGRAPHICSDLLBORDER = "USEGRAPHICSDLLBORDER";
            public const String DEF_ATTR_USELINKS = "USELINKS";
            public const String DEF_ATTR_USERBOX = "USERBOX";
            public const String DEF_ATTR_USERID = "USERID";
            public const String DEF_ATTR_VALUE = "VALUE";
            public const String DEF_ATTR_VERIFY = "VERIFY";
            /// <summary>
            /// VISIBLEPRESETSCOUNT is stored as plain text like every other entry here. Any number
            /// that goes with it is held by the caller, not by this class.
            /// </summary>
            public const String DEF_ATTR_VISIBLEPRESETSCOUNT = "VISIBLEPRESETSCOUNT";
            public const String DEF_ATTR_WEBTS = "WEBTS";
            /// <summary>
            /// The last entry. WIDTH and HEIGHT are the bare forms, while MINWIDTH, MAXWIDTH,
            /// MINHEIGHT, MAXHEIGHT and PAPERWIDTH are separate keys with their own text.
            /// </summary>
            public const String DEF_ATTR_WIDTH = "WIDTH";

        };
    }
}
