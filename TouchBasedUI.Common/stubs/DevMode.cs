// STAND-IN for the printer driver's DevMode: the settings of one job, held in memory as feature
// data. What a setting allows follows the Rule elements of the printer description.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TouchBasedUI.Common
{
    internal partial class FeatureHandlerService
    {
        public class DevMode
        {
            readonly FeatureHandlerService handler;
            readonly Dictionary<CapabilityType, object> data = new Dictionary<CapabilityType, object>();

            internal DevMode(FeatureHandlerService handler)
            {
                this.handler = handler;
                DevModePtr = new IntPtr(++handler.lastDevModeId);
                handler.devModes.Add(DevModePtr.ToInt64(), new WeakReference(this));
            }

            /// <summary>
            /// The handle by which the driver knows this DevMode.
            /// </summary>
            public IntPtr DevModePtr { get; private set; }

            /// <summary>
            /// A copy of the feature's data, or the type's default when the DevMode has none.
            /// </summary>
            public T GetFeatureData<T>(CapabilityType ct)
            {
                object value;
                return data.TryGetValue(ct, out value) ? (T)Copy(value) : default(T);
            }

            /// <summary>
            /// Copies of the data of the capabilities named (all of them for null) that this
            /// DevMode holds.
            /// </summary>
            public Dictionary<CapabilityType, object> GetFeatures(IEnumerable<CapabilityType> caps)
            {
                return (caps ?? data.Keys).Distinct().Where(data.ContainsKey).ToDictionary(ct => ct, ct => Copy(data[ct]));
            }

            public void SetFeatures(Dictionary<CapabilityType, object> features)
            {
                foreach (var feature in features)
                    SetFeature(feature.Value, feature.Key);
            }

            public void SetFeature(object value, CapabilityType ct)
            {
                data[ct] = Copy(value);
            }

            public void SetDevMode(DevMode other)
            {
                data.Clear();
                SetFeatures(other.data);
            }

            public DevMode Clone()
            {
                var clone = new DevMode(handler);
                clone.SetDevMode(this);
                return clone;
            }

            /// <summary>
            /// What the rules of the printer say of this value of the capability in this DevMode.
            /// </summary>
            public FeatureState GetCapabilityState(CapabilityType ct, ushort value, out List<FeatureReason> reasons)
            {
                return Evaluate(ct, rule => Values(rule).Contains(value), out reasons);
            }

            /// <summary>
            /// What the printer says of the capability as a whole: disabled where the printer
            /// lacks it or a rule without values applies, else enabled.
            /// </summary>
            public FeatureState GetState(CapabilityType ct, out List<FeatureReason> reasons)
            {
                if (!handler.IsCapabilityEnabled(ct))
                {
                    reasons = new List<FeatureReason>();
                    return FeatureState.fsDisabled;
                }
                return Evaluate(ct, rule => Attr(rule, "VALUES") == null, out reasons);
            }

            FeatureState Evaluate(CapabilityType ct, Func<XElement, bool> applies, out List<FeatureReason> reasons)
            {
                var rules = handler.printer.Elements("Rule")
                    .Where(rule => ParseType(Attr(rule, "TYPE")) == ct && applies(rule) && Holds(Attr(rule, "WHEN")))
                    .ToList();
                reasons = rules.Select(rule => (FeatureReason)Enum.Parse(typeof(FeatureReason), Attr(rule, "REASON"))).ToList();
                return rules.Count == 0 ? FeatureState.fsEnabled : (FeatureState)Enum.Parse(typeof(FeatureState), Attr(rules[0], "STATE"));
            }

            static IEnumerable<ushort> Values(XElement rule)
            {
                return (Attr(rule, "VALUES") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ushort.Parse);
            }

            /// <summary>
            /// A condition "ftLayout.wLayoutMode=2" holds when the field (or, with no field, the
            /// plain value) of that capability has that value here. No condition always holds.
            /// </summary>
            bool Holds(string condition)
            {
                if (condition == null)
                    return true;
                string[] sides = condition.Split('=');
                string[] path = sides[0].Split('.');
                object value = data.FindObject(ParseType(path[0]));
                foreach (string field in path.Skip(1))
                    value = value == null ? null : value.GetType().GetField(field).GetValue(value);
                return value != null && Convert.ToInt64(value) == long.Parse(sides[1]);
            }
        }

        /// <summary>
        /// The driver's registry settings, kept in memory.
        /// </summary>
        class RegistryHandler : IRegistryHandler
        {
            readonly Dictionary<string, object> values = new Dictionary<string, object>();

            static string Key(string sectionName, string keyName, int index)
            {
                return sectionName + "\\" + keyName + (index < 0 ? string.Empty : "\\" + index);
            }

            public void WriteString(string sectionName, string keyName, string value, int index = -1)
            {
                values[Key(sectionName, keyName, index)] = value;
            }

            public string ReadString(string sectionName, string keyName, int index = -1)
            {
                return values.FindObject(Key(sectionName, keyName, index)) as string;
            }

            public void WriteDWORD(string sectionName, string keyName, uint value, int index = -1)
            {
                values[Key(sectionName, keyName, index)] = value;
            }

            public uint? ReadDWORD(string sectionName, string keyName, int index = -1)
            {
                return values.FindObject(Key(sectionName, keyName, index)) as uint?;
            }
        }
    }
}
