using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// The validation rule for User Defined custom paper size values
    /// </summary>
    public class PaperSizeRangeRule : ValidationRule
    {
        /// <summary>
        /// Delegate to notify that the validation is completed
        /// </summary>
        public Action ValidationCompleted = null;

        /// <summary>
        /// The minimum allowable value
        /// </summary>
        private readonly double _min;

        /// <summary>
        /// The maximum allowable value
        /// </summary>
        private readonly double _max;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="max">The maximum allowable value</param>
        /// <param name="min">The minimum allowable value</param>
        public PaperSizeRangeRule(double max, double min)
        {
            // The argument order is max first, then min. Swapping them makes every value fail,
            // because nothing can be both at least the larger bound and at most the smaller one.
            _max = max;
            _min = min;
        }

        /// <summary>
        /// Performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check</param>
        /// <param name="cultureInfo">The culture to use in this rule</param>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // An empty string is never parsed and counts as 0, so it passes only when 0 lies
            // between min and max.
            double num = 0;
            try
            {
                // A null or non-string value throws here, and the catch below turns that into an
                // invalid result.
                if (((string)value).Length > 0)
                {
                    num = double.Parse((string)value);
                }
            }
            catch (Exception)
            {
                // ValidationCompleted fires on every path, pass or fail, just before the result is
                // returned.
                if (ValidationCompleted != null)
                {
                    ValidationCompleted.Invoke();
                }
                return new ValidationResult(false, string.Empty);
            }

            // Both bounds are inclusive: with min 10 and max 20, the values 10 and 20 pass and
            // 20.01 fails.
            if (num < _min || num > _max)
            {
                if (ValidationCompleted != null)
                {
                    ValidationCompleted.Invoke();
                }
                return new ValidationResult(false, string.Empty);
            }

            if (ValidationCompleted != null)
            {
                ValidationCompleted.Invoke();
            }
 
            return new ValidationResult(true, string.Empty);
        }
    }
}
