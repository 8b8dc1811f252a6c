using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Common;

namespace TouchBasedUI
{
    /// <summary>
    ///  PrintOrder is a switch
    /// </summary>
    public class PrintOrder : SwitchBox
    {
        #region *public methods*
        /// <summary>
        /// Contructs control
        /// </summary>
        /// <param name="cnt">Feature, for example "PrintOrder" info. <see cref="FeatureOptionInfo"/></param>
        /// <param name="aggregator">Service aggregator that provides work with language, etc</param>
        /// <param name="uselabel">display feature name</param>
        public PrintOrder(FeatureOptionInfo cnt, ServiceAggregator aggregator, bool uselabel = false)
            : base(cnt, aggregator, uselabel)
        {
        }

        /// <param name="cnt">Feature, for example "PrintOrder" info. <see cref="FeatureOptionInfo"/></param>
        /// <param name="aggregator">Service aggregator that provides work with language, etc</param>
        /// <param name="trueValue">Value that will used as indicator of checked state</param>
        /// <param name="falseValue">Value that will used as indicator of unchecked state</param>
        /// <param name="uselabel">display feature name</param>
        public PrintOrder(FeatureOptionInfo cnt, ServiceAggregator aggregator, object trueValue, object falseValue, bool uselabel = false)
            : base(cnt, aggregator, trueValue, falseValue, uselabel)
        {
        }

        /// <summary>
        /// The type is ignored and the same label is always used. This runs from the SwitchBox
        /// constructor, so it must not use this class's state. The three-argument constructor
        /// stores 1 for on and 0 for off.
        /// </summary>
        public override string GetLabelText(ServiceAggregator aggregator, FeatureOptionType type)
        {
            return aggregator.LangService.GetItemLocalizedString(CapabilityType.ftPrintOrder, "PrintOrderCombo", "ReverseAllPages");
        }
        #endregion

    }
}
