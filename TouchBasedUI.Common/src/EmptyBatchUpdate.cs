/*
 * Implements IBatchUpdate without any batching: Update raises ValuesUpdated at once with the given
 * options, then resets each option's old value, and ApplyDefault does nothing.
 */
using System;
using System.Linq;
using System.Windows;

namespace TouchBasedUI.Common
{
    public class EmptyBatchUpdate : IBatchUpdate
    {
        #region IBatchUpdate Members

        public void Update(FrameworkElement sender, params FeatureOptionInfo[] options)
        {
            if (ValuesUpdated != null)
            {
                // Listeners are notified before ResetOldValue runs on the options.
                ValuesUpdated(this, new ServiceUpdatedEventArgs(sender, options.ToList(), null));
            }

            foreach (var fo in options)
            {
                fo.ResetOldValue();
            }
        }
        public event EventHandler<ServiceUpdatedEventArgs> ValuesUpdated;
        public void ApplyDefault()
        {
        }

        #endregion
    }
}
