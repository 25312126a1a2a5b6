// Stand-in for Microsoft.Reporting.WinForms.ReportViewer (report viewer control).
// RefreshReport shows the report parameters ("name: value", one a line) as a heading, then one
// DataGridView per data source. .rdlc layouts are not rendered.
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        public LocalReport LocalReport { get; } = new LocalReport();

        public ServerReport ServerReport { get; } = new ServerReport();

        public IReportViewerMessages Messages { get; set; }

        /// <summary>
        /// Normal or print layout; the grids look the same in both
        /// </summary>
        private DisplayMode displayMode;

        /// <summary>
        /// PageWidth: the columns fill the width; Percent: the grids' text is ZoomPercent of normal size
        /// </summary>
        public ZoomMode ZoomMode { get; set; }

        public int ZoomPercent { get; set; } = 100;

        public void SetDisplayMode(DisplayMode mode)
        {
            displayMode = mode;
        }

        /// <summary>
        /// Shows the parameters and the data sources as they are now
        /// </summary>
        public void RefreshReport()
        {
            SuspendLayout();
            Controls.Clear();
            TableLayoutPanel page = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, AutoScroll = true };
            page.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            Label heading = new Label() { AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            foreach (ReportParameter parameter in LocalReport.Parameters)
            {
                heading.Text += (heading.Text.Length > 0 ? "\n" : "") + parameter.Name + ": " + parameter.Value;
            }
            page.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            page.Controls.Add(heading, 0, 0);

            foreach (ReportDataSource dataSource in LocalReport.DataSources)
            {
                DataGridView grid = new DataGridView()
                {
                    Name = dataSource.Name,
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    AllowUserToDeleteRows = false,
                    DataSource = dataSource.Value
                };
                if (ZoomMode == ZoomMode.PageWidth)
                {
                    grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                }
                else
                {
                    grid.Font = new Font(Font.FontFamily, Font.Size * ZoomPercent / 100f);
                }
                page.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / LocalReport.DataSources.Count));
                page.Controls.Add(grid, 0, page.RowStyles.Count - 1);
            }
            page.RowCount = page.RowStyles.Count;
            Controls.Add(page);
            ResumeLayout();
        }
    }
}
