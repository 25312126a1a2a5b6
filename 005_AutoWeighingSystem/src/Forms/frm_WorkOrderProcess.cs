/*
 * Shows a work order's process steps in read-only grids, choosing which grids to fill from the
 * mixer settings. The constructor stores the order number before InitializeComponent runs. The
 * Load handler then queries B_Formula once for each shown grid, passing "" for general steps and
 * "HM" or "LM" for high or low mixer steps. Any failure shows its message and sets DialogResult to
 * Cancel.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_WorkOrderProcess : AutoWeighingSystem.Forms.frmTemplates.FrmTemp1
    {
        string WorkOrderNo = string.Empty;
        public frm_WorkOrderProcess(string _WorkOrderNo)
        {
            WorkOrderNo = _WorkOrderNo;
            InitializeComponent();
        }

        private void frm_WorkOrderProcess_Load(object sender, EventArgs e)
        {
            try
            {
                // Tabs are hidden by clearing Parent. A high-mixer setup keeps the high and low
                // tabs, as the formula form does; every other setup keeps the general tab.
                if (Common.Mtd.UseHighMixerControl)//仅只有单高混
                {
                    tabProcess.Parent = null;
                }
                else
                {
                    tabHProcess.Parent = null;
                    tabLProcess.Parent = null;
                }
                AutoScale.BLL.AWS.B_Formula bf = new AutoScale.BLL.AWS.B_Formula();
                if (!Common.Mtd.UseHighMixerControl)
                {
                    DataTable dtProcess = bf.GetProcessEntryByFormula(WorkOrderNo,"");
                    // With AutoGenerateColumns off, only the designer columns appear, bound
                    // through DataPropertyName, and any other table columns stay hidden.
                    dgvProcessEntry.AutoGenerateColumns = false;
                    dgvProcessEntry.DataSource = dtProcess;
                }
                else
                {
                    DataTable dtProcess = bf.GetProcessEntryByFormula(WorkOrderNo, "HM");
                    dgvHMProcessEntry.AutoGenerateColumns = false;
                    dgvHMProcessEntry.DataSource = dtProcess;
                    // Without low mixer control, the low tab is removed even though the branch
                    // above kept it.
                    if (Common.Mtd.UseLowMixerControl)
                    {
                        dtProcess = bf.GetProcessEntryByFormula(WorkOrderNo, "LM");
                        dgvLMProcessEntry.AutoGenerateColumns = false;
                        dgvLMProcessEntry.DataSource = dtProcess;
                    }
                    else
                        tabLProcess.Parent = null;
                        
                }
                SetDecimalDigit(this);
            }
            catch (Exception q)
            {
                MessageBox.Show(q.Message);
                // On a form opened with ShowDialog, this closes it and reports the failed load to
                // the caller.
                this.DialogResult = DialogResult.Cancel;
            }
        }
    }
}
