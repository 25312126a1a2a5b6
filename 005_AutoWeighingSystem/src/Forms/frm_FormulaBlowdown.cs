/*
 * Shows the blowdown routing for one formula key, lets the user edit the delay column, and saves
 * it from the context menu. bindDgv loads the table and keeps a copy, so each save can log old
 * values against new ones.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_FormulaBlowdown : frmTemplates.FrmTemp1
    {
        string strGuid = string.Empty;
        DataTable dt = new DataTable();
        DataTable olddt = new DataTable();
        public frm_FormulaBlowdown(string _strGuid)
        {
            strGuid = _strGuid;
            InitializeComponent();
        }


        #region--方法--
        private void frm_FormulaBlowdown_Load(object sender, EventArgs e)
        {
            SetLanguage();
            bindDgv();
        }
        private void bindDgv()
        {
            try
            {
                B_Formula cl = new B_Formula();
                dgvCraft.AutoGenerateColumns = false;
                dt = cl.GetBlowdownRouting(strGuid);
                dgvCraft.DataSource = dt;
                // This copy, taken right after binding, is the "before" state that is compared
                // with dt when a save is logged.
                olddt = ((DataTable)dgvCraft.DataSource).Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region--右键菜单--
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                B_Formula cl = new B_Formula();
                // The grid enters edit mode on focus, so Validate commits the cell being edited
                // and the last typed delay reaches dt before saving.
                this.Validate();
                cl.SaveBlowdownRouting(dt, dgvCraft);

                AddtOperationLog(olddt, dt, dgvCraft, "W1235", "ScaleNo", null, null);

                // Rebinding reloads dt and takes a new snapshot, so the next save is logged
                // against the stored values.
                bindDgv();
                DataRow[] drLang = dtLang.Select("ControlName='W0140'");
                string msg = drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(msg);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
