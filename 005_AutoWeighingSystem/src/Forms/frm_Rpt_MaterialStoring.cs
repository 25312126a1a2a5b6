/*
 * Shows the current material storage list. The constructor gives dt an empty table, and Load
 * replaces it with B_Reports.GetMaterialStoring and binds it to a grid with five predefined
 * columns. Export and Print each rebuild a five-column copy of dt, turn the Feedin flag into text,
 * drop columns hidden in the grid, and then write a CSV file or open a report form.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using Common;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms.ReportsForms;
using System.Windows.Forms;
namespace AutoWeighingSystem.Forms
{
    public class frm_Rpt_MaterialStoring : frmTemplates.FrmTemp2
    {
        private DataGridView dgvMaterialStoring;
        /// <summary>
        /// This table is created in the constructor so the Rows.Count checks in Export and Print
        /// have a table to read even before Load replaces it.
        /// </summary>
        private DataTable dt;
        private IContainer components;


        public frm_Rpt_MaterialStoring()
        {
            dt = new DataTable();
            InitializeComponent();
        }

        private void frm_Rpt_MaterialStoring_Load(object sender, EventArgs e)
        {
            B_Reports b_Report = new B_Reports();
            // Export and Print read this table rather than the grid, so they see the rows as
            // loaded here.
            dt = b_Report.GetMaterialStoring();
            dgvMaterialStoring.DataSource = dt;
            SetDecimalDigit(this);

        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                string CurrYear = DateTime.Now.ToString("yyMMddHHmmss");
                if (dt.Rows.Count > 0)
                {

                    // The copy fixes column names and types: Weight becomes Decimal, and Feedin
                    // becomes a string so it can hold text instead of the boolean the grid shows
                    // as a checkbox.
                    DataTable newdt = new DataTable();
                    newdt.Columns.Add("MaterialNo", System.Type.GetType("System.String"));
                    newdt.Columns.Add("MaterialName", System.Type.GetType("System.String"));
                    newdt.Columns.Add("BucketNo", System.Type.GetType("System.String"));
                    newdt.Columns.Add("Weight", System.Type.GetType("System.Decimal"));
                    newdt.Columns.Add("Feedin", System.Type.GetType("System.String"));


                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow newrow = newdt.NewRow();

                        newrow["MaterialNo"] = dr["MaterialNo"];
                        newrow["MaterialName"] = dr["MaterialName"];
                        newrow["BucketNo"] = dr["BucketNo"];
                        newrow["Weight"] = dr["Weight"];
                        // Only the exact strings "False" and "True" are mapped, to "N" and "Y";
                        // any other value, such as an empty cell, leaves Feedin unset in the copy.
                        if (dr["Feedin"].ToString() == "False")
                        {
                            newrow["Feedin"] = "N";
                        }
                        else if (dr["Feedin"].ToString() == "True")
                        {
                            newrow["Feedin"] = "Y";
                        }

                        newdt.Rows.Add(newrow);
                    }


                    #region 过滤DataGridView中隐藏的列

                    int allDgvProducerCount = newdt.Columns.Count;

                    // Columns are walked from last to first so a removal never shifts a column not
                    // yet visited. Every grid column's Name matches a copy column, so a column is
                    // kept while visible, with its caption taken from the grid header.
                    for (int i = allDgvProducerCount; i > 0; i--)
                    {
                        DataColumn dc = newdt.Columns[i - 1];
                        if (dgvMaterialStoring.Columns.Contains(dc.ColumnName) && dgvMaterialStoring.Columns[dc.ColumnName].Visible)
                        {
                            dc.Caption = dgvMaterialStoring.Columns[dc.ColumnName].HeaderText;
                        }
                        else
                        {
                            newdt.Columns.Remove(dc);
                        }
                    }
                    #endregion
                    //保存数据到CSV
                    CSVFileHelper csv = new CSVFileHelper();
                    // The file is named by form title plus the yyMMddHHmmss timestamp and goes to
                    // the Export subfolder of the WorkOrderCompletionPath app setting. If the
                    // setting is missing, ToString throws and the catch below shows the message.
                    csv.SaveCSV_EncodingDefault(newdt, ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + CurrYear + ".csv");
                    DataRow[] dr1 = dtLang.Select("ControlName='W0140'");
                    string message = dr1.Length > 0 ? dr1[0]["ControlText"].ToString() : "Export Success!";
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }



        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                string CurrYear = DateTime.Now.ToString("yyMMddHHmmss");
                // An empty table shows the localized W0850 message instead of opening an empty
                // report.
                if (dt.Rows.Count <= 0)
                {
                    DataRow[] dr11 = dtLang.Select("ControlName='W0850'");
                    string message = dr11.Length > 0 ? dr11[0]["ControlText"].ToString() : "缺少可打印的数据";
                    MessageBox.Show(message);
                    return;
                }
                DataTable newdt = new DataTable();
                newdt.Columns.Add("MaterialNo", System.Type.GetType("System.String"));
                newdt.Columns.Add("MaterialName", System.Type.GetType("System.String"));
                newdt.Columns.Add("BucketNo", System.Type.GetType("System.String"));
                newdt.Columns.Add("Weight", System.Type.GetType("System.Decimal"));
                newdt.Columns.Add("Feedin", System.Type.GetType("System.String"));

                foreach (DataRow dr in dt.Rows)
                {
                    DataRow newrow = newdt.NewRow();

                    newrow["MaterialNo"] = dr["MaterialNo"];
                    newrow["MaterialName"] = dr["MaterialName"];
                    newrow["BucketNo"] = dr["BucketNo"];
                    newrow["Weight"] = dr["Weight"];
                    // Unlike Export, this comparison ignores case, and every value other than
                    // "TRUE" takes the second branch. The text comes from the W1168 or W1169
                    // language row; if either row is absent, the [0] index throws and the catch
                    // shows the message.
                    if (dr["Feedin"].ToString().ToUpper() == "TRUE") //投料状态Y
                    {
                        newrow["Feedin"] = dtLang.Select("ControlName='W1168'")[0]["ControlText"].ToString();
                    }
                    else                                //投料状态
                    {
                        newrow["Feedin"] = dtLang.Select("ControlName='W1169'")[0]["ControlText"].ToString();
                    }

                    newdt.Rows.Add(newrow);
                }


                #region 过滤DataGridView中隐藏的列

                int allDgvProducerCount = newdt.Columns.Count;

                for (int i = allDgvProducerCount; i > 0; i--)
                {
                    DataColumn dc = newdt.Columns[i - 1];
                    if (dgvMaterialStoring.Columns.Contains(dc.ColumnName) && dgvMaterialStoring.Columns[dc.ColumnName].Visible)
                    {
                        dc.Caption = dgvMaterialStoring.Columns[dc.ColumnName].HeaderText;
                    }
                    else
                    {
                        newdt.Columns.Remove(dc);
                    }
                }
                #endregion
                // The filtered copy and the language table go to the report form, shown modally.
                frm_Rpt_RdlcMaterialStoring rpt = new ReportsForms.frm_Rpt_RdlcMaterialStoring(newdt, dtLang);
                rpt.ShowDialog();

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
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
        /// Each grid column's Name equals a source column name, which the hidden-column filters
        /// depend on, and DataPropertyName binds it to the column of the same name in dt.
        /// </summary>
        private DataGridViewTextBoxColumn MaterialNo;
        private DataGridViewTextBoxColumn MaterialName;
        private DataGridViewTextBoxColumn BucketNo;
        private DataGridViewTextBoxColumn Weight;
        /// <summary>
        /// The grid shows Feedin as a checkbox, while Export and Print convert it to text.
        /// </summary>
        private DataGridViewCheckBoxColumn Feedin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnExport;

        /// <summary>
        /// Designer layout: the button panel docks to the top and the read-only grid fills the
        /// rest, with centred cells and wrapped column headers.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvMaterialStoring = new System.Windows.Forms.DataGridView();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Feedin = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialStoring)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMaterialStoring
            // 
            this.dgvMaterialStoring.AllowUserToAddRows = false;
            this.dgvMaterialStoring.AllowUserToDeleteRows = false;
            this.dgvMaterialStoring.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMaterialStoring.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMaterialStoring.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMaterialStoring.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MaterialNo,
            this.MaterialName,
            this.BucketNo,
            this.Weight,
            this.Feedin});
            this.dgvMaterialStoring.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMaterialStoring.Location = new System.Drawing.Point(0, 31);
            this.dgvMaterialStoring.Name = "dgvMaterialStoring";
            this.dgvMaterialStoring.ReadOnly = true;
            this.dgvMaterialStoring.RowTemplate.Height = 23;
            this.dgvMaterialStoring.Size = new System.Drawing.Size(1104, 745);
            this.dgvMaterialStoring.TabIndex = 4;
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.MaterialNo.DefaultCellStyle = dataGridViewCellStyle2;
            this.MaterialNo.HeaderText = "MaterialNo";
            this.MaterialNo.MinimumWidth = 200;
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            this.MaterialNo.Width = 200;
            // 
            // MaterialName
            // 
            this.MaterialName.DataPropertyName = "MaterialName";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.MaterialName.DefaultCellStyle = dataGridViewCellStyle3;
            this.MaterialName.HeaderText = "MaterialName";
            this.MaterialName.MinimumWidth = 200;
            this.MaterialName.Name = "MaterialName";
            this.MaterialName.ReadOnly = true;
            this.MaterialName.Width = 200;
            // 
            // BucketNo
            // 
            this.BucketNo.DataPropertyName = "BucketNo";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.BucketNo.DefaultCellStyle = dataGridViewCellStyle4;
            this.BucketNo.HeaderText = "BucketNo";
            this.BucketNo.MinimumWidth = 200;
            this.BucketNo.Name = "BucketNo";
            this.BucketNo.ReadOnly = true;
            this.BucketNo.Width = 200;
            // 
            // Weight
            // 
            this.Weight.DataPropertyName = "Weight";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Weight.DefaultCellStyle = dataGridViewCellStyle5;
            this.Weight.HeaderText = "Weight";
            this.Weight.MinimumWidth = 200;
            this.Weight.Name = "Weight";
            this.Weight.ReadOnly = true;
            this.Weight.Width = 200;
            // 
            // Feedin
            // 
            this.Feedin.DataPropertyName = "Feedin";
            this.Feedin.HeaderText = "Feed-in";
            this.Feedin.MinimumWidth = 150;
            this.Feedin.Name = "Feedin";
            this.Feedin.ReadOnly = true;
            this.Feedin.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Feedin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Feedin.Width = 150;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1104, 31);
            this.panel1.TabIndex = 5;
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(12, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 6;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(93, 3);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 7;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // frm_Rpt_MaterialStoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1104, 776);
            this.Controls.Add(this.dgvMaterialStoring);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_MaterialStoring";
            this.ShowIcon = false;
            this.Text = "Storing Material";
            this.Load += new System.EventHandler(this.frm_Rpt_MaterialStoring_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialStoring)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

}
