using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TouchBasedUI.Common.Services
{
    /// <summary>
    /// Keeps a DevMode free of values the printer's rules disallow: after a change, every other
    /// option whose value became disabled is moved to an allowed one.
    /// </summary>
    public class FeatureConstraints
    {
        readonly FeatureHandlerService featureHandler;

        internal FeatureConstraints(FeatureHandlerService featureHandler)
        {
            this.featureHandler = featureHandler;
        }

        /// <summary>
        /// Checks the options of FeatureService.CapabilityByFeatureOption in curDevMode, leaving
        /// the feature that was changed alone. A disabled value gets the default DevMode's value
        /// where that one is allowed, else the first allowed value of its set. The changed
        /// capabilities are listed in affected, and toolTip tells why they changed.
        /// </summary>
        internal void ValidateUI(CapabilityType curFeature, FeatureHandlerService.DevMode prevDevMode, FeatureHandlerService.DevMode curDevMode, FeatureHandlerService.DevMode defDevMode, ref string toolTip, bool resolve, out List<CapabilityType> affected, string prefix)
        {
            affected = new List<CapabilityType>();
            var messages = new List<string>();
            foreach (var pair in FeatureService.CapabilityByFeatureOption)
            {
                CapabilityType dataCt = DataToOptionMapping.GetCapabilityType(pair.Key);
                if (dataCt == curFeature || dataCt == CapabilityType.ftUnknown)
                    continue;
                object data = curDevMode.GetFeatureData<object>(dataCt);
                object value = GetOptionValue(pair.Key, data);
                if (!(value is ushort))
                    continue;
                List<FeatureReason> reasons;
                if (curDevMode.GetCapabilityState(pair.Value, (ushort)value, out reasons) != FeatureState.fsDisabled || !resolve)
                    continue;

                object defValue = GetOptionValue(pair.Key, defDevMode.GetFeatureData<object>(dataCt));
                var candidates = new List<ushort>();
                if (defValue is ushort)
                    candidates.Add((ushort)defValue);
                candidates.AddRange(featureHandler.GetSetForOption(pair.Value));
                List<FeatureReason> unused;
                foreach (ushort candidate in candidates)
                {
                    if (curDevMode.GetCapabilityState(pair.Value, candidate, out unused) == FeatureState.fsDisabled)
                        continue;
                    curDevMode.SetFeature(SetOptionValue(pair.Key, data, candidate), dataCt);
                    affected.Add(dataCt);
                    messages.Add(GetReasonMessage(reasons, prefix));
                    break;
                }
            }
            if (messages.Count > 0)
                toolTip = string.Join(Environment.NewLine, messages);
        }

        /// <summary>
        /// The reasons' texts, each localised in the "Reasons" section, after the prefix.
        /// </summary>
        public string GetReasonMessage(List<FeatureReason> reasons, string prefix)
        {
            var texts = reasons.OrEmpty().Distinct().Select(reason => featureHandler.GetLocalizedString("Reasons", reason.ToString()));
            return (prefix ?? string.Empty) + string.Join(" ", texts);
        }

        /// <summary>
        /// An option's value in its feature data: the data itself for a plain value, else the
        /// field path its name gives after the data's name (ScalingData_FitPage_wPaperSize is
        /// FitPage.wPaperSize). Null where the data has no such field.
        /// </summary>
        static object GetOptionValue(FeatureOptionType type, object data)
        {
            if (data == null || data is ushort)
                return data;
            foreach (string name in FieldPath(type))
            {
                FieldInfo field = data.GetType().GetField(name);
                if (field == null)
                    return null;
                data = field.GetValue(data);
            }
            return data;
        }

        static object SetOptionValue(FeatureOptionType type, object data, ushort value)
        {
            if (data is ushort)
                return value;
            object target = data;
            string[] path = FieldPath(type).ToArray();
            for (int i = 0; i < path.Length - 1; i++)
                target = target.GetType().GetField(path[i]).GetValue(target);
            target.GetType().GetField(path[path.Length - 1]).SetValue(target, value);
            return data;
        }

        static IEnumerable<string> FieldPath(FeatureOptionType type)
        {
            return type.ToString().Split('_').Skip(1);
        }
    }
}
