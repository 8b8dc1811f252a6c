// STAND-IN for the printer driver that hosts this program. The real FeatureHandlerService talks
// to the driver; this one reads a small printer description (printer.xml beside it, built into
// the library) and keeps DevModes, presets, custom papers, watermarks and settings in memory.
// Help, the legacy dialog, the smart panel and watermark drawing belong to the host and do
// nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using TouchBasedUI.Common.Base;

namespace TouchBasedUI.Common
{
    internal partial class FeatureHandlerService
    {
        /// <summary>
        /// Every feature a DevMode can hold, with the type of its data.
        /// </summary>
        public static readonly Dictionary<CapabilityType, Type> FeatureDataTypes = new Dictionary<CapabilityType, Type>
        {
            { CapabilityType.ftOrientation, typeof(OrientationData) },
            { CapabilityType.ftCopies, typeof(ushort) },
            { CapabilityType.ftQuality, typeof(QualityData) },
            { CapabilityType.ftPaperSize, typeof(PaperSizeData) },
            { CapabilityType.ftScaling, typeof(ScalingData) },
            { CapabilityType.ftLayout, typeof(LayoutData) },
            { CapabilityType.ftColorMode, typeof(ColorModeData) },
            { CapabilityType.ftDuplex, typeof(DuplexData) },
            { CapabilityType.ftDuplexManual, typeof(DuplexData) },
            { CapabilityType.ftDuplexUnit, typeof(ushort) },
            { CapabilityType.ftCollate, typeof(ushort) },
            { CapabilityType.ftPaperType, typeof(ushort) },
            { CapabilityType.ftPaperSource, typeof(ushort) },
            { CapabilityType.ftOutputBin, typeof(ushort) },
            { CapabilityType.ftPrintOrder, typeof(ushort) },
            { CapabilityType.ftStapler, typeof(StaplerData) },
            { CapabilityType.ftPrintMode, typeof(PrintModeData) },
            { CapabilityType.ftJobAccounting, typeof(JobAccountingData) },
            { CapabilityType.ftFirstPage, typeof(FirstLastPageData) },
            { CapabilityType.ftDocumentType, typeof(ushort) },
            { CapabilityType.ftTonerSave, typeof(ushort) },
            { CapabilityType.ftSkipBlankPages, typeof(ushort) },
            { CapabilityType.ftEco, typeof(EcoPrintingData) },
            { CapabilityType.ftEcoPreview, typeof(ushort) },
            { CapabilityType.ftWaterMark, typeof(WatermarkData) },
            { CapabilityType.ftAdjustment, typeof(ColorAdjustmentData) },
            { CapabilityType.ftPreviewLayout, typeof(ushort) },
        };

        readonly XElement printer;
        readonly Dictionary<CapabilityType, XElement> capabilities;
        readonly List<Preset> presets = new List<Preset>();
        readonly Dictionary<string, string> stringProperties = new Dictionary<string, string>();
        readonly Dictionary<long, WeakReference> devModes = new Dictionary<long, WeakReference>();
        long lastDevModeId;
        PaperSizeData[] customPapers;
        WatermarkData[] watermarks = new WatermarkData[0];

        class Preset
        {
            public string Name;
            public string Description;
            public DevMode DevMode;
            public ushort? IconId;
            public bool IsPredefined;
            public bool ShowError;
            public byte[] Image;
        }

