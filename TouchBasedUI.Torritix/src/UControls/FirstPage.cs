using System.Windows.Controls;

namespace TouchBasedUI.Common.UControls
{
    /// <summary>
    /// The paper source of the first page.
    /// </summary>
    public class FirstPage : UserControl
    {
        public FirstPage(FeatureOptionInfo cnt, ServiceAggregator aggregator)
        {
            Content = new Torritix.ComboBox(cnt, aggregator, true);
        }
    }
}
