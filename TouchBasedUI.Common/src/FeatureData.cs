using System.Collections.Generic;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// Feature data as the printer driver keeps it in a DevMode, one class per feature. Callers
    /// test these against null and edit them in place; a DevMode hands out copies.
    /// </summary>
    public class PaperSizeData
    {
        public ushort wPaperSize;
        public ushort wPaperLength;
        public ushort wPaperWidth;
        public string szFormName;
    }

    public class OrientationData
    {
        public ushort wOrientation;
        public ushort wRotate;
    }

    public class QualityData
    {
        public ushort wQuality;
        public ushort bGlossy;
    }

    public class ColorModeData
    {
        public ushort wColorMode;
        public ushort bBlackOptimization;
    }

    public class DuplexData
    {
        public ushort wDuplex;
    }

    public class ScalingData
    {
        public PaperSizeData FitPage;
        public ushort wScalingMode;
        public ushort wERRatio;
    }

    public class LayoutData
    {
        public ushort wLayoutMode;
        public ushort wNupCount;
        public ushort wNupBorder;
        public ushort wNupLayout;
        public ushort wPosterCount;
        public ushort wPosterOverlap;
        public ushort wFoldMethod;
        public ushort wSheetsPerSet;
        public ushort wBookletNupCount;
        public ushort wBookletNupBorder;
        public ushort wBookletNupLayout;
        public ushort bInchUnits;
    }

    public class StaplerData
    {
        public ushort wStapler;
    }

    public class PrintModeData
    {
        public string szUserId;
        public string szJobName;
        public string szPassword;
        public DevModeDef.HoldMode wHoldMode;
        public ushort wUserBoxIndex;
        public ushort bStore;
        public ushort wConfirm;
        public SystemTime stDateTime;
    }

    public class FirstLastPageData
    {
        public ushort wPaperSource;
    }

    public class EcoPrintingData
    {
        public ushort wType;
        public ushort wColorMode;
        public ushort wQuality;
        public ushort wTonerSave;
        public ushort bSkipBlankPages;
        public ushort wDeviceStatus;
        public string szPassword;
        public DuplexData Duplex;
        public LayoutData Layout;
    }

    public class JobAccountingData
    {
        public string szPassword;
        public string szPinCode;
        public string szUserId;
        public ushort wAdmin;
        public ushort wConfirm;
        public ushort wEncryption;
        public ushort wPermission;
        public ushort wType;
    }

    /// <summary>
    /// A user box of the device's document box; the list's position is the user box index.
    /// </summary>
    public class MailBoxData
    {
    }

    public class EcoOptions
    {
    }

    /// <summary>
    /// The driver's own description of a preset.
    /// </summary>
    public class NativePreset
    {
        public bool IsPredefined { get; internal set; }
    }

    public struct ColorAdjustmentData
    {
        public ushort wBrightness;
        public ushort wContrast;
        public ushort wSaturation;
        public ushort wRed;
        public ushort wGreen;
        public ushort wBlue;
        public ushort bColorMode;
    }

    public struct SystemTime
    {
    }
}

namespace TouchBasedUI.Common.Base
{
    public struct WatermarkData
    {
        public ushort wCharset;

        /// <summary>
        /// Two watermarks are the same one when they differ at most by their charset.
        /// </summary>
        public static readonly IEqualityComparer<WatermarkData> WithoutCharsetComparer = new CharsetIgnoringComparer();

        class CharsetIgnoringComparer : IEqualityComparer<WatermarkData>
        {
            public bool Equals(WatermarkData x, WatermarkData y)
            {
                x.wCharset = y.wCharset;
                return x.Equals(y);
            }

            public int GetHashCode(WatermarkData obj)
            {
                obj.wCharset = 0;
                return obj.GetHashCode();
            }
        }
    }
}
