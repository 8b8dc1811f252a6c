/*
 * Declares the shared vocabulary for printer feature settings and does no work of its own: it
 * holds no state or logic, only enums, constants, one interop struct and interfaces. Nested enums
 * and constants in DevModeDef give allowed choices and numeric bounds, where many enums are
 * Min/Def/Max ranges rather than lists of choices. Namespace-level enums name each feature option,
 * the reasons a feature can be restricted, its UI state and result codes. The interfaces describe
 * how UI elements read feature data, query item state with reasons, and push batched option
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using TouchBasedUI.Common.Base;


namespace TouchBasedUI.Common
{
	/// <summary>
	/// A static class used only as a container, so members are reached as DevModeDef.Stapler and
	/// similar. Every member value is written out explicitly, so reordering declarations never
	/// changes a number that is compared or stored.
	/// </summary>
	public static class DevModeDef
	{
		public enum DestinationTray{
				DestPrinterDef          = 0,
				DestTopTray             = 1,
				DestSideTray            = 2,
		};
		public enum ColorMode{
				Gray                    = 0,
				Color                   = 1,
		};
		/// <summary>
		/// Values step by two (1, 3, 5) and there is no 0 member, so default(Density) or a zeroed
		/// field holds a value with no name.
		/// </summary>
		public enum Density{
				DensityLight        = 1,
				DensityNormal       = 3,
				DensityDark     =   5,
		};
		/// <summary>
		/// Each member value equals the staple count in its name, from 0 to 6, so an integer count
		/// casts straight across: (Stapler)3 is ThreeStaple.
		/// </summary>
		public enum Stapler{
				NoStaple            = 0,
				OneStaple           = 1,
				TwoStaple           = 2,
				ThreeStaple         = 3,
				FourStaple          = 4,
				FiveStaple      =   5,
				SixStaple   =       6,
		};
		/// <summary>
		/// Values are indexes, not hole counts: TwoHole is 1, ThreeHole 2 and FourHole 3, so
		/// casting a hole count directly would pick the wrong member, with (HolePuncher)2 giving
		/// ThreeHole.
		/// </summary>
		public enum HolePuncher{
				HoleNo              = 0,
				TwoHole             = 1,
				ThreeHole           = 2,
				FourHole        =   3,
		};
		public enum OutputBin{
				OutBinAuto          = 0,
				OutBinFirst         = 1,
		};
		/// <summary>
		/// The ushort base type lets values move to and from ushort fields without an int
		/// conversion. Even/odd pairs (0/1, 2/3, 4/5) pair a mode with its Store variant only up to
		/// 5; from 6 on the pattern stops, so testing the low bit does not identify stored modes in
		/// general.
		/// </summary>
		public enum HoldMode : ushort
		{
				ModeNormal          = 0,
				ModeNormalStore     = 1,
				ModeProof           = 2,
				ModeProofStore      = 3,
				ModeConf            = 4,
				ModeConfStore       = 5,
				ModeStore           = 6,
				ModeStorePublic     = 7,
				ModeDelay           = 8,
				ModeSpool           = 9,
				ModeSavePrint       = 10,
		};
		public enum RgbMode{
				RgbDef              = 0,
				RgbVivid            = 1,
				RgbDevice           = 2,
				RgbCorporate        = 3,
		};
		/// <summary>
		/// The numbering in the names is one-based while the values are zero-based: Simulation1 is
		/// 0 and Simulation6 is 5.
		/// </summary>
		public enum RGBColorSim{
				Simulation1             = 0,
				Simulation2             = 1,
				Simulation3             = 2,
				Simulation4             = 3,
				Simulation5             = 4,
				Simulation6             = 5,
		};
		public enum SettingsMode
		{
			SettingOff = 0,
			SettingIcm = 1,
			SettingRgb = 2,
			SettingTable = 3,
			SettingUserColor = 4
		};
		public enum TonerMode{
				TonerPrinter    = 0,
				TonerOff        = 1,
				TonerOn         = 2,
				TonerEco        = 3,
		};
		/// <summary>
		/// Starts at 1 with no 0 member, so an uninitialised CoverMode holds an unnamed value.
		/// </summary>
		public enum CoverMode{
				CoverBlank          = 1,
				CoverPrint          = 2,
				Cover1Sided         = 3,
				Cover2Sided         = 4,
		};
		public enum OhpMode{
				OhpNo               = 0,
				OhpPrint            = 1,
				OhpBlank            = 2,
				OhpColor            = 3,
		};
		public enum OhpSepMode
		{
			OhpSepBefore = 0,
			OhpSepAfter = 1
		};
		/// <summary>
		/// Only 0 and 3 are named. Casting 1 or 2 succeeds silently, because C# does not check enum
		/// casts, but the result prints as a bare number.
		/// </summary>
		public enum OutputMode{
				OutPutNone          = 0,
				OutPutFile          = 3,
		};
		public enum ImageMode
		{
			ImgModePrinter = 0,
			ImgModeNormal = 1,
			ImgModeText = 2,
			ImgModeImage = 3
		};
		public enum TrueTypeMode
		{
			TtOutline = 0,
			TtBitImage = 1,
			TtGraphics = 2,
			TtDefault = 3,
			TtType1 = 4,
			TtType2 = 5,
			TtType42 = 6,
			TtTrueImage = 7,
			TtNoDownload = 8
		};
		public enum HalftoneMode
		{
			HtDevice = 0,
			HtFine = 1,
			HtCoarse = 2,
			HtLineArt = 3,
			HtColor2Gray = 4
		};
		public enum HalftoneScreen
		{
			HFPrinterDefault = 0,
			HFNormal = 1,
			HFEnhanced = 2,
			HFDetailed = 3
		};
		public enum DuplexMode{
				DuplexNone          = 0,
				DuplexLongEdge      = 1,
				DuplexShortEdge     = 2,
				DuplexPrinter       = 3,
		};
		/// <summary>
		/// Duplex unit 0 means no unit is installed, so duplex is manual.
		/// </summary>
		public enum DuplexUnit{
				Manual              = 0,
		};
		/// <summary>
		/// Uses ushort as its base type, as HoldMode does, so values fit 16-bit fields without
		/// conversion.
		/// </summary>
		public enum PrintOrder : ushort
		{
			OrderNormal = 0,
			OrderRevAll = 1,
			OrderOdd = 2,
			OrderEven = 3,
		};
		/// <summary>
		/// Values are indexes, not page counts, and Pages8 (6) comes after Pages16 (5). Ordering or
		/// comparing by value therefore does not follow the number of pages per sheet: (NupCount)4
		/// is Pages9.
		/// </summary>
		public enum NupCount{
				Page1           = 0,
				Pages2          = 1,
				Pages4          = 2,
				Pages6          = 3,
				Pages9          = 4,
				Pages16         = 5,
				Pages8  =          6,
		};
		public enum NupOrder{
				OrderLRD            = 0,
				OrderTBR            = 1,
				OrderRLD            = 2,
				OrderTBL            = 3,
				OrderLRU        = 4,
		};
		/// <summary>
		/// Contiguous from 0 to 10, so a value from 0 to 10 always maps to a named border.
		/// </summary>
		public enum NupBorder{
				BorderNone              = 0,
				BorderDashedLine        = 1,
				BorderDottedLine        = 2,
				BorderChainLine         = 3,
				BorderChainDblDottedLine = 4,
				Border3DLine            = 5,
				BorderTransparent       = 6,
				BorderDblSolidLine      = 7,
				BorderSolidLine         = 8,
				BorderCropMarks         = 9,
				BorderCornerMarks       = 10
		};
		public enum FoldMethod
		{
			DriverAllPages = 0,
			DriverDivideOnSet = 1
		};
		/// <summary>
		/// A bounds enum: only the two limits are named. A legal value such as 7 casts fine, but
		/// Enum.IsDefined returns false for it, so range checks must compare against Min and Max,
		/// not use IsDefined. The same holds for every Min/Max enum below.
		/// </summary>
		public enum FoldMethodSheetsPerSet
		{
			SheetsPerSetMin = 1,
			SheetsPerSetMax = 15
		};
		/// <summary>
		/// Gutter limits run from 0 to 2500; only the two ends are named members.
		/// </summary>
		public enum FoldOptionsGutter
		{
			GutterMin = 0,
			GutterMax = 2500
		};
		public enum FoldingOptions
		{
			FoldNone = 0,
			FoldOnly = 1,
			FoldStitch = 2
		};
		/// <summary>
		/// Like NupCount these are indexes: Poster22 is 1 and Poster44 is 3, so value + 1 gives the
		/// count per side, as in 2 + 1 = 3 for Poster33.
		/// </summary>
		public enum PosterCount{
				Poster11            = 0,
				Poster22            = 1,
				Poster33            = 2,
				Poster44            = 3,
		};
		/// <summary>
		/// The default of 40 lies inside the 0–254 range, so resetting to Def always passes a
		/// Min/Max check.
		/// </summary>
		public enum PosterOverlap{
				PosterOverlapMin    = 0,
				PosterOverlapDef    = 40,
				PosterOverlapMax    = 254,
		};
		/// <summary>
		/// Both limits are far above 0, so a zeroed PosterScale falls outside the range and fails a
		/// Min/Max check.
		/// </summary>
		public enum PosterScale{
				PosterScaleMin      = 150,
				PosterScaleMax      = 400,
		};
		public enum DarkenText{
				DarkenTextOff               = 0,
				DarkenTextNormal            = 1,
				DarkenTextMaximum           = 2,
		};
		/// <summary>
		/// Auto takes 1, below the Min of 2, so a Min–Max check from 2 to 11 rejects DryTimeAuto;
		/// test for Auto first.
		/// </summary>
		public enum DryTimeMode{
				DryTimeAuto         = 1,
				DryTimeMin          = 2,
				DryTimeMax          = 11,
		};
		public enum MailBox
		{
				MailBoxNone     = 0,
				MailBoxWith4Bins    = 1,
		};
		public enum MultiBin{
				MultiBinPrinterSettings = 0,
				MailBoxMode             = 1,
				JobSeparatorMode        = 2,
				SorterCollatorMode = 3,
				StackingMode = 4,
		};
		/// <summary>
		/// Two ranges share one enum and their values overlap: BindOffsetMin and ShiftOffsetMin are
		/// both 0, and both Def members are 100. Equal values compare equal, and ToString may print
		/// either name, so don't tell them apart by value.
		/// </summary>
		public enum ShiftOffset{
				BindOffsetMin = 0,
				BindOffsetMax = 500,
				BindOffsetDef = 100,
				ShiftOffsetMin  = 0,
				ShiftOffsetMax  = 250,
				ShiftOffsetDef  = 100,
		};
		public enum ShiftOffsetX
		{
			OffsetLeft = 0,
			OffsetRight = 1
		};
		public enum ShiftOffsetY
		{
			OffsetTop = 0,
			OffsetBottom = 1
		};
		public enum BindPosition{
				BindLeft            = 0,
				BindRight           = 1,
				BindTop         =   2,
		};
		public enum HolePunchingPosition
		{
			HolePosLeft = 0,
			HolePosRight = 1,
			HolePosTop = 2
		};
		public enum SortOptions
		{
			SortNone = 0,
			SortOffset = 1,
			SortRotate = 2
		};
		public enum CoverPage
		{
			CoverNo = 0,
			CoverFront = 1,
			CoverBack = 2,
			CoverFrontBack = 3
		};
		public enum SpecialPages
		{
			PageInsert = 0,
			PageCover = 1,
			PageException = 2
		};
		public enum SpecialPagesQuantity
		{
			PageMin = 0,
			PageMax = 999
		};
		/// <summary>
		/// Plain int constants rather than enums, so they compare directly with int fields and need
		/// no cast.
		/// </summary>
		public const int DMCOLLATE_FALSE = 0;
		public const int DMCOLLATE_TRUE = 1;
		public const int CCHFORMNAME = 32;
		public const int MAX_PATH = 260;
		public const int DMBIN_NONE = 0;
		/// <summary>
		/// DMBIN_ENVMANUAL and DMBIN_MPTRAY share the value 6, so they can't both be case labels in
		/// one switch, and a 6 read back can't say which was meant.
		/// </summary>
		public const int DMBIN_ENVMANUAL = 6;
		public const int DMBIN_MPTRAY = 6;
		public const int DMBIN_USER = 0x100;       // User-defined bin
		/// <summary>
		/// These sit just above the DMBIN_USER base of 0x100 (256): the option trays are 257 and
		/// 258, and DMBIN_PAPERTYPE is 0x110, which is 272.
		/// </summary>
		public const int DMBIN_OPTIONTRAY3 = 0x101;
		public const int DMBIN_OPTIONTRAY4 = 0x102;
		public const int DMBIN_PAPERTYPE = 0x110;
		public const int DMORIENT_PORTRAIT = 1;
		public const int DMORIENT_LANDSCAPE = 2;
		public const int DMMEDIA_PRINTER = 0;
		public const int DMMEDIA_OHP = 3;
		public const int DMMEDIA_ENV = 8;
		/// <summary>
		/// All three are 0, so a 0 paper value cannot be told apart as none, locale default or
		/// custom by its number alone.
		/// </summary>
		public const int DMPAPER_NONE = 0;
		public const int DMPAPER_DEFAULT_BY_LOCALE = 0;
		public const int DMPAPER_CUSTOM = 0;
		public const int DMPAPER_QUAVILOR = 0x5000;
		public const int DMPAPER_DEVICE = 0x6000;
		/// <summary>
		/// The two ratios agree: 10 units per millimetre times 25.4 millimetres is 254 units per
		/// inch, so one unit is a tenth of a millimetre.
		/// </summary>
		public const int UNITS_PER_MM = 10;
		public const int UNITS_PER_INCH = 254;
		/// <summary>
		/// Taken as ratios, converting between these two scales multiplies by 72/300. For example,
		/// 600 paper units become 144 dots.
		/// </summary>
		public const int PAPER_UNITS_PER_INCH = 300;
		public const int DOTS_PER_INCH = 72;
		public const int DEF_MIN_W = 254;
		public const int DEF_MIN_H = 254;
		public const int DEF_MAX_W = 3120;
		public const int DEF_MAX_H = 4830;
		public const int DEF_OFFSET = 50;
		/// <summary>
		/// Two capacities exist for account name and PIN (129 and 32). Code that validates input
		/// must use the same length it sizes the buffer with.
		/// </summary>
		public const int JOB_ACC_NAME_LEN_LONG = 129;
		public const int JOB_ACC_NAME_LEN = 32;
		public const int JOB_ACC_PW_LEN = 32;
		public const int PINCODE_LEN_LONG = 129;
		public const int PINCODE_LEN = 32;
		public const int USER_ID_LEN = 20;
		public const int USER_PASS_LEN = 20;
		public const int OLD_PASS_LEN = 8;
		public const int JOB_NAME_LEN = 64;
		public const int WM_FACE_NAME_LEN = 32;
		public const int WM_MSG_TEXT_LEN = 256;
		public const int WM_OLD_TEXT_LEN = 80;
		public const int PAGE_COLOR_MONO_LEN = 128;
		public const int PAGE_OHP_AFTER_LEN = 32;
		public const int PAGE_EXCEPTION_LEN = 32;
		public const int UCS_FILE_NAME_LEN = 32;
		public const int ECO_PASS_LEN = 8;
		public const int MAX_EXCEPT_PAGES = 100;
		public const int MAX_INSERT_PAGES = 250;
		public const int SPLJOB_NAME_LEN = 15;
		public const int PRN_FILE_NAME_LEN = 256;
		/// <summary>
		/// The string constants are compile-time values, so they are copied into any assembly that
		/// uses them.
		/// </summary>
		public const string DEF_FONT_NAME = "Arial";
		public const string DEF_UPDE_MODEL = "AutoSelect";
		public const string FILE_EXT_UCS = ".ucs";
		public const int DEFAULT_SCALE = 100;
		/// <summary>
		/// -1 lies outside the range of every unsigned field, so it can't be confused with a real
		/// ushort setting.
		/// </summary>
		public const int DummyValue = -1;
		/// <summary>
		/// A generic 0–100 range whose default of 50 is its midpoint.
		/// </summary>
		public enum AdjustValue{
				AdjMin                  = 0,
				AdjDef                  = 50,
				AdjMax                  =   100,
		};
		public enum BookletMode
		{
			BookletNone = 0,
			BookletNormal = 1,
			PreFormattedBooklet = 2
		};
		/// <summary>
		/// Scaling bounds run from 25 to 400 with 100 as the default. A zeroed field is below
		/// PercentMin.
		/// </summary>
		public enum ScalePercent{
				PercentMin          = 25,
				PercentDef          = 100,
				PercentMax          = 400,
		};
		/// <summary>
		/// Two lower bounds exist: 0 for color copies and 1 for general copies, both under the same
		/// Max of 999.
		/// </summary>
		public enum CopiesCount
		{
			CopiesColorMin = 0,
			CopiesMin = 1,
			CopiesMax = 999,
		};
		public enum WatermarkType{
				WatermarkText = 0,
				WatermarkDate = 1,
				WatermarkLogonName = 2,
				WatermarkJobAccountingID = 3,
				WatermarkImageTemplate = 4,
				WatermarkImage = 5,
		};
		public enum WmStatus
		{
			WmNone = 0,
			WmCreate = 1,
			WmUse = 2
		};
		public enum WatermarkAlignment{
				WatermarkAlignmentCenter            = 0,
				WatermarkAlignmentTopLeft           = 1,
				WatermarkAlignmentTop               = 2,
				WatermarkAlignmentTopRight          = 3,
				WatermarkAlignmentLeft              = 4,
				WatermarkAlignmentRight             = 5,
				WatermarkAlignmentBottomLeft        = 6,
				WatermarkAlignmentBottom            = 7,
				WatermarkAlignmentBottomRight       = 8,
		};
		public enum WmFontStyle
		{
			FntRegular = 0,
			FntBold = 1,
			FntItalic = 2,
			FntBoldItalic = 3
		};
		/// <summary>
		/// The default of 120 sits inside the 1–999 range.
		/// </summary>
		public enum WmFontSize
		{
			FntSizeMin = 1,
			FntSizeDef = 120,
			FntSizeMax = 999
		};
		public enum WmFontColor
		{
			FntGray = 0,
			FntBlack = 1,
			FntRed = 2,
			FntYellow = 3,
			FntGreen = 4,
			FntCyan = 5,
			FntBlue = 6,
			FntMagenta = 7
		};
		/// <summary>
		/// FntGrayDef (2) is the middle of five steps from 0 to 4, with darker tones below it and
		/// lighter ones above.
		/// </summary>
		public enum WmFontTone
		{
			FntDarkEx = 0,
			FntDark = 1,
			FntGrayDef = 2,
			FntLight = 3,
			FntLightEx = 4
		};
		/// <summary>
		/// The only signed range here: -90 to 90 with 0 as horizontal and 45 as the default.
		/// </summary>
		public enum WmAngle
		{
			AngleMin = -90,
			AngleHorz = 0,
			AngleDef = 45,
			AngleMax = 90
		};
		public enum RasterMode
		{
			RasterAuto = 0,
			RasterMin = 1,
			RasterMid = 2,
			RasterMax = 3,
			RasterRle = 4,
			RasterNormal = 5,
			RasterBestCompression = 6
		};
		public enum RgnTableMode
		{
			TableBasic = 0,
			TableAmerican = 1,
			TableEuropean = 2,
			TableOriental = 3
		};
		/// <summary>
		/// 0 is reserved for Undefined, so a zeroed field never matches a real staple mode.
		/// </summary>
		public enum StapleMode
		{
			StapleModeUndefined = 0,
			StapleModeLeftOnly = 1,
			StapleModeLeftOnlyWithoutWarning = 2,
			StapleModeLeftToRight = 3,
			StapleModeRightOnly = 4,
			StapleModeRightOnlyWithoutWarning = 5,
			StapleModeRightToLeft = 6
		};
		public enum StapleModeWarning{
			StapleModeWarningNo	= 0,
			StapleModeWarningLef       	  	= 1,
			StapleModeWarningSef             	= 2
		};
		/// <summary>
		/// The values jump from 0 to 4, leaving 1 to 3 unnamed. Casts from those numbers succeed
		/// but give unnamed values.
		/// </summary>
		public enum OptionalFinisher
		{
			FinisherNone = 0,
			FinisherMP = 4,
			FinisherMPWithBins = 5,
			Finisher1K = 6,
			FinisherBooklet3K = 7
		};
		public enum OptionalInnerOutbin
		{
			InnerNotInstalled = 0,
			InnerInstalled = 1
		};
		public enum OptionalHolePuncher
		{
			PuncherNone = 0,
			Puncher23 = 1,
			Puncher24 = 2
		};
		public enum OptionalOutputBin
		{
			OptOutBinNone = 0,
			OptOutBinBin1 = 1,
			OptOutBinBinExt1 = 2,
			OptOutBinBinExt12 = 3
		};
		public enum OptionalTray
		{
			OptTrayNone = 0,
			OptTrayFirst = 1
		};
		public enum JobAccountingConfirm
		{
			JobAccountingConfirmOff    = 0,
			JobAccountingConfirmOn     = 1
		};
		public enum JobAccountingType
		{
			Accounting = 0,
			PinCode = 1
		};
		public enum PrintModeConfirm
		{
			ConfirmOff  = 0,
			ConfirmOn   = 1
		};
		public enum StapleOffset
		{
			StapleOffNone	= 0,
			StapleOffsetEach  = 1
		};
		public enum StaplePosition {
			StaplePosLeft  = 0,
			StaplePosRight = 1,
			StaplePosTop   = 2,
		};
		public enum EasySecurityManager
		{
			EsmNotInstalled = 0,
			EsmInstalled    = 1,
			EsmPullPrint	= 2
		};
		/// <summary>
		/// Two password lengths, 4 and 5, and no 0 member.
		/// </summary>
		public enum HoldPassLength
		{
			PassLen         = 4,
			PassLenEx       = 5
		};
		public enum ManualMargin
		{
			MarginNone      = 0,
			Bind            = 1,
			ImageShift      = 2
		};
		/// <summary>
		/// Values are the angles in degrees themselves, so arithmetic stays within the members:
		/// (Rotate270 + 90) % 360 gives 0, which is RotateNone.
		/// </summary>
		public enum RotateAngle
		{
			RotateNone = 0,
			Rotate90 = 90,
			Rotate180 = 180,
			Rotate270 = 270
		};
		public enum DocumentType
		{
			DocumentTypeStandard = 0,
			DocumentTypePhoto = 1,
			DocumentTypeBusinessGraphic = 2,
			DocumentTypeCad = 3,
			DocumentTypeBrowser = 4
		};
		/// <summary>
		/// Numeric order is not strength order: TrapMax is 2 and TrapMin is 3, so comparing with
		/// &lt; or &gt; does not rank trapping strength.
		/// </summary>
		public enum FineEdgeTrap
		{
			TrapNormal = 1,
			TrapMax    = 2,
			TrapMin    = 3,
			TrapOff    = 4
		};

		/// <summary>
		/// As with DryTimeMode, Auto is 1 and the manual range runs 2 to 5, so Auto falls outside
		/// Min–Max.
		/// </summary>
		public enum OverSprayMode
		{
			OverSprayAuto = 1,
			OverSprayMin  = 2,
			OverSprayMax  = 5
		};
		
		/// <summary>
		/// Same pattern, with a manual range of 2 to 6.
		/// </summary>
		public enum InkVolumeMode
		{
			InkVolumeAuto = 1,
			InkVolumeMin  = 2,
			InkVolumeMax  = 6
		};
		public enum ScalingMode
		{
			ScalingFitToPage      = 0,
			ScalingEnlargeReduce  = 1

		};
		public enum LayoutMode
		{
			LayoutSingle = 0,
			LayoutMultiple = 1,
			LayoutPoster = 2,
			LayoutBooklet = 3,
			LayoutPreFormattedBooklet = 4
		};
		/// <summary>
		/// Def (9) is declared after Max but lies inside the 8–400 range.
		/// </summary>
		public enum NumberingFontSize
		{
			NumFntSizeMin = 8,
			NumFntSizeMax = 400,
			NumFntSizeDef = 9
		};
		/// <summary>
		/// A member may share its enum's name, so PaperMargin.PaperMargin is legal and equals 50.
		/// </summary>
		public enum PaperMargin
		{
			PaperStartPos = 0,
			PaperMargin = 50
		};
		/// <summary>
		/// 0 means no numbering; positions take 1 to 9.
		/// </summary>
		public enum NumberingPosition
		{
			CopyNone = 0,
			CopyTop = 1,
			CopyTopLeft = 2,
			CopyTopRight = 3,
			CopyBottom = 4,
			CopyBottomLeft = 5,
			CopyBottomRight = 6,
			CopyMiddle = 7,
			CopyMiddleLeft = 8,
			CopyMiddleRight = 9,
		};
		public enum OverlayMode
		{
			OvlNo = 0,
			OvlLoad = 1,
			OvlCreate = 2
		};
		public enum DarknessMode
		{
			DarknessNormal = 0,
			DarknessLight = 1,
			DarknessDark = 2
		};
		public enum GraphicsMode
		{
			GraphicsHPGL2 = 0,
			GraphicsRaster = 1
		};
		/// <summary>
		/// The non-zero values are powers of two, but the enum has no [Flags] attribute. A
		/// combination such as PsBcp | PsTbcp (6) therefore prints as the number 6, not as names.
		/// </summary>
		public enum PsOutProtocol
		{
			PsAscii = 0x0,
			PsBcp = 2,
			PsTbcp = 4,
			PsBinary = 0x10
		};
		public enum PsOutOptions
		{
			PsSpeed = 0x0,
			PsPortability = 1,
			PsEps = 2,
			PsArchive = 3
		};
		/// <summary>
		/// 32767 is short.MaxValue, so the maximum fits a signed 16-bit field. The two Def members
		/// mark a default span of 100 to 600 inside the full range.
		/// </summary>
		public enum PsFontSize
		{
			FntPsMin = 0,
			FntPsMinDef = 100,
			FntPsMaxDef = 600,
			FntPsMax = 32767
		};
		/// <summary>
		/// Shares the short.MaxValue ceiling; the default wait is 300.
		/// </summary>
		public enum PsTimeouts
		{
			TimeMin = 0,
			TimeWaitDef = 300,
			TimeMax = 32767
		};
		/// <summary>
		/// Auto is -1, so default(EmulationLang) is LangSpl (0), not Auto.
		/// </summary>
		public enum EmulationLang
		{
			LangAuto = -1,
			LangSpl = 0,
			LangPcl = 1,
			LangPs2 = 2,
			LangPs3 = 3,
			LangPcl5 = 4
		};

		/// <summary>
		/// DriverSaveMin and DriverSaveDef are both 0, so ToString on 0 may return either name.
		/// </summary>
		public enum DriverTonerSave
		{
			DriverSaveMin = 0,
			DriverSaveDef = 0,
			DriverSaveMax = 3
		};
		public enum EcoPreviewType
		{
			EEDNotSupport  = 0,
			EEDSupportLegacy   = 1,
			EEDSupportFPPT = 2
		};
		/// <summary>
		/// This four-member enum (0–3) does not line up with the namespace-level EcoState (0–4).
		/// Casting one to the other by value misnames options, for example EcoAFOn (3) becomes
		/// esPrinterOn.
		/// </summary>
		public enum EcoPrinting
		{
			EcoNone = 0,
			EcoMode = 1,
			EcoPrinter = 2,
			EcoAFOn = 3
		};
	};
	/// <summary>
	/// Declared at namespace level, outside DevModeDef. It is the type returned by
	/// IFeatureService.GetEcoState.
	/// </summary>
	public enum EcoState
	{
		esOff = 0,
		esOn = 1,
		esPrinterOff = 2,
		esPrinterOn = 3,
		esPrinterAFOn = 4
	};
	/// <summary>
	/// Pack=1 removes padding, so the layout is four ushorts followed by a byte, 9 bytes in total
	/// as Marshal.SizeOf reports. Field order fixes the byte offsets, so fields must not be
	/// reordered.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack=1)]
	public struct ExceptPagesData
	{
		public ushort wPaperType ;
		public ushort wPaperSource;
		public ushort wStartPage;
		public ushort wEndPage;
		public byte bDuplex;
	};

	/// <summary>
	/// Names follow a Group_field pattern and the values run contiguously from 0 to 171. Because
	/// values are explicit, new entries can be appended at the end without renumbering existing
	/// ones.
	/// </summary>
	public enum FeatureOptionType
	{
		Unknown = 0,
		OrientationData_wOrientation = 1,
		OrientationData_wRotate = 2,
		OrientationData_bMirror = 3,
		QualityData_wQuality = 4,
		QualityData_bGlossy = 5,
		ColorModeData_wColorMode = 6,
		ColorModeData_bBlackOptimization = 7,
		PaperSizeData_wPaperSize = 8,
		PaperSizeData_wPaperLength = 9,
		PaperSizeData_wPaperWidth = 10,
		PaperSizeData_szFormName = 11,
		PaperSizeData_bInchUnits = 12,
		Copies = 13,
		DuplexData_wDuplex = 14,
		DuplexData_wReverse = 15,
		DuplexManualData_wDuplex = 16,
		DuplexManualData_wReverse = 17,
		ScalingData_wScalingMode = 18,
		ScalingData_wERRatio = 19,
		ScalingData_bMinMargin = 20,
		ScalingData_bAutoSettings = 21,
		ScalingData_FitPage_wPaperSize = 22,
		ScalingData_FitPage_wPaperLength = 23,
		ScalingData_FitPage_wPaperWidth = 24,
		ScalingData_FitPage_szFormName = 25,
		ScalingData_FitPage_bInchUnits = 26,
		LayoutData_wLayoutMode = 27,
		LayoutData__isBooklet = 28,
		LayoutData__isPoster = 29,
		LayoutData_wNupCount = 30,
		LayoutData_wNupBorder = 31,
		LayoutData_wNupLayout = 32,
		LayoutData_wPosterCount = 33,
		LayoutData_wPosterOverlap = 34,
		LayoutData_wFoldMethod = 35,
		LayoutData_wSheetsPerSet = 36,
		LayoutData_bNoneReducedBooklet = 37,
		LayoutData_wGutter = 38,
		LayoutData_bPassOnTheRightPage = 39,
		LayoutData_wBookletNupCount = 40,
		LayoutData_wBookletNupBorder = 41,
		LayoutData_wBookletNupLayout = 42,
		LayoutData_bInchUnits = 43,
		PaperType = 44,
		PaperSource = 45,
		OptionalTrayData_wOptTray = 46,
		OptionalTrayData_wOptTray2 = 47,
		OptionalTrayData_wOptTray3 = 48,
		OptionalTrayData_wOptTray4 = 49,
		OptionalTrayData_wOptTray5 = 50,
		OptionalTrayData_wOptTray6 = 51,
		PrintOrder = 52,
		OutputBin = 53,
		OptionalOutBin = 54,
		OptionalInnerOutBin = 55,
		PrintModeData_wUserBoxIndex = 56,
		PrintModeData_wConfirm = 57,
		PrintModeData_wHoldMode = 58,
		PrintModeData_bStore = 59,
		PrintModeData_szJobName = 60,
		PrintModeData_szUserId = 61,
		PrintModeData_szPassword = 62,
		PrintModeData__szPasswordConfirm = 63,
		PrintModeData_stDateTime = 64,
		PrintModeData_bOptionalHDD = 65,
		StaplerData_wStapler = 66,
		StaplerData_wStaplerPosition = 67,
		Collate = 68,
		FirstLastPage_wPaperSource = 69,
		DocumentType = 70,
		GrayscaleEnhancement = 71,
		FineEdgeTrapping = 72,
		PatternOptimizer = 73,
		AllTextBlack = 74,
		TonerSave = 75,
		SkipBlankPages = 76,
		FineEdge = 77,
		FineTrapping = 78,
		RasterCompression = 79,
		DarkenText = 80,
		EcoPrintingData_wType = 81,
		EcoPrintingData_wDeviceStatus = 82,
		EcoPrintingData_Duplex_wDuplex = 83,
		EcoPrintingData_Duplex_wReverse = 84,
		EcoPrintingData_Layout_wLayoutMode = 85,
		EcoPrintingData_Layout_wNupCount = 86,
		EcoPrintingData_Layout_wNupBorder = 87,
		EcoPrintingData_Layout_wNupLayout = 88,
		EcoPrintingData_Layout_wPosterCount = 89,
		EcoPrintingData_Layout_wPosterOverlap = 90,
		EcoPrintingData_Layout_wFoldMethod = 91,
		EcoPrintingData_Layout_wSheetsPerSet = 92,
		EcoPrintingData_Layout_bNoneReducedBooklet = 93,
		EcoPrintingData_Layout_wGutter = 94,
		EcoPrintingData_Layout_bPassOnTheRightPage = 95,
		EcoPrintingData_Layout_wBookletNupCount = 96,
		EcoPrintingData_Layout_wBookletNupBorder = 97,
		EcoPrintingData_Layout_wBookletNupLayout = 98,
		EcoPrintingData_Layout_bInchUnits = 99,
		EcoPrintingData_wColorMode = 100,
		EcoPrintingData_wQuality = 101,
		EcoPrintingData_wTonerSave = 102,
		EcoPrintingData_bSkipBlankPages = 103,
		EcoPrintingData_szPassword = 104,
		EcoPreview = 105,
		EcoPrintingConfirm = 106,
		WaterMark_wType = 107,
		WaterMark_wSize = 108,
		WaterMark_wAngle = 109,
		WaterMark_bFirstPage = 110,
		WaterMark_wStyle = 111,
		WaterMark_dwColor = 112,
		WaterMark_szText = 113,
		WaterMark_szName = 114,
		WaterMark_szFaceName = 115,
		WaterMark_wCharset = 116,
		WaterMark_wAlignment = 117,
		WaterMark_wScale = 118,
		ColorAdjustment_wBrightness = 119,
		ColorAdjustment_wContrast = 120,
		ColorAdjustment_wSaturation = 121,
		ColorAdjustment_wRed = 122,
		ColorAdjustment_wGreen = 123,
		ColorAdjustment_wBlue = 124,
		ColorAdjustment_bColorMode = 125,
		JobAccounting = 126,
		JobAccounting_wType = 127,
		JobAccounting_szUserId = 128,
		JobAccounting_szPassword = 129,
		JobAccounting__szPasswordConfirm = 130,
		JobAccounting_szPinCode = 131,
		JobAccounting_wPermission = 132,
		JobAccounting_wEncryption = 133,
		JobAccounting_wConfirm = 134,
		JobAccounting_wAdmin = 135,
		PreviewLayout = 136,
		XmlNamespaces = 137,
		NUp_ContentOrientation = 138,
		AddErrorDiffusion = 139,
		ScreenMode = 140,
		AutoDetectCSV = 141,
		RemoveBackground = 142,
		RemoveShadow = 143,
		RemoveBleedthrough = 144,
		Skewcorrection = 145,
		Despeckling = 146,
		ColorMatching = 147,
		UserDefaultBrightness = 148,
		UserDefaultLanguage = 149,
		UserDefaultSaturation = 150,
		UserDefaultContrast = 151,
		UserDefaultRedEye = 152,
		TonerReduction = 153,
		NegativeEnabled = 154,
		ToolboxEnabled = 155,
		UserResolution = 156,
		LCT = 157,
		NetBios = 158,
		IpsecSettings = 159,
		DocumentTemplate = 160,
		PowerSaveRecoveryTime = 161,
		AutoScanPreview = 162,
		AutoScanPreviewNumber = 163,
		FileNameNumbering = 164,
		FollowObrefenStandard = 165,
		DateTimeFormat = 166,
		EventLogTrace = 167,
		SmartCloseEndCopy = 168,
		HoldJobsTimeout = 169,
		PowerSaveTimeout = 170,
		Color_AccessColor = 171
	};
	/// <summary>
	/// Reasons run contiguously from 0 to 104. A list of these is what the reasons overload of
	/// GetItemState returns through its out parameter.
	/// </summary>
	public enum FeatureReason
	{
		frUnknown = 0,
		frColor = 1,
		frGrayscale = 2,
		frMultiple = 3,
		frPoster = 4,
		frBooklet = 5,
		frPreFormattedBooklet = 6,
		frBookletDivideOnSet = 7,
		frBorder = 8,
		frEnlargeReduce = 9,
		frFitToPage = 10,
		frRotate90 = 11,
		frDuplex = 12,
		frNoDuplex = 13,
		frDuplexManual = 14,
		frNoDuplexManual = 15,
		frDuplexReverse = 16,
		frCover = 17,
		frCoverPrinted = 18,
		frCoverBack = 19,
		frPaperSize = 20,
		frFitPaperSize = 21,
		frCoverPaperSize = 22,
		frPaperType = 23,
		frFirstPaperType = 24,
		frLastPaperType = 25,
		frCoverPaperType = 26,
		frPaperSource = 27,
		frFirstPaperSource = 28,
		frLastPaperSource = 29,
		frCoverPaperSource = 30,
		frGrayCopies = 31,
		frGrayColorCopies = 32,
		frTransparencySeparator = 33,
		frTrueTypeGraphics = 34,
		frTonerSave = 35,
		frNonOhpPaper = 36,
		frNoDuplexUnit = 37,
		frNoMpFinisher = 38,
		frNoHolePuncher = 39,
		frNoOutputBin = 40,
		frNoHDD = 41,
		frHDD = 42,
		frNoRAMDisk = 43,
		frRAMDisk = 44,
		frNoMemory = 45,
		frNoInternalUSBMemory = 46,
		frInternalUSBMemory = 47,
		frNetwork = 48,
		frOffline = 49,
		frOvlCreate = 50,
		frPrintOrder = 51,
		frFilePort = 52,
		frPrintProc = 53,
		frPrintDirect = 54,
		frPrintRaw = 55,
		frMailBox = 56,
		frMultiBinMode = 57,
		frOffset = 58,
		frStapler = 59,
		frHolePunch = 60,
		frPrintMode = 61,
		frPrintHold = 62,
		frSorting = 63,
		frCopySetNumbering = 64,
		frGlossyPrinting = 65,
		frNoPubKey = 66,
		frFoldMethod = 67,
		frAdminJobAccounting = 68,
		frOutputBin = 69,
		frBookletFinishing = 70,
		frSkipBlankPages = 71,
		frExceptionPages = 72,
		frEcoTurnOn = 73,
		frNoNetFramework = 74,
		frNoNetFramework40 = 75,
		frSystemNotSupportNetFramework = 76,
		frSystemNotSupportSCMS3 = 77,
		frDeviceNotConnected = 78,
		frSecureMode = 79,
		frOptMPManual = 80,
		frSPLOnly = 81,
		frAutoConfig = 82,
		frLocked = 83,
		frNonStandardDocumentType = 84,
		frPaperSizeOrOrientation = 85,
		frFitPaperSizeOrOrientation = 86,
		frStaplerForPosition = 87,
		frNotSameFrontBackShiftMargin = 88,
		frNotSameFrontBackBindMargin = 89,
		frQuality = 90,
		frFinisher = 91,
		frOptionalInnerOutputBin = 92,
		frAdjustment = 93,
		frSpecialPages = 94,
		frGrayscaleAlways = 95,
		frColorAlways = 96,
		frEMFSpooling = 97,
		frEsmInstalled = 98,
		frEsmPullPrint = 99,
		frPresetsCountMax = 100,

		frEmulLang = 101,
		frReadOnly = 102,
		frEcoAdminForcedOn = 103,
		frEcoTurnOff = 104
	};
	/// <summary>
	/// A plain enum with values 0 to 5, not a bit set, so states are compared by equality and not
	/// combined.
	/// </summary>
	public enum FeatureState
	{
		fsUnknown = 0x0,
		fsEnabled = 0x1,
		fsOptional = 0x2,
		fsDisabled = 0x3,
		fsHidden = 0x4,
		fsEco = 0x5
	};	
	/// <summary>
	/// The base type is int, so codes at or above 0x80000000 need unchecked casts and become
	/// negative, as 0x80070057 becomes -2147024809. Every failure code here is negative and every
	/// success code, S_FALSE included, is zero or positive, so hr &lt; 0 tests for failure.
	/// </summary>
	public enum HRESULT
	{
		S_OK                = 0x00000000,

		// --- SUCCESS codes ---
		S_FALSE             = 0x00000001, // default false, output empty
		S_PT_NO_CONFLICT    = 0x00040001, // no one conflict was detected
		S_PT_CONFLICT_RESOLVED = 0x00040002, // one or more conflicts were identified but resolved

	// ---Win32 error codes---
		ERROR_NOT_FOUND = unchecked((int)0x80070490),

		// --- FAILURE codes ---
		E_PRINTTICKET_FORMAT = unchecked((int)0x80040003), // the printticket format is invalid
		E_PRINTCAPABILITIES_FORMAT = unchecked((int)0x80040004), // the printcapabilities format is invalid
		E_DELTA_PRINTTICKET_FORMAT = unchecked((int)0x80040005), // the deltaprintticket format is invalid
		E_INVALIDARG       = unchecked((int)0x80070057), // one or more arguments are invalid
		E_OUTOFMEMORY      = unchecked((int)0x8007000E)  // failed to allocate necessary memory
	};
	/// <summary>
	/// Update takes params, so a caller can pass any number of options in one call, none included;
	/// the sender identifies the originating WPF element. ValuesUpdated is the event that publishes
	/// changes.
	/// </summary>
	public interface IBatchUpdate
	{
		void Update(System.Windows.FrameworkElement sender, params FeatureOptionInfo[] options);
		event EventHandler<ServiceUpdatedEventArgs> ValuesUpdated;
		void ApplyDefault();
	}
	/// <summary>
	/// Resolves display text for one option type, using the aggregator passed in by the caller.
	/// </summary>
	public interface IFeature
	{
		string GetLabelText(ServiceAggregator aggregator, FeatureOptionType type);
	}
	/// <summary>
	/// The full feature-access contract. It has parallel load, get and save members for paper sizes
	/// and watermarks, and it queries item state.
	/// </summary>
	public interface IFeatureService
	{
		void LoadData();
		/// <summary>
		/// The caller chooses T and nothing in the signature ties it to the CapabilityType. The
		/// caller must therefore ask for the type that the implementation holds for that
		/// capability.
		/// </summary>
		T GetFeatureData_Current<T>(CapabilityType type);
		T GetFeatureData_Default<T>(CapabilityType type);
		/// <summary>
		/// The result comes back in two parts, a return value and an out flag, so callers must read
		/// both.
		/// </summary>
		bool IsSmartPanelSupported(out bool bEnabled);
		void LaunchSmartPanel();
		bool IsCapabilityEnabled(string pxmlName);
		string GetFeatureName(CapabilityType type);
		void SwitchToLegacyUI(Window mainWindow);
		void LoadFeatureTree(System.Xml.Linq.XDocument doc);
		FeatureTree GetFeatureTree();
		bool IsInHelpMode {get;}
		void CallHelpOnFocus();
		void CallHelp(Window parentWindow);
		void SetFocusedControl(FeatureOptionType type, string cntrlID, Window parentWindow);
		EcoState GetEcoState(object EcoMode);
		EcoOptions GetEcoOptions();
		List<MailBoxData> GetMailBoxes();
		ushort GetPaperSizeRange(string sAttrName);
		List<FeatureOptionInfo> GetFeatureOptions();
		FeatureOptionInfo GetFeatureOption(FeatureOptionType type);
		void SaveDataToPrintTicket();
		List<PaperSizeData> GetPaperSizes();
		void LoadPaperSizes();
		void SavePaperSizes(IEnumerable<PaperSizeData> paperSizes);
		List<WatermarkData> GetWatermarks();
		void LoadWatermarks();
		void SaveWatermarks(IEnumerable<WatermarkData> watermarks);
		/// <summary>
		/// The parameter name gives Bgra32, a 4-byte-per-pixel format. A tightly packed buffer for
		/// 100×50 therefore spans 20,000 bytes, and the caller owns that memory.
		/// </summary>
		void DrawWatermarkImage(WatermarkData watermarkData, int width, int height, IntPtr dataInBgra32PixelFormat);
		UIItemState GetItemState(FeatureOptionType type, object value);
		/// <summary>
		/// Same query as the overload above, but it also outputs the FeatureReason values behind
		/// the returned state.
		/// </summary>
		UIItemState GetItemState(FeatureOptionType type, object value, out List<FeatureReason> reasons);
		string[] GetFontNames();
		void UpdateEcoOptions(ushort ecoType);
		List<FeatureOptionInfo> GetConfidentialPrintModeOptions(PresetItem item);
		void UpdateOptions(PresetItem item, List<FeatureOptionInfo> options);
	};
	/// <summary>
	/// Has no access modifier, so it is internal to this assembly. Implementations receive both the
	/// option and its previous value, so they can react to the change.
	/// </summary>
	interface IOptionUpdater
	{
		void Update(FeatureOptionInfo option, object oldVal);
	}

}
