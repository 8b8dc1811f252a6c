/*
 * Turns the current value of one printer feature into a list of option descriptors that a settings
 * screen can show and edit. GetFeatureOptions checks its input, then picks a feature-specific
 * builder with a switch. Each builder casts the boxed data to the type that feature uses and
 * describes every field it shows. A field gets an allowed set (fixed here or fetched from
 * FeatureHandlerService.GetSetForOption), an integer range, or free text. It also gets the current
 * value and, for some fields, a visibility flag derived from capability attributes or enabled
 * capabilities. Types without a dedicated builder fall back to the generic bindings in
 * DataToOptionMapping. Every produced option is then passed through
 * FeatureService.UpdateOptionState for the given DevMode before the list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TouchBasedUI.Common.Base;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// Represents the FeatureOptionBuilder class
    /// </summary>
    internal class FeatureOptionBuilder
    {
        #region Member variables

        /// <summary>
        /// feature handler service
        /// </summary>
        private FeatureHandlerService service;
        /// <summary>
        /// Feature service class
        /// </summary>
        private FeatureService featureService;

        /// <summary>
        /// createdFeatures variable
        /// </summary>
        List<CapabilityType> createdFeatures = new List<CapabilityType>();

        #endregion Member variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the FeatureOptionBuilder class.
        /// </summary>
        /// <param name="service">feature handler service</param>
        /// <param name="fService">Feature service class</param>
        public FeatureOptionBuilder(FeatureHandlerService service, FeatureService fService)
        {
            // Both services are required because almost every builder below reads option sets or
            // capability attributes from them, so a null here would surface later as a
            // NullReferenceException deep inside a builder.
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            if (fService == null)
            {
                throw new ArgumentNullException("fService");
            }

            // The two services are kept for the builder's lifetime and shared by all calls to
            // GetFeatureOptions; the class never replaces them after construction.
            this.service = service;
            this.featureService = fService;
        }

        #endregion Constructor

        #region Public Method

        /// <summary>
        /// GetFeatureOptions method
        /// </summary>
        /// <param name="devMode">Dev mode value</param>
        /// <param name="o">object value</param>
        /// <param name="type">Capability type</param>
        /// <returns>List of feature options</returns>
        public List<FeatureOptionInfo> GetFeatureOptions(FeatureHandlerService.DevMode devMode, object o, CapabilityType type)
        {
            // This check must run before any builder, because they unbox or cast o to a value
            // type, and unboxing a null reference would throw NullReferenceException instead of a
            // clear argument error.
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            // Rejects both numeric values cast into CapabilityType that name no member and the
            // ftUnknown placeholder, so the switch below only sees real features.
            if (!Enum.IsDefined(typeof(CapabilityType), type) || (type == CapabilityType.ftUnknown))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            // Collects the options from whichever branch runs; it can stay empty, for example when
            // a duplex variant is hidden or when the fallback finds no bindings.
            List<FeatureOptionInfo> lst = new List<FeatureOptionInfo>();

            // Each case hands o to a builder that casts it to one exact type (a data struct or a
            // boxed UInt16), so the caller must pass the data matching type; a mismatch throws
            // InvalidCastException inside the builder.
            switch (type)
            {
                case CapabilityType.ftOrientation:
                    lst.AddRange(this.GetOptionsFor_ftOrientation(o));
                    break;

                case CapabilityType.ftCopies:
                    lst.AddRange(this.GetOptionsFor_ftCopies(o));
                    break;

                case CapabilityType.ftQuality:
                    lst.AddRange(this.GetOptionsFor_ftQuality(o));
                    break;

                case CapabilityType.ftPaperSize:
                    lst.AddRange(this.GetOptionsFor_ftPaperSize(o));
                    break;

                case CapabilityType.ftScaling:
                    lst.AddRange(this.GetOptionsFor_ftScaling(o));
                    break;

                case CapabilityType.ftLayout:
                    lst.AddRange(this.GetOptionsFor_ftLayout(o));
                    break;

                case CapabilityType.ftColorMode:
                    lst.AddRange(this.GetOptionsFor_ftColorMode(o));
                    break;

                case CapabilityType.ftDuplex:
                    // The two duplex cases are the only ones that take devMode, because whether
                    // they show anything depends on the installed duplex unit recorded in that
                    // DevMode.
                    lst.AddRange(this.GetOptionsFor_ftDuplex(o, devMode));
                    break;

                case CapabilityType.ftDuplexManual:
                    lst.AddRange(this.GetOptionsFor_ftDuplexManual(o, devMode));
                    break;

                case CapabilityType.ftCollate:
                    lst.AddRange(this.GetOptionsFor_ftCollate(o));
                    break;

                case CapabilityType.ftPaperType:
                    lst.AddRange(this.GetOptionsFor_ftPaperType(o));
                    break;

                case CapabilityType.ftPaperSource:
                    lst.AddRange(this.GetOptionsFor_ftPaperSource(o));
                    break;

                case CapabilityType.ftOutputBin:
                    lst.AddRange(this.GetOptionsFor_ftOutputBin(o));
                    break;

                case CapabilityType.ftPrintOrder:
                    lst.AddRange(this.GetOptionsFor_ftPrintOrder(o));
                    break;

                case CapabilityType.ftStapler:
                    lst.AddRange(this.GetOptionsFor_ftStapler(o));
                    break;

                case CapabilityType.ftPrintMode:
                    lst.AddRange(this.GetOptionsFor_ftPrintMode(o));
                    break;

                case CapabilityType.ftJobAccounting:
                    lst.AddRange(this.GetOptionsFor_ftJobAccounting(o));
                    break;

                case CapabilityType.ftFirstPage:
                    lst.AddRange(this.GetOptionsFor_ftFirstPage(o));
                    break;

                case CapabilityType.ftDocumentType:
                    lst.AddRange(this.GetOptionsFor_ftDocumentType(o));
                    break;

                case CapabilityType.ftGrayscaleEnhancement:
                    lst.AddRange(this.GetOptionsFor_ftGrayscaleEnhancement(o));
                    break;

                case CapabilityType.ftFineEdge:
                    lst.AddRange(this.GetOptionsFor_ftFineEdge(o));
                    break;

                case CapabilityType.ftFineTrapping:
                    lst.AddRange(this.GetOptionsFor_ftFineTrapping(o));
                    break;

                case CapabilityType.ftFineEdgeTrapping:
                    lst.AddRange(this.GetOptionsFor_ftFineEdgeTrapping(o));
                    break;

                case CapabilityType.ftAllTextBlack:
                    lst.AddRange(this.GetOptionsFor_ftAllTextBlack(o));
                    break;

                case CapabilityType.ftTonerSave:
                    lst.AddRange(this.GetOptionsFor_ftTonerSave(o));
                    break;

                case CapabilityType.ftPatternOptimizer:
                    lst.AddRange(this.GetOptionsFor_ftPatternOptimizer(o));
                    break;

                case CapabilityType.ftSkipBlankPages:
                    lst.AddRange(this.GetOptionsFor_ftSkipBlankPages(o));
                    break;

                case CapabilityType.ftEcoPrintingConfirm:
                    lst.AddRange(this.GetOptionsFor_ftEcoPrintingConfirm(o));
                    break;

                case CapabilityType.ftRasterCompression:
                    lst.AddRange(this.GetOptionsFor_ftRasterCompression(o));
                    break;

                case CapabilityType.ftDarkenText:
                    lst.AddRange(this.GetOptionsFor_ftDarkenText(o));
                    break;

                case CapabilityType.ftWaterMark:
                    lst.AddRange(this.GetOptionsFor_ftWaterMark(o));
                    break;

                case CapabilityType.ftPreviewLayout:
                    lst.AddRange(this.GetOptionsFor_ftPreviewLayout(o));
                    break;

                case CapabilityType.ftEcoPreview:
                    lst.AddRange(this.GetOptionsFor_ftEcoPreview(o));
                    break;

                case CapabilityType.ftEco:
                    lst.AddRange(this.GetOptionsFor_ftEco(o));
                    break;

                // These named types, and any other valid type not listed above, share the generic
                // path: the option types come from DataToOptionMapping and each value is read
                // through its binding.
                case CapabilityType.ftEcoPrintingSimulator:
                case CapabilityType.ftJobEncryption:
                case CapabilityType.ftRAMDisk:
                case CapabilityType.ftInternalUSBMemory:
                case CapabilityType.ftStapler2:
                default:
                    // The option types registered for this capability decide how many options the
                    // fallback produces; a type with no registered option types contributes
                    // nothing.
                    List<FeatureOptionType> lstOptionTypes = DataToOptionMapping.GetOptionTypes(type);
                    foreach (var fOptType in lstOptionTypes.OrEmpty())
                    {
                        // Option types without a binding are skipped silently, so a missing
                        // registration shows up as a missing option rather than an error.
                        var binding = DataToOptionMapping.FeatureOptionBindings.FindObject(fOptType);
                        if (binding != null)
                        {
                            // The binding pulls the field for this option type out of o. The
                            // option is built with no allowed set, so only the raw value is
                            // carried.
                            object outValue = binding.GetValue(o);
                            FeatureOptionSetInfo info = new FeatureOptionSetInfo(fOptType);
                            info.SetValue(outValue);
                            lst.Add(info);
                        }
                    }

                    break;
            }

            //// add or update feature state (enabled, disabled)
            lst.ForEach(el => this.featureService.UpdateOptionState(devMode, el));

            // By this point every option has gone through UpdateOptionState, so the caller
            // receives options whose enabled state reflects devMode.
            return lst;
        }

        #endregion Public Method

        #region Private methods

        /// <summary>
        /// Gets the options for ftOrientation
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature optinos</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftOrientation(object o)
        {
            // The capacity is a hint only; the list grows to two entries when rotation is added.
            List<FeatureOptionInfo> lst = new List<FeatureOptionInfo>(1);

            OrientationData data = (OrientationData)o;

            // Orientation always offers exactly the two values 1 and 2, independent of what the
            // device reports.
            IEnumerable<object> enValues = new List<object>()
            {
                1,
                2
            };
            // The current orientation comes from the wOrientation field of the cast
            // OrientationData.
            FeatureOptionSetInfo orientationInfo = new FeatureOptionSetInfo(
                FeatureOptionType.OrientationData_wOrientation, enValues);
            orientationInfo.SetValue(data.wOrientation);
            lst.Add(orientationInfo);

            //// rotation
            var optRotation = this.service
                .GetSetForOption(CapabilityType.ftOrientation)
                .Select(el => (object)el)
                .ToList();
            // Rotation is offered only when the service reports exactly two values for
            // ftOrientation; with zero, one or three or more, the rotation option is left out and
            // the list holds orientation alone.
            if (optRotation != null && optRotation.Count == 2)
            {
                FeatureOptionSetInfo rotationInfo = new FeatureOptionSetInfo(
                    FeatureOptionType.OrientationData_wRotate, optRotation);
                // The current rotation is taken from wRotate of the same OrientationData instance
                // as the orientation.
                rotationInfo.SetValue(data.wRotate);
                lst.Add(rotationInfo);
            }

            return lst;
        }

        /// <summary>
        /// Gets the options for ftDuplex
        /// </summary>
        /// <param name="o">object value</param>
        /// <param name="devMode">devmode value</param>
        /// <returns>List of feature option</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftDuplex(object o, FeatureHandlerService.DevMode devMode)
        {
            // Shares the duplex logic with the manual variant, passing the automatic capability
            // and its option type.
            return this.GetOptionsFor_Duplex(o, devMode, CapabilityType.ftDuplex, FeatureOptionType.DuplexData_wDuplex);
        }

        /// <summary>
        /// Gets the options for ftDuplexManual
        /// </summary>
        /// <param name="o">object value</param>
        /// <param name="devMode">devmode value</param>
        /// <returns>List of featureOption</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftDuplexManual(object o, FeatureHandlerService.DevMode devMode)
        {
            // Same shared logic, but with the manual capability, which changes which unit state
            // makes the option appear.
            return this.GetOptionsFor_Duplex(o, devMode, CapabilityType.ftDuplexManual, FeatureOptionType.DuplexManualData_wDuplex);
        }

        /// <summary>
        /// Gets the options for Duplex
        /// </summary>
        /// <param name="o">object value</param>
        /// <param name="devMode">devmode value</param>
        /// <param name="type">Capability type</param>
        /// <param name="wDuplex">FeatureOption type</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_Duplex(object o, FeatureHandlerService.DevMode devMode, CapabilityType type, FeatureOptionType wDuplex)
        {
            //// find duplex unit state
            var hwType = devMode.GetFeatureData<ushort>(CapabilityType.ftDuplexUnit);
            //// true if device is not installed
            bool isUnitNone = hwType == (ushort)DevModeDef.DuplexUnit.Manual;

            // Holds at most one option; the capacity is only a hint.
            var lst = new List<FeatureOptionInfo>(2);

            // The cast happens even when no option is produced, so o must be a DuplexData in both
            // duplex cases.
            DuplexData data = (DuplexData)o;

            //// display option only if device installed and selected capability is automatic or 
            //// device is not installed and selected capability is manual
            if (isUnitNone == (type == CapabilityType.ftDuplexManual))
            {
                // The allowed values come from the service for the specific capability passed in,
                // so the automatic and manual variants can offer different sets.
                var enValues = this.service.GetSetForOption(type).Select(el => (object)el).ToList();
                FeatureOptionSetInfo duplexInfo = new FeatureOptionSetInfo(wDuplex, enValues);
                // Both variants read the same wDuplex field of DuplexData; only the option type
                // passed in tells them apart.
                duplexInfo.SetValue(data.wDuplex);

                lst.Add(duplexInfo);
            }

            return lst;
        }

        /// <summary>
        /// Gets the options for CollateData
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftCollate(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 itself; unboxing needs the exact type, so a boxed int
            // holding the same number would throw InvalidCastException.
            var data = (UInt16)o;

            // Collate offers the fixed set 1 then 0; the order in the set is 1 before 0.
            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo collateInfo = new FeatureOptionSetInfo(FeatureOptionType.Collate, enValues);
            collateInfo.SetValue(data);
            lst.Add(collateInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftColorMode
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftColorMode(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a ColorModeData; both options below read fields of this one instance.
            ColorModeData data = (ColorModeData)o;

            // Color mode offers the fixed values 1 and 0, in that order.
            IEnumerable<object> enValues = new List<UInt16>()
            {
                1,
                0
            }.Select(el => (object)el);

            FeatureOptionSetInfo colorModeInfo = new FeatureOptionSetInfo(FeatureOptionType.ColorModeData_wColorMode, enValues);
            colorModeInfo.SetValue(data.wColorMode);
            lst.Add(colorModeInfo);

            if (enValues != null)
            {
                // Black optimization reuses the very same 1/0 set as color mode. Select is
                // deferred, so each consumer enumerates the projection again.
                FeatureOptionSetInfo blackOptimizationInfo = new FeatureOptionSetInfo(FeatureOptionType.ColorModeData_bBlackOptimization, enValues);
                // The current value comes from bBlackOptimization, independent of the color mode
                // value set just above.
                blackOptimizationInfo.SetValue(data.bBlackOptimization);
                lst.Add(blackOptimizationInfo);
            }
            return lst;
        }

        /// <summary>
        /// Gets the options for ftQuality
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftQuality(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (QualityData)o;

            // Quality levels come from the service, so the allowed set depends on what the handler
            // reports for ftQuality.
            var enValues = this.service.GetSetForOption(CapabilityType.ftQuality)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo qualityInfo = new FeatureOptionSetInfo(FeatureOptionType.QualityData_wQuality, enValues);
            qualityInfo.SetValue(data.wQuality);
            lst.Add(qualityInfo);

            //// glossy
            IEnumerable<object> enValuesGlossy = new List<UInt16>() { 1, 0 }.Select(el => (object)el);

            FeatureOptionSetInfo glossyInfo = new FeatureOptionSetInfo(FeatureOptionType.QualityData_bGlossy, enValuesGlossy);
            glossyInfo.SetValue(data.bGlossy);
            // The glossy option is always added to the list but is shown only when the
            // ctGlossyPrinting capability is enabled, so callers must honor IsVisible rather than
            // list membership.
            glossyInfo.IsVisible = this.featureService.IsCapabilityEnabled(CapabilityType.ctGlossyPrinting);
            lst.Add(glossyInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftPaperSize
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPaperSize(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (PaperSizeData)o;

            // Starts with the sizes the service reports for ftPaperSize; more sizes are appended
            // below.
            List<object> enValues = this.service.GetSetForOption(CapabilityType.ftPaperSize)
                .Select(el => (object)el).ToList();

            LangService lang = new LangService(this.service);

            // Standard sizes come first, then sizes from featureService and custom device papers.
            // Union removes duplicates between the last two, and the Distinct below removes
            // overlaps with the first.
            enValues.AddRange(this.featureService.GetPaperSizes()
                .Select(itm => itm.wPaperSize)
                .Union(this.service.GetCustomDevicePapers().Select(itm => itm.wPaperSize))
                .Cast<object>());

            // Distinct compares the boxed values with their Equals, so equal numbers from
            // different sources collapse into the first occurrence and the original order is kept.
            enValues = enValues.Distinct().ToList();

            // Finds the current size by value with object.Equals, which compares boxed numbers by
            // value, not by reference.
            var index = enValues.FindIndex(w => object.Equals(w, data.wPaperSize));
            // When the current size is not offered, it is appended so the selection still points
            // to an entry. Trace: list [1, 9, 256] and current 300 give index -1, so 300 is added
            // and index becomes 3.
            if (index < 0)
            {
                enValues.Add(data.wPaperSize);
                index = enValues.Count - 1;
            }

            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.PaperSizeData_wPaperSize, enValues);
            // Sets the value through the list element at index, so the selected object is one that
            // is actually in the set.
            optInfo.SetValue(enValues[index]);
            lst.Add(optInfo);

            // Width and length are plain options with no allowed set; they carry the current
            // dimensions next to the size choice.
            FeatureOptionInfo optInfoWidth = new FeatureOptionInfo(FeatureOptionType.PaperSizeData_wPaperWidth);
            optInfoWidth.SetValue(data.wPaperWidth);
            lst.Add(optInfoWidth);

            FeatureOptionInfo optInfoLength = new FeatureOptionInfo(FeatureOptionType.PaperSizeData_wPaperLength);
            optInfoLength.SetValue(data.wPaperLength);
            lst.Add(optInfoLength);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftPaperType
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPaperType(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the paper type code.
            var data = (UInt16)o;

            // Paper types come entirely from the service; no fixed fallback set is used when the
            // service returns nothing.
            var enValues = this.service.GetSetForOption(CapabilityType.ftPaperType)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo paperTypeInfo = new FeatureOptionSetInfo(FeatureOptionType.PaperType, enValues);
            paperTypeInfo.SetValue(data);
            lst.Add(paperTypeInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftPaperSource
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPaperSource(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the paper source code.
            var data = (UInt16)o;

            // Paper sources come from the service's set for ftPaperSource; the first-page source
            // below uses a different capability set.
            var enValues = this.service.GetSetForOption(CapabilityType.ftPaperSource)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo paperSourceInfo = new FeatureOptionSetInfo(FeatureOptionType.PaperSource, enValues);
            paperSourceInfo.SetValue(data);
            lst.Add(paperSourceInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftOutputBin
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftOutputBin(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the output bin code.
            var data = (UInt16)o;

            // The allowed bins are exactly what the service reports for ftOutputBin.
            var enValues = this.service.GetSetForOption(CapabilityType.ftOutputBin)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo outputBinInfo = new FeatureOptionSetInfo(FeatureOptionType.OutputBin, enValues);
            outputBinInfo.SetValue(data);
            lst.Add(outputBinInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftPrintOrder
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPrintOrder(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the print order code.
            var data = (UInt16)o;

            // The allowed orders are exactly what the service reports for ftPrintOrder.
            var enValues = this.service.GetSetForOption(CapabilityType.ftPrintOrder)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo printOrderInfo = new FeatureOptionSetInfo(FeatureOptionType.PrintOrder, enValues);
            printOrderInfo.SetValue(data);
            lst.Add(printOrderInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftStapler
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftStapler(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a StaplerData; only its wStapler field is shown here.
            var data = (StaplerData)o;

            // Stapling is a fixed on/off choice with 1 before 0, not a device-reported set.
            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);

            FeatureOptionSetInfo staplerInfo = new FeatureOptionSetInfo(FeatureOptionType.StaplerData_wStapler, enValues);
            staplerInfo.SetValue(data.wStapler);
            lst.Add(staplerInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftPrintMode
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPrintMode(object o)
        {
            // The capacity is only a hint; this builder adds eight options.
            var lst = new List<FeatureOptionInfo>(2);

            var printModeData = (PrintModeData)o;

            // userbox no
            IEnumerable<MailBoxData> lstUserboxNo = this.service.GetMailBoxes();
            FeatureOptionSetInfo userBoxIndexInfo = new FeatureOptionSetInfo(FeatureOptionType.PrintModeData_wUserBoxIndex, lstUserboxNo);
            userBoxIndexInfo.SetValue(printModeData.wUserBoxIndex);

            // SupportDocumentBox
            string docboxSupport = this.service.GetCapabilityAttribute(CapabilityType.ftPrintMode, "SUPPORTDOCUMENTBOX");
            // Treats document box support as present unless the attribute equals FALSE ignoring
            // case. A missing or null attribute therefore counts as supported.
            bool isDocumentBox = !string.Equals(docboxSupport, "FALSE", StringComparison.OrdinalIgnoreCase);
            // The user box option and the store option below use opposite visibility, so exactly
            // one of them is shown for any attribute value.
            userBoxIndexInfo.IsVisible = isDocumentBox;
            lst.Add(userBoxIndexInfo);

            // store
            IEnumerable<object> enValuesStore = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo storeInfo = new FeatureOptionSetInfo(FeatureOptionType.PrintModeData_bStore, enValuesStore);
            storeInfo.SetValue(printModeData.bStore);
            // Store is visible only when document box support is off, the inverse of the user box
            // option.
            storeInfo.IsVisible = !isDocumentBox;
            lst.Add(storeInfo);

            // hold mode
            var enValues = this.service.GetSetForOption(CapabilityType.ftPrintMode)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo holdModeInfo = new FeatureOptionSetInfo(FeatureOptionType.PrintModeData_wHoldMode, enValues);
            // wHoldMode is cast to ushort so the value has the same type as the UInt16 values this
            // builder uses elsewhere; without the cast a boxed value of another type would not be
            // equal to a ushort.
            holdModeInfo.SetValue((ushort)printModeData.wHoldMode);
            lst.Add(holdModeInfo);

            // userid
            FeatureOptionTextInfo userIdInfo = new FeatureOptionTextInfo(FeatureOptionType.PrintModeData_szUserId);
            userIdInfo.SetValue(printModeData.szUserId);
            lst.Add(userIdInfo);

            // jobname
            FeatureOptionTextInfo jobNameInfo = new FeatureOptionTextInfo(FeatureOptionType.PrintModeData_szJobName);
            jobNameInfo.SetValue(printModeData.szJobName);
            lst.Add(jobNameInfo);

            // pass
            FeatureOptionTextInfo passInfo = new FeatureOptionTextInfo(FeatureOptionType.PrintModeData_szPassword);
            passInfo.SetValue(printModeData.szPassword);
            lst.Add(passInfo);

            // confirm
            string confirm = this.service.GetCapabilityAttribute(CapabilityType.ftPrintMode, "CONFIRMPRINT");
            // Unlike the document box check, confirmation is shown only when the attribute is
            // explicitly TRUE; a missing attribute hides it.
            bool isConfirm = string.Equals(confirm, "TRUE", StringComparison.OrdinalIgnoreCase);
            IEnumerable<object> enValuesConfirm = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo confirmInfo = new FeatureOptionSetInfo(FeatureOptionType.PrintModeData_wConfirm, enValuesConfirm);
            confirmInfo.SetValue(printModeData.wConfirm);
            confirmInfo.IsVisible = isConfirm;
            lst.Add(confirmInfo);

            // The date and time is a plain option carrying stDateTime as is, with no allowed set.
            FeatureOptionInfo dateInfo = new FeatureOptionInfo(FeatureOptionType.PrintModeData_stDateTime);
            dateInfo.SetValue(printModeData.stDateTime);
            lst.Add(dateInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftJobAccounting
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftJobAccounting(object o)
        {
            //// password, pincode, userid, confirm, encryption,permission
            var lst = new List<FeatureOptionInfo>(8);

            // o must be a JobAccountingData; all seven options read fields of this one instance.
            var data = (JobAccountingData)o;

            //// password
            FeatureOptionTextInfo passwordInfo = new FeatureOptionTextInfo(FeatureOptionType.JobAccounting_szPassword);
            passwordInfo.SetValue(data.szPassword);
            lst.Add(passwordInfo);

            //// pincode
            FeatureOptionTextInfo pincodeInfo = new FeatureOptionTextInfo(FeatureOptionType.JobAccounting_szPinCode);
            pincodeInfo.SetValue(data.szPinCode);
            lst.Add(pincodeInfo);

            //// userid
            FeatureOptionTextInfo userIdInfo = new FeatureOptionTextInfo(FeatureOptionType.JobAccounting_szUserId);
            userIdInfo.SetValue(data.szUserId);
            lst.Add(userIdInfo);

            //// confirm
            string confirm = this.service.GetCapabilityAttribute(CapabilityType.ftJobAccounting, "CONFIRMPRINT");
            // Same rule as in print mode: confirmation is visible only for an explicit TRUE in the
            // ftJobAccounting attribute, and hidden when it is missing.
            bool isConfirm = string.Equals(confirm, "TRUE", StringComparison.OrdinalIgnoreCase);

            IEnumerable<object> enValuesConfirm = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo confirmInfo = new FeatureOptionSetInfo(FeatureOptionType.JobAccounting_wConfirm, enValuesConfirm);
            confirmInfo.SetValue(data.wConfirm);
            confirmInfo.IsVisible = isConfirm;
            lst.Add(confirmInfo);

            //// encryption
            IEnumerable<object> enValuesEncryption = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            // Encryption and permission use FeatureOptionSetWithAttributeInfo instead of the plain
            // set info, each with its own fixed 1/0 set.
            FeatureOptionSetWithAttributeInfo encryptionInfo = new FeatureOptionSetWithAttributeInfo(FeatureOptionType.JobAccounting_wEncryption, enValuesEncryption);
            encryptionInfo.SetValue(data.wEncryption);
            lst.Add(encryptionInfo);

            // permission
            IEnumerable<object> enValuesPermission = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetWithAttributeInfo permissionInfo = new FeatureOptionSetWithAttributeInfo(FeatureOptionType.JobAccounting_wPermission, enValuesPermission);
            permissionInfo.SetValue(data.wPermission);
            lst.Add(permissionInfo);

            // The accounting type set comes from the service and is the only device-reported set
            // in this builder.
            var enValues = this.service.GetSetForOption(CapabilityType.ftJobAccounting)
                .Select(el => (object)el).ToList();
            FeatureOptionSetInfo jobAccountingTypeInfo = new FeatureOptionSetInfo(FeatureOptionType.JobAccounting_wType, enValues);
            jobAccountingTypeInfo.SetValue(data.wType);
            lst.Add(jobAccountingTypeInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftDocumentType
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftDocumentType(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the document type code.
            var data = (UInt16)o;

            // The service is called now, but the Select projection runs only when the set is
            // enumerated.
            IEnumerable<object> enValues = this.service.GetSetForOption(CapabilityType.ftDocumentType).Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.DocumentType, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for grayscaleEnhancement
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftGrayscaleEnhancement(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; grayscale enhancement is a fixed 1/0 choice.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.GrayscaleEnhancement, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for FineEdgeTrapping
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftFineEdgeTrapping(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; fine edge trapping offers the fixed set 1 then 0.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.FineEdgeTrapping, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for PatternOptimizer
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPatternOptimizer(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; the pattern optimizer offers the fixed set 1 then 0.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.PatternOptimizer, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for AllTextBlack
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftAllTextBlack(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; all text black offers the fixed set 1 then 0.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.AllTextBlack, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for TonerSave
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftTonerSave(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (UInt16)o;

            // Toner save levels come from the service, unlike the fixed on/off features around it;
            // the eco builder reuses this same capability set.
            IEnumerable<object> enValues = this.service.GetSetForOption(CapabilityType.ftTonerSave).Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.TonerSave, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for SkipBlankPages
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftSkipBlankPages(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; skip blank pages offers the fixed set 1 then 0.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.SkipBlankPages, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftEcoPrintingConfirm
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftEcoPrintingConfirm(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; the confirmation offers the fixed set 1 then 0.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 1, 0 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingConfirm, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for FineEdge
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftFineEdge(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (UInt16)o;

            // Fine edge, fine trapping and darken text each take their allowed set from the
            // service, while fine edge trapping above uses a fixed set.
            IEnumerable<object> enValues = this.service.GetSetForOption(CapabilityType.ftFineEdge).Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.FineEdge, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for FineTrapping
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftFineTrapping(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (UInt16)o;

            // The allowed values are exactly what the service reports for ftFineTrapping.
            IEnumerable<object> enValues = this.service.GetSetForOption(CapabilityType.ftFineTrapping).Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.FineTrapping, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for RasterCompression
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftRasterCompression(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (UInt16)o;

            // Raster compression offers four fixed values, 0 through 3, in ascending order.
            IEnumerable<object> enValues = new List<UInt16>()
            {
                0,
                1,
                2,
                3
            }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.RasterCompression, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for WaterMark
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftWaterMark(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a WatermarkData; this also holds when o is the edit-item constant, which
            // the cast accepts before the comparison below.
            var currentData = (WatermarkData)o;
            var lang = new LangService(this.service);

            var watermarks = new List<object>();
            // The watermark from the service's default DevMode goes first, so it leads the list
            // ahead of the ones featureService returns.
            var data = this.service.DefaultDevMode.GetFeatureData<WatermarkData>(CapabilityType.ftWaterMark);
            watermarks.Add(data);
            watermarks.AddRange(this.featureService.GetWatermarks().Cast<object>());
            // Distinct uses the Equals of the stored objects and keeps the first occurrence, so a
            // stored watermark equal to the default one is dropped.
            watermarks = watermarks.Distinct().ToList();

            // Matching ignores the charset, so the current watermark is found even when only its
            // charset differs from a list entry.
            var index = watermarks.FindIndex(w => WatermarkData.WithoutCharsetComparer.Equals((WatermarkData)w, currentData));
            if (index < 0)
            {
                // When no match is found, index points just past the current entries. That slot is
                // filled either by the current watermark or, if it is not added, by the edit item
                // appended below.
                index = watermarks.Count;

                // When o is the edit-item constant it is not added here, so index lands on the
                // edit item appended later. Trace: three watermarks give index 3; with the
                // constant, the edit item becomes element 3 and is selected; with a new watermark
                // C, C becomes element 3 and the edit item element 4.
                if (!object.Equals(SpecialConstants.WatermarkCombo_EditItem, o))
                {
                    watermarks.Add(currentData);
                }
            }
            else
            {
                // On a match, the entry takes the current charset, so the selected item carries
                // the charset the caller actually uses.
                var item = (WatermarkData)watermarks[index];
                item.wCharset = currentData.wCharset;
                // The changed copy is written back into the list, which is needed when
                // WatermarkData is a value type, since changing the local copy alone would not
                // change the list entry.
                watermarks[index] = item;
            }

            // The edit item is always the last entry, after every real watermark.
            watermarks.Add(SpecialConstants.WatermarkCombo_EditItem);

            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.WaterMark_szName, watermarks);
            // The selection is read from the list at index, never from o directly.
            optInfo.SetValue(watermarks[index]);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for DarkenText
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftDarkenText(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the darken text level.
            var data = (UInt16)o;

            IEnumerable<object> enValues = this.service.GetSetForOption(CapabilityType.ftDarkenText).Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.DarkenText, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for EcoPreview
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftEcoPreview(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            var data = (UInt16)o;

            // The FPPT attribute changes which code means on: TRUE, ignoring case, gives 2,
            // anything else, including a missing attribute, gives 1.
            string attr = this.service.GetCapabilityAttribute(CapabilityType.ftEcoPreview, "FPPT");

            ushort valueOn = 1;
            if (string.Equals(attr, "TRUE", StringComparison.OrdinalIgnoreCase))
            {
                valueOn = 2;
            }

            // The set always has two entries, 0 and the chosen on value, so it is [0, 1] or [0,
            // 2].
            IEnumerable<object> enValues = new List<UInt16>() 
            {
                0,
                valueOn
            }.Select(el => (object)el);

            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPreview, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftEco
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftEco(object o)
        {
            //// get capability eco printing preview
            CapabilityType ecoPrintingCap = this.service.GetCapabilityType("EcoPrintingPreview");

            // The capacity hint is nine, while ten options are added below.
            List<FeatureOptionInfo> lst = new List<FeatureOptionInfo>(9);

            // o must be an EcoPrintingData; its nested Layout and Duplex parts supply several of
            // the values.
            var data = (EcoPrintingData)o;

            // The layout mode set is fixed and listed in the order 0, 1, 3, 2, 4; the order in the
            // set is not ascending.
            IEnumerable<object> enValues = new List<UInt16>()
            {
                    0,
                    1,
                    3,
                    2,
                    4
            }.Select(el => (object)el);
            FeatureOptionSetInfo ecoLayoutInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_Layout_wLayoutMode, enValues);
            ecoLayoutInfo.SetValue(data.Layout.wLayoutMode);
            lst.Add(ecoLayoutInfo);

            //// Duplex
            IEnumerable<object> enValuesDuplex = this.service.GetSetForOption(CapabilityType.ftDuplex)
                .Select(el => (object)el);
            FeatureOptionSetInfo ecoDuplexInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_Duplex_wDuplex, enValuesDuplex);
            ecoDuplexInfo.SetValue(data.Duplex.wDuplex);
            lst.Add(ecoDuplexInfo);

            //// N Page
            IEnumerable<object> enValuesNup = new List<UInt16>()
            {
                0,
                1,
                2,
                3,
                4,
                5
            }.Select(el => (object)el);
            FeatureOptionSetInfo ecoNupCountInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_Layout_wNupCount, enValuesNup);
            ecoNupCountInfo.SetValue(data.Layout.wNupCount);
            lst.Add(ecoNupCountInfo);

            //// border
            var enValuesBorder = this.service.GetSetForOption(CapabilityType.ctNupBorder)
                .Select(el => (object)el);

            FeatureOptionSetInfo ecoNupBorderInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_Layout_wNupBorder, enValuesBorder);
            ecoNupBorderInfo.SetValue(data.Layout.wNupBorder);
            lst.Add(ecoNupBorderInfo);

            //// layout
            IEnumerable<object> enValuesLayout = new List<UInt16>()
            {
                0,
                4,
                2,
                3,
                1,
            }.Select(el => (object)el);

            FeatureOptionSetInfo ecoNupLayoutInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_Layout_wNupLayout, enValuesLayout);
            ecoNupLayoutInfo.SetValue(data.Layout.wNupLayout);
            lst.Add(ecoNupLayoutInfo);

            // colormode
            IEnumerable<object> enValuesColor = new List<UInt16>() 
            {
                1,
                0
            }.Select(el => (object)el);
            FeatureOptionSetInfo ecoColorModeInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_wColorMode, enValuesColor);
            ecoColorModeInfo.SetValue(data.wColorMode);
            lst.Add(ecoColorModeInfo);

            // skip blank page
            IEnumerable<object> enValuesBlankPage = new List<UInt16>()
            {
                1,
                0
            }.Select(el => (object)el);
            FeatureOptionSetInfo ecoSkipBlankPagesInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_bSkipBlankPages, enValuesBlankPage);
            ecoSkipBlankPagesInfo.SetValue(data.bSkipBlankPages);
            lst.Add(ecoSkipBlankPagesInfo);

            // toner save
            IEnumerable<object> enValuesTonerSave = this.service.GetSetForOption(CapabilityType.ftTonerSave)
                .Select(el => (object)el);
            FeatureOptionSetInfo ecoTonerInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_wTonerSave, enValuesTonerSave);
            ecoTonerInfo.SetValue(data.wTonerSave);
            lst.Add(ecoTonerInfo);

            // password
            FeatureOptionTextInfo ecoPasswordInfo = new FeatureOptionTextInfo(FeatureOptionType.EcoPrintingData_szPassword);
            ecoPasswordInfo.SetValue(data.szPassword);
            lst.Add(ecoPasswordInfo);

            // protect
            IEnumerable<object> enValuesProtect = new List<UInt16>() 
            {
                0,
                1,
                2
            }.Select(el => (object)el);
            FeatureOptionSetInfo ecoTypeInfo = new FeatureOptionSetInfo(FeatureOptionType.EcoPrintingData_wType, enValuesProtect);
            ecoTypeInfo.SetValue(data.wType);
            lst.Add(ecoTypeInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftFirstPage
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftFirstPage(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a FirstLastPageData; only its paper source is shown.
            var data = (FirstLastPageData)o;

            // The allowed sources come from ctFirstPageSource, not from ftPaperSource, so the
            // first page can offer a different set than the main paper source.
            IEnumerable<object> enValues = this.service.GetSetForOption(CapabilityType.ctFirstPageSource).Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.FirstLastPage_wPaperSource, enValues);
            optInfo.SetValue(data.wPaperSource);
            lst.Add(optInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftScaling
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftScaling(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a ScalingData; the fit-to-page paper size is read from its nested FitPage
            // part.
            var data = (ScalingData)o;

            //// paper size
            var lstPaperSize = this.service.GetSetForOption(CapabilityType.ftPaperSize);
            // The paper size set from the handler service is replaced by the set that
            // featureService returns for scaling. Only that returned set is offered.
            lstPaperSize = this.featureService.UpdateSetForScalingPaperSize(lstPaperSize);
            // Sized from the returned set's Count, so the result of UpdateSetForScalingPaperSize
            // must be non-null.
            List<object> enValues = new List<object>(lstPaperSize.Count);
            enValues.AddRange(lstPaperSize.Select(el => (object)el));
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.ScalingData_FitPage_wPaperSize, enValues);
            optInfo.SetValue(data.FitPage.wPaperSize);
            lst.Add(optInfo);

            //// scaling mode
            List<object> values = new List<object>() 
            {
                DevModeDef.ScalingMode.ScalingEnlargeReduce,
                DevModeDef.ScalingMode.ScalingFitToPage
            };
            FeatureOptionSetInfo scalingModeInfo = new FeatureOptionSetInfo(FeatureOptionType.ScalingData_wScalingMode, values);
            scalingModeInfo.SetValue(data.wScalingMode);
            lst.Add(scalingModeInfo);

            //// min er ratio
            ushort min = 25;
            string minRatio = this.service.GetCapabilityAttribute(CapabilityType.ftScaling, "MINRATIO");
            if (!string.IsNullOrEmpty(minRatio))
            {
                // The attribute is parsed as base 10; a non-numeric string throws FormatException
                // and a value above 65535 throws OverflowException, and neither is caught here.
                min = Convert.ToUInt16(minRatio, 10);
            }

            // The enlarge/reduce ratio range is min through 400. Trace: MINRATIO "10" gives 10 to
            // 400; no attribute gives 25 to 400.
            FeatureOptionIntRangeInfo erRatioInfo = new FeatureOptionIntRangeInfo(FeatureOptionType.ScalingData_wERRatio, min, 400);
            erRatioInfo.SetValue(data.wERRatio);
            lst.Add(erRatioInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftLayout
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftLayout(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a LayoutData; its normal and booklet fields feed different options below.
            var data = (LayoutData)o;

            // Duplex support decides whether the fourth layout mode can be offered.
            bool duplexSupport = this.featureService.IsCapabilityEnabled(CapabilityType.ftDuplex);

            //// mode
            List<ushort> enValuesMode = new List<ushort>()
            {
                0,
                1,
                2,
            };

            // Mode 3 is added only with duplex enabled. Trace: enabled gives [0, 1, 2, 3],
            // otherwise [0, 1, 2]; a stored mode of 3 is then outside the offered set.
            if (duplexSupport)
            {
                enValuesMode.Add(3);
            }

            FeatureOptionSetInfo modeInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wLayoutMode,
                enValuesMode.Select(el => (object)el));
            modeInfo.SetValue(data.wLayoutMode);
            lst.Add(modeInfo);

            //// nup count
            IEnumerable<object> enValuesNup = new List<UInt16>()
            {
                0,
                1,
                2,
                3,
                4,
                5
            }.Select(el => (object)el);

            // N-up count and booklet n-up count below share the same 0–5 set instance.
            FeatureOptionSetInfo nupCountInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wNupCount, enValuesNup);
            nupCountInfo.SetValue(data.wNupCount);
            lst.Add(nupCountInfo);

            ////same position for booklet nupcount 
            FeatureOptionSetInfo bookLetNupCountInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wBookletNupCount, enValuesNup);
            bookLetNupCountInfo.SetValue(data.wBookletNupCount);
            lst.Add(bookLetNupCountInfo);

            ////same position for booklet nupLayout
            IEnumerable<object> enValuesLayout = new List<UInt16>()
            {
                0,
                4,
                2,
                3,
                1,
            }.Select(el => (object)el);
            
            // Booklet n-up layout and plain n-up layout share the fixed order 0, 4, 2, 3, 1.
            FeatureOptionSetInfo bookLetNupLayoutInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wBookletNupLayout, enValuesLayout);
            bookLetNupLayoutInfo.SetValue(data.wBookletNupLayout);
            lst.Add(bookLetNupLayoutInfo);

            FeatureOptionSetInfo nupLayoutInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wNupLayout, enValuesLayout);
            nupLayoutInfo.SetValue(data.wNupLayout);
            lst.Add(nupLayoutInfo);

            //// border
            IEnumerable<object> enValuesBorder = this.service.GetSetForOption(CapabilityType.ctNupBorder)
                .Select(el => (object)el);
            FeatureOptionSetInfo nupBorderInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wNupBorder, enValuesBorder);
            // A single border option serves both modes: mode 3 shows wBookletNupBorder, every
            // other mode shows wNupBorder. Trace: wLayoutMode 3 with booklet border 1 and n-up
            // border 0 gives 1.
            nupBorderInfo.SetValue(data.wLayoutMode == 3 ? data.wBookletNupBorder : data.wNupBorder);
            lst.Add(nupBorderInfo);

            // poster count
            IEnumerable<object> enValuesPosterCount = new List<UInt16>()
            {
                1,
                2,
                3
            }.Select(el => (object)el);
            FeatureOptionSetInfo posterCountInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wPosterCount, enValuesPosterCount);
            posterCountInfo.SetValue(data.wPosterCount);
            lst.Add(posterCountInfo);

            // poster overlap
            FeatureOptionIntRangeInfo posterOverlapInfo = new 
                FeatureOptionIntRangeInfo(FeatureOptionType.LayoutData_wPosterOverlap, 0, 254);
            posterOverlapInfo.SetValue(data.wPosterOverlap);
            lst.Add(posterOverlapInfo);

            // fold method
            IEnumerable<object> enValuesFoldMethod = new List<UInt16>()
            {
                0,
                1
            }.Select(el => (object)el);
            FeatureOptionSetInfo foldMethodInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_wFoldMethod, enValuesFoldMethod);
            foldMethodInfo.SetValue(data.wFoldMethod);
            lst.Add(foldMethodInfo);

            // sheet set
            FeatureOptionIntRangeInfo sheetSetInfo = new 
                FeatureOptionIntRangeInfo(FeatureOptionType.LayoutData_wSheetsPerSet, 1, 15);
            sheetSetInfo.SetValue(data.wSheetsPerSet);
            lst.Add(sheetSetInfo);

            // units
            IEnumerable<object> enValuesUnits = new List<UInt16>()
            {
                0,
                1
            }.Select(el => (object)el);
            FeatureOptionSetInfo unitsInfo = new FeatureOptionSetInfo(FeatureOptionType.LayoutData_bInchUnits, enValuesUnits);
            unitsInfo.SetValue(data.bInchUnits);
            lst.Add(unitsInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftCopies
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftCopies(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16 holding the copy count.
            var data = (UInt16)o;

            //// hard code
            FeatureOptionIntRangeInfo copyCountInfo = new FeatureOptionIntRangeInfo(FeatureOptionType.Copies, 1, 999);
            copyCountInfo.SetValue(data);
            lst.Add(copyCountInfo);

            return lst;
        }

        /// <summary>
        /// Gets the options for ftPreviewLayout
        /// </summary>
        /// <param name="o">object value</param>
        /// <returns>list of feature options</returns>
        private List<FeatureOptionInfo> GetOptionsFor_ftPreviewLayout(object o)
        {
            var lst = new List<FeatureOptionInfo>(1);

            // o must be a boxed UInt16; preview layout is a fixed choice of 0 or 1, with 0 first.
            var data = (UInt16)o;

            IEnumerable<object> enValues = new List<UInt16>() { 0, 1 }.Select(el => (object)el);
            FeatureOptionSetInfo optInfo = new FeatureOptionSetInfo(FeatureOptionType.PreviewLayout, enValues);
            optInfo.SetValue(data);
            lst.Add(optInfo);

            return lst;
        }

        #endregion Private methods
    }
}
