/*
 * Loads the factory default feeding parameters and the menu permission levels through B_Config
 * into two DataTables bound to grids, and writes them back when the grid context-menu save items
 * are clicked, then reloads them so each grid shows what was stored. Two buttons clear sections of
 * the local or the shared database; the sections are named by the Tag strings of the checked boxes
 * in their group box, and a confirmation prompt comes first. Every handler catches exceptions and
 * shows the message in a box instead of letting them propagate.
 */
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms.frmTemplates;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_FactoryConfig2 : FrmTemp1
    {
        /// <summary>
        /// Replaced on each BindDefaultParameter call; tsmiSave_Click hands this instance back to
        /// B_Config, so it must be the table currently bound to dgvPara.
        /// </summary>
        private DataTable dtPara = new DataTable();
        private DataTable dtMenuLevels = new DataTable();
        private B_WordBank bw = new B_WordBank();

        public frm_FactoryConfig2()
        {
            InitializeComponent();
        }

        private void frm_FactoryConfig2_Load(object sender, EventArgs e)
        {
            try
            {
                // Visibility is reapplied on each load from Common.Mtd.UseConstantTempMixing,
                // overriding the designer's hidden default.
                if (Common.Mtd.UseConstantTempMixing) { btnTRCConfig.Visible = true; }
                else { btnTRCConfig.Visible = false; }
                BindDefaultParameter();
                LoadMenuLevels();

                // 获取加密狗到期日
                var dogMtd = new EncryptDogMtd();
                // The designer gives this label no text, so it shows exactly the string
                // GetExpiryDate returns.
                lblDogExpiryDate.Text = dogMtd.GetExpiryDate();

                // The Inch column stays visible only if BlankingWay contains the character 'Y';
                // for example "NY" keeps it and "NN" hides it.
                if (!AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BlankingWay.ToList().Contains('Y'))
                    { Inch.Visible = false; }
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void BindDefaultParameter()
        {
            try
            {
                B_Config bll = new B_Config();
                dtPara = bll.GetDefaultParameter();
                // With auto-generation off, only the designer columns appear, matched to table
                // columns by DataPropertyName, so extra table columns stay hidden.
                dgvPara.AutoGenerateColumns = false;
                dgvPara.DataSource = dtPara;
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void LoadMenuLevels()
        {
            try
            {
                B_Config bll = new B_Config();
                dtMenuLevels = bll.GetMenuLevels();
                dgvMenuLevel.AutoGenerateColumns = false;
                dgvMenuLevel.DataSource = dtMenuLevels;
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void tsmiSave2_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the cell still in edit mode into the bound DataTable; without
                // it the last typed value would not reach the save.
                this.Validate();
                B_Config bll = new B_Config();
                bll.SaveMenuLevels(dtMenuLevels, dgvMenuLevel);
                // Reloading replaces dtMenuLevels with a fresh table from the database, discarding
                // the edited instance.
                LoadMenuLevels();
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        /// <summary>
        /// Handling DataError replaces the grid's default error dialog with just the exception
        /// message; the invalid edit is not committed.
        /// </summary>
        private void dgvMenuLevel_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvMenuLevel_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is matched by its enum name; F6 opens the sub-form modally, and its
            // FinishModified event refreshes this grid.
            if (e.KeyCode.ToString() == "F6")
            {
                frm_FactoryConfigSub fm = new frm_FactoryConfigSub();
                fm.FinishModified += () => { LoadMenuLevels(); };
                fm.ShowDialog();
            }
        }

        private void btnAppConfig_Click(object sender, EventArgs e)
        {
            try
            {
                Common.AppConfig frm = new Common.AppConfig();
                frm.ShowDialog();
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the defaults tab is refreshed on switching; rebinding replaces dtPara, so
                // unsaved edits in dgvPara are dropped.
                if (tabControl1.SelectedTab.Name == "tabPage3")
                {
                    BindDefaultParameter();
                }
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void btnTRCConfig_Click(object sender, EventArgs e)
        {
            try
            {
                Common.TRCConfig frm = new Common.TRCConfig();
                frm.ShowDialog();
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                B_Config bll = new B_Config();
                if (!Common.Mtd.IntegratedDbMode)
                {
                    bll.SaveDefaultParameter(dtPara, dgvPara);
                }
                else
                {
                    bll.SaveDefaultParameter(dtPara, dgvPara);
                }

                // Rebinding after the save shows the stored values rather than the edited
                // in-memory ones.
                BindDefaultParameter();
                MessageBox.Show("执行成功");
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void btnClearDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("该操作将清除所有生产、配方及其他配置数据,请慎重考虑.\r\n确定执行此操作?", "清除数据库", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;
                List<string> lst = new List<string>();
                // Gathers the Tag of each checked CheckBox; the button is skipped by the exact
                // type test. Checking cbWordBank and cbOther yields ["WordBank", "Other"];
                // checking none passes an empty list.
                foreach (Control ctl in groupBox1.Controls)
                {
                    if (ctl.GetType() == typeof(CheckBox))
                    {
                        CheckBox cb = (CheckBox)ctl;
                        if (cb.Checked) lst.Add(cb.Tag.ToString());
                    }
                }

                B_Config config = new B_Config();
                config.ClearDatabase(lst);
                MessageBox.Show("执行成功!");
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }

        private void btnClearRemoteDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                // The stronger whole-plant warning is shown only when cbOther2 is checked.
                var strMsg = cbOther2.Checked ? "该操作将清除整厂所有上辅机与原料区配置关系及所有机台的料号,请务必慎重考虑.\r\n确定执行此操作?" : "确定执行此操作?";
                if (MessageBox.Show(strMsg, "清除数据库", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;
                List<string> lst = new List<string>();
                // cbOther2 carries the same "Other" tag as cbOther, so the tag's effect depends on
                // whether ClearRemoteDatabase or ClearDatabase receives it.
                foreach (Control ctl in groupBox2.Controls)
                {
                    if (ctl.GetType() == typeof(CheckBox))
                    {
                        CheckBox cb = (CheckBox)ctl;
                        if (cb.Checked) lst.Add(cb.Tag.ToString());
                    }
                }

                B_Config config = new B_Config();
                config.ClearRemoteDatabase(lst);
                MessageBox.Show("执行成功!");
            }
            catch (Exception g)
            {
                MessageBox.Show(g.Message);
            }
        }
    }
}
