using System;
using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Torritix;

namespace TouchBasedUI.Common.UControls
{
    /// <summary>
    /// The hold mode choice. When the user confirms a confidential job (hold mode 4) that has no
    /// passcode yet, OnClosing asks for the job name and passcode.
    /// </summary>
    public class PrintMode : UserControl
    {
        private readonly ServiceAggregator aggregator;
        private readonly FeatureOptionSetInfo holdMode;
        private readonly FeatureOptionTextInfo userId;
        private readonly FeatureOptionTextInfo jobName;
        private readonly FeatureOptionTextInfo password;

        public PrintMode(FeatureOptionSetInfo holdMode, FeatureOptionInfo userId, FeatureOptionInfo jobName, FeatureOptionInfo password, ServiceAggregator aggregator)
        {
            if (aggregator == null)
                throw new ArgumentNullException("aggregator");

            this.aggregator = aggregator;
            this.holdMode = holdMode;
            this.userId = userId as FeatureOptionTextInfo;
            this.jobName = jobName as FeatureOptionTextInfo;
            this.password = password as FeatureOptionTextInfo;

            Content = new Torritix.ComboBox(holdMode, aggregator, true);
        }

        public void OnClosing()
        {
            if (!object.Equals(holdMode.Value, (ushort)DevModeDef.HoldMode.ModeConf) || !string.IsNullOrWhiteSpace((string)password.Value))
                return;

            var dlg = new SecPassCodeDialog(aggregator, password, jobName, userId);
            dlg.Owner = Window.GetWindow(this);
            if (dlg.ShowDialog() == true)
            {
                jobName.SetValue(dlg.JobName);
                password.SetValue(dlg.PassCode);
                aggregator.BatchUpdate.Update(this, jobName, password);
            }
        }
    }
}