        public FeatureHandlerService(string printerName)
        {
            using (var stream = typeof(FeatureHandlerService).Assembly.GetManifestResourceStream("TouchBasedUI.Common.printer.xml"))
            {
                printer = XDocument.Load(stream).Root;
            }
            if (printerName != null && printerName != Attr(printer, "NAME"))
            {
                throw new ArgumentException("No such printer: " + printerName, "printerName");
            }
            capabilities = printer.Elements("Capability").ToDictionary(e => ParseType(Attr(e, "TYPE")));

            DefaultDevMode = new DevMode(this);
            foreach (var cap in capabilities)
            {
                XElement def = cap.Value.Element("Default");
                if (def != null)
                    DefaultDevMode.SetFeature(ReadData(def, FeatureDataTypes[cap.Key]), cap.Key);
            }
            foreach (XElement e in printer.Elements("Preset"))
            {
                var devMode = DefaultDevMode.Clone();
                foreach (XElement data in e.Elements("Data"))
                {
                    CapabilityType ct = ParseType(Attr(data, "TYPE"));
                    devMode.SetFeature(ReadData(data, FeatureDataTypes[ct]), ct);
                }
                string icon = Attr(e, "ICON");
                presets.Add(new Preset
                {
                    Name = Attr(e, "NAME"),
                    Description = Attr(e, "DESCRIPTION") ?? string.Empty,
                    DevMode = devMode,
                    IconId = icon == null ? (ushort?)null : ushort.Parse(icon),
                    IsPredefined = Attr(e, "PREDEFINED") == Defs.DEF_VAL_TRUE,
                });
            }
            // The first preset holds the last used settings, which the dialog starts with.
            CurrentDevMode = presets.Count > 0 ? presets[0].DevMode.Clone() : DefaultDevMode.Clone();
            PrevDevMode = CurrentDevMode.Clone();
            customPapers = PapersOf("CustomPaper").ToArray();
            RegistryHandlerInstance = new RegistryHandler();
        }

        public string PrinterName { get { return Attr(printer, "NAME"); } }
        public string QueuePortName { get { return Attr(printer, "PORT"); } }
        public IRegistryHandler RegistryHandlerInstance { get; private set; }
        public DevMode CurrentDevMode { get; private set; }
        public DevMode DefaultDevMode { get; private set; }
        public DevMode PrevDevMode { get; private set; }

        /// <summary>
        /// Where SaveDataToPrintTicket writes the current settings.
        /// </summary>
        public static string PrintTicketPath
        {
            get { return Path.Combine(Path.GetTempPath(), "TouchBasedUI", "PrintTicket.xml"); }
        }

        #region Capabilities
        public CapabilityType GetCapabilityType(string name)
        {
            return capabilities.FirstOrDefault(c => Attr(c.Value, "NAME") == name).Key;
        }

        public string GetCapabilityName(CapabilityType ct)
        {
            XElement cap = capabilities.FindObject(ct);
            return cap == null ? ct.ToString() : Attr(cap, "NAME");
        }

        public bool IsCapabilityEnabled(CapabilityType ct)
        {
            XElement cap = capabilities.FindObject(ct);
            return cap != null && Attr(cap, "ENABLED") != Defs.DEF_VAL_FALSE;
        }

        public List<ushort> GetSetForOption(CapabilityType ct)
        {
            string set = GetCapabilityAttribute(ct, "SET");
            return set == null ? new List<ushort>() : set.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ushort.Parse).ToList();
        }

        public string GetCapabilityAttribute(CapabilityType ct, string attr)
        {
            XElement cap = capabilities.FindObject(ct);
            return cap == null ? null : Attr(cap, attr);
        }

        /// <summary>
        /// item names the item as "ATTRIBUTE=value", such as "VALUE=9" or "ID=Nup".
        /// </summary>
        public string GetCapabilityItemAttribute(CapabilityType ct, string item, string attr)
        {
            XElement found = FindItem(capabilities.FindObject(ct), item);
            return found == null ? null : Attr(found, attr);
        }

        public string GetKeyword(CapabilityType ct)
        {
            return GetCapabilityAttribute(ct, "KEYWORD") ?? string.Empty;
        }

        public string GetKeyword(CapabilityType ct, string ctrlId)
        {
            XElement control = FindControl(ct, ctrlId);
            return control == null ? string.Empty : Attr(control, "KEYWORD") ?? string.Empty;
        }

        public string GetKeyword(CapabilityType ct, string ctrlId, string itemId)
        {
            XElement item = FindItem(FindControl(ct, ctrlId), "ID=" + itemId);
            return item == null ? string.Empty : Attr(item, "KEYWORD") ?? string.Empty;
        }

