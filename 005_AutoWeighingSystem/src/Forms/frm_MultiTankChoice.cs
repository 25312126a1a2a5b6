/*
 * Lets the user pick the preferred bucket group when one material sits in several tanks. Load
 * fills the combo with groups from B_TanksConfig, preselects the stored group and shows the
 * channel and tank grid. Save writes the chosen group, logs its old and new values, raises
 * AfterModify, confirms and closes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 多机组选择：同一原料放在几个料桶时，选定优先使用的料桶组；工单配方明细按此取料桶
    /// </summary>
    public partial class frm_MultiTankChoice : frmTemplates.FrmTemp1
    {
        /// <summary>
        /// Subscribers only learn that the group changed, not which group was chosen.
        /// </summary>
        public delegate void ParamEventArgs();
        public event ParamEventArgs AfterModify;

        public frm_MultiTankChoice()
        {
            InitializeComponent();
        }

        private void frm_MultiTankChoice_Load(object sender, EventArgs e)
        {
            try
            {
                B_TanksConfig bt = new B_TanksConfig();
                cmbBucketGroup.DataSource = bt.GetBucketGroups();
                cmbBucketGroup.ValueMember = "BucketGroup";
                cmbBucketGroup.DisplayMember = "BucketGroup";
                cmbBucketGroup.SelectedValue = bt.GetTankGroup();
                dgvBucket.AutoGenerateColumns = false;
                dgvBucket.DataSource = bt.GetChannelsTanks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                B_TanksConfig bt = new B_TanksConfig();
                // This is read before UpdateTankGroup so the log keeps the previous group; reading
                // it afterwards would log the new value twice.
                string oldValue = bt.GetTankGroup();
                // When nothing is selected, an empty string is saved rather than null.
                string newValue = cmbBucketGroup.SelectedValue == null ? string.Empty : cmbBucketGroup.SelectedValue.ToString();
                bt.UpdateTankGroup(newValue);

                OperationLog log = new OperationLog();
                log.Field = lblBucketGroup.Text;
                log.OldValve = oldValue;
                log.NewValue = newValue;
                listOper.Add(log);
                AddOperationLogs(this.Text, "W1230", this.Text, listOper);

                if (AfterModify != null)
                    AfterModify();
                // The confirmation text comes from the language table by control name, with the
                // fallback text used when no row matches.
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
