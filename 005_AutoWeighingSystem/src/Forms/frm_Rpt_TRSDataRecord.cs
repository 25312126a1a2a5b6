/*
 * Looks up parameter and step records for one work order and batch, shows them in two read-only
 * grids, and exports each non-empty grid to its own CSV file. The query click checks both inputs,
 * fetches both tables through the report layer, binds them to the grids, and keeps the work order
 * and batch in fields. The export click reuses those saved tables and keys rather than what the
 * text boxes hold now, so it reflects the last query that got that far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AutoWeighingSystem.Forms.frmTemplates;
using AutoScale.BLL.AWS;
using Common;
using AutoScale.BLL;
using System.Configuration;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_Rpt_TRSDataRecord : FrmTemp2
    {
        B_Reports br = new B_Reports();
        DataTable dtTRS_Parameter = null;
        DataTable dtTRS_StepData = null;

        /// <summary>
        /// Work order and batch of the last query that passed both fetches; together they make the
        /// export file name, e.g. "A1" and 3 give "A1-3".
        /// </summary>
        string sWorkOrderNo = "";
        string sBatch = "";

        public frm_Rpt_TRSDataRecord()
        {
            InitializeComponent();
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                string sWorkOrderNo = txtWorkOrderNo.Text.Trim();
                if (string.IsNullOrEmpty(sWorkOrderNo))
                {
                    txtWorkOrderNo.Focus();
                    txtWorkOrderNo.SelectAll();
                    return;
                }

                int iBatch = 0;
                // A blank or non-numeric batch, such as "3a", stops the query here with focus on
                // the box and no message shown.
                if (!int.TryParse(txtBatch.Text.Trim(), out iBatch))
                {
                    txtBatch.Focus();
                    txtBatch.SelectAll();
                    return;
                }

                dtTRS_Parameter = br.GetTRS_Parameter(sWorkOrderNo, iBatch);
                dtTRS_StepData = br.GetTRS_StepData(sWorkOrderNo, iBatch);

                // These are saved only after both fetches return, so a query that throws leaves
                // the export naming with the earlier keys.
                this.sWorkOrderNo = sWorkOrderNo;
                this.sBatch = iBatch.ToString();

                dgvTRS_Parameter.DataSource = dtTRS_Parameter;
                dgvTRS_StepData.DataSource = dtTRS_StepData;

                SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_Rpt_TRSDataRecord_Load(object sender, EventArgs e)
        {
            try
            {
                // With auto-generation off, the grids show only the designer columns, which are
                // filled through their DataPropertyName values.
                dgvTRS_Parameter.AutoGenerateColumns = false;
                dgvTRS_StepData.AutoGenerateColumns = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                bool bParameterEmpty = dtTRS_Parameter == null || dtTRS_Parameter.Rows.Count < 1;
                bool bStepDataEmpty = dtTRS_StepData == null || dtTRS_StepData.Rows.Count < 1;

                // Nothing is written and no prompt appears when neither table has rows, which
                // includes clicking before any query.
                if (bParameterEmpty && bStepDataEmpty)
                {
                    return;
                }

                string fileName = sWorkOrderNo + "-" + sBatch;

                int iColCount = 0;
                int iColCountFinalCalulate = 0;

                if (!bParameterEmpty)
                {
                    DataTable dtExport = (new B_Common()).GetDgvToTable(dgvTRS_Parameter);

                    iColCount = dtExport.Columns.Count;
                    iColCountFinalCalulate = iColCount;

                    // Walking from the last column down means a removal never shifts the indices
                    // still to be visited; with 10 columns it checks indices 9 through 0.
                    while (iColCountFinalCalulate > 0)
                    {
                        DataColumn dc = dtExport.Columns[iColCountFinalCalulate - 1];

                        // A column is kept only if a visible grid column has the same name, and it
                        // then takes that grid column's header text as its caption.
                        if (dgvTRS_Parameter.Columns.Contains(dc.ColumnName) && dgvTRS_Parameter.Columns[dc.ColumnName].Visible)
                        {
                            dc.Caption = dgvTRS_Parameter.Columns[dc.ColumnName].HeaderText;
                        }
                        else
                        {
                            dtExport.Columns.Remove(dc);
                        }

                        iColCountFinalCalulate--;
                    }

                    CSVFileHelper csvHelper1 = new CSVFileHelper();
                    // The path is the configured folder plus Export, then the form title, a table
                    // tag and the work order-batch name.
                    csvHelper1.SaveCSV_EncodingDefault(dtExport,
                        ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + "TRSParameter" + fileName + ".csv");
                }

                if (!bStepDataEmpty)
                {
                    DataTable dtExport = (new B_Common()).GetDgvToTable(dgvTRS_StepData);

                    iColCount = dtExport.Columns.Count;
                    iColCountFinalCalulate = iColCount;

                    while (iColCountFinalCalulate > 0)
                    {
                        DataColumn dc = dtExport.Columns[iColCountFinalCalulate - 1];

                        if (dgvTRS_StepData.Columns.Contains(dc.ColumnName) && dgvTRS_StepData.Columns[dc.ColumnName].Visible)
                        {
                            dc.Caption = dgvTRS_StepData.Columns[dc.ColumnName].HeaderText;
                        }
                        else
                        {
                            dtExport.Columns.Remove(dc);
                        }

                        iColCountFinalCalulate--;
                    }

                    CSVFileHelper csvHelper2 = new CSVFileHelper();
                    csvHelper2.SaveCSV_EncodingDefault(dtExport,
                        ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + "TRSStepData" + fileName + ".csv");
                }

                // The prompt text comes from the language table row for this control key, with a
                // default used when no row matches.
                DataRow[] drsT = dtLang.Select("ControlName='W0140'");
                string strPrompt = drsT.Length > 0 ? drsT[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(strPrompt);
            }
            catch (Exception ex)
            {
                // If the second file fails, the first file already written stays on disk.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
