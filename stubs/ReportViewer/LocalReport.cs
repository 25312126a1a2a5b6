// Stand-in for Microsoft.Reporting.WinForms (report viewer): the local report a ReportViewer shows,
// its data sources and parameters. The report definition (ReportPath / LoadReportDefinition) is kept but not rendered.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();

        /// <summary>
        /// The data that the report shows, one grid each
        /// </summary>
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        /// <summary>
        /// Name of the report (the real viewer uses it as the export file name)
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The .rdlc file; not read by the stand-in
        /// </summary>
        public string ReportPath { get; set; }

        /// <summary>
        /// Reads the definition stream to its end; the stand-in does not render it
        /// </summary>
        public void LoadReportDefinition(Stream reportDefinition)
        {
            reportDefinition.CopyTo(Stream.Null);
        }

        /// <summary>
        /// Sets a parameter; one set again under the same name replaces the old value
        /// </summary>
        public void SetParameters(ReportParameter parameter)
        {
            Parameters.RemoveAll(p => p.Name == parameter.Name);
            Parameters.Add(parameter);
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                SetParameters(parameter);
            }
        }
    }

    public class ReportDataSource
    {
        internal readonly string Name;
        internal readonly object Value;

        /// <param name="name">data set name in the report</param>
        /// <param name="dataSourceValue">a DataTable, or any list a DataGridView can show</param>
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }
    }

    public class ReportParameter
    {
        internal readonly string Name;
        internal readonly string Value;

        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Server reports are not used; only the designer's BearerToken = null is set
    /// </summary>
    public class ServerReport
    {
        public string BearerToken { get; set; }
    }

    /// <summary>
    /// Texts of the viewer's own buttons and messages; the stand-in shows none
    /// </summary>
    public interface IReportViewerMessages
    {
    }

    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum ZoomMode
    {
        Percent,
        PageWidth
    }
}
