// Stand-in for the AJAX Control Toolkit's CollapsiblePanelExtender, written from the callers in 004
// (menu sections whose Collapsed state the master pages set). A collapsed target is rendered hidden,
// and a short startup script lets the collapse and expand controls hide and show it.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CollapsiblePanelExtender : ExtenderControlBase
    {
        public bool Collapsed
        {
            get { return (bool?)ViewState["Collapsed"] ?? false; }
            set { ViewState["Collapsed"] = value; }
        }

        public string CollapseControlID { get; set; }
        public string ExpandControlID { get; set; }
        public bool SuppressPostBack { get; set; }
        public bool AutoCollapse { get; set; }
        public bool AutoExpand { get; set; }
        public bool ScrollContents { get; set; }
        public int CollapsedSize { get; set; }
        public int ExpandedSize { get; set; }
        public string TextLabelID { get; set; }
        public string CollapsedText { get; set; }
        public string ExpandedText { get; set; }
        public string ImageControlID { get; set; }
        public string CollapsedImage { get; set; }
        public string ExpandedImage { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control target = TargetControl;
            if (!Enabled || target == null || !target.Visible)
                return;
            SetStyle(target, "display", Collapsed ? "none" : null);

            // h(id, show): show null toggles, true expands, false collapses.
            bool same = CollapseControlID == ExpandControlID;
            string calls = Hook(CollapseControlID, same ? "null" : "false") + (same ? "" : Hook(ExpandControlID, "true"));
            if (calls.Length > 0)
                Page.ClientScript.RegisterStartupScript(typeof(CollapsiblePanelExtender), ClientID,
                    "(function(){var t=document.getElementById('" + target.ClientID + "');"
                    + "function h(id,s0){var c=document.getElementById(id);if(c)c.addEventListener('click',function(e){"
                    + "var s=s0===null?t.style.display=='none':s0;t.style.display=s?'':'none';"
                    + (SuppressPostBack ? "e.preventDefault();" : "") + "});}" + calls + "})();\n", true);
        }

        private string Hook(string controlId, string show)
        {
            Control c = FindNear(controlId);
            return c == null ? "" : "h('" + c.ClientID + "'," + show + ");";
        }
    }
}
