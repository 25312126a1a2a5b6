/*
 * Shows menu entries and their permission levels in a grid, lets them be edited, and saves them
 * through B_Config from the grid's context menu. On load, dtMenuLevels is filled and bound to the
 * grid. Saving commits pending edits, writes the table, reloads it and then raises FinishModified.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoWeighingSystem.Forms.frmTemplates;
using AutoScale.BLL.AWS;
using AutoScale.BLL;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_FactoryConfigSub : FrmTemp1
    {
        public frm_FactoryConfigSub()
        {
            InitializeComponent();
        }
        public event ParamEventArgs FinishModified;
        DataTable dtMenuLevels = new DataTable();
        private void frm_FactoryConfigSub_Load(object sender, EventArgs e)
        {
            LoadMenuLevels();
        }

        private void LoadMenuLevels()
        {
            try
            {
                B_Config bll = new B_Config();
                dtMenuLevels = bll.GetMenuLevels(true);
                // Keeps only the designer's columns, which bind by DataPropertyName.
                dgvMenuLevel.AutoGenerateColumns = false;
                dgvMenuLevel.DataSource = dtMenuLevels;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        private void tsmiSave2_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits the cell still being edited into dtMenuLevels; without this the last
                // edit would not be saved.
                this.Validate();
                B_Config bll = new B_Config();
                bll.SaveMenuLevels(dtMenuLevels, this.dgvMenuLevel);
                this.LoadMenuLevels();
                // Raised only when the save and reload succeed, since an exception jumps to the
                // catch.
                if (FinishModified != null)
                    FinishModified();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public delegate void ParamEventArgs();

        private void dgvMenuLevel_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
    }
}
