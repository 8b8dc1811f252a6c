/*
 * Models one feature option: its value, a state with attached reasons, and a visibility flag, plus
 * subclasses for item sets, item-to-attribute maps, numeric bounds, text rules and passwords.
 * Change tracking keeps Old* snapshots that ResetOldValue refreshes and IsNeedUpdateAfterReset
 * compares against current data. Update pulls data from another info of the same Type. Clone
 * builds a new instance of the same subclass, fills it through the chained CopyTo overrides, then
 * resets its snapshot. Snapshots keep references to the current lists, so detection relies on
 * updates assigning new lists rather than editing them in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Documents;

using System.Windows;

namespace TouchBasedUI.Common
{
    public class FeatureOptionInfo
    {
        public FeatureOptionType Type { get; private set; }
        object _Value;
        public object Value
        {
            get { return _Value; }
            private set { _Value = value; }
        }

        /// <summary>
        /// Keeps the caller's list object itself, not a copy.
        /// </summary>
        internal void SetState(FeatureState state, List<FeatureReason> Reasons)
        {
            State = state;
            this.Reasons = Reasons;
        }

        /// <summary>
        /// Replaces Reasons with a new empty list instead of clearing the old one, so the snapshot
        /// list is left untouched.
        /// </summary>
        internal void SetState(FeatureState state)
        {
            State = state;
            this.Reasons = new List<FeatureReason>();
        }

        public List<FeatureReason> Reasons { get; private set; }

        internal FeatureState State { get; set; }

        /// <summary>
        /// At most one of these is true at a time, since each compares State with a different
        /// member.
        /// </summary>
        public bool IsEnabled { get { return State == FeatureState.fsEnabled; } }
        public bool IsDisabled { get { return State == FeatureState.fsDisabled; } }
        public bool IsEco { get { return State == FeatureState.fsEco; } }
        public bool IsHidden { get { return State == FeatureState.fsHidden; } }

        /// <summary>
        /// Independent of State: an option can be fsHidden while IsVisible is true, and the
        /// reverse.
        /// </summary>
        bool _IsVisible;
        public bool IsVisible { get {
            return _IsVisible; 
        } 
            internal set { _IsVisible =value; }
        }

        /// <summary>
        /// The snapshots are taken before anything is set, so OldValue is null, OldState is the
        /// enum default, and OldReasons shares the new empty Reasons list.
        /// </summary>
        internal FeatureOptionInfo(FeatureOptionType type)
        {
            if(!Enum.IsDefined(typeof(FeatureOptionType), type))
                throw new ArgumentOutOfRangeException("type");

            IsVisible = true;
            Type = type;
            OldValue = Value;
            OldState = State;
            Reasons = new List<FeatureReason>();
            OldReasons = Reasons;
        }

        /// <summary>
        /// Public entry point for changing Value; it leaves State, Reasons and the snapshots as
        /// they are.
        /// </summary>
        public void SetValue(object obj)
        {
            Value = obj;
        }

        /// <summary>
        /// IsVisible, DefaultValue and the snapshots are not touched, so IsNeedUpdateAfterReset
        /// afterwards reports exactly what this update changed.
        /// </summary>
        internal virtual void Update(FeatureOptionInfo obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (Type != obj.Type)
                throw new ArgumentException("obj");

            Value = obj.Value;
            State = obj.State;
            // A null source list stays null instead of being passed to the List copy constructor,
            // which would throw.
            Reasons = obj.Reasons == null ? null : new List<FeatureReason>(obj.Reasons);
        }

        public object OldValue { get; private set; }
        public FeatureState OldState { get; private set; }
        List<FeatureReason> OldReasons { get; set; }
        
        /// <summary>
        /// Example: after ResetOldValue with Value 5, SetValue(6) makes this true, and SetValue(5)
        /// makes it false again, because object.Equals compares the boxed integers by value.
        /// </summary>
        public virtual bool IsNeedUpdateAfterReset {
            get { return !object.Equals(OldValue, Value) || !object.Equals(OldState, State) || !Helpers.IsCollectionsEquals(OldReasons, Reasons); }
        }

        public virtual void ResetOldValue()
        {
            OldValue = Value;
            OldState = State;
            OldReasons = Reasons;
        }

        public Object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Reasons is copied into a new list, so it must not be null here; Type is not copied
        /// because the target's constructor already set it.
        /// </summary>
        protected virtual void CopyTo(FeatureOptionInfo to)
        {
            if (to == null)
                throw new ArgumentNullException("to");
            to.Value = Value;
            to.State = State;
            to.Reasons = new List<FeatureReason>(Reasons);
            to.IsVisible = IsVisible;
        }

        /// <summary>
        /// Each subclass overrides Clone to construct its own type, since the subclass CopyTo
        /// overrides throw when the target has a different type.
        /// </summary>
        public virtual FeatureOptionInfo Clone()
        {
            FeatureOptionInfo res = new FeatureOptionInfo(Type);
            CopyTo(res);
            res.ResetOldValue();
            return res;
        }

        public object DefaultValue { get; set; }

        /// <summary>
        /// Also true when both Value and DefaultValue are null.
        /// </summary>
        public bool IsDefaultValue
        {
            get
            {
                return object.Equals(Value, DefaultValue);
            }
        }

        public override string ToString()
        {
            return base.ToString() + " " + Type;
        }
    }

    /// <summary>
    /// Adds an item list and separate error and warning item lists, each with its own snapshot that
    /// joins the base change check.
    /// </summary>
    public class FeatureOptionSetInfo : FeatureOptionInfo
    {
        public List<object> OldErrorSet { get; private set; }
        public List<object> OldWarningSet { get; private set; }
        public List<object> OldSet { get; private set; }
        public List<object> ErrorSet { get; private set; }
        public List<object> WarningSet { get; private set; }
        public List<object> Set { get; private set; }

        internal FeatureOptionSetInfo(FeatureOptionType type)
            : base(type)
        {
            Set = new List<object>();
            ErrorSet = new List<object>();
            WarningSet = new List<object>();

            OldSet = Set;
            OldErrorSet = ErrorSet;
            OldWarningSet = WarningSet;
        }

        /// <summary>
        /// The items are copied, so later changes to the caller's sequence do not reach Set.
        /// </summary>
        internal FeatureOptionSetInfo(FeatureOptionType type, IEnumerable<object> vals)
            : base(type)
        {
            if(vals == null)
                throw new ArgumentNullException("vals");
            Set = new List<object>(vals);
            OldSet = Set;
            ErrorSet = new List<object>();
            WarningSet = new List<object>();
            OldErrorSet = ErrorSet;
            OldWarningSet = WarningSet;
        }

        public override void ResetOldValue()
        {
            base.ResetOldValue();
            OldSet = Set;
            OldErrorSet = ErrorSet;
            OldWarningSet = WarningSet;
        }

        public override bool IsNeedUpdateAfterReset
        {
            get { return base.IsNeedUpdateAfterReset || !Helpers.IsCollectionsEquals(OldSet, Set) || !Helpers.IsCollectionsEquals(OldWarningSet, WarningSet) || !Helpers.IsCollectionsEquals(OldErrorSet, ErrorSet); }
        }

        /// <summary>
        /// Replaces only the error and warning lists with copies; Set is left as it is.
        /// </summary>
        internal void UpdateItemsStates(List<object> err, List<object> warn)
        {
            if (err == null)
                throw new ArgumentNullException("err");
            if (warn == null)
                throw new ArgumentNullException("warn");
            WarningSet = new List<object>(warn);
            ErrorSet = new List<object>(err);
        }

        /// <summary>
        /// Any other FeatureOptionInfo type is rejected before base.Update runs, and base.Update
        /// also requires a matching Type.
        /// </summary>
        internal override void Update(FeatureOptionInfo obj)
        {

            FeatureOptionSetInfo d = obj as FeatureOptionSetInfo;

            if (d == null)
            {
                throw new ArgumentException("obj");
            }

            base.Update(obj);

            Set = new List<object>(d.Set);
            WarningSet = new List<object>(d.WarningSet);
            ErrorSet = new List<object>(d.ErrorSet);
        }


        /// <summary>
        /// Chains to the base copy first, then gives the target its own copies of all three lists.
        /// </summary>
        protected override void CopyTo(FeatureOptionInfo to)
        {
            if (to == null)
                throw new ArgumentNullException("to");

            FeatureOptionSetInfo t = to as FeatureOptionSetInfo;
            if (t == null)
                throw new ArgumentException("to");

            base.CopyTo(t);
            t.Set = new List<object>(Set);
            t.WarningSet = new List<object>(WarningSet);
            t.ErrorSet = new List<object>(ErrorSet);
        }

        public override FeatureOptionInfo Clone()
        {
            FeatureOptionSetInfo res = new FeatureOptionSetInfo(Type);
            CopyTo(res);
            res.ResetOldValue();
            return res;
        }
    }

    /// <summary>
    /// ItemToAttribute is not included in Update or IsNeedUpdateAfterReset, so a change to it does
    /// not register as a pending update.
    /// </summary>
    public class FeatureOptionSetWithAttributeInfo : FeatureOptionSetInfo
    {
        public Dictionary<Object, Object> ItemToAttribute { get; private set; }

        internal FeatureOptionSetWithAttributeInfo(FeatureOptionType type)
            : base(type)
        {
            ItemToAttribute = new Dictionary<object, object>();
        }

        internal FeatureOptionSetWithAttributeInfo(FeatureOptionType type, IEnumerable<object> vals)
            : base(type, vals)
        {
            ItemToAttribute = new Dictionary<object, object>();
        }

        protected override void CopyTo(FeatureOptionInfo to)
        {
            if (to == null)
                throw new ArgumentNullException("to");

            FeatureOptionSetWithAttributeInfo t = to as FeatureOptionSetWithAttributeInfo;
            if (t == null)
                throw new ArgumentException("to");

            base.CopyTo(t);
            // The new dictionary holds the same key and value objects as the source.
            t.ItemToAttribute = new Dictionary<object, object>(ItemToAttribute);
        }

        public override FeatureOptionInfo Clone()
        {
            FeatureOptionSetWithAttributeInfo res = new FeatureOptionSetWithAttributeInfo(Type);
            CopyTo(res);
            res.ResetOldValue();
            return res;
        }
    }

    /// <summary>
    /// The bounds are only stored and copied; nothing in this class compares Value with them.
    /// </summary>
    public class FeatureOptionIntRangeInfo : FeatureOptionInfo
    {
        public ushort Max { get; private set; }
        public ushort Min { get; private set; }

        internal FeatureOptionIntRangeInfo(FeatureOptionType type)
            : base(type)
        {
            Min = 1;
            Max = 999;
        }

        /// <summary>
        /// Equal bounds are allowed. Example: min 5, max 3 throws, while min 3, max 3 gives a
        /// single allowed number.
        /// </summary>
        internal FeatureOptionIntRangeInfo(FeatureOptionType type, ushort min, ushort max)
            : base(type)
        {
            if(min > max)
                throw new ArgumentOutOfRangeException("max");
            Min = min;
            Max = max;
        }

        protected override void CopyTo(FeatureOptionInfo to)
        {
            if (to == null)
                throw new ArgumentNullException("to");
            FeatureOptionIntRangeInfo t = to as FeatureOptionIntRangeInfo;
            if (t == null)
                throw new ArgumentException("to");
            base.CopyTo(t);
            t.Min = Min;
            t.Max = Max;
        }
        public override FeatureOptionInfo Clone()
        {
            FeatureOptionIntRangeInfo res = new FeatureOptionIntRangeInfo(Type);
            CopyTo(res);
            res.ResetOldValue();
            return res;
        }
    }

    /// <summary>
    /// Holds text-entry rules (length limits, domain length limits, alphanumeric flags, restricted
    /// symbols) that CopyTo carries into clones along with the base data.
    /// </summary>
    public class FeatureOptionTextInfo : FeatureOptionInfo
    {
        internal FeatureOptionTextInfo(FeatureOptionType type) : base(type) { }
        public string RestrictedSymbols { get; internal set;}
        public bool IsAlphanum { get; internal set; }
        public bool IsAlphanumExtended { get; internal set; }
        public int MinLength { get; internal set; }
        public int MaxLength { get; internal set; }
        public int MinDomainLength { get; internal set; }
        public int MaxDomainLength { get; internal set; }

        protected override void CopyTo(FeatureOptionInfo to)
        {
            if (to == null)
                throw new ArgumentNullException("to");

            FeatureOptionTextInfo t = to as FeatureOptionTextInfo;
            if (t == null)
                throw new ArgumentException("to");

            base.CopyTo(t);
            t.MinLength = MinLength;
            t.MaxLength = MaxLength;
            t.MaxDomainLength = MaxDomainLength;
            t.MinDomainLength = MinDomainLength;
            t.IsAlphanum = IsAlphanum;
            t.IsAlphanumExtended = IsAlphanumExtended;
            t.RestrictedSymbols = RestrictedSymbols;
        }
        public override FeatureOptionInfo Clone()
        {
            FeatureOptionTextInfo res = new FeatureOptionTextInfo(Type);
            CopyTo(res);
            res.ResetOldValue();
            return res;
        }
    }
    /// <summary>
    /// Adds no state of its own, so cloning relies on the base CopyTo.
    /// </summary>
    public class FeatureOptionPasswordInfo : FeatureOptionInfo
    {
        internal FeatureOptionPasswordInfo(FeatureOptionType type) : base(type) { }
        public override FeatureOptionInfo Clone()
        {
            FeatureOptionPasswordInfo res = new FeatureOptionPasswordInfo(Type);
            CopyTo(res);
            res.ResetOldValue();
            return res;
        }
    }
}
