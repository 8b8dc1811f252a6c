/*
 * Describes one preset setting as a feature type plus a raw value, and produces display text for
 * both. LocalizedName and LocalizedValue use the language service when one was supplied, and
 * otherwise fall back to the enum name or Value.ToString(). Some types get special handling. Paper
 * width, paper length, fit-to-page scaling and rotation use specific message keys. The scaling
 * ratio is shown as a percentage. N-up layout text comes from page-order strings built from the
 * orientation and N-up count given to the constructor.
 */
using System;
using System.Linq;

namespace TouchBasedUI.Common
{
    public class PresetDetailItem
    {
        public object Value;
        public FeatureOptionType Type;

        private readonly ushort orientValue;
        private readonly ushort nupCountValue;

        private LangService _langService;

        /// <summary>
        /// With this constructor the language service stays null, so both properties return
        /// unlocalized text, and the orientation and N-up count stay zero.
        /// </summary>
        public PresetDetailItem()
        {
        }
        public PresetDetailItem(LangService langservice, ushort orientValue, ushort nupCountValue)
        {
            _langService = langservice;
            this.orientValue = orientValue;
            this.nupCountValue = nupCountValue;
        }

        public string LocalizedName
        {
            get
            {
                if (_langService == null)
                    return Type.ToString();

                switch (Type)
                {
                    case FeatureOptionType.PaperSizeData_wPaperWidth:
                        {
                            var c = DataToOptionMapping.GetCapabilityType(Type);
                            return _langService.GetLocalizedMessage(c, "Width");
                        }
                    case FeatureOptionType.PaperSizeData_wPaperLength:
                        {
                            var c = DataToOptionMapping.GetCapabilityType(Type);
                            return _langService.GetLocalizedMessage(c, "Lenght");
                        }
                    case FeatureOptionType.ScalingData_FitPage_wPaperSize:
                        {
                            return _langService.GetLabelText(FeatureOptionType.ScalingData_wScalingMode);
                        }
                    case FeatureOptionType.OrientationData_wRotate:
                        {
                            return _langService.GetControlLocalizedString(CapabilityType.ftOrientation, "Rotate");
                        }
                }

                return _langService.GetLabelText(Type) ?? Type.ToString();
            }
        }
        public string LocalizedValue
        {
            get
            {
                switch (Type)
                {
                    case FeatureOptionType.ScalingData_wERRatio:
                        {
                            // Value must be a boxed ushort or the unboxing cast throws; for
                            // example, 150 gives "150%". This case is handled even without a
                            // language service.
                            return ((ushort)Value).ToString() + "%";
                        }
                    case FeatureOptionType.LayoutData_wNupLayout:
                        {
                            var orderHelper = new OrderHelper();
                            // Uses the orientation and N-up count captured at construction.
                            var orders = orderHelper.GetPageOrderStrings(orientValue, nupCountValue);
                            var c = DataToOptionMapping.GetCapabilityType(FeatureOptionType.LayoutData_wNupLayout);
                            // Each page-order string is replaced by its localized text, keeping
                            // the same keys; without a language service the strings stay as they are.
                            orders = orders.ToDictionary(pair => pair.Key, pair => _langService == null ? pair.Value : _langService.GetItemLocalizedString(c,"PageOrderCombo", pair.Value));
                            // Keys are matched against Value with object.Equals, and First throws
                            // if no key matches.
                            return orders.Where(i=> Equals(i.Key,Value)).Select(i => i.Value).First();
                        }
                }
                if (_langService == null)
                    return Value.ToString();

                return _langService.GetStringForValue(Type, Value);
            }
        }
    }
}
