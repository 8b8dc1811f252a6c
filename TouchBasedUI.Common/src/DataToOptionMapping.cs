/*
 * Keeps a fixed table from each capability group to the feature options that belong to it, and
 * answers lookups in both directions: from a group to its option list, and from an option back to
 * its group. It also maps each color-adjustment option to a getter and setter pair over
 * ColorAdjustmentData, so a caller can read or write one field by option type. Each pair is built
 * as a typed OptionBinding and stored under the untyped base class, so callers pass the data and
 * the value as object. A write hands back the updated data, and the caller has to keep that result
 * in place of what it passed in. Both tables are static and are built once, when the class is
 * first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TouchBasedUI.Common;


namespace TouchBasedUI.Common
{
    /// <summary>
    /// Maps each capability group to the options it contains, and reads or writes color-adjustment
    /// fields by option.
    /// </summary>
    public static class DataToOptionMapping
    {

        /// <summary>
        /// An option should appear under only one capability; GetCapabilityType returns the first
        /// group that lists it.
        /// </summary>
        static readonly Dictionary<CapabilityType, List<FeatureOptionType>> DataToOptionMap = new Dictionary<CapabilityType, List<FeatureOptionType>>()
        {
            {CapabilityType.ftOrientation, new List<FeatureOptionType>(){FeatureOptionType.OrientationData_wOrientation, FeatureOptionType.OrientationData_wRotate, FeatureOptionType.OrientationData_bMirror}},
            {CapabilityType.ftQuality, new List<FeatureOptionType>(){FeatureOptionType.QualityData_wQuality, FeatureOptionType.QualityData_bGlossy}},
            {CapabilityType.ftColorMode, new List<FeatureOptionType>(){FeatureOptionType.ColorModeData_wColorMode, FeatureOptionType.ColorModeData_bBlackOptimization}},
            {CapabilityType.ftPaperSize, new List<FeatureOptionType>(){FeatureOptionType.PaperSizeData_wPaperSize, FeatureOptionType.PaperSizeData_wPaperLength, FeatureOptionType.PaperSizeData_wPaperWidth, FeatureOptionType.PaperSizeData_szFormName, FeatureOptionType.PaperSizeData_bInchUnits}},
            {CapabilityType.ftCopies, new List<FeatureOptionType>(){FeatureOptionType.Copies}},
            {CapabilityType.ftDuplex, new List<FeatureOptionType>(){FeatureOptionType.DuplexData_wDuplex, FeatureOptionType.DuplexData_wReverse}},
            {CapabilityType.ftDuplexManual, new List<FeatureOptionType>(){FeatureOptionType.DuplexManualData_wDuplex, FeatureOptionType.DuplexManualData_wReverse}},
            {CapabilityType.ftScaling, new List<FeatureOptionType>(){FeatureOptionType.ScalingData_wScalingMode, FeatureOptionType.ScalingData_wERRatio, FeatureOptionType.ScalingData_bMinMargin, FeatureOptionType.ScalingData_bAutoSettings, FeatureOptionType.ScalingData_FitPage_wPaperSize, FeatureOptionType.ScalingData_FitPage_wPaperLength, FeatureOptionType.ScalingData_FitPage_wPaperWidth, FeatureOptionType.ScalingData_FitPage_szFormName, FeatureOptionType.ScalingData_FitPage_bInchUnits}},
            {CapabilityType.ftLayout, new List<FeatureOptionType>(){FeatureOptionType.LayoutData_wLayoutMode, FeatureOptionType.LayoutData__isBooklet, FeatureOptionType.LayoutData__isPoster, FeatureOptionType.LayoutData_wNupCount, FeatureOptionType.LayoutData_wNupBorder, FeatureOptionType.LayoutData_wNupLayout, FeatureOptionType.LayoutData_wPosterCount, FeatureOptionType.LayoutData_wPosterOverlap, FeatureOptionType.LayoutData_wFoldMethod, FeatureOptionType.LayoutData_wSheetsPerSet, FeatureOptionType.LayoutData_bNoneReducedBooklet, FeatureOptionType.LayoutData_wGutter, FeatureOptionType.LayoutData_bPassOnTheRightPage, FeatureOptionType.LayoutData_wBookletNupCount, FeatureOptionType.LayoutData_wBookletNupBorder, FeatureOptionType.LayoutData_wBookletNupLayout, FeatureOptionType.LayoutData_bInchUnits}},
            {CapabilityType.ftPaperType, new List<FeatureOptionType>(){ FeatureOptionType.PaperType}},
            {CapabilityType.ftPaperSource, new List<FeatureOptionType>(){FeatureOptionType.PaperSource, FeatureOptionType.FirstLastPage_wPaperSource}},
            {CapabilityType.ftOptionalTray, new List<FeatureOptionType>(){FeatureOptionType.OptionalTrayData_wOptTray, FeatureOptionType.OptionalTrayData_wOptTray2, FeatureOptionType.OptionalTrayData_wOptTray3, FeatureOptionType.OptionalTrayData_wOptTray4, FeatureOptionType.OptionalTrayData_wOptTray5, FeatureOptionType.OptionalTrayData_wOptTray6}},
            {CapabilityType.ftPrintOrder, new List<FeatureOptionType>(){FeatureOptionType.PrintOrder}},
            {CapabilityType.ftOutputBin, new List<FeatureOptionType>(){FeatureOptionType.OutputBin}},
            {CapabilityType.ftOptionalOutBin, new List<FeatureOptionType>(){FeatureOptionType.OptionalOutBin}},

            {CapabilityType.ftOptionalInnerOutBin, new List<FeatureOptionType>(){FeatureOptionType.OptionalInnerOutBin}},
            {CapabilityType.ftPrintMode, new List<FeatureOptionType>(){FeatureOptionType.PrintModeData_wUserBoxIndex, FeatureOptionType.PrintModeData_wConfirm, FeatureOptionType.PrintModeData_wHoldMode, FeatureOptionType.PrintModeData_bStore, FeatureOptionType.PrintModeData_szJobName, FeatureOptionType.PrintModeData_szUserId, FeatureOptionType.PrintModeData_szPassword, FeatureOptionType.PrintModeData__szPasswordConfirm, FeatureOptionType.PrintModeData_stDateTime, FeatureOptionType.PrintModeData_bOptionalHDD}},
            {CapabilityType.ftStapler, new List<FeatureOptionType>(){FeatureOptionType.StaplerData_wStapler, FeatureOptionType.StaplerData_wStaplerPosition}},
            {CapabilityType.ftCollate, new List<FeatureOptionType>(){FeatureOptionType.Collate}},
            {CapabilityType.ftDocumentType, new List<FeatureOptionType>(){FeatureOptionType.DocumentType}},
            {CapabilityType.ftGrayscaleEnhancement, new List<FeatureOptionType>(){FeatureOptionType.GrayscaleEnhancement}},
            {CapabilityType.ftFineEdgeTrapping, new List<FeatureOptionType>(){FeatureOptionType.FineEdgeTrapping}},
            {CapabilityType.ftPatternOptimizer, new List<FeatureOptionType>(){FeatureOptionType.PatternOptimizer}},
            {CapabilityType.ftAllTextBlack, new List<FeatureOptionType>(){FeatureOptionType.AllTextBlack}},
            {CapabilityType.ftTonerSave, new List<FeatureOptionType>(){FeatureOptionType.TonerSave}},
            {CapabilityType.ftSkipBlankPages, new List<FeatureOptionType>(){FeatureOptionType.SkipBlankPages}},
            {CapabilityType.ftFineEdge, new List<FeatureOptionType>(){FeatureOptionType.FineEdge}},
            {CapabilityType.ftFineTrapping, new List<FeatureOptionType>(){FeatureOptionType.FineTrapping}},
            {CapabilityType.ftRasterCompression, new List<FeatureOptionType>(){FeatureOptionType.RasterCompression}},
            {CapabilityType.ftDarkenText, new List<FeatureOptionType>(){FeatureOptionType.DarkenText}},
            {CapabilityType.ftEco, new List<FeatureOptionType>(){FeatureOptionType.EcoPrintingData_wType, FeatureOptionType.EcoPrintingData_wDeviceStatus, FeatureOptionType.EcoPrintingData_Duplex_wDuplex, FeatureOptionType.EcoPrintingData_Duplex_wReverse, FeatureOptionType.EcoPrintingData_Layout_wLayoutMode, FeatureOptionType.EcoPrintingData_Layout_wNupCount, FeatureOptionType.EcoPrintingData_Layout_wNupBorder, FeatureOptionType.EcoPrintingData_Layout_wNupLayout, FeatureOptionType.EcoPrintingData_Layout_wPosterCount, FeatureOptionType.EcoPrintingData_Layout_wPosterOverlap, FeatureOptionType.EcoPrintingData_Layout_wFoldMethod, FeatureOptionType.EcoPrintingData_Layout_wSheetsPerSet, FeatureOptionType.EcoPrintingData_Layout_bNoneReducedBooklet, FeatureOptionType.EcoPrintingData_Layout_wGutter, FeatureOptionType.EcoPrintingData_Layout_bPassOnTheRightPage, FeatureOptionType.EcoPrintingData_Layout_wBookletNupCount, FeatureOptionType.EcoPrintingData_Layout_wBookletNupBorder, FeatureOptionType.EcoPrintingData_Layout_wBookletNupLayout, FeatureOptionType.EcoPrintingData_Layout_bInchUnits, FeatureOptionType.EcoPrintingData_wColorMode, FeatureOptionType.EcoPrintingData_wQuality, FeatureOptionType.EcoPrintingData_wTonerSave, FeatureOptionType.EcoPrintingData_bSkipBlankPages, FeatureOptionType.EcoPrintingData_szPassword}},
            {CapabilityType.ftEcoPreview, new List<FeatureOptionType>(){FeatureOptionType.EcoPreview}},
            {CapabilityType.ftWaterMark, new List<FeatureOptionType>(){FeatureOptionType.WaterMark_wType, FeatureOptionType.WaterMark_wSize, FeatureOptionType.WaterMark_wAngle, FeatureOptionType.WaterMark_bFirstPage, FeatureOptionType.WaterMark_wStyle, FeatureOptionType.WaterMark_dwColor, FeatureOptionType.WaterMark_szText, FeatureOptionType.WaterMark_szName, FeatureOptionType.WaterMark_szFaceName, FeatureOptionType.WaterMark_wCharset, FeatureOptionType.WaterMark_wAlignment, FeatureOptionType.WaterMark_wScale}},
            {CapabilityType.ftAdjustment, new List<FeatureOptionType>(){FeatureOptionType.ColorAdjustment_wBrightness, FeatureOptionType.ColorAdjustment_wContrast, FeatureOptionType.ColorAdjustment_wSaturation, FeatureOptionType.ColorAdjustment_wRed, FeatureOptionType.ColorAdjustment_wGreen, FeatureOptionType.ColorAdjustment_wBlue, FeatureOptionType.ColorAdjustment_bColorMode}},
            {CapabilityType.ftJobAccounting, new List<FeatureOptionType>(){FeatureOptionType.JobAccounting, FeatureOptionType.JobAccounting__szPasswordConfirm, FeatureOptionType.JobAccounting_szPassword, FeatureOptionType.JobAccounting_szPinCode, FeatureOptionType.JobAccounting_szUserId, FeatureOptionType.JobAccounting_wAdmin, FeatureOptionType.JobAccounting_wConfirm, FeatureOptionType.JobAccounting_wEncryption, FeatureOptionType.JobAccounting_wPermission, FeatureOptionType.JobAccounting_wType}},
            {CapabilityType.ftPreviewLayout, new List<FeatureOptionType>(){FeatureOptionType.PreviewLayout}},
            {CapabilityType.ftEcoPrintingConfirm, new List<FeatureOptionType>(){FeatureOptionType.EcoPrintingConfirm}},
        };

        /// <summary>
        /// Returns the list held in the map, not a copy, so changes made by a caller alter the
        /// mapping for everyone.
        /// </summary>
        public static List<FeatureOptionType> GetOptionTypes(CapabilityType type)
        {
            // The lookup itself is done by Helpers.FindObject, so what comes back for a group with
            // no entry depends on that helper. Each CapabilityType appears only once in the
            // initializer. A repeated key would make the Dictionary Add throw while the static
            // fields are initialized, and every member of this class would then fail with
            // TypeInitializationException.
            return Helpers.FindObject(DataToOptionMap, type);
        }

        /// <summary>
        /// Scans every group's list in turn until it finds one that contains the option, so the
        /// cost grows with the total number of listed options. Example: FirstLastPage_wPaperSource
        /// is listed under ftPaperSource next to PaperSource, so the scan stops at that entry and
        /// returns ftPaperSource.
        /// </summary>
        public static CapabilityType GetCapabilityType(FeatureOptionType type)
        {
            // For an option listed under no group this returns default(CapabilityType), the enum
            // member whose value is zero, with no error.
            return DataToOptionMap.FirstOrDefault(el=>el.Value.Contains(type)).Key;
        }


        /// <summary>
        /// Only color-adjustment options have bindings; looking up any other option type through
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<FeatureOptionType, OptionBinding> FeatureOptionBindings = new Dictionary<FeatureOptionType, OptionBinding>()
        {   // ColorAdjustment
            {
                FeatureOptionType.ColorAdjustment_wBrightness, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.wBrightness,
                    (data, value) => { data.wBrightness = value; return data; }
                )
            },
            {
                FeatureOptionType.ColorAdjustment_wContrast, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.wContrast,
                    (data, value) => { data.wContrast = value; return data; }
                )
            },
            {
                FeatureOptionType.ColorAdjustment_wSaturation, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.wSaturation,
                    (data, value) => { data.wSaturation = value; return data; }
                )
            },
            {
                FeatureOptionType.ColorAdjustment_wRed, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.wRed,
                    (data, value) => { data.wRed = value; return data; }
                )
            },
            {
                FeatureOptionType.ColorAdjustment_wGreen, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.wGreen,
                    (data, value) => { data.wGreen = value; return data; }
                )
            },
            {
                FeatureOptionType.ColorAdjustment_wBlue, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.wBlue,
                    (data, value) => { data.wBlue = value; return data; }
                )
            },
            {
                FeatureOptionType.ColorAdjustment_bColorMode, new OptionBinding<ColorAdjustmentData, ushort>(
                    (data) => data.bColorMode,
                    (data, value) => { data.bColorMode = value; return data; }
                )
            },
        };
        
        
        /// <summary>
        /// Untyped view of a binding, so callers can read and write a field without knowing the
        /// data type.
        /// </summary>
        public abstract class OptionBinding
        {
            /// <summary>
            /// Takes the data as a boxed object and returns the bound field boxed. For every entry
            /// in FeatureOptionBindings the result is a boxed ushort, so it must be unboxed as
            /// ushort and not as int.
            /// </summary>
            public abstract object GetValue(object data);
            /// <summary>
            /// Returns the data after the field is written. Callers should store that result in
            /// place of the object they passed in, because the change is made to the data the
            /// setter received.
            /// </summary>
            public abstract object SetValue(object data, object value);
        }

        /// <summary>
        /// Setter returns the data because a value-type argument is modified as a copy; callers
        /// must use the returned value, not the object they passed in.
        /// </summary>
        class OptionBinding<TData, TValue> : OptionBinding
        {
            /// <summary>
            /// Public and writable, but the generic class is private to DataToOptionMapping, so
            /// only code in this class can replace the accessor. The table entries set it once,
            /// through the constructor.
            /// </summary>
            public Func<TData, TValue> Getter;
            /// <summary>
            /// Gets the current data and the new value and returns the data with the field changed.
            /// In each table entry the lambda assigns one field and returns its own data parameter.
            /// </summary>
            public Func<TData, TValue, TData> Setter;

            /// <summary>
            /// Neither delegate is checked for null. With a null delegate, the matching untyped
            /// call returns null instead of throwing.
            /// </summary>
            public OptionBinding(Func<TData, TValue> getter, Func<TData, TValue, TData> setter)
            {
                // The delegates are stored as given, so the binding uses exactly the lambdas from
                // the initializer.
                this.Getter = getter;
                this.Setter = setter;
            }

            /// <summary>
            /// Casts to TData, so data of the wrong type throws InvalidCastException; a null Getter
            /// yields null.
            /// </summary>
            public override object GetValue(object data)
            {
                // Example: for the ColorAdjustment_wBrightness binding and data whose wBrightness
                // is 50, this casts the data, calls the lambda and returns a boxed ushort 50.
                return Getter != null
                    ? Getter((TData)data)
                    : null;
            }

            /// <summary>
            /// value must be boxed as exactly TValue; a boxed int where TValue is ushort throws
            /// InvalidCastException on unboxing.
            /// </summary>
            public override object SetValue(object data, object value)
            {
                // Example: SetValue(data, (ushort)80) on the ColorAdjustment_wContrast binding
                // unboxes both arguments, sets wContrast to 80 and returns the data boxed again as
                // object. With a null Setter the result is null, not the data passed in.
                return Setter != null
                    ? Setter((TData)data, (TValue)value)
                    : null;
            }
        }
    }
}
