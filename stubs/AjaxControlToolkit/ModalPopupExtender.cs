// Stand-in for the AJAX Control Toolkit's ModalPopupExtender, written from the callers in 004.
// Without the toolkit's client script the popup is shown or hidden on the server: the panel named
// by PopupControlID is rendered only while the popup is shown.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : ExtenderControlBase
    {
        private bool _shown;

        public string PopupControlID
        {
            get { return (string)ViewState["PopupControlID"] ?? ""; }
            set { ViewState["PopupControlID"] = value; }
        }

        public string BackgroundCssClass { get; set; }
        public string OkControlID { get; set; }
        public string CancelControlID { get; set; }
        public string OnOkScript { get; set; }
        public string OnCancelScript { get; set; }
        public string PopupDragHandleControlID { get; set; }
        public bool DropShadow { get; set; }
        public int X { get; set; } = -1;
        public int Y { get; set; } = -1;

        /// <summary>Shows the popup in this response.</summary>
        public void Show()
        {
            _shown = true;
            Apply();
        }

        /// <summary>Hides the popup in this response.</summary>
        public void Hide()
        {
            _shown = false;
            Apply();
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Runs before the controls' own PreRender, so a popup shown here is prepared like any other control.
            Page.PreRender += delegate
            {
                // A postback from the target control opens the popup, as a click on it does in the browser.
                Control target = TargetControl;
                if (Enabled && target != null && Page.IsPostBack
                    && (Page.Request.Form["__EVENTTARGET"] == target.UniqueID || (target is System.Web.UI.WebControls.IButtonControl && Page.Request.Form[target.UniqueID] != null)))
                    _shown = true;
                Apply();
            };
        }

        private void Apply()
        {
            Control popup = FindNear(PopupControlID);
            if (popup == null)
                return;
            popup.Visible = _shown;
            if (_shown)
                SetStyle(popup, "display", null);
        }
    }
}
