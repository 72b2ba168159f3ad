// Stand-in for Microsoft.Reporting.WebForms (Microsoft.ReportViewer.WebForms.dll), which no registry serves.
// Written from the callers in 004: a local report keeps its definition's path, its data sources and its
// parameters; the .rdlc layout is not rendered (ReportViewer shows the data as plain tables).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Xml;

namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode { Local, Remote }

    /// <summary>One named data set of a report: a value (DataTable, IEnumerable, IDataSource, ...) or the id of a data source control.</summary>
    public class ReportDataSource
    {
        public ReportDataSource() { }
        public ReportDataSource(string name) { Name = name; }
        public ReportDataSource(string name, object dataSourceValue) { Name = name; Value = dataSourceValue; }

        public string Name { get; set; }
        public object Value { get; set; }
        public string DataSourceId { get; set; }
        public string DataMember { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
        public ReportDataSource this[string name]
        {
            get { return this.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    public class ReportParameter
    {
        public ReportParameter() { }
        public ReportParameter(string name) : this(name, new string[0], true) { }
        public ReportParameter(string name, string value) : this(name, value, true) { }
        public ReportParameter(string name, string value, bool visible) : this(name, new[] { value }, visible) { }
        public ReportParameter(string name, string[] values) : this(name, values, true) { }

        public ReportParameter(string name, string[] values, bool visible)
        {
            Name = name;
            if (values != null)
                Values.AddRange(values);
            Visible = visible;
        }

        public string Name { get; set; }
        public StringCollection Values { get; } = new StringCollection();
        public bool Visible { get; set; } = true;
    }

    /// <summary>A data set's rows read into column names and text cells.</summary>
    internal class ReportTable
    {
        public string Name;
        public List<string> Columns = new List<string>();
        public List<string[]> Rows = new List<string[]>();
    }

    [ParseChildren(true), PersistChildren(false)]
    public class LocalReport
    {
        private readonly Dictionary<string, ReportParameter> _parameters = new Dictionary<string, ReportParameter>(StringComparer.OrdinalIgnoreCase);
        private List<ReportTable> _tables;

        public string ReportPath { get; set; }
        public string ReportEmbeddedResource { get; set; }
        /// <summary>
        /// DisplayName, EnableExternalImages and EnableHyperlinks are only stored, and nothing here
        /// reads them. The real LocalReport uses DisplayName as the default export file name, and
        /// the two flags decide whether external images and hyperlinks may appear in the rendered
        /// report.
        /// </summary>
        public string DisplayName { get; set; }
        public bool EnableExternalImages { get; set; }
        public bool EnableHyperlinks { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        /// <summary>The control whose naming containers resolve DataSourceId.</summary>
        internal Control Owner;

        public void SetParameters(ReportParameter parameter)
        {
            SetParameters(new[] { parameter });
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            // Any parameter name is accepted and kept. The real LocalReport throws when a
            // parameter is not defined in the report definition, so a misspelt name fails there
            // but passes silently here.
            foreach (ReportParameter p in parameters)
                _parameters[p.Name] = p;
        }

        internal IEnumerable<ReportParameter> Parameters
        {
            get { return _parameters.Values; }
        }

        /// <summary>The data set names that the report definition declares (its DataSets/DataSet Name attributes).</summary>
        public IList<string> GetDataSourceNames()
        {
            XmlDocument definition = new XmlDocument();
            using (Stream stream = OpenDefinition())
                definition.Load(stream);
            return definition.SelectNodes("//*[local-name()='DataSets']/*[local-name()='DataSet']/@Name")
                .Cast<XmlNode>().Select(a => a.Value).ToList();
        }

        private Stream OpenDefinition()
        {
            if (!string.IsNullOrEmpty(ReportPath))
            {
                string path = ReportPath.Replace('\\', '/');
                if (!Path.IsPathRooted(path) && HttpRuntime.AppDomainAppPath != null)
                    path = Path.Combine(HttpRuntime.AppDomainAppPath, path);
                return File.OpenRead(path);
            }
            if (!string.IsNullOrEmpty(ReportEmbeddedResource))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Stream stream = assembly.IsDynamic ? null : assembly.GetManifestResourceStream(ReportEmbeddedResource);
                    if (stream != null)
                        return stream;
                }
                throw new FileNotFoundException("Report resource not found.", ReportEmbeddedResource);
            }
            throw new InvalidOperationException("The report definition has not been specified.");
        }

        /// <summary>Drops the data read so far; the next render reads the data sources again.</summary>
        public void Refresh()
        {
            _tables = null;
        }

        /// <summary>
        /// Only the entries in DataSources are read, and nothing is checked against the
        /// definition's DataSets. The real LocalReport fails with "A data source instance has not
        /// been supplied" when a data set of the definition has no matching source; here that data
        /// set is just missing from the output.
        /// </summary>
        internal List<ReportTable> GetTables()
        {
            return _tables ?? (_tables = DataSources.Select(Read).ToList());
        }

        private ReportTable Read(ReportDataSource source)
        {
            ReportTable table = new ReportTable { Name = source.Name };
            object value = source.Value;
            if (!string.IsNullOrEmpty(source.DataSourceId))
                value = FindDataSource(source.DataSourceId);
            if (value is IDataSource)
            {
                object selected = null;
                ((IDataSource)value).GetView(source.DataMember ?? "").Select(DataSourceSelectArguments.Empty, data => selected = data);
                value = selected;
            }
            if (value is DataSet)
            {
                DataSet set = (DataSet)value;
                value = string.IsNullOrEmpty(source.DataMember) ? set.Tables.Cast<DataTable>().FirstOrDefault() : set.Tables[source.DataMember];
            }
            if (value is DataTable)
                value = ((DataTable)value).DefaultView;
            if (value is IListSource)
                value = ((IListSource)value).GetList();
            if (value == null)
                return table;
            IEnumerable items = value as IEnumerable;
            if (items == null || value is string)
                items = new[] { value };

            PropertyDescriptorCollection columns = ColumnsOf(items);
            foreach (object item in items)
            {
                if (columns == null)
                    columns = TypeDescriptor.GetProperties(item);
                table.Rows.Add(columns.Cast<PropertyDescriptor>().Select(c => Convert.ToString(c.GetValue(item))).ToArray());
            }
            if (columns != null)
                table.Columns.AddRange(columns.Cast<PropertyDescriptor>().Select(c => c.Name));
            return table;
        }

        /// <summary>Columns known before the first item: a typed list's (DataView) or the item type's public properties.</summary>
        private static PropertyDescriptorCollection ColumnsOf(IEnumerable items)
        {
            if (items is ITypedList)
                return ((ITypedList)items).GetItemProperties(null);
            Type itemType = items.GetType().GetInterfaces().Concat(new[] { items.GetType() })
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
            return itemType == null || itemType == typeof(object) ? null : TypeDescriptor.GetProperties(itemType);
        }

        private object FindDataSource(string id)
        {
            for (Control c = Owner == null ? null : Owner.NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null)
                    return found;
            }
            throw new InvalidOperationException("The data source '" + id + "' of the report was not found.");
        }
    }
}
