/*
 * Adds weighing lines to an existing formula through an editable grid bound to an in-memory table.
 * Load fills the material and scale drop-downs and binds an empty four-column table, and the user
 * types one row per line. On save the form commits the grid edit and validates every row. Only if
 * all rows pass does it hand the table, the grid and the formula GUID to
 * B_Formula.SaveFormulaEntry. Each saved row then becomes one operation-log entry, AfterAdd fires,
 * and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Common;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 新增配方明细：表格中每行一个称量项，存档时一并写入配方
    /// </summary>
    public partial class frm_FormulaEntryAdd : frmTemplates.FrmTemp1
    {
        public delegate void ParamEventArgs();
        public event ParamEventArgs AfterAdd;

        FormulaModel fm;
        /// <summary>
        /// Backing table of the grid, replaced by BindEntry; its rows are what the save validates,
        /// writes and logs.
        /// </summary>
        DataTable dt = new DataTable();

        public frm_FormulaEntryAdd(FormulaModel _fm)
        {
            fm = _fm;
            InitializeComponent();
        }

        private void frm_FormulaEntryAdd_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = this.Text + " - " + fm.FormulaCode;
                B_MaterialAndTanks bl = new B_MaterialAndTanks();
                List<string> conds = new List<string>();
                // The two condition strings are passed as they stand to GetMaterials to filter
                // which materials the drop-down offers.
                conds.Add("2");
                conds.Add("5");
                MaterialNo.DataSource = bl.GetMaterials(conds);
                MaterialNo.ValueMember = "PartNo";
                MaterialNo.DisplayMember = "PartNo";
                // 磅秤序号：1 起依 ScaleType 的磅秤数，有胶料秤时另有 0
                if (Mtd.RubberScaleExist) ScaleNo.Items.Add("0");
                // Adds one scale per character of ScaleType, and a null ScaleType counts as "P",
                // giving one scale. For example, a three-character value yields items 1, 2 and 3,
                // after any 0 added above.
                for (int i = 1; i <= (Mtd.ScaleType ?? "P").Length; i++) ScaleNo.Items.Add(i.ToString());

                BindEntry();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void BindEntry()
        {
            // Every column is an untyped string column, so values are parsed only in
            // btnSave_Click. With AutoGenerateColumns off, only the designer columns show, matched
            // through DataPropertyName.
            dt = new DataTable();
            dt.Columns.Add("MaterialNo");
            dt.Columns.Add("ScaleNo");
            dt.Columns.Add("StepNo");
            dt.Columns.Add("MaterialWeight");
            dgvEntry.AutoGenerateColumns = false;
            dgvEntry.DataSource = dt;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and EndEdit push the cell still being edited into dt; without them the
                // last typed value would be missing from both the checks and the save.
                this.Validate();
                dgvEntry.EndEdit();
                foreach (DataRow dr in dt.Rows)
                {
                    int scale, step;
                    decimal weight;
                    // A row fails if its material is blank, its scale or step is not an integer,
                    // or its step is zero or negative. The first failing row stops the whole save,
                    // so nothing is written unless every row passes.
                    if (string.IsNullOrEmpty(dr["MaterialNo"].ToString()) || !int.TryParse(dr["ScaleNo"].ToString(), out scale)
                        || !int.TryParse(dr["StepNo"].ToString(), out step) || step <= 0)
                    {
                        MessageBox.Show(MaterialNo.HeaderText + " / " + ScaleNo.HeaderText + " / " + StepNo.HeaderText + "?");
                        return;
                    }
                    if (!decimal.TryParse(dr["MaterialWeight"].ToString(), out weight))
                    {
                        DataRow[] rows = dtLang.Select("ControlName='W0047'");
                        MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "请输入正确格式的重量值");
                        return;
                    }
                    // 胶料秤（0）的称量项重量可为 0
                    if (scale > 0 && weight <= 0)
                    {
                        DataRow[] rows = dtLang.Select("ControlName='W0820'");
                        MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "配方明细的原料重量应大于0");
                        return;
                    }
                }
                // An empty table returns quietly, with no message and no save.
                if (dt.Rows.Count == 0) return;

                B_Formula bf = new B_Formula();
                bf.SaveFormulaEntry(dt, dgvEntry, fm.GUID);

                foreach (DataRow dr in dt.Rows)
                {
                    OperationLog log = new OperationLog();
                    log.Field = "W0030";
                    // Each row is logged as formula code, material and weight, e.g. "F01: M100
                    // 12.5".
                    log.NewValue = fm.FormulaCode + ": " + dr["MaterialNo"] + " " + dr["MaterialWeight"];
                    listOper.Add(log);
                }
                AddOperationLogs("W1236", "W1229", "W1236", listOper);

                if (AfterAdd != null)
                    AfterAdd();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvEntry_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Stops the grid from throwing on a bad cell value, such as a combo value missing from
            // its list; invalid input is left to the checks in btnSave_Click.
            e.ThrowException = false;
        }
    }
}