        public string GetTooltip(CapabilityType ct)
        {
            return GetCapabilityAttribute(ct, "TOOLTIP") ?? string.Empty;
        }

        public string GetTooltip(CapabilityType ct, string id)
        {
            XElement control = FindControl(ct, id);
            return control == null ? string.Empty : Attr(control, "TOOLTIP") ?? string.Empty;
        }

        public string GetID(CapabilityType ct, string ctrlId)
        {
            XElement control = FindControl(ct, ctrlId);
            return control == null ? ctrlId : Attr(control, "ID");
        }

        /// <summary>
        /// The text of source in the section name, else in the common section, else source
        /// itself: the keywords are the driver's English texts.
        /// </summary>
        public string GetLocalizedString(string name, string source)
        {
            var texts = printer.Elements("Strings").SelectMany(s => s.Elements("String")
                .Where(t => Attr(t, "KEY") == source)
                .Select(t => new { Section = Attr(s, "SECTION") ?? string.Empty, Text = t.Value })).ToList();
            var text = texts.FirstOrDefault(t => t.Section == (name ?? string.Empty)) ?? texts.FirstOrDefault(t => t.Section == string.Empty);
            return text == null ? source : text.Text;
        }
        #endregion

        #region Papers, watermarks, fonts, mail boxes, eco
        public List<PaperSizeData[]> GetPapers(bool all)
        {
            return printer.Elements("Paper").GroupBy(e => Attr(e, "GROUP")).Select(g => g.Select(e => (PaperSizeData)ReadData(e, typeof(PaperSizeData))).ToArray()).ToList();
        }

        public PaperSizeData[] GetCustomPapers(bool all)
        {
            return customPapers.Select(p => (PaperSizeData)Copy(p)).ToArray();
        }

        public void StoreCustomPapers(PaperSizeData[] papers)
        {
            customPapers = papers.Select(p => (PaperSizeData)Copy(p)).ToArray();
        }

        public PaperSizeData[] GetCustomDevicePapers()
        {
            return PapersOf("DevicePaper").ToArray();
        }

        public WatermarkData[] GetWatermarks()
        {
            return watermarks.ToArray();
        }

        public void SaveWatermarks(WatermarkData[] watermarks)
        {
            this.watermarks = watermarks.ToArray();
        }

        /// <summary>
        /// The host draws watermarks; the stand-in leaves the buffer as it is.
        /// </summary>
        public void DrawWatermarkImage(WatermarkData watermark, int width, int height, IntPtr dataInBgra32PixelFormat)
        {
        }

        public string[] GetFontNames()
        {
            return printer.Elements("Font").Select(e => Attr(e, "NAME")).ToArray();
        }

        public List<MailBoxData> GetMailBoxes()
        {
            return printer.Elements("MailBox").Select(e => new MailBoxData()).ToList();
        }

        public EcoOptions GetEcoOptions()
        {
            return new EcoOptions();
        }

        /// <summary>
        /// The eco settings the printer's administrator set; null when there are none.
        /// </summary>
        public EcoPrintingData GetEcoData()
        {
            XElement eco = printer.Element("EcoAdmin");
            return eco == null ? null : (EcoPrintingData)ReadData(eco, typeof(EcoPrintingData));
        }
        #endregion

        #region Presets
        public string[] GetPresetNames()
        {
            return presets.Select(p => p.Name).ToArray();
        }

        public string GetPresetDescriptionByName(string name)
        {
            return FindPreset(name).Description;
        }

        public DevMode GetPresetByName(string name)
        {
            return FindPreset(name).DevMode.Clone();
        }

        public NativePreset GetPresetDescription(string name)
        {
            return new NativePreset { IsPredefined = FindPreset(name).IsPredefined };
        }

