/*
 * Lets the user choose which columns each report shows, with the settings stored in an XML file
 * under the application's startup folder. On load the XML is read into one shared DataSet with one
 * table per report, and the combo box lists each report table that has a translated name in the
 * form's word list. Picking a report rebuilds the grid from that table's rows. Clicking a
 * visibility cell flips the row's "Y"/"N" flag in the DataSet, writes the whole DataSet back to
 * the same file and rebuilds the grid.
 */
using AutoScale.BLL;
using Common;
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace AutoWeighingSystem.Forms
{
    public class frm_ReportView : frmTemplates.FrmTemp2
    {
        private System.Windows.Forms.DataGridView dgvReportColumnVisible;
        /// <summary>
        /// Hidden grid column that carries each row's ColumnName, the key the click handler uses to
        /// find the matching row in the DataSet.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCaption;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnVisible;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbReportNames;
        private System.Windows.Forms.Label lblReportName;
        /// <summary>
        /// Shared by loading, grid building and saving; each table's TableName doubles as the combo
        /// box value that selects it.
        /// </summary>
        DataSet dsReportColumnDisplay = new DataSet();
        private System.ComponentModel.IContainer components = null;

        public frm_ReportView()
        {
            InitializeComponent();
        }

        private void frm_ReportView_Load(object sender, EventArgs e)
        {
            GetReportColumnDisplayDataSet();

            SetcmbReportNames();
        }

        /// <summary>
        /// 获取报表设计-列显示
        /// </summary>
        private void GetReportColumnDisplayDataSet()
        {
            try
            {
                // If the file is missing, the DataSet stays empty and SetcmbReportNames leaves the
                // combo box unbound.
                if (System.IO.File.Exists(Application.StartupPath + "/XML/ReportColumnDisplay.xml"))
                {
                    dsReportColumnDisplay.ReadXml(Application.StartupPath + "/XML/ReportColumnDisplay.xml");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void SetcmbReportNames()
        {
            try
            {
                if (dsReportColumnDisplay.Tables.Count > 0)
                {
                    B_WordBank bword = new B_WordBank();
                    // dtLang holds this form's words; rows whose ControlName equals a report
                    // table's name supply that report's display name.
                    dtLang = bword.GetMultiLanguageWords(this.Name);

                    DataTable dtReport = new DataTable();
                    dtReport.Columns.Add("WordCode");
                    dtReport.Columns.Add("ReportName");

                    foreach(DataTable dt in dsReportColumnDisplay.Tables)
                    {
                        DataRow dr = dtReport.NewRow();
                        dr["WordCode"] = dt.TableName;

                        DataRow[] dtTemp = dtLang.Select("ControlName='" + dt.TableName + "'");

                        if (dtTemp.Length > 0)
                        {
                            StringBuilder sb = new StringBuilder(dtTemp[0]["ControlText"].ToString());
                            // Stored texts hold a literal backslash-r-backslash-n pair, which
                            // becomes a real line break here, so "A\r\nB" shows on two lines.
                            sb.Replace("\\r\\n", "\r\n");
                            dr["ReportName"] = sb.ToString();
                        }
                        else
                        {
                            // A report table with no matching word is left out of the combo box,
                            // so its columns cannot be edited here.
                            continue;
                        }
                        dtReport.Rows.Add(dr);
                    }

                    cmbReportNames.DisplayMember = "ReportName";
                    cmbReportNames.ValueMember = "WordCode";
                    // DisplayMember and ValueMember are set first so that, once bound,
                    // SelectedValue returns the table name rather than the DataRowView.
                    cmbReportNames.DataSource = dtReport;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void cmbReportNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Guards the case where nothing is selected, since SetdgvReportColumnVisible reads
                // SelectedValue.
                if (cmbReportNames.Items.Count > 0 && cmbReportNames.SelectedIndex >= 0)
                {
                    SetdgvReportColumnVisible();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void SetdgvReportColumnVisible()
        {
            try
            {
                string strTable = cmbReportNames.SelectedValue.ToString();
                // Tables[...] gives null for an unknown name; the null check below then leaves an
                // empty grid.
                DataTable dtTable = dsReportColumnDisplay.Tables[strTable];

                DataTable dt = new DataTable();
                dt.Columns.Add("ColumnName", typeof(string));
                dt.Columns.Add("ColumnCaption", typeof(string));
                dt.Columns.Add("Visible", typeof(bool));

                if (dtTable != null && dtTable.Rows.Count > 0)
                {
                    DataRow dr;
                    foreach (DataRow format in dtTable.Rows)
                    {
                        dr = dt.NewRow();
                        dr["ColumnName"] = format["ColumnName"];
                        // A column whose name equals Mtd.Language overrides the default caption,
                        // so one file can carry captions for several languages.
                        if (dtTable.Columns.Contains(Mtd.Language))
                            dr["ColumnCaption"] = format[Mtd.Language];
                        else
                            dr["ColumnCaption"] = format["ColumnCaption"];
                        // Only the exact text "Y" counts as visible; "y", "N", an empty string or
                        // a DBNull value all give false.
                        dr["Visible"] = (format["Visible"] != null && format["Visible"].ToString() == "Y");
                        dt.Rows.Add(dr);
                    }
                }


                // With auto-generation off, only the three designer columns appear, matched to
                // this table by their DataPropertyName.
                dgvReportColumnVisible.AutoGenerateColumns = false;
                dgvReportColumnVisible.DataSource = dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void dgvReportColumnVisible_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A negative RowIndex means a header click; only cells in the checkbox column
                // toggle anything.
                if (e.RowIndex >= 0 && dgvReportColumnVisible.Columns[e.ColumnIndex].Name == "ColumnVisible")
                {
                    DataGridViewRow dgr = dgvReportColumnVisible.Rows[e.RowIndex];
                    DataGridViewCell dgCell = dgr.Cells["ColumnName"];
                    string physicalName = dgCell.Value.ToString();

                    string ColumnName = dgvReportColumnVisible.Rows[e.RowIndex].Cells["ColumnName"].Value.ToString();
                    // This is the state before the click, because the grid is read-only and never
                    // changes the cell itself; true therefore stores "N" below.
                    bool ColumnVisible = (bool)dgvReportColumnVisible.Rows[e.RowIndex].Cells["ColumnVisible"].Value;

                    string strTable = cmbReportNames.SelectedValue.ToString();
                    DataTable dtTable = dsReportColumnDisplay.Tables[strTable];

                    // Every row with the same ColumnName is flipped, so duplicate names all
                    // receive the same new value.
                    dtTable.AsEnumerable().ToList().ForEach(r =>
                    {
                        if (r["ColumnName"].ToString() == ColumnName)
                            r["Visible"] = ColumnVisible ? "N" : "Y";
                    });
                    // Each click saves the whole DataSet at once; there is no separate save step.
                    dsReportColumnDisplay.WriteXml(Application.StartupPath + "/XML/ReportColumnDisplay.xml");
                    // Rebinding redraws the checkbox from the updated flag, since the grid is
                    // bound to a copy rather than to the DataSet table.
                    SetdgvReportColumnVisible();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Marking the grid and its columns read-only stops the grid from toggling checkboxes
        /// itself, leaving CellClick as the only way visibility changes.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle captionStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvReportColumnVisible = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbReportNames = new System.Windows.Forms.ComboBox();
            this.lblReportName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReportColumnVisible)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvReportColumnVisible
            // 
            this.dgvReportColumnVisible.AllowUserToAddRows = false;
            this.dgvReportColumnVisible.AllowUserToDeleteRows = false;
            this.dgvReportColumnVisible.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvReportColumnVisible.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvReportColumnVisible.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvReportColumnVisible.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnCaption,
            this.ColumnVisible});
            this.dgvReportColumnVisible.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvReportColumnVisible.Location = new System.Drawing.Point(0, 44);
            this.dgvReportColumnVisible.Name = "dgvReportColumnVisible";
            this.dgvReportColumnVisible.ReadOnly = true;
            this.dgvReportColumnVisible.RowHeadersVisible = false;
            this.dgvReportColumnVisible.RowTemplate.Height = 23;
            this.dgvReportColumnVisible.Size = new System.Drawing.Size(517, 631);
            this.dgvReportColumnVisible.TabIndex = 3;
            this.dgvReportColumnVisible.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvReportColumnVisible_CellClick);
            // 
            // ColumnName
            // 
            this.ColumnName.DataPropertyName = "ColumnName";
            this.ColumnName.HeaderText = "ColumnName";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.Visible = false;
            // 
            // ColumnCaption
            // 
            this.ColumnCaption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnCaption.DataPropertyName = "ColumnCaption";
            captionStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnCaption.DefaultCellStyle = captionStyle;
            this.ColumnCaption.HeaderText = "列名";
            this.ColumnCaption.MinimumWidth = 300;
            this.ColumnCaption.Name = "ColumnCaption";
            this.ColumnCaption.ReadOnly = true;
            // 
            // ColumnVisible
            // 
            this.ColumnVisible.DataPropertyName = "Visible";
            this.ColumnVisible.HeaderText = "列名可见";
            this.ColumnVisible.MinimumWidth = 200;
            this.ColumnVisible.Name = "ColumnVisible";
            this.ColumnVisible.ReadOnly = true;
            this.ColumnVisible.Width = 200;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbReportNames);
            this.panel1.Controls.Add(this.lblReportName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(517, 44);
            this.panel1.TabIndex = 2;
            // 
            // cmbReportNames
            // 
            this.cmbReportNames.DropDownHeight = 200;
            this.cmbReportNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReportNames.FormattingEnabled = true;
            this.cmbReportNames.IntegralHeight = false;
            this.cmbReportNames.Location = new System.Drawing.Point(141, 10);
            this.cmbReportNames.Name = "cmbReportNames";
            this.cmbReportNames.Size = new System.Drawing.Size(278, 20);
            this.cmbReportNames.TabIndex = 1;
            this.cmbReportNames.SelectedIndexChanged += new System.EventHandler(this.cmbReportNames_SelectedIndexChanged);
            // 
            // lblReportName
            // 
            this.lblReportName.Location = new System.Drawing.Point(12, 9);
            this.lblReportName.Name = "lblReportName";
            this.lblReportName.Size = new System.Drawing.Size(123, 23);
            this.lblReportName.TabIndex = 0;
            this.lblReportName.Text = "报表选择:";
            this.lblReportName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frm_ReportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 675);
            this.Controls.Add(this.dgvReportColumnVisible);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_ReportView";
            this.ShowIcon = false;
            this.Text = "报表列名配置";
            this.Load += new System.EventHandler(this.frm_ReportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReportColumnVisible)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
