// Stand-in for the ReportViewer web control of Microsoft.Reporting.WebForms, written from the callers in 004.
// A plain renderer: the report parameters, then one HTML table per data source of the local report
// (column headers and rows). A Refresh link raises ReportRefresh, as the viewer's toolbar button does.
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class PageNavigationEventArgs : CancelEventArgs
    {
        public PageNavigationEventArgs(int newPage) { NewPage = newPage; }
        public int NewPage { get; }
    }

    public delegate void PageNavigationEventHandler(object sender, PageNavigationEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ReportViewer : WebControl, IPostBackEventHandler
    {
        private readonly LocalReport _localReport = new LocalReport();

        public event CancelEventHandler ReportRefresh;
        // The tables are shown on one page, so there is no page navigation to raise this for.
#pragma warning disable CS0067
        public event PageNavigationEventHandler PageNavigation;
#pragma warning restore CS0067

        public ReportViewer() : base(HtmlTextWriterTag.Div)
        {
            _localReport.Owner = this;
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        /// <summary>
        /// ProcessingMode is stored but never read, so Remote still renders the LocalReport. The
        /// real viewer renders its ServerReport in Remote mode.
        /// </summary>
        public ProcessingMode ProcessingMode { get; set; }
        public bool ShowToolBar { get; set; } = true;
        public bool ShowRefreshButton { get; set; } = true;
        /// <summary>
        /// Of these flags, only ShowToolBar and ShowRefreshButton are read, by RenderContents.
        /// ShowParameterPrompts, the print, export, find, zoom, navigation and back flags,
        /// AsyncRendering and SizeToReportContent change nothing here, unlike in the real viewer's
        /// toolbar and layout.
        /// </summary>
        public bool ShowParameterPrompts { get; set; } = true;
        public bool ShowPrintButton { get; set; } = true;
        public bool ShowExportControls { get; set; } = true;
        public bool ShowFindControls { get; set; } = true;
        public bool ShowPageNavigationControls { get; set; } = true;
        public bool ShowZoomControl { get; set; } = true;
        public bool ShowBackButton { get; set; } = true;
        public bool AsyncRendering { get; set; } = true;
        public bool SizeToReportContent { get; set; }
        public bool DocumentMapCollapsed { get; set; }
        public string InteractiveDeviceInfos { get; set; }

        /// <summary>The report parameters are kept across postbacks (refresh, popups) with the view state.</summary>
        protected override object SaveViewState()
        {
            object[] parameters = _localReport.Parameters
                .Select(p => (object)new object[] { p.Name, p.Values.Cast<string>().ToArray(), p.Visible }).ToArray();
            object state = base.SaveViewState();
            return state == null && parameters.Length == 0 ? null : new Pair(state, parameters);
        }

        protected override void LoadViewState(object savedState)
        {
            Pair pair = (Pair)savedState;
            base.LoadViewState(pair.First);
            _localReport.SetParameters(((object[])pair.Second).Cast<object[]>()
                .Select(p => new ReportParameter((string)p[0], (string[])p[1], (bool)p[2])));
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument != "Refresh")
                return;
            CancelEventArgs e = new CancelEventArgs();
            ReportRefresh?.Invoke(this, e);
            if (!e.Cancel)
                _localReport.Refresh();
        }

        private Exception _processingError;

        /// <summary>The data is read before the page renders, so the data sources' Selected handlers can still show
        /// their messages; a failure shows in the viewer's place, as the viewer's own processing error does.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            try { _localReport.GetTables(); }
            catch (Exception ex) { _processingError = ex; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (_processingError != null)
            {
                Cell(writer, HtmlTextWriterTag.P, "An error occurred during local report processing. " + _processingError.GetBaseException().Message);
                return;
            }
            if (ShowToolBar && ShowRefreshButton && Page != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "Refresh"));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write("Refresh");
                writer.RenderEndTag();
            }

            var parameters = _localReport.Parameters.ToList();
            if (parameters.Count > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rvParameters");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                foreach (ReportParameter p in parameters)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    Cell(writer, HtmlTextWriterTag.Th, p.Name);
                    // Every parameter is listed, including one whose Visible is false. The real
                    // viewer leaves hidden parameters out of its prompt area and shows no prompts
                    // at all when ShowParameterPrompts is false.
                    Cell(writer, HtmlTextWriterTag.Td, string.Join(", ", p.Values.Cast<string>()));
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }

            foreach (ReportTable table in _localReport.GetTables())
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rvData");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                Cell(writer, HtmlTextWriterTag.Caption, table.Name);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (string column in table.Columns)
                    Cell(writer, HtmlTextWriterTag.Th, column);
                writer.RenderEndTag();
                foreach (string[] row in table.Rows)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    foreach (string cell in row)
                        Cell(writer, HtmlTextWriterTag.Td, cell);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }

        private static void Cell(HtmlTextWriter writer, HtmlTextWriterTag tag, string text)
        {
            writer.RenderBeginTag(tag);
            writer.WriteEncodedText(text ?? "");
            writer.RenderEndTag();
        }
    }
}
