// Stand-in for the AJAX Control Toolkit's MaskedEditValidator, written from the callers in 004.
// The server-side check: an empty value, ValidationExpression, and MinimumValue/MaximumValue read
// as numbers or dates after the MaskType of the MaskedEditExtender named by ControlExtender.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Tries the checks in a fixed order: empty value, then pattern, then range. Fail stores the
    /// failing check's message in ErrorMessage before returning false, so the message shown is
    /// always the one for the first check that failed.
    /// </summary>
    public class MaskedEditValidator : BaseValidator
    {
        public MaskedEditValidator()
        {
            // The toolkit's client-side check is not here; the server decides.
            EnableClientScript = false;
        }

        public string ControlExtender { get; set; } = "";
        public bool IsValidEmpty { get; set; } = true;
        public string InitialValue { get; set; } = "";
        public string ValidationExpression { get; set; } = "";
        public string MinimumValue { get; set; } = "";
        public string MaximumValue { get; set; } = "";
        public string EmptyValueMessage { get; set; } = "";
        public string InvalidValueMessage { get; set; } = "";
        public string MinimumValueMessage { get; set; } = "";
        public string MaximumValueMessage { get; set; } = "";
        /// <summary>
        /// TooltipMessage and the four blurred texts are kept but never shown here, while the
        /// toolkit shows them in the browser.
        /// </summary>
        public string TooltipMessage { get; set; }
        public string EmptyValueBlurredText { get; set; }
        public string InvalidValueBlurredMessage { get; set; }
        public string MinimumValueBlurredText { get; set; }
        public string MaximumValueBlurredText { get; set; }

        protected override bool EvaluateIsValid()
        {
            string value = (GetControlValidationValue(ControlToValidate) ?? "").Trim();
            if (value.Length == 0 || value == InitialValue)
                return IsValidEmpty || Fail(EmptyValueMessage);
            if (ValidationExpression.Length > 0 && !Regex.IsMatch(value, "^(?:" + ValidationExpression + ")$"))
                return Fail(InvalidValueMessage);

            MaskedEditExtender extender = ControlExtender.Length == 0 ? null : NamingContainer.FindControl(ControlExtender) as MaskedEditExtender;
            MaskedEditType type = extender == null ? MaskedEditType.None : extender.MaskType;
            if (type == MaskedEditType.Number)
                return InRange(value, s => { decimal d; return decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? (IComparable)d : null; });
            if (type != MaskedEditType.None)
                return InRange(value, s => { DateTime d; return DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? (IComparable)d : null; });
            return true;
        }

        private bool InRange(string value, Func<string, IComparable> parse)
        {
            IComparable v = parse(value);
            if (v == null)
                return Fail(InvalidValueMessage);
            IComparable min = MinimumValue.Length > 0 ? parse(MinimumValue) : null;
            IComparable max = MaximumValue.Length > 0 ? parse(MaximumValue) : null;
            if (min != null && v.CompareTo(min) < 0)
                return Fail(MinimumValueMessage);
            if (max != null && v.CompareTo(max) > 0)
                return Fail(MaximumValueMessage);
            return true;
        }

        private bool Fail(string message)
        {
            ErrorMessage = message;
            return false;
        }
    }
}
