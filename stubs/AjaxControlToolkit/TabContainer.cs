// Stand-in for the AJAX Control Toolkit's TabContainer and TabPanel, written from the callers in 004.
// Every visible panel is rendered, the inactive ones hidden; a header click shows its panel with a
// short script and keeps the index in a hidden field, so ActiveTabIndex survives postbacks.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Renders every tab panel on the server and switches between them with its own __tabSelect
    /// script, in place of the toolkit's client behaviour. RenderContents writes the hidden index
    /// field under UniqueID, then the header spans, then each panel. It sets each panel's Index and
    /// Active first, so that TabPanel.AddAttributesToRender can tag the panel and hide it when
    /// inactive. On postback, LoadPostData reads that field back, and ActiveTabChanged is raised
    /// only when the index has changed.
    /// </summary>
    [ParseChildren(typeof(TabPanel)), PersistChildren(true)]
    public class TabContainer : WebControl, IPostBackDataHandler
    {
        private const string SelectScript =
            "function __tabSelect(id,i,pb){document.getElementById(id+'_ActiveTabIndex').value=i;"
            + "var p=document.querySelectorAll('[data-tab-of=\"'+id+'\"]');"
            + "for(var k=0;k<p.length;k++){var on=p[k].getAttribute('data-tab')==i;"
            + "if(p[k].tagName=='SPAN')p[k].className=on?'ajax__tab_tab ajax__tab_active':'ajax__tab_tab';else p[k].style.display=on?'':'none';}"
            + "if(pb)pb();}\n";

        public event EventHandler ActiveTabChanged;

        public TabContainer() : base(HtmlTextWriterTag.Div)
        {
        }

        public int ActiveTabIndex
        {
            get { return (int?)ViewState["ActiveTabIndex"] ?? 0; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        public bool AutoPostBack { get; set; }
        /// <summary>
        /// This is kept but never called here, unlike the toolkit, which runs the named client
        /// function whenever the active tab changes.
        /// </summary>
        public string OnClientActiveTabChanged { get; set; }

        public List<TabPanel> Tabs
        {
            get { return Controls.OfType<TabPanel>().ToList(); }
        }

        public TabPanel ActiveTab
        {
            get { List<TabPanel> tabs = Tabs; return ActiveTabIndex >= 0 && ActiveTabIndex < tabs.Count ? tabs[ActiveTabIndex] : null; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptBlock(typeof(TabContainer), "select", SelectScript, true);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            List<TabPanel> tabs = Tabs;
            // An active index that points at a hidden or missing tab shows the first visible one.
            int active = ActiveTabIndex;
            if (active < 0 || active >= tabs.Count || !tabs[active].Visible)
                active = tabs.FindIndex(t => t.Visible);

            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_ActiveTabIndex");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, active.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            string postBack = AutoPostBack ? "function(){" + Page.ClientScript.GetPostBackEventReference(this, "") + "}" : "null";
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_header");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            for (int i = 0; i < tabs.Count; i++)
            {
                if (!tabs[i].Visible)
                    continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, i == active ? "ajax__tab_tab ajax__tab_active" : "ajax__tab_tab");
                writer.AddAttribute("data-tab-of", ClientID);
                writer.AddAttribute("data-tab", i.ToString());
                if (tabs[i].Enabled)
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "__tabSelect('" + ClientID + "'," + i + "," + postBack + ");" + tabs[i].OnClientClick);
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(tabs[i].HeaderText);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_body");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            for (int i = 0; i < tabs.Count; i++)
            {
                tabs[i].Index = i;
                tabs[i].Active = i == active;
                tabs[i].RenderControl(writer);
            }
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int index;
            if (!int.TryParse(postCollection[postDataKey], out index) || index == ActiveTabIndex)
                return false;
            ActiveTabIndex = index;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
            ActiveTabChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class TabPanel : WebControl
    {
        public TabPanel() : base(HtmlTextWriterTag.Div)
        {
        }

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? ""; }
            set { ViewState["HeaderText"] = value; }
        }

        public string OnClientClick { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        internal int Index;
        internal bool Active;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (ContentTemplate != null)
                ContentTemplate.InstantiateIn(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            TabContainer owner = Parent as TabContainer;
            if (owner != null)
            {
                writer.AddAttribute("data-tab-of", owner.ClientID);
                writer.AddAttribute("data-tab", Index.ToString());
                if (!Active)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            }
        }
    }
}