        /// <summary>
        /// Saves the settings under the name, replacing a preset of that name or adding one.
        /// </summary>
        public void SavePreset(string name, string description, DevMode devMode)
        {
            Preset preset = presets.FirstOrDefault(p => p.Name == name);
            if (preset == null)
            {
                preset = new Preset { Name = name };
                presets.Add(preset);
            }
            preset.Description = description ?? string.Empty;
            preset.DevMode = devMode.Clone();
        }

        /// <summary>
        /// Saves the settings of the preset name under newName, in its place in the list.
        /// </summary>
        public void SavePreset(string name, string newName, string description, DevMode devMode)
        {
            if (presets.Any(p => p.Name == newName))
                throw new ArgumentException("A preset of this name exists: " + newName, "newName");
            Preset preset = FindPreset(name);
            preset.Name = newName;
            SavePreset(newName, description, devMode);
        }

        public void DeletePreset(string name)
        {
            presets.Remove(FindPreset(name));
        }

        public void SetPresetShowError(string name, bool showError)
        {
            Preset preset = presets.FirstOrDefault(p => p.Name == name);
            if (preset != null)
                preset.ShowError = showError;
        }

        public bool GetPresetShowError(string name)
        {
            return FindPreset(name).ShowError;
        }

        /// <summary>
        /// The picture the user chose for a preset; null when there is none.
        /// </summary>
        public byte[] GetPresetImage(string name)
        {
            return FindPreset(name).Image;
        }

        public void SetPresetImage(string name, byte[] image)
        {
            FindPreset(name).Image = image;
        }

        /// <summary>
        /// A preset's own icon, or the one of its orientation.
        /// </summary>
        public ushort GetPresetIconIdByName(string name)
        {
            Preset preset = FindPreset(name);
            if (preset.IconId.HasValue)
                return preset.IconId.Value;
            var orientation = preset.DevMode.GetFeatureData<OrientationData>(CapabilityType.ftOrientation);
            return orientation != null && orientation.wOrientation == DevModeDef.DMORIENT_LANDSCAPE ? ImagePresetIds.ORIENTATION_LANDSCAPE : ImagePresetIds.ORIENTATION_PORTRAIT;
        }

        /// <summary>
        /// Takes the whole list in its new order; any other list of names is refused.
        /// </summary>
        public HRESULT ChangePresetListOrder(string[] presetNames)
        {
            if (presetNames == null || presetNames.Length != presets.Count || presetNames.Distinct().Count() != presets.Count || presetNames.Any(n => !presets.Any(p => p.Name == n)))
                return HRESULT.E_INVALIDARG;
            var ordered = presetNames.Select(n => presets.First(p => p.Name == n)).ToList();
            presets.Clear();
            presets.AddRange(ordered);
            return HRESULT.S_OK;
        }

        /// <summary>
        /// 0 when the two DevModes hold the same data for every capability named.
        /// </summary>
        public int CompareDevmodes(List<CapabilityType> caps, IntPtr a, IntPtr b)
        {
            DevMode first = FindDevMode(a), second = FindDevMode(b);
            return caps.All(ct => DataEquals(first.GetFeatureData<object>(ct), second.GetFeatureData<object>(ct))) ? 0 : 1;
        }

        Preset FindPreset(string name)
        {
            Preset preset = presets.FirstOrDefault(p => p.Name == name);
            if (preset == null)
                throw new ArgumentOutOfRangeException("name", name, "No such preset");
            return preset;
        }
        #endregion

        #region Host
        public string GetStringProperty(string name)
        {
            return stringProperties.FindObject(name) ?? string.Empty;
        }

        public void SetStringProperty(string name, string value)
        {
            stringProperties[name] = value;
        }

        /// <summary>
        /// Writes the current settings, one element a feature, to PrintTicketPath.
        /// </summary>
        public void SaveDataToPrintTicket()
        {
            var ticket = new XElement("PrintTicket", new XAttribute("PRINTER", PrinterName));
            foreach (var feature in CurrentDevMode.GetFeatures(null))
            {
                var element = new XElement("Feature", new XAttribute("TYPE", feature.Key));
                WriteData(feature.Value, element);
                ticket.Add(element);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(PrintTicketPath));
            ticket.Save(PrintTicketPath);
        }

