using System.Collections.Generic;
using System.Linq;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// Texts of features, controls and values in the driver's language. The keywords come from the
    /// printer's capabilities and are localised in the section of their feature.
    /// </summary>
    public class LangService
    {
        readonly FeatureHandlerService featureHandler;

        internal LangService(FeatureHandlerService featureHandler)
        {
            this.featureHandler = featureHandler;
        }

        public string GetLocalizedString(string id, string name)
        {
            return featureHandler.GetLocalizedString(id, name);
        }

        public string GetLocalizedMessage(CapabilityType ct, string key)
        {
            return GetLocalizedMessage(featureHandler.GetCapabilityName(ct), key);
        }

        public string GetLocalizedMessage(string featureId, string key)
        {
            return featureHandler.GetLocalizedString(featureId, key);
        }

        /// <summary>
        /// The text of the option's own control (its id is the option's name), or else of its
        /// feature; null when neither has one.
        /// </summary>
        public string GetLabelText(FeatureOptionType type)
        {
            CapabilityType ct = DataToOptionMapping.GetCapabilityType(type);
            if (ct == CapabilityType.ftUnknown)
                return null;
            var descriptor = new FeatureService.FeatureDescriptor(featureHandler, ct);
            string text = descriptor.GetControlDesc(type.ToString()).Text;
            if (string.IsNullOrEmpty(text))
                text = descriptor.GetFeatureDesc().Text;
            return string.IsNullOrEmpty(text) ? null : text;
        }

        public string GetControlLocalizedString(CapabilityType ct, string ctrlId)
        {
            return new FeatureService.FeatureDescriptor(featureHandler, ct).GetControlDesc(ctrlId).Text;
        }

        public string GetItemLocalizedString(CapabilityType ct, string ctrlId, string itemId)
        {
            return new FeatureService.FeatureDescriptor(featureHandler, ct).GetItemDesc(ctrlId, itemId).Text;
        }

        /// <summary>
        /// The text of one value of the option: the item of the option's control whose id is the
        /// value, or the value itself where the driver names none.
        /// </summary>
        public string GetStringForValue(FeatureOptionType type, object value)
        {
            CapabilityType ct = DataToOptionMapping.GetCapabilityType(type);
            string text = GetItemLocalizedString(ct, type.ToString(), value.ToString());
            return string.IsNullOrEmpty(text) ? value.ToString() : text;
        }

        public Dictionary<object, string> GetStringsForSet(FeatureOptionType type, IEnumerable<object> set)
        {
            return set.Distinct().ToDictionary(value => value, value => GetStringForValue(type, value));
        }
    }
}
