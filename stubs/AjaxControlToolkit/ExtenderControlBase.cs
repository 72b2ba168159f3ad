// Stand-in for the AJAX Control Toolkit (AjaxControlToolkit.dll), which no registry serves.
// Written from the callers in 004: the extenders keep the properties that code and markup set on
// them and do only the little that works without the toolkit's client scripts.
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>Base of the extenders: a plain control that names the control it extends.</summary>
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID
        {
            get { return (string)ViewState["TargetControlID"] ?? ""; }
            set { ViewState["TargetControlID"] = value; }
        }

        public bool Enabled
        {
            get { return (bool?)ViewState["Enabled"] ?? true; }
            set { ViewState["Enabled"] = value; }
        }

        /// <summary>The client behaviour's id; the control's ClientID when none is set.</summary>
        public string BehaviorID
        {
            get { string id = (string)ViewState["BehaviorID"]; return string.IsNullOrEmpty(id) ? ClientID : id; }
            set { ViewState["BehaviorID"] = value; }
        }

        public Control TargetControl
        {
            get { return FindNear(TargetControlID); }
        }

        /// <summary>Looks the id up in this control's naming container and then in the ones above it.</summary>
        protected Control FindNear(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            for (Control c = NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Sets or clears an inline style on a server control, when it has a style.</summary>
        protected static void SetStyle(Control c, string name, string value)
        {
            CssStyleCollection style = c is WebControl ? ((WebControl)c).Style : c is HtmlControl ? ((HtmlControl)c).Style : null;
            if (style == null)
                return;
            if (value == null)
                style.Remove(name);
            else
                style[name] = value;
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    public class CalendarExtender : ExtenderControlBase
    {
        public string Format
        {
            get { return (string)ViewState["Format"] ?? "d"; }
            set { ViewState["Format"] = value; }
        }

        public string PopupButtonID
        {
            get { return (string)ViewState["PopupButtonID"] ?? ""; }
            set { ViewState["PopupButtonID"] = value; }
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }

        public FirstDayOfWeek FirstDayOfWeek
        {
            get { return (FirstDayOfWeek?)ViewState["FirstDayOfWeek"] ?? FirstDayOfWeek.Default; }
            set { ViewState["FirstDayOfWeek"] = value; }
        }

        public string CssClass { get; set; }
        public string TodaysDateFormat { get; set; }
        public bool Animated { get; set; }
    }

    public class TextBoxWatermarkExtender : ExtenderControlBase
    {
        public string WatermarkText
        {
            get { return (string)ViewState["WatermarkText"] ?? ""; }
            set { ViewState["WatermarkText"] = value; }
        }

        public string WatermarkCssClass { get; set; }

        /// <summary>The watermark becomes the target's placeholder text.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WebControl target = TargetControl as WebControl;
            if (Enabled && target != null && WatermarkText.Length > 0)
                target.Attributes["placeholder"] = WatermarkText;
        }
    }

    public class DropShadowExtender : ExtenderControlBase
    {
        public float Opacity { get; set; } = 0.5f;
        public int Radius { get; set; } = 5;
        public bool Rounded { get; set; }
        public bool TrackPosition { get; set; }
        public int Width { get; set; } = 5;
    }

    public enum MaskedEditType { None, Date, Number, Time, DateTime }
    public enum MaskedEditInputDirection { LeftToRight, RightToLeft }
    public enum MaskedEditShowSymbol { None, Left, Right }

    public class MaskedEditExtender : ExtenderControlBase
    {
        public string Mask { get; set; } = "";
        public MaskedEditType MaskType { get; set; }
        public MaskedEditInputDirection InputDirection { get; set; }
        public MaskedEditShowSymbol AcceptNegative { get; set; }
        public MaskedEditShowSymbol DisplayMoney { get; set; }
        public bool AcceptAMPM { get; set; }
        public bool ClearMaskOnLostFocus { get; set; } = true;
        public bool ErrorTooltipEnabled { get; set; }
        public string CultureName { get; set; }
        public string MessageValidatorTip { get; set; }
        public string OnFocusCssClass { get; set; }
        public string OnInvalidCssClass { get; set; }
    }
}