        public void CallHelp(CapabilityType ct, string ctrlId, Window parentWindow)
        {
        }

        /// <summary>
        /// The host's own dialog is not there: nothing changes.
        /// </summary>
        public bool SwitchToLegacyUI(Window mainWindow)
        {
            return false;
        }

        public bool IsSmartPanelSupported(out bool bEnabled)
        {
            bEnabled = false;
            return false;
        }

        public void LaunchSmartPanel()
        {
        }
        #endregion

        #region Description
        static string Attr(XElement e, string name)
        {
            return (string)e.Attribute(name);
        }

        static CapabilityType ParseType(string name)
        {
            return (CapabilityType)Enum.Parse(typeof(CapabilityType), name);
        }

        XElement FindControl(CapabilityType ct, string ctrlId)
        {
            XElement cap = capabilities.FindObject(ct);
            return cap == null ? null : cap.Elements("Control").FirstOrDefault(c => Attr(c, "ID") == ctrlId);
        }

        static XElement FindItem(XElement parent, string item)
        {
            if (parent == null)
                return null;
            string[] ident = item.Split(new[] { '=' }, 2);
            return parent.Elements("Item").FirstOrDefault(i => Attr(i, ident[0]) == ident[1]);
        }

        IEnumerable<PaperSizeData> PapersOf(string element)
        {
            return printer.Elements(element).Select(e => (PaperSizeData)ReadData(e, typeof(PaperSizeData)));
        }

        /// <summary>
        /// Feature data from an element: a plain value from its VALUE attribute, else each field
        /// from the attribute or child element of its name. Class fields left out are made empty.
        /// </summary>
        static object ReadData(XElement e, Type type)
        {
            if (type == typeof(ushort))
                return ushort.Parse(Attr(e, "VALUE"));
            object data = Activator.CreateInstance(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                string text = Attr(e, field.Name);
                XElement child = e.Element(field.Name);
                if (text != null)
                    field.SetValue(data, field.FieldType == typeof(string) ? text : field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text) : Convert.ChangeType(text, field.FieldType));
                else if (child != null)
                    field.SetValue(data, ReadData(child, field.FieldType));
                else if (field.FieldType.IsClass && field.FieldType != typeof(string))
                    field.SetValue(data, Activator.CreateInstance(field.FieldType));
            }
            return data;
        }

        static void WriteData(object data, XElement e)
        {
            if (data is ushort)
            {
                e.SetAttributeValue("VALUE", data);
                return;
            }
            foreach (FieldInfo field in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(data);
                if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                    e.SetAttributeValue(field.Name, value);
                else
                {
                    var child = new XElement(field.Name);
                    WriteData(value, child);
                    e.Add(child);
                }
            }
        }

        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// A deep copy of feature data, so that no two DevModes share an object.
        /// </summary>
        static object Copy(object data)
        {
            if (data == null || data is string || data.GetType().IsPrimitive || data.GetType().IsEnum)
                return data;
            object copy = MemberwiseCloneMethod.Invoke(data, null);
            foreach (FieldInfo field in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                field.SetValue(copy, Copy(field.GetValue(data)));
            return copy;
        }

        static bool DataEquals(object a, object b)
        {
            if (a == null || b == null || a is string || a.GetType().IsPrimitive || a.GetType().IsEnum)
                return Equals(a, b);
            return a.GetType() == b.GetType() && a.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).All(f => DataEquals(f.GetValue(a), f.GetValue(b)));
        }

        DevMode FindDevMode(IntPtr ptr)
        {
            WeakReference reference = devModes.FindObject(ptr.ToInt64());
            DevMode devMode = reference == null ? null : reference.Target as DevMode;
            if (devMode == null)
                throw new ArgumentException("No such DevMode", "ptr");
            return devMode;
        }
        #endregion
    }
}
