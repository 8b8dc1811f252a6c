/*
 * Event argument types for feature-option notifications. One carries an option's type with its old
 * and new values. The other carries the sending object, a tooltip and the option infos involved in
 * a service update. The constructors reject an undefined type and a null list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace TouchBasedUI.Common
{
    public class OptionChangeEventArgs : EventArgs
    {
        public FeatureOptionType Type { get; private set; }

        public OptionChangeEventArgs(object OldVal, object NewVal, FeatureOptionType Type)
        {
            // Enum.IsDefined rejects integers cast to FeatureOptionType that match no declared
            // member.
            if(!Enum.IsDefined(typeof (FeatureOptionType), Type))
                throw new ArgumentOutOfRangeException("Type");
            this.Type = Type;
            this.OldVal = OldVal;
            this.NewVal = NewVal;
        }

        public object OldVal { get; private set; }
        public object NewVal { get; private set; }

    }

    public class ServiceUpdatedEventArgs : EventArgs
    {
        public List<FeatureOptionInfo> Initiators { get; private set; }
        /// <summary>
        /// Sender alone has a public setter, so it can be replaced after construction.
        /// </summary>
        public object Sender { get;set; }
        public string ToolTip { get; private set; }
        public ServiceUpdatedEventArgs(object sender, List<FeatureOptionInfo> initiators, string tooltip)
        {
            if (initiators == null)
                throw new ArgumentNullException("initiators");
            Sender = sender;
            ToolTip = tooltip;
            Initiators = initiators;
        }
    }

}
