/*
 * Shows a material consumption report. Load fills the statistic-type drop-down from localized
 * labels, and Shown runs the first query. btnQuery_Click fetches a table from B_Reports by date
 * range, type index and material number, localizes two column names, binds the table to the grid
 * and appends a summed total row. Export and Print both read the grid back into a table and drop
 * columns that are hidden in the grid; Export then writes a CSV file and Print opens a report
 * form.
 */
using System;
using System.ComponentModel;
using System.Data;
using Common;
using AutoWeighingSystem.Forms.ReportsForms;
using System.Windows.Forms;
using System.Configuration;
using AutoScale.BLL;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    public class frm_Rpt_MaterialConsumption : frmTemplates.FrmTemp2
    {
        #region 变量

        private DataGridView dgvMaterialConsumption;
        private IContainer components;

        #endregion 变量

        #region 窗体初始化

        public frm_Rpt_MaterialConsumption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load runs before the Shown handler, so the drop-down already has its items and a
        /// selection when the first automatic query reads cbType.SelectedIndex.
        /// </summary>
        private void frm_Rpt_MaterialConsumption_Load(object sender, EventArgs e)
        {
            //加载语言
            SetLanguage();

            DataRow[] dr = dtLang.Select("ControlName='H0001'");
            string hour = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "年";
            dr = dtLang.Select("ControlName='H0002'");
            string day = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "月";
            dr = dtLang.Select("ControlName='H0003'");
            string month = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "天";

            // The query receives the selected position (0, 1 or 2), not the text, so changing the
            // order of these adds changes which value the same visible label sends.
            cbType.Items.Add(hour);
            cbType.Items.Add(day);
            cbType.Items.Add(month);
            // Index 2 selects the third item added, the label read for H0003.
            cbType.SelectedIndex = 2;

        }

        #endregion

        #region 事件

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            DateTime d1 = dtpFrom.Value;
            DateTime d2 = dtpTo.Value;


            B_Reports br = new B_Reports();

            DataTable dt = null;


            // The query runs inside the lambda handed to the waiting box, and this.Invoke marshals
            // it onto the form's UI thread because it reads the date pickers, cbType and
            // txtMaterialNo directly.
            frmWaitingBox maskWindow = new frmWaitingBox((obj, args) =>
            {
                this.Invoke(new Action(() =>
                {
                    dt = br.GetMainMaterialRecord(dtpFrom.Value, dtpTo.Value, cbType.SelectedIndex, txtMaterialNo.Text);
                }));
            });

            // The grid is cleared first so an empty or null result leaves no rows from the
            // previous query.
            dgvMaterialConsumption.DataSource = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dtLang.Select("ControlName='H0004'");
                string date = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "日期";
                dr = dtLang.Select("ControlName='H0005'");
                string hj = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "合计";


                if (dt.Columns.Contains("ConsumptionTime"))
                {
                    dt.Columns["ConsumptionTime"].Caption = date;
                    dt.Columns["ConsumptionTime"].ColumnName = date;
                }

                if (dt.Columns.Contains("Total"))
                {
                    dt.Columns["Total"].Caption = hj;
                    dt.Columns["Total"].ColumnName = hj;
                }




                // The table is bound before the total row is added, and because the grid shows
                // this same table, the row added below still appears in it.
                dgvMaterialConsumption.DataSource = dt;
                SetDecimalDigit(this);

                // Column 0 gets the total label and every other column gets the float sum of its
                // cells' string forms; for example, a column holding 1.5 and 2.25 goes 0 → 1.5 →
                // 3.75. Every summed cell must parse as a number, and a parse exception is caught
                // only when the query runs from Shown.
                DataRow newRow = dt.NewRow();
                newRow[0] = hj;
                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    newRow[i] = 0;
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        newRow[i] = float.Parse(newRow[i].ToString()) + float.Parse(dt.Rows[j][i].ToString());
                    }
                }
                dt.Rows.Add(newRow);

            }
        }
        /// <summary>
        /// Runs the query once when the form is first displayed, and shows any exception in full,
        /// stack trace included.
        /// </summary>
        private void frm_Rpt_MaterialConsumption_Shown(object sender, EventArgs e)
        {
            try
            {

                btnQuery_Click(null, null);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 导出Excel表格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            string CurrYear = DateTime.Now.ToString("yyMMddHHmmss");

            B_Common b_Common = new B_Common();

            // Export works from what the grid currently holds, not from a new query; with an empty
            // grid nothing is written and no message appears.
            DataTable dt = b_Common.GetDgvToTable(dgvMaterialConsumption);

            if (dt.Rows.Count > 0)
            {
                #region 过滤DataGridView中隐藏的列

                int allDgvProducerCount = dt.Columns.Count;

                // Columns are walked from last to first so a removal never shifts a column not yet
                // visited. A column survives only if the grid has a visible column of the same
                // name, and its caption becomes that column's header text.
                for (int i = allDgvProducerCount; i > 0; i--)
                {
                    DataColumn dc = dt.Columns[i - 1];
                    if (dgvMaterialConsumption.Columns.Contains(dc.ColumnName) && dgvMaterialConsumption.Columns[dc.ColumnName].Visible)
                    {
                        dc.Caption = dgvMaterialConsumption.Columns[dc.ColumnName].HeaderText;
                    }
                    else
                    {
                        dt.Columns.Remove(dc);
                    }
                }
                #endregion
                //保存数据到CSV
                CSVFileHelper csv = new CSVFileHelper();
                // The file name is the form title plus the yyMMddHHmmss timestamp, placed in the
                // Export subfolder of the WorkOrderCompletionPath app setting.
                csv.SaveCSV_EncodingDefault(dt, ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + CurrYear + ".csv");

                DataRow[] dr = dtLang.Select("ControlName='W0140'");
                string txtN = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                System.Windows.Forms.MessageBox.Show(txtN);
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

                B_Common b_Common = new B_Common();

                // Print uses the same grid-to-table conversion and hidden-column filter as Export;
                // an empty grid shows the W0850 message instead.
                DataTable dt = b_Common.GetDgvToTable(dgvMaterialConsumption);

                if (dt.Rows.Count <= 0)
                {
                    DataRow[] dr11 = dtLang.Select("ControlName='W0850'");
                    string message = dr11.Length > 0 ? dr11[0]["ControlText"].ToString() : "缺少可打印的数据";
                    MessageBox.Show(message);
                    return;
                }

                #region 过滤DataGridView中隐藏的列

                int allDgvProducerCount = dt.Columns.Count;

                for (int i = allDgvProducerCount; i > 0; i--)
                {
                    DataColumn dc = dt.Columns[i - 1];
                    if (dgvMaterialConsumption.Columns.Contains(dc.ColumnName) && dgvMaterialConsumption.Columns[dc.ColumnName].Visible)
                    {
                        dc.Caption = dgvMaterialConsumption.Columns[dc.ColumnName].HeaderText;
                    }
                    else
                    {
                        dt.Columns.Remove(dc);
                    }
                }
                #endregion

                // The report form is shown modally, so this handler waits until it closes.
                frm_Rpt_RdlcMaterialConsumption rpt = new ReportsForms.frm_Rpt_RdlcMaterialConsumption(dt, dtLang);
                rpt.ShowDialog();

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }

        #endregion

        #region 窗体设计代码

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtMaterialNo;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblMaterialNo;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnExport;

        /// <summary>
        /// Designer layout: the filter panel docks to the top and the read-only grid fills the
        /// rest. Both date pickers show yyyy-MM-dd, and AcceptButton makes Enter run the query.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvMaterialConsumption = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.txtMaterialNo = new System.Windows.Forms.TextBox();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.lblMaterialNo = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialConsumption)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMaterialConsumption
            // 
            this.dgvMaterialConsumption.AllowUserToAddRows = false;
            this.dgvMaterialConsumption.AllowUserToDeleteRows = false;
            this.dgvMaterialConsumption.BackgroundColor = System.Drawing.Color.White;
            this.dgvMaterialConsumption.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMaterialConsumption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMaterialConsumption.Location = new System.Drawing.Point(0, 50);
            this.dgvMaterialConsumption.Name = "dgvMaterialConsumption";
            this.dgvMaterialConsumption.ReadOnly = true;
            this.dgvMaterialConsumption.RowTemplate.Height = 23;
            this.dgvMaterialConsumption.Size = new System.Drawing.Size(1168, 724);
            this.dgvMaterialConsumption.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.txtMaterialNo);
            this.panel1.Controls.Add(this.cbType);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lblMaterialNo);
            this.panel1.Controls.Add(this.lblType);
            this.panel1.Controls.Add(this.lblTime);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1168, 50);
            this.panel1.TabIndex = 2;
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(963, 15);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 13;
            this.btnPrint.Text = "打印";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(1044, 15);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 14;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // txtMaterialNo
            // 
            this.txtMaterialNo.Location = new System.Drawing.Point(732, 17);
            this.txtMaterialNo.Name = "txtMaterialNo";
            this.txtMaterialNo.Size = new System.Drawing.Size(100, 21);
            this.txtMaterialNo.TabIndex = 11;
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new System.Drawing.Point(531, 17);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(103, 20);
            this.cbType.TabIndex = 10;
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(861, 16);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 9;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(266, 17);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(147, 21);
            this.dtpTo.TabIndex = 8;
            this.dtpTo.TabStop = false;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(96, 17);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(147, 21);
            this.dtpFrom.TabIndex = 7;
            this.dtpFrom.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(249, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "-";
            // 
            // lblMaterialNo
            // 
            this.lblMaterialNo.Location = new System.Drawing.Point(640, 17);
            this.lblMaterialNo.Name = "lblMaterialNo";
            this.lblMaterialNo.Size = new System.Drawing.Size(85, 21);
            this.lblMaterialNo.TabIndex = 6;
            this.lblMaterialNo.Text = "原料编号：";
            this.lblMaterialNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(411, 17);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(113, 21);
            this.lblType.TabIndex = 6;
            this.lblType.Text = "统计类型：";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(12, 17);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(85, 21);
            this.lblTime.TabIndex = 6;
            this.lblTime.Text = "时间：";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frm_Rpt_MaterialConsumption
            // 
            this.AcceptButton = this.btnQuery;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1168, 774);
            this.Controls.Add(this.dgvMaterialConsumption);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_MaterialConsumption";
            this.ShowIcon = false;
            this.Text = "原料耗用统计";
            this.Load += new System.EventHandler(this.frm_Rpt_MaterialConsumption_Load);
            this.Shown += new System.EventHandler(this.frm_Rpt_MaterialConsumption_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialConsumption)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
