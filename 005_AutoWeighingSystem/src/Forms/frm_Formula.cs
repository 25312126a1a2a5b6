/*
 * Lets an operator browse weighing formulas and edit their material entries and mixing process
 * steps through the B_Formula business object. The left grid lists formulas for the chosen group
 * and code filter. Selecting one reloads the entry grid and whichever process grid the mixer
 * settings enable, and copies each loaded table so later saves can log differences. Menu handlers
 * open dialogs or call bfa, then refresh through BindFormula or dgvFormula_SelectionChanged,
 * reselecting rows by formula code, SN or id. Drag-and-drop reordering reuses the single-step up
 * and down moves.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using Common;
using CustomControl;
using AutoWeighingSystem.Forms.frmTemplates;
using System.Linq;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_Formula : FrmTemp2
    {
        /// <summary>
        /// Business object used by every handler for loading, saving, deleting, reordering and the
        /// config lookups behind validation.
        /// </summary>
        B_Formula bfa = new B_Formula();
        /// <summary>
        /// Formula model shared by the delete, copy, verify and change-group handlers. Each fills
        /// only the fields its call needs, so values from an earlier action can still be set.
        /// tsmiChangeGroup replaces the instance instead of refilling it.
        /// </summary>
        FormulaModel fm = new FormulaModel();

        /// <summary>
        /// Code of the formula selected on the left. Refresh paths pass it to BindFormula so the
        /// same row is selected again. It is empty when nothing is selected, which makes the
        /// entry-add handler return early.
        /// </summary>
        string SelectedFormulaNo = string.Empty;
        /// <summary>
        /// GUID of the selected formula, used as the key for loading and saving entries and process
        /// steps. SelectionChanged turns a null value into an empty string before overwriting it.
        /// </summary>
        string selectedFormulaGUID = string.Empty;
        /// <summary>
        /// Full formula list for the current group. txtFormulaQuery filters views over it, and
        /// BindFormula replaces it on every reload.
        /// </summary>
        DataTable dtFormula = new DataTable();
        /// <summary>
        /// Entry rows bound to dgvFormulaEntry. Grid edits change this table in place, and tsmiSave
        /// passes it to SaveFormulaEntry.
        /// </summary>
        DataTable dtFormulaEntry = new DataTable();
        /// <summary>
        /// Process rows for the standard process grid, loaded only while the high-mixer setting is
        /// off.
        /// </summary>
        DataTable dtFormulaProcess = new DataTable();
        /// <summary>
        /// Detached copy of the entry table, taken right after loading. After a save it is compared
        /// with dtFormulaEntry to build the change log.
        /// </summary>
        DataTable OldtFormulaEntry = new DataTable();
        /// <summary>
        /// Process rows for the high-mixer grid.
        /// </summary>
        DataTable dtHFormulaProcess = new DataTable();
        /// <summary>
        /// Load-time copy of dtHFormulaProcess, used for the change log after a high-mixer save.
        /// </summary>
        DataTable OldtHFormulaProcess = new DataTable();
        /// <summary>
        /// Process rows for the low-mixer grid, loaded only when both the high-mixer and low-mixer
        /// settings are on.
        /// </summary>
        DataTable dtLFormulaProcess = new DataTable();
        /// <summary>
        /// Load-time copy for the change log, shared by the standard grid and the low-mixer grid.
        /// The two grids are never loaded under the same setting, so one field serves both.
        /// </summary>
        DataTable OldtLFormulaProcess = new DataTable();
        public frm_Formula()
        {
            // Creates the controls and wires the handlers named in the designer part. The grids
            // stay empty until Load binds the group list.
            InitializeComponent();
        }

        /// <summary>
        /// Sets which columns, menu items, panels and tabs are visible from the system settings,
        /// then binds the group list, which in turn loads the formulas.
        /// </summary>
        private void frm_Formula_Load(object sender, EventArgs e)
        {
            try
            {
                // Combo columns get their item lists before any rows are bound. A bound value
                // missing from a combo column's list raises DataError, which each grid reports in
                // a message box.
                bindProcessCombo();
                bindStepNo();

               // The constant-temperature parameter item appears only when that mixing mode is
               // enabled.
               tsmiConstantTemperatureParam.Visible = Mtd.UseConstantTempMixing;

                // The review columns and the verify item show when any of the three settings is
                // on. dgvFormula_SelectionChanged repeats the same test to lock the edit menus for
                // reviewed formulas.
                if (Mtd.FormulaNeedVerify || Mtd.UseAutomaticControl || Mtd.UseHighMixerControl)
                {
                    ReviewState.Visible = true;
                    ReviewTime.Visible = true;
             
                    tsmiVerify.Visible = true;
                }
                else
                {
                    // With none of the settings on, reviewing is hidden entirely and the edit
                    // menus are never locked by review state.
                    ReviewState.Visible = false;
                    ReviewTime.Visible = false;
                    tsmiVerify.Visible = false;
                }

                // Value and display both use GroupNo, so the SelectedValue read in BindFormula is
                // the group number text itself.
                cmbFormulaGroup.ValueMember = "GroupNo";
                cmbFormulaGroup.DisplayMember = "GroupNo";
                // Assigning the data source selects the first item and raises
                // SelectedIndexChanged. Its handler calls BindFormula, and that is how the formula
                // grid is first filled.
                cmbFormulaGroup.DataSource = bfa.GetFormulaGroup(true);

                #region 配方及参数汤卡界面未使用厢间控制则不显示称量模式列,厢间参数

                // The Inch column stays visible only when the BlankingWay setting contains the
                // letter Y.
                if (!SystemClass.SystemSetting.BlankingWay.Contains('Y'))
                {
                    Inch.Visible = false;
                }

                #endregion


                // The lower panel holding the process tabs shows only under automatic control. The
                // high-mixer branch below can open it again.
                if (SystemClass.SystemSetting.UseAutomaticControl)
                {
                    splitContainer2.Panel2Collapsed = false;
                }
                else
                {
                    // A collapsed Panel2 hides all three process grids, but they are still loaded
                    // on selection changes.
                    splitContainer2.Panel2Collapsed = true;
                }

                //高级混炼----------------------------------------------<<
                if (!Mtd.UseHighMixerControl)
                {
                    // Setting Parent to null takes a page out of the tab control but keeps the
                    // object, so its grid can still be bound by later code.
                    tabHProcess.Parent = null;
                    tabLProcess.Parent = null;
                }
                else
                {
                    // In high-mixer mode the panel is forced open whatever the automatic-control
                    // setting is. The standard process tab is removed, and the low-mixer tab is
                    // kept only when that setting is on.
                    splitContainer2.Panel2Collapsed = false;
                    tabProcess.Parent = null;
                    // With the low-mixer setting off, only the high-mixer tab remains.
                    if (!Mtd.UseLowMixerControl)
                        tabLProcess.Parent = null;
                }
                //高级混炼----------------------------------------------
            }
            catch (Exception ex)
            {
                // A failure during setup is shown, and the form still opens with whatever was
                // configured before the failing step.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds or normalises a "(kg)" suffix on the weight-related headers of the entry grid and
        /// on the total-weight header of the formula grid. Example: "重量" becomes "重量(kg)", "重量(g)"
        /// becomes "重量(kg)", and "重量(kg)" stays as it is, so calling it again never stacks
        /// suffixes.
        /// </summary>
        private void UpdateFormuladgvColumnsName()
        {
            try
            {
                foreach (DataGridViewColumn dgvc in dgvFormulaEntry.Columns)
                {
                    // Columns are matched by Name, not by header text, so translated headers still
                    // match.
                    if (dgvc.Name == "MaterialWeight" || dgvc.Name == "Speed1"
                        || dgvc.Name == "DropDiff" || dgvc.Name == "Tolerance")
                    {
                        if (dgvc.HeaderText.Contains("(g)"))
                        {
                            dgvc.HeaderText = dgvc.HeaderText.Replace("(g)", "(kg)");
                        }
                        else if (!dgvc.HeaderText.Contains("(kg)"))
                        {
                            dgvc.HeaderText = dgvc.HeaderText + "(kg)";
                        }
                    }
                }

                // The formula grid has a single weight column to adjust.
                foreach (DataGridViewColumn dgvc in dgvFormula.Columns)
                {
                    if (dgvc.Name == "MaterialTotalWeight")
                    {
                        if (dgvc.HeaderText.Contains("(g)"))
                        {
                            dgvc.HeaderText = dgvc.HeaderText.Replace("(g)", "(kg)");
                        }
                        else if (!dgvc.HeaderText.Contains("(kg)"))
                        {
                            dgvc.HeaderText = dgvc.HeaderText + "(kg)";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //绑定物料下料控制措施:全下,留底,停止
        private void bindStepNo()
        {
            try
            {
                AutoScale.BLL.B_WordBank bll = new AutoScale.BLL.B_WordBank();
                // Display and value are both WordCode, so the number stored in a StepNo cell is
                // the code shown. A row value missing from the list raises DataError.
                StepNo.DisplayMember = "WordCode";
                StepNo.ValueMember = "WordCode";

                // Fetches the word-bank rows of the BlowdownStep category. The other two arguments
                // are passed as they stand.
                DataTable dt = bll.GetWords("BlowdownStep", 1, null);
                StepNo.DataSource = dt;
            }
            catch
            {
                // The rethrow sends any failure up to frm_Formula_Load's catch, which shows it.
                throw;
            }
        }

        /// <summary>
        /// Fills the lookup lists of the process grids' combo columns from one process-config
        /// table, with a ConfigGroup filter per column. Only the columns of the grids the mixer
        /// settings display are bound.
        /// </summary>
        private void bindProcessCombo()
        {
            try
            {
                DataTable dt = bfa.GetProcessConfig();       
                // Each column gets its own DataView because a view has one RowFilter. Sharing a
                // view between two columns would let a later filter change both lists.
                DataView dv = new DataView(dt);

                if (!Mtd.UseHighMixerControl)
                {
                    #region 根据配置设值

                    // Actions come from ConfigGroup A. Closing conditions and scales each also
                    // accept group R, so R rows appear in both of those lists.
                    dv.RowFilter = "ConfigGroup='A'";
                    ActionID.DisplayMember = "ConfigName";
                    ActionID.ValueMember = "id";
                    ActionID.DataSource = dv;
                    
                    dv = new DataView(dt);
                    dv.RowFilter = "ConfigGroup in ('B','R')";
                    ClosingConditionID.DisplayMember = "ConfigName";
                    ClosingConditionID.ValueMember = "id";
                    ClosingConditionID.DataSource = dv;
                    dv = new DataView(dt);
                    dv.RowFilter = "ConfigGroup in ('C','R')";
                    PlatformID.DisplayMember = "ConfigName";
                    PlatformID.ValueMember = "id";
                    PlatformID.DataSource = dv;
                    #endregion
                }
                else
                {
                    #region 根据配置设值(高混)
                    DataView dv1 = new DataView(dt);
                    // High-mixer actions are group H without ConfigCodes L0 and L1. Those two go
                    // to the low-mixer action column instead, so the two grids offer separate
                    // action lists.
                    dv1.RowFilter = "ConfigGroup='H' and ConfigCode not in ('L0','L1')";
                    H_ActionID.DisplayMember = "ConfigName";
                    H_ActionID.ValueMember = "id";
                    H_ActionID.DataSource = dv1;
                    dv = new DataView(dt);
                    dv.RowFilter = "ConfigGroup in ('B','R')";
                    H_ClosingConditionID.DisplayMember = "ConfigName";
                    H_ClosingConditionID.ValueMember = "id";
                    H_ClosingConditionID.DataSource = dv;
                    dv = new DataView(dt);
                    dv.RowFilter = "ConfigGroup in ('C','R')";
                    H_PlatformID.DisplayMember = "ConfigName";
                    H_PlatformID.ValueMember = "id";
                    H_PlatformID.DataSource = dv;
                    // A fresh view is needed for the speed column, because the previous one is now
                    // the scale column's list.
                    dv = new DataView(dt);   

                    #region 物料浮动切换
                    // With high-speed mixing on, every group S row is offered. Otherwise only
                    // ConfigCode L remains and the column is made read-only, so that single option
                    // cannot be changed.
                    if (Mtd.isHighMixerSpeed)
                        dv.RowFilter = "ConfigGroup='S'";
                    else
                    {
                        dv.RowFilter = "ConfigGroup='S' and ConfigCode in ('L')";
                        H_HighLowSpeedID.ReadOnly = true;

                    }
                    #endregion

                    H_HighLowSpeedID.DisplayMember = "ConfigName";
                    H_HighLowSpeedID.ValueMember = "id";
                    H_HighLowSpeedID.DataSource = dv;
                    // Low-mixer columns are bound only when that setting is on, matching the tab
                    // kept in frm_Formula_Load.
                    if (Mtd.UseLowMixerControl)
                    {
                        DataView dv2 = new DataView(dt);
                        // The low-mixer action list is the L0 and L1 rows that the high-mixer
                        // filter left out.
                        dv2.RowFilter = "ConfigGroup='H' and ConfigCode in ('L0','L1')";
                        L_ActionID.DisplayMember = "ConfigName";
                        L_ActionID.ValueMember = "id";
                        L_ActionID.DataSource = dv2;
                        dv = new DataView(dt);
                        dv.RowFilter = "ConfigGroup in ('B','R')";
                        L_ClosingConditionID.DisplayMember = "ConfigName";
                        L_ClosingConditionID.ValueMember = "id";
                        L_ClosingConditionID.DataSource = dv;
                    }
                    #endregion
                }
            }
            catch
            {
                // Rethrown so the Load handler's message box shows it.
                throw;
            }
        }

        /// <summary>
        /// Reloads the formula list for the selected group and selects the row whose code equals s.
        /// Every formula-level change refreshes through this method. Assigning DataSource raises
        /// SelectionChanged, so the detail grids reload as part of the call.
        /// </summary>
        private void BindFormula(string s)
        {
            try
            {
                // Columns come only from the designer definitions bound through DataPropertyName,
                // so extra query columns never appear.
                dgvFormula.AutoGenerateColumns = false;
                // Index 0, or an empty list, queries with an empty group string. Only an index
                // above 0 filters by SelectedValue.
                if (cmbFormulaGroup.Items.Count > 0 && cmbFormulaGroup.SelectedIndex > 0)
                    dtFormula = bfa.GetFormula(cmbFormulaGroup.SelectedValue.ToString());
                else
                    dtFormula = bfa.GetFormula(string.Empty);
                // The grid is bound straight to the table, so any text filter from txtFormulaQuery
                // is dropped until the query text changes again.
                dgvFormula.DataSource =dtFormula;

                //配方重量小数位显示
                SetDecimalDigit(this);

                // With MultiSelect off, selecting the matching row replaces the current selection
                // and raises SelectionChanged again for that formula. If no code matches, as after
                // a delete, the grid keeps the selection binding gave it.
                foreach (DataGridViewRow dgvr in dgvFormula.Rows)
                {
                    if (dgvr.Cells["FormulaCode"].Value.ToString() == s)
                    {
                        dgvr.Selected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A right-click makes the clicked row the selected and current row before the menu opens,
        /// so menu actions act on the row under the pointer. Clicks on headers (index -1) are
        /// ignored.
        /// </summary>
        private void dgvFormula_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        // Clicking a row that is already selected leaves the selection as it is.
                        if (!dgvFormula.Rows[e.RowIndex].Selected)
                        {
                            dgvFormula.ClearSelection();
                            dgvFormula.Rows[e.RowIndex].Selected = true;
                        }

                        if (dgvFormula.SelectedRows.Count == 1)
                        {
                            // Setting CurrentCell keeps the grid's current row in step with the
                            // selected row.
                            dgvFormula.CurrentCell = dgvFormula.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }

                        // The menu is shown at the screen cursor position.
                        cms_Formula.Show(Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the add-formula dialog. When the dialog reports the new code, the list reloads
        /// with that formula selected.
        /// </summary>
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                frm_FormulaAdd frm_f = new frm_FormulaAdd();
                // The handler is attached before ShowDialog, so it is in place whenever the dialog
                // raises EndAddFormula.
                frm_f.EndAddFormula += new frm_FormulaAdd.PopEventArgs(delegate (string s)
                {
                    BindFormula(s);
                });
                frm_f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected formula after confirmation, logs the action, and reloads the list.
        /// </summary>
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // Returns silently when no formula is selected.
            if (dgvFormula.SelectedRows.Count <= 0) return;

            try
            {
                fm.GUID = dgvFormula.SelectedRows[0].Cells["FGUID"].Value.ToString();
                fm.FormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                fm.FormulaName = dgvFormula.SelectedRows[0].Cells["FormulaName"].Value.ToString();
                fm.FormulaVersion = dgvFormula.SelectedRows[0].Cells["FormulaVersion"].Value.ToString();
                // Prompt text is looked up in dtLang by control key, with the built-in Chinese
                // text as fallback when the key is missing. Every message in this form uses the
                // same lookup pattern.
                DataRow[] dr = dtLang.Select("ControlName='W0044'");
                string message = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "确定删除配方:";
                // The prompt appends the formula code and a question mark. Answering No ends the
                // handler before any business call.
                if (MessageBox.Show(message + fm.FormulaCode + "?", "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // Deletion goes ahead when the business check allows it or when AllowDeleteFormula
                // is anything other than "0". With the setting at "0", a formula the check rejects
                // is refused with a message.
                if (bfa.CanBeDeleteFormula(fm) || Mtd.AllowDeleteFormula != "0")
                {
                    bfa.DeleteFormula(fm);
                    OperationLog opo = new OperationLog();
                    opo.Field = "W0030";opo.NewValue = fm.FormulaCode;
                    // Log fields are queued in listOper and written together by AddOperationLogs.
                    // The current setting value is logged as a second field.
                    listOper.Add(opo);
                    opo = new OperationLog();
                    opo.Field = "AllowDeleteFormula"; opo.NewValue = Mtd.AllowDeleteFormula;
                    listOper.Add(opo);
                    AddOperationLogs("W1236", "W1230", "W1236", listOper);
                    // Clearing the list keeps these entries out of the next log written from this
                    // form.
                    listOper.Clear();

                    // SelectedFormulaNo still holds the deleted code, which matches no row now, so
                    // no row is explicitly selected.
                    BindFormula(SelectedFormulaNo);
                }
                else
                {
                    DataRow[] drConts = dtLang.Select("ControlName='W0045'");
                    // The fallback text says the formula is linked to production data and cannot
                    // be deleted.
                    string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "该配方已关联生产资料,无法删除!";
                    MessageBox.Show(strCont);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Copies the selected formula's identity into fm and opens the copy dialog. When it
        /// finishes, the list reloads with the code it returns selected.
        /// </summary>
        private void tsmiCopy_Click(object sender, EventArgs e)
        {
            if (dgvFormula.SelectedRows.Count <= 0) return;

            try
            {
                fm.GUID = dgvFormula.SelectedRows[0].Cells["FGUID"].Value.ToString();
                fm.FormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                fm.FormulaName = dgvFormula.SelectedRows[0].Cells["FormulaName"].Value.ToString();
                // MachineCode is a hidden column but is still bound, so its value can be read
                // here.
                fm.MachineCode = dgvFormula.SelectedRows[0].Cells["MachineCode"].Value.ToString();
                frm_FormulaCopy frm_fc = new frm_FormulaCopy(fm);
                frm_fc.EndCopyFormula += new frm_FormulaCopy.PopEventArgs(delegate (string s)
                {
                    BindFormula(s);
                });
                frm_fc.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Formulas are imported from a single CSV file chosen by the user.
                OpenFileDialog fd = new OpenFileDialog();
                fd.Filter = "(*.csv)|*.csv";
                fd.Multiselect = false;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    DataRow[] dr = dtLang.Select("ControlName='W0177'");
                    // The translated text is a suffix shown after the imported count.
                    string msg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "个配方导入成功";
                    CSVFileHelper csvhelper = new CSVFileHelper();
                    DataTable data = csvhelper.OpenCSV(fd.FileName);
                    // An empty file shows "0" with the suffix and skips the import call.
                    if (data.Rows.Count == 0)
                    {
                        MessageBox.Show("0 " + msg);
                    }
                    else
                    {
                        // The import uses a new B_Formula instance instead of bfa.
                        B_Formula bllFormula = new B_Formula();
                        // ImportFormula returns the number of formulas imported, which is shown to
                        // the user.
                        int importNums =  bllFormula.ImportFormula(data);
                        MessageBox.Show(importNums + " " + msg);
                        // Reloads the list and selects the formula that was selected before the
                        // import.
                        BindFormula(SelectedFormulaNo);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the detail grids for the selected formula and copies each loaded table for
        /// change logging. Other handlers call it with null arguments as a refresh after changing
        /// process steps.
        /// </summary>
        private void dgvFormula_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Guards the field before it is overwritten below.
                if (selectedFormulaGUID == null)
                    selectedFormulaGUID = "";

                FormulaEntryModel fem = new FormulaEntryModel();
                string s = string.Empty;
                // With no selection, MFormulaGUID is left unset and s stays empty, so the detail
                // queries run without a selected formula.
                if (dgvFormula.SelectedRows.Count > 0)
                {
                    fem.MFormulaGUID = dgvFormula.SelectedRows[0].Cells["FGUID"].Value.ToString();
                    // Under any of the review-related settings, the entry and process menus,
                    // delete and constant-temperature items are enabled only while ReviewState is
                    // not "TRUE". A reviewed row holds true, which upper-cases to "TRUE" and
                    // disables them all.
                    if ((Mtd.FormulaNeedVerify || Mtd.UseAutomaticControl || Mtd.UseHighMixerControl))
                    {
                        cms_FormulaEntry.Enabled =
                        cmsFormulaProcess.Enabled =
                        tsmiDelete.Enabled =
                        tsmiConstantTemperatureParam.Enabled =
                            dgvFormula.SelectedRows[0].Cells["ReviewState"].Value.ToString().ToUpper() != "TRUE";
                    }
                    s = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                }

                selectedFormulaGUID = fem.MFormulaGUID;
                SelectedFormulaNo = s;
                // The entry table is replaced, not refilled, so the snapshot below must be taken
                // after every reload.
                dtFormulaEntry = bfa.GetFormulaEntryParam(fem);
                dgvFormulaEntry.AutoGenerateColumns = false;
                dgvFormulaEntry.DataSource = dtFormulaEntry;
                // Copy detaches the snapshot from the grid, so later edits to dtFormulaEntry leave
                // it at its loaded state for AddtOperationLog.
                OldtFormulaEntry = ((DataTable)dgvFormulaEntry.DataSource).Copy();


                if (!Mtd.UseHighMixerControl)
                {
                    // The second argument picks the process set: empty for the standard grid, HM
                    // and LM for the high-mixer and low-mixer grids.
                    dtFormulaProcess = bfa.GetProcessEntry(selectedFormulaGUID, "");
                    dgvProcessEntry.AutoGenerateColumns = false;
                    dgvProcessEntry.DataSource = dtFormulaProcess;
                    OldtLFormulaProcess = ((DataTable)dgvProcessEntry.DataSource).Copy();
                    // Rows whose ActionID is 24 get a read-only closing-condition cell. The lock
                    // is set per cell, so it is rebuilt on every reload.
                    foreach (DataGridViewRow dgvr in dgvProcessEntry.Rows)
                    {
                        if (dgvr.Cells["ActionID"].Value.ToString() == "24")
                        {
                            dgvr.Cells["ClosingConditionID"].ReadOnly = true;
                        }
                    }
                }
                else
                {
                    // High-mixer steps load into their own table and snapshot.
                    dtHFormulaProcess = bfa.GetProcessEntry(selectedFormulaGUID, "HM");
                    dgvHMProcessEntry.AutoGenerateColumns = false;
                    dgvHMProcessEntry.DataSource = dtHFormulaProcess;
                    OldtHFormulaProcess = ((DataTable)dgvHMProcessEntry.DataSource).Copy();
                    // Low-mixer steps load only when that setting is on, matching the tab kept
                    // visible.
                    if (Mtd.UseLowMixerControl)
                    {
                        dtLFormulaProcess = bfa.GetProcessEntry(selectedFormulaGUID, "LM");
                        dgvLMProcessEntry.AutoGenerateColumns = false;
                        dgvLMProcessEntry.DataSource = dtLFormulaProcess;
                        OldtLFormulaProcess = ((DataTable)dgvLMProcessEntry.DataSource).Copy();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //配方审核
        private void tsmiVerify_Click(object sender, EventArgs e)
        {
            try
            {
                // Marks the selected formula as reviewed after the business check of its process
                // steps passes, then reloads and logs the new review state.
                if (dgvFormula.SelectedRows.Count <= 0) return;
                fm.GUID = dgvFormula.SelectedRows[0].Cells["FGUID"].Value.ToString();
                if (Mtd.UseAutomaticControl)
                {
                    // Under automatic control, check result 1 or 2 blocks the review with its
                    // message. Any other result lets it go ahead.
                    switch (bfa.CheckFormulaProcess(fm))
                    {
                        case 1:
                            DataRow[] drConts = dtLang.Select("ControlName='W0630'");
                            string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "工艺最后一步必须为排料";
                            MessageBox.Show(strCont);
                            return;
                        case 2:
                            DataRow[] drConts2 = dtLang.Select("ControlName='W0631'");
                            string strCont2 = drConts2.Length > 0 ? drConts2[0]["ControlText"].ToString() : "粉体不可使用浮动入料";
                            MessageBox.Show(strCont2);
                            return;
                    }
                }
                else if (Mtd.UseHighMixerControl)
                {
                    // In high-mixer mode only result 1 blocks. With neither setting on, no process
                    // check is made before verifying.
                    int result = bfa.CheckFormulaProcess(fm);
                    switch (result)
                    {
                        case 1:
                            DataRow[] drConts = dtLang.Select("ControlName='W0630'");
                            string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "工艺最后一步必须为排料";
                            MessageBox.Show(strCont);
                            return;
                    }
                }

                    bfa.VerifyFormula(fm);
                    SelectedFormulaNo = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                    // BindFormula selects the row again by code, so SelectedRows[0] in the log
                    // lines below is the reloaded row, and ReviewState records the value stored
                    // after verification.
                    BindFormula(SelectedFormulaNo);
                    OperationLog opo = new OperationLog();
                    opo.Field = "W0030";opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                    listOper.Add(opo);
                    opo = new OperationLog();
                    opo.Field = "W0614";opo.NewValue = dgvFormula.SelectedRows[0].Cells["ReviewState"].Value.ToString();
                    listOper.Add(opo);
                    AddOperationLogs("W1236", "W1234", "W1236", listOper);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtFormulaQuery_TextChanged(object sender, EventArgs e)
        {
            // Trim drops surrounding spaces, so a query of only spaces counts as empty.
            string query = txtFormulaQuery.Text.Trim().ToString();
            if (string.IsNullOrEmpty(query))
            {
                // An empty query rebinds the full table without querying again.
                dgvFormula.DataSource = dtFormula;
            }
            else
            {
                DataView dv = new DataView(dtFormula);
                // Single quotes are doubled for the RowFilter expression. Example: a query of a'b
                // becomes FormulaCode like '%a''b%'.
                dv.RowFilter = "FormulaCode like '%" + query.Replace("'", "''") + "%'";
                dgvFormula.DataSource = dv;
            }
        }

        #region 配方明细
        /// <summary>
        /// Opens the add-entry dialog for the selected formula. After an add, the list reloads, and
        /// reloads a second time if the feed-type check found floating feed steps.
        /// </summary>
        private void tsmiAdd2_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a selected formula there is nothing to add to.
                if (string.IsNullOrEmpty(SelectedFormulaNo))
                    return;
                // This local model shadows the shared fm field, so opening this dialog leaves fm
                // untouched.
                FormulaModel fm = new FormulaModel();
                fm.FormulaCode = SelectedFormulaNo;
                fm.GUID = selectedFormulaGUID;
                frm_FormulaEntryAdd f = new frm_FormulaEntryAdd(fm);
                f.AfterAdd += new frm_FormulaEntryAdd.ParamEventArgs(delegate()
                {
                    BindFormula(SelectedFormulaNo);
                    // VerifyFeedinTypeMatchScaleOrNot can store IN1 for IN2 steps whose scale does
                    // not allow floating feed. The second BindFormula brings those stored changes
                    // into the grids.
                    if (VerifyFeedinTypeMatchScaleOrNot()) { BindFormula(SelectedFormulaNo); }
                });
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The same right-click selection as the formula grid, for the entry menu.
        /// </summary>
        private void dgvFormulaEntry_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        if (!dgvFormulaEntry.Rows[e.RowIndex].Selected)
                        {
                            dgvFormulaEntry.ClearSelection();
                            dgvFormulaEntry.Rows[e.RowIndex].Selected = true;
                        }

                        if (dgvFormulaEntry.SelectedRows.Count == 1)
                        {
                            dgvFormulaEntry.CurrentCell = dgvFormulaEntry.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }

                        cms_FormulaEntry.Show(Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvFormulaEntry_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError replaces the grid's own error dialog with the exception message.
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// Checks and saves the material entries of the selected formula and logs their differences
        /// from the load-time copy. It then saves the process steps of the visible process grid and
        /// reloads.
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the cell being edited, so its value is part of the checks and
                // the save.
                this.Validate();
                Mtd mtd = new Mtd();
                foreach (DataGridViewRow dgvr in dgvFormulaEntry.Rows)
                {
                    // Each weight must be present and pass mtd.isFloat. The first bad row stops
                    // the save with a message.
                    if (dgvr.Cells["MaterialWeight"].Value == null || !mtd.isFloat(dgvr.Cells["MaterialWeight"].Value.ToString()))
                    {
                        DataRow[] drConts = dtLang.Select("ControlName='W0047'");
                        string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "请输入正确格式的重量值";
                        // The message names the header of column 1, the material-number column,
                        // and the row's material number.
                        MessageBox.Show((string.Format(strCont + "; {0}:{1}", dgvFormulaEntry.Columns[1].HeaderText.ToString(), dgvr.Cells["MaterialNo"].Value.ToString())));
                        return;
                    }

                    // Rows on a scale (ScaleNo above 0) need a weight above 0, while ScaleNo 0
                    // rows may carry zero. Example: ScaleNo 2 with weight 0.00 is rejected;
                    // ScaleNo 0 with weight 0.00 passes.
                    if (int.Parse(dgvr.Cells["ScaleNo"].Value.ToString()) > 0 && System.Convert.ToDecimal( dgvr.Cells["MaterialWeight"].Value.ToString())<=0)
                    {

                        DataRow[] drConts = dtLang.Select("ControlName='W0820'");
                        string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "配方明细的原料重量应大于0";
                        MessageBox.Show((string.Format(strCont + "; {0}:{1}", dgvFormulaEntry.Columns[1].HeaderText.ToString(), dgvr.Cells["MaterialNo"].Value.ToString())));
                        return;
                    }
                }
                // The save runs only after every row passed both checks.
                bfa.SaveFormulaEntry(dtFormulaEntry, dgvFormulaEntry, selectedFormulaGUID);
                string strFormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                try
                {
                    // A logging failure goes to the error log instead of interrupting the save,
                    // since the entries are already stored.
                    AddtOperationLog(OldtFormulaEntry, dtFormulaEntry, dgvFormulaEntry, "W1235", "MaterialNo",
                        strFormulaCode, "W0030");
                }
                catch (Exception ex)
                {
                    Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.FormulaAddLogs);
                }
                // Saving entries also runs the process save, with its own checks and messages, so
                // one menu click stores both parts.
                tsmiSaveProcess_Click(null, null);
                BindFormula(SelectedFormulaNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected entry after confirmation, then logs the formula code and material
        /// number.
        /// </summary>
        private void tsmiDeleteEntry_Click(object sender, EventArgs e)
        {
            if (dgvFormulaEntry.SelectedRows.Count <= 0) return;
            try
            {
                FormulaEntryModel fem = new FormulaEntryModel();
                // The id and weight are parsed before the prompt, so a non-numeric cell ends in
                // the catch without asking.
                fem.id = int.Parse(dgvFormulaEntry.SelectedRows[0].Cells["id"].Value.ToString());
                fem.MFormulaGUID = selectedFormulaGUID;
                fem.MaterialWeight = decimal.Parse(dgvFormulaEntry.SelectedRows[0].Cells["MaterialWeight"].Value.ToString());

                DataRow[] drConts = dtLang.Select("ControlName='W0046'");
                string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "确定删除该配方项？";
                if (MessageBox.Show(strCont,
                    "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // The model carries the id, the formula GUID and the entry's weight.
                bfa.DelFormulaEntry(fem);
                OperationLog opo = new OperationLog();
                opo.Field = "W0030";opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                listOper.Add(opo);
                opo = new OperationLog();
                // The log reads the grid row before the reload, so it still holds the deleted
                // material number.
                opo.Field = "W0003";opo.NewValue = dgvFormulaEntry.SelectedRows[0].Cells["MaterialNo"].Value.ToString();
                listOper.Add(opo);
                AddOperationLogs("W1235", "W1230", "W1235", listOper);
                // The reload drops the deleted row from the grid.
                BindFormula(SelectedFormulaNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stamps the edited row's update time and keeps DropDiff from exceeding Speed1 by
        /// adjusting whichever of the two was just edited. Example: with Speed1 at 5.00, entering
        /// DropDiff 6 sets DropDiff to 5.00; entering Speed1 3 with DropDiff at 4 sets Speed1 to 4.
        /// </summary>
        private void dgvFormulaEntry_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Runs for every edited column, so any change refreshes the displayed update time.
                dgvFormulaEntry.Rows[e.RowIndex].Cells["UpdateTime2"].Value = DateTime.Now;

                decimal nSpeed1 = decimal.Parse(dgvFormulaEntry.Rows[e.RowIndex].Cells["Speed1"].Value.ToString());
                decimal nDropDiff = decimal.Parse(dgvFormulaEntry.Rows[e.RowIndex].Cells["DropDiff"].Value.ToString());
                // An edit to any other column leaves an existing DropDiff above Speed1 unchanged.
                if (nDropDiff > nSpeed1)
                {
                    if (dgvFormulaEntry.Columns[e.ColumnIndex].Name == "DropDiff")
                    {
                        dgvFormulaEntry.Rows[e.RowIndex].Cells["DropDiff"].Value = nSpeed1;
                    }
                    else if (dgvFormulaEntry.Columns[e.ColumnIndex].Name == "Speed1")
                    {
                        dgvFormulaEntry.Rows[e.RowIndex].Cells["Speed1"].Value = nDropDiff;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Checks an edit to StepNo against the other entries. A clash with another row of the same
        /// material and scale, or a change that would leave a gap in the step sequence, cancels the
        /// edit with a message. Rows with ScaleNo 0 and rows with ScaleNo above 0 form two separate
        /// sequences.
        /// </summary>
        private void dgvFormulaEntry_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Edits to other columns skip these checks.
                if (dgvFormulaEntry.Columns[e.ColumnIndex].Name != "StepNo") return;

                string MaterialNo = dgvFormulaEntry.Rows[e.RowIndex].Cells["MaterialNo"].Value.ToString();
                string ScaleNo = dgvFormulaEntry.Rows[e.RowIndex].Cells["ScaleNo"].Value.ToString();
                foreach (DataGridViewRow dgvr in dgvFormulaEntry.Rows)
                {
                    // e.FormattedValue is the new step being entered. The loop stops at the first
                    // clashing row.
                    if (dgvr.Index != e.RowIndex && dgvr.Cells["MaterialNo"].Value.ToString() == MaterialNo && dgvr.Cells["ScaleNo"].Value.ToString() == ScaleNo && dgvr.Cells["StepNo"].Value.ToString() == e.FormattedValue.ToString())
                    {
                        e.Cancel = true; dgvFormulaEntry.CancelEdit();
                        DataRow[] drConts = dtLang.Select("ControlName='W0231'");
                        string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "修改失败:相同物料的排料段序相同";
                        MessageBox.Show(strCont);
                        break;
                    }
                }

                // nMaxStepNo ends as the highest step in the edited row's group, ScaleNo 0 or
                // scales above 0.
                int nMaxStepNo = 0;
                foreach (DataGridViewRow dgvr in dgvFormulaEntry.Rows)
                {
                    if (ScaleNo == "0")
                    {
                        if (int.Parse(dgvr.Cells["StepNo"].Value.ToString()) > nMaxStepNo
                           && dgvr.Cells["ScaleNo"].Value.ToString() == "0")
                            nMaxStepNo = int.Parse(dgvr.Cells["StepNo"].Value.ToString());
                    }
                    else
                    {
                        if (int.Parse(dgvr.Cells["StepNo"].Value.ToString()) > nMaxStepNo
                            && int.Parse(dgvr.Cells["ScaleNo"].Value.ToString()) > 0)
                            nMaxStepNo = int.Parse(dgvr.Cells["StepNo"].Value.ToString());
                    }
                }
                int nStepNo = int.Parse(dgvFormulaEntry.Rows[e.RowIndex].Cells["StepNo"].Value.ToString());
                // Entering the step the row already has needs no further check.
                if (nStepNo == int.Parse(e.FormattedValue.ToString()))
                {
                    return;
                }

                // Lowering the row that holds the group's highest step always passes this check.
                // Any other change is refused when the row is the only one on its old step.
                // Example with steps 1, 2, 2: changing the 1 to 2 empties step 1 and is refused.
                // Changing one 2 to 1 passes, and with steps 1, 2, changing the 2 to 1 passes
                // because that row holds the highest step.
                if (!(nStepNo == nMaxStepNo && int.Parse(e.FormattedValue.ToString()) < nMaxStepNo))
                {
                    int n = 0;
                    foreach (DataGridViewRow dgvr in dgvFormulaEntry.Rows)
                    {
                        if (ScaleNo == "0")
                        {
                            if (int.Parse(dgvr.Cells["StepNo"].Value.ToString()) == nStepNo &&
                                dgvr.Cells["ScaleNo"].Value.ToString() == "0")
                                n++;
                        }
                        else
                        {
                            if (int.Parse(dgvr.Cells["StepNo"].Value.ToString()) == nStepNo &&
                                int.Parse(dgvr.Cells["ScaleNo"].Value.ToString()) > 0)
                                n++;
                        }
                    }
                    if (n == 1)
                    {
                        e.Cancel = true; dgvFormulaEntry.CancelEdit();
                        DataRow[] drConts = dtLang.Select("ControlName='W0275'");
                        string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "修改失败:排料段序不连续";
                        MessageBox.Show(strCont);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiBlowdown_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the frm_FormulaBlowdown dialog for the selected formula's GUID. No reload
                // follows when it closes.
                if (String.IsNullOrWhiteSpace(SelectedFormulaNo)) return;
                frm_FormulaBlowdown f = new frm_FormulaBlowdown(selectedFormulaGUID);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 配方工艺
        //添加按钮
        private void tsmiAddProcess_Click(object sender, EventArgs e)
        {
            // Reads the selected formula code for the add dialog and returns when no formula is
            // selected.
            if (dgvFormula.SelectedRows.Count <= 0) return;
            string s = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
            try
            {
                if (!Mtd.UseHighMixerControl)
                {
                    // Passes the selected step's SN to the dialog, or an empty string when no step
                    // is selected.
                    string sn = dgvProcessEntry.SelectedRows.Count <= 0 ? string.Empty : dgvProcessEntry.SelectedRows[0].Cells["SN"].Value.ToString();
                    frm_FormulaProcessAdd f = new frm_FormulaProcessAdd(selectedFormulaGUID,sn, s);
                    // After an add, the detail grids reload and the step whose SN the dialog
                    // returned is selected.
                    f.AfterAdd += new frm_FormulaProcessAdd.ParamEventArgs(delegate(string s2)
                        {
                            dgvFormula_SelectionChanged(null, null);
                            foreach (DataGridViewRow dgvr in dgvProcessEntry.Rows)
                            {
                                if (dgvr.Cells["SN"].Value.ToString() == s2)
                                {
                                    dgvr.Selected = true;
                                    break;
                                }
                            }
                        });
                    // Unlike the other handlers, this one shows nothing when an exception is
                    // caught.
                    f.ShowDialog();
                }
                else
                {
                    // High-mixer branch: same flow on dgvHMProcessEntry with the H_ columns.
                    string sn = dgvHMProcessEntry.SelectedRows.Count <= 0 ? string.Empty : dgvHMProcessEntry.SelectedRows[0].Cells["H_SN"].Value.ToString();
                    frm_FormulaProcessAdd f = new frm_FormulaProcessAdd(selectedFormulaGUID, sn, s);
                    f.AfterAdd += new frm_FormulaProcessAdd.ParamEventArgs(delegate (string s2)
                    {
                        dgvFormula_SelectionChanged(null, null);
                        foreach (DataGridViewRow dgvr in dgvHMProcessEntry.Rows)
                        {
                            if (dgvr.Cells["H_SN"].Value.ToString() == s2)
                            {
                                dgvr.Selected = true;
                                break;
                            }
                        }
                    });
                    f.ShowDialog();
                }
            }
            catch (Exception)
            {

            }
        }
        //删除
        private void tsmiDeleteProcess_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Mtd.UseHighMixerControl)
                {
                    // Standard grid: returns when no step is selected.
                    if (dgvProcessEntry.SelectedRows.Count <= 0) return;
                    // Feed-in steps (ConfigCode IN0, IN1 or IN2) cannot be deleted here. The
                    // message tells the user to delete the matching formula entry first.
                    if (dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString() == "IN1"
                        || dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString() == "IN0"
                        || dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString() == "IN2")
                    {
                        DataRow[] drConts = dtLang.Select("ControlName='W0232'");
                        string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "删除入料动作须先删除配方对应的项次";
                        MessageBox.Show(strCont);
                        return;
                    }
                    DataRow[] drConr = dtLang.Select("ControlName='W0046'");
                    string strCon = drConr.Length > 0 ? drConr[0]["ControlText"].ToString() : "确定删除该项?";
                    if (MessageBox.Show(strCon,
                        "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                    // The step is deleted by its id, SN and formula GUID.
                    bfa.DeleteFormulaProcess(dgvProcessEntry.SelectedRows[0].Cells["id2"].Value.ToString(), dgvProcessEntry.SelectedRows[0].Cells["SN"].Value.ToString(), dgvProcessEntry.SelectedRows[0].Cells["MFormulaGUID"].Value.ToString());
                    OperationLog opo = new OperationLog();
                    opo.Field = "W0030"; opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                    listOper.Add(opo);
                    opo = new OperationLog();
                    // FormattedValue logs the action's display name from the combo list, not its
                    // id.
                    opo.Field = "W0184"; opo.NewValue = dgvProcessEntry.SelectedRows[0].Cells["ActionID"].FormattedValue.ToString();
                    listOper.Add(opo);
                    AddOperationLogs("W1237", "W1230", "W1237", listOper);
                    // Reloads the detail grids so the deleted step disappears.
                    dgvFormula_SelectionChanged(null, null);
                }
                else
                {
                    // The same rules for the high-mixer grid. The low-mixer grid has no delete
                    // path, since the item is hidden on that tab.
                    if (dgvHMProcessEntry.SelectedRows.Count <= 0) return;
                    if (dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString() == "IN1"
                        || dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString() == "IN0"
                        || dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString() == "IN2")
                    {
                        DataRow[] drConts = dtLang.Select("ControlName='W0232'");
                        string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "删除入料动作须先删除配方对应的项次";
                        MessageBox.Show(strCont);
                        return;
                    }
                    DataRow[] drConr = dtLang.Select("ControlName='W0046'");
                    string strCon = drConr.Length > 0 ? drConr[0]["ControlText"].ToString() : "确定删除该项?";
                    if (MessageBox.Show(strCon,
                        "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                    bfa.DeleteFormulaProcess(dgvHMProcessEntry.SelectedRows[0].Cells["H_id"].Value.ToString(), dgvHMProcessEntry.SelectedRows[0].Cells["H_SN"].Value.ToString(), dgvHMProcessEntry.SelectedRows[0].Cells["H_MFormulaGUID"].Value.ToString());
                    OperationLog opo = new OperationLog();
                    opo.Field = "W0030"; opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                    listOper.Add(opo);
                    opo = new OperationLog();
                    opo.Field = "W0184"; opo.NewValue = dgvHMProcessEntry.SelectedRows[0].Cells["H_ActionID"].FormattedValue.ToString();
                    listOper.Add(opo);
                    AddOperationLogs("W1237", "W1230", "W1237", listOper);
                    dgvFormula_SelectionChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Checks the process steps of the grid in use and saves them with a change log. tsmiSave
        /// also calls it with null arguments. In high-mixer mode the selected tab decides whether
        /// the high-mixer or the low-mixer grid is checked and saved.
        /// </summary>
        private void tsmiSaveProcess_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits any open cell edit before the rows are read.
                this.Validate();

                // nActionSN and nIsActionLightViewSN hold the config SN looked up for the row's
                // action and closing condition. b flags a failure, and sN holds the step number
                // shown in the message.
                int nActionSN = 0;
                int nIsActionLightViewSN = 0;
                bool b = false;
                string sN = string.Empty;
                Mtd mtd = new Mtd();
                if (!Mtd.UseHighMixerControl)
                {
                    // Only rows with an empty ConfigCode are checked, so feed-in and other coded
                    // steps skip these checks.
                    foreach (DataGridViewRow dgvr in dgvProcessEntry.Rows)
                    {
                        if (string.IsNullOrEmpty(dgvr.Cells["ConfigCode"].Value.ToString()))
                        {
                            // A closing condition of "0" fails at once and ends the loop.
                            if (dgvr.Cells["ClosingConditionID"].Value.ToString() == "0")
                            {
                                b = true;
                                sN = dgvr.Cells["SN"].Value.ToString();
                                break;
                            }
                            nActionSN = bfa.GetProcessConfigSnByID(dgvr.Cells["ActionID"].Value.ToString());
                            nIsActionLightViewSN = bfa.GetProcessConfigSnByID(
                                dgvr.Cells["ClosingConditionID"].Value.ToString());
                            // Example: under case 3, MixingTime 0 with MixingTemp 120 passes,
                            // because only both values failing is an error. Under case 4 the same
                            // row fails.
                            switch (nIsActionLightViewSN)
                            {
                                case 1:
                                    //ClosingCondition == Config_Group.TimeISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["MixingTime"].Value.ToString()))
                                    {
                                        // A failure inside this switch does not end the loop, so a
                                        // later failing row can replace sN.
                                        b = true;
                                        sN = dgvr.Cells["SN"].Value.ToString();
                                    }
                                    break;
                                case 2:
                                    //ClosingCondition == Config_Group.TempISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["MixingTemp"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["SN"].Value.ToString();
                                    }
                                    break;
                                case 3:
                                    //ClosingCondition == Config_Group.TimeORTempISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["MixingTime"].Value.ToString())
                                        && !mtd.isFloatGreaterThanZero(dgvr.Cells["MixingTemp"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["SN"].Value.ToString();
                                    }
                                    break;
                                case 4:
                                    //ClosingCondition == Config_Group.TimeANDTempISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["MixingTime"].Value.ToString())
                                        || !mtd.isFloatGreaterThanZero(dgvr.Cells["MixingTemp"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["SN"].Value.ToString();
                                    }
                                    break;
                            }
                            // The mixing action also needs positive rising and falling times and a
                            // positive turning count. A failure here ends the loop.
                            if (nActionSN == 6)//ActionSN == Config_Group.ActionMixing
                            {
                                if (!(mtd.isFloatGreaterThanZero(dgvr.Cells["RisingTime"].Value.ToString())
                                      && mtd.isFloatGreaterThanZero(dgvr.Cells["FallingTime"].Value.ToString())
                                      && mtd.isPosNum(dgvr.Cells["TurningTimes"].Value.ToString())))
                                {
                                    b = true;
                                    sN = dgvr.Cells["SN"].Value.ToString();
                                    break;
                                }
                            }
                            // Actions with SN 7 to 10 must use closing condition SN 1 or 4, the
                            // two options that, by the labels above, include time.
                            if (nActionSN > 6 && nActionSN <= 10)
                            //ActionSN == Config_Group.ActionProcessMixing or ActionSN == Config_Group.ActionSetPressure)
                            {
                                if (nIsActionLightViewSN != 1 && nIsActionLightViewSN != 4)
                                {
                                    b = true;
                                    sN = dgvr.Cells["SN"].Value.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // High-mixer mode: the tab name picks which grid to check.
                    if(tabControl1.SelectedTab.Name== "tabHProcess")
                    {
                        //高混
                        foreach (DataGridViewRow dgvr in dgvHMProcessEntry.Rows)
                        {
                            // As in the standard grid, only rows with an empty ConfigCode are
                            // checked.
                            if (string.IsNullOrEmpty(dgvr.Cells["H_ConfigCode"].Value.ToString()))
                            {
                                if (dgvr.Cells["H_ClosingConditionID"].Value.ToString() == "0")
                                {
                                    b = true;
                                    sN = dgvr.Cells["H_SN"].Value.ToString();
                                    break;
                                }
                                nActionSN = bfa.GetProcessConfigSnByID(dgvr.Cells["H_ActionID"].Value.ToString());
                                nIsActionLightViewSN = bfa.GetProcessConfigSnByID(
                                    dgvr.Cells["H_ClosingConditionID"].Value.ToString());
                                switch (nIsActionLightViewSN)
                                {
                                    case 1:
                                        //ClosingCondition == Config_Group.TimeISEnd)
                                        if (!mtd.isFloatGreaterThanZero(dgvr.Cells["H_MixingTime"].Value.ToString()))
                                        {
                                            b = true;
                                            sN = dgvr.Cells["H_SN"].Value.ToString();
                                        }
                                        break;
                                    case 2:
                                        //ClosingCondition == Config_Group.TempISEnd)
                                        if (!mtd.isFloatGreaterThanZero(dgvr.Cells["H_MixingTemp"].Value.ToString()))
                                        {
                                            b = true;
                                            sN = dgvr.Cells["H_SN"].Value.ToString();
                                        }
                                        break;
                                    case 3:
                                        //ClosingCondition == Config_Group.TimeORTempISEnd)
                                        if (!mtd.isFloatGreaterThanZero(dgvr.Cells["H_MixingTime"].Value.ToString())
                                            && !mtd.isFloatGreaterThanZero(dgvr.Cells["H_MixingTemp"].Value.ToString()))
                                        {
                                            b = true;
                                            sN = dgvr.Cells["H_SN"].Value.ToString();
                                        }
                                        break;
                                    case 4:
                                        //ClosingCondition == Config_Group.TimeANDTempISEnd)
                                        if (!mtd.isFloatGreaterThanZero(dgvr.Cells["H_MixingTime"].Value.ToString())
                                            || !mtd.isFloatGreaterThanZero(dgvr.Cells["H_MixingTemp"].Value.ToString()))
                                        {
                                            b = true;
                                            sN = dgvr.Cells["H_SN"].Value.ToString();
                                        }
                                        break;
                                }
                                // Here a failure in the switch ends the loop at once, so sN names
                                // the first failing step.
                                if (b){break;}
                                // This grid gets the extra closing-condition check only for the
                                // pressure action, with no mixing-action check.
                                if (nActionSN == 10)//ActionSN == Config_Group.ActionSetPressure
                                {
                                    if (nIsActionLightViewSN != 1 && nIsActionLightViewSN != 4)
                                    {
                                        b = true;
                                        sN = dgvr.Cells["H_SN"].Value.ToString();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if(tabControl1.SelectedTab.Name == "tabLProcess")
                    {
                        //获取低混的工艺
                        foreach (DataGridViewRow dgvr in dgvLMProcessEntry.Rows)
                        {
                            // The low-mixer loop checks every row, with no ConfigCode filter.
                            if (dgvr.Cells["L_ClosingConditionID"].Value.ToString() == "0")
                            {
                                b = true;
                                sN = dgvr.Cells["L_SN"].Value.ToString();
                                break;
                            }
                            nActionSN = bfa.GetProcessConfigSnByID(dgvr.Cells["L_ActionID"].Value.ToString());
                            nIsActionLightViewSN = bfa.GetProcessConfigSnByID(
                                dgvr.Cells["L_ClosingConditionID"].Value.ToString());
                            switch (nIsActionLightViewSN)
                            {
                                case 1:
                                    //ClosingCondition == Config_Group.TimeISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["L_MixingTime"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["L_SN"].Value.ToString();
                                    }
                                    break;
                                case 2:
                                    //ClosingCondition == Config_Group.TempISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["L_MixingTemp"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["L_SN"].Value.ToString();
                                    }
                                    break;
                                case 3:
                                    //ClosingCondition == Config_Group.TimeORTempISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["L_MixingTime"].Value.ToString())
                                        && !mtd.isFloatGreaterThanZero(dgvr.Cells["L_MixingTemp"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["L_SN"].Value.ToString();
                                    }
                                    break;
                                case 4:
                                    //ClosingCondition == Config_Group.TimeANDTempISEnd)
                                    if (!mtd.isFloatGreaterThanZero(dgvr.Cells["L_MixingTime"].Value.ToString())
                                        || !mtd.isFloatGreaterThanZero(dgvr.Cells["L_MixingTemp"].Value.ToString()))
                                    {
                                        b = true;
                                        sN = dgvr.Cells["L_SN"].Value.ToString();
                                    }
                                    break;
                            }
                            // The first failing step ends the loop, as in the high-mixer grid.
                            if (b) { break; }
                            if (nActionSN == 10)//ActionSN == Config_Group.ActionSetPressure
                            {
                                if (nIsActionLightViewSN != 1 && nIsActionLightViewSN != 4)
                                {
                                    b = true;
                                    sN = dgvr.Cells["L_SN"].Value.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }

                // Any failure stops the save and fills the step number into the translated
                // template. Example: sN 3 with the fallback text gives "步序3:工艺不正确".
                if (b)
                {
                    DataRow[] drConts = dtLang.Select("ControlName='W0737'");
                    string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "步序{0}:工艺不正确";
                    MessageBox.Show(string.Format(strCont, sN));
                    return;
                }
                // Read only after the checks pass, so the log can name the formula.
                string strFormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                if (!Mtd.UseHighMixerControl)
                {
                    // Saves the standard grid's table together with the grid.
                    bfa.SaveFormulaProcess(dtFormulaProcess, dgvProcessEntry);
                    try
                    {
                        // ActionID is the key column named for the change log.
                        AddtOperationLog(OldtLFormulaProcess, dtFormulaProcess, dgvProcessEntry, "W1237", "ActionID",
                        strFormulaCode, "W0030");
                    }
                    catch(Exception ex)
                    {
                        // A logging failure is written to the error log without undoing the save.
                        Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.FormulaAddLogs);
                    }
                }
                else
                {
                    // In high-mixer mode the tab name picks the table to save.
                    if (tabControl1.SelectedTab.Name == "tabHProcess")
                    {
                        bfa.SaveFormulaProcess(dtHFormulaProcess, dgvHMProcessEntry);
                        try
                        {
                            AddtOperationLog(OldtHFormulaProcess, dtHFormulaProcess, dgvHMProcessEntry, "W1237", "ActionID",
                            strFormulaCode, "W0030");
                        }
                        catch(Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.FormulaAddLogs);
                        }
                    }
                    else
                    {
                        // In high-mixer mode, any tab other than the high-mixer tab saves the
                        // low-mixer grid.
                        bfa.SaveFormulaProcess(dtLFormulaProcess, dgvLMProcessEntry);
                        try
                        {
                            AddtOperationLog(OldtLFormulaProcess, dtLFormulaProcess, dgvLMProcessEntry, "W1237", "ActionID",
                            strFormulaCode, "W0030");
                        }
                        catch(Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.FormulaAddLogs);
                        }
                    }
                }

                // The reload takes fresh load-time copies for the next change log.
                BindFormula(SelectedFormulaNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //向上移
        private void tsmiUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the selected step with the one above through SortingFormulaProcess, then
                // reloads and selects the moved step again by id. The first row, or no selection,
                // does nothing.
                if (!Mtd.UseHighMixerControl)
                {
                    #region 低混
                    if (dgvProcessEntry.SelectedRows.Count <= 0 || dgvProcessEntry.SelectedRows[0].Index == 0) return;

                    int id = int.Parse(dgvProcessEntry.SelectedRows[0].Cells["id2"].Value.ToString());
                    int sn = int.Parse(dgvProcessEntry.SelectedRows[0].Cells["SN"].Value.ToString());
                    // An empty StepNo counts as 0.
                    int stepNo = string.IsNullOrEmpty(dgvProcessEntry.SelectedRows[0].Cells["StepNo2"].Value.ToString()) ? 0 : int.Parse(dgvProcessEntry.SelectedRows[0].Cells["StepNo2"].Value.ToString());
                    string configCode = string.IsNullOrEmpty(dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString()) ? "" : dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString();
                    int id_Next = int.Parse(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index - 1].Cells["id2"].Value.ToString());
                    int sn_Next = int.Parse(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index - 1].Cells["SN"].Value.ToString());
                    int stepNo_Next = string.IsNullOrEmpty(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index - 1].Cells["StepNo2"].Value.ToString()) ? 0 : int.Parse(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index - 1].Cells["StepNo2"].Value.ToString());
                    string configCode_Next = string.IsNullOrEmpty(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index - 1].Cells["ConfigCode"].Value.ToString()) ? "" : dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index - 1].Cells["ConfigCode"].Value.ToString();

                    // IN2 is compared as IN1, so floating and fixed feed-in steps share one
                    // ordering group.
                    configCode = configCode == "IN2" ? "IN1" : configCode;
                    configCode_Next = configCode_Next == "IN2" ? "IN1" : configCode_Next;
                    // Two steps with the same feed code must keep ascending StepNo. Example: with
                    // IN1 steps at StepNo 1 and 2, moving the StepNo 2 step above the StepNo 1
                    // step is refused without a message.
                    if (configCode == configCode_Next && stepNo > stepNo_Next) return;

                    // Both ids and both SNs are passed so the business layer can exchange the two
                    // positions.
                    bfa.SortingFormulaProcess(id, sn, id_Next, sn_Next);
                    OperationLog opo = new OperationLog();
                    opo.Field = "W0030";opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                    listOper.Add(opo);
                    opo = new OperationLog();
                    // Logged before the reload, so SelectedRows[0] is still the moved step.
                    opo.Field = "W0184";opo.NewValue = dgvProcessEntry.SelectedRows[0].Cells["ActionID"].FormattedValue.ToString();
                    listOper.Add(opo);
                    AddOperationLogs("W1237", "W1243", "W1237", listOper);

                    // The reload rebuilds the rows, so the moved step is found again by id, not by
                    // index.
                    dgvFormula_SelectionChanged(null, null);

                    dgvProcessEntry.ClearSelection();
                    foreach (DataGridViewRow dgvr in dgvProcessEntry.Rows)
                    {
                        if (dgvr.Cells["id2"].Value.ToString() == id.ToString())
                        {
                            dgvr.Selected = true;
                            break;
                        }
                    }
                    #endregion 低混
                }
                else
                {
                    #region 高混
                    // High-mixer branch with the same rules on H_ columns. It writes no operation
                    // log.
                    if (dgvHMProcessEntry.SelectedRows.Count <= 0 || dgvHMProcessEntry.SelectedRows[0].Index == 0) return;

                    int id = int.Parse(dgvHMProcessEntry.SelectedRows[0].Cells["H_id"].Value.ToString());
                    int sn = int.Parse(dgvHMProcessEntry.SelectedRows[0].Cells["H_SN"].Value.ToString());
                    int stepNo = string.IsNullOrEmpty(dgvHMProcessEntry.SelectedRows[0].Cells["H_StepNo"].Value.ToString()) ? 0 : int.Parse(dgvHMProcessEntry.SelectedRows[0].Cells["H_StepNo"].Value.ToString());
                    string configCode = string.IsNullOrEmpty(dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString()) ? "" : dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString();
                    int id_Next = int.Parse(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index - 1].Cells["H_id"].Value.ToString());
                    int sn_Next = int.Parse(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index - 1].Cells["H_SN"].Value.ToString());
                    int stepNo_Next = string.IsNullOrEmpty(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index - 1].Cells["H_StepNo"].Value.ToString()) ? 0 : int.Parse(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index - 1].Cells["H_StepNo"].Value.ToString());
                    string configCode_Next = string.IsNullOrEmpty(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index - 1].Cells["H_ConfigCode"].Value.ToString()) ? "" : dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index - 1].Cells["H_ConfigCode"].Value.ToString();

                    configCode = configCode == "IN2" ? "IN1" : configCode;
                    configCode_Next = configCode_Next == "IN2" ? "IN1" : configCode_Next;
                    if (configCode == configCode_Next && stepNo > stepNo_Next) return;

                    bfa.SortingFormulaProcess(id, sn, id_Next, sn_Next);
                    dgvFormula_SelectionChanged(null, null);

                    dgvHMProcessEntry.ClearSelection();
                    foreach (DataGridViewRow dgvr in dgvHMProcessEntry.Rows)
                    {
                        if (dgvr.Cells["H_id"].Value.ToString() == id.ToString())
                        {
                            dgvr.Selected = true;
                            break;
                        }
                    }
                    #endregion 高混
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //向下移
        private void tsmiDown_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirror of tsmiUp for the step below. The last row does nothing.
                if (!Mtd.UseHighMixerControl)
                {
                    #region 低混
                    if (dgvProcessEntry.SelectedRows.Count <= 0 || dgvProcessEntry.SelectedRows[0].Index == dgvProcessEntry.Rows.Count - 1) return;
                    int id = int.Parse(dgvProcessEntry.SelectedRows[0].Cells["id2"].Value.ToString());
                    int sn = int.Parse(dgvProcessEntry.SelectedRows[0].Cells["SN"].Value.ToString());
                    int stepNo = string.IsNullOrEmpty(dgvProcessEntry.SelectedRows[0].Cells["StepNo2"].Value.ToString()) ? 0 : int.Parse(dgvProcessEntry.SelectedRows[0].Cells["StepNo2"].Value.ToString());
                    string configCode = string.IsNullOrEmpty(dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString()) ? "" : dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString();
                    int id_Next = int.Parse(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index + 1].Cells["id2"].Value.ToString());
                    int sn_Next = int.Parse(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index + 1].Cells["SN"].Value.ToString());
                    int stepNo_Next = string.IsNullOrEmpty(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index + 1].Cells["StepNo2"].Value.ToString()) ? 0 : int.Parse(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index + 1].Cells["StepNo2"].Value.ToString());
                    string configCode_Next = string.IsNullOrEmpty(dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index + 1].Cells["ConfigCode"].Value.ToString()) ? "" : dgvProcessEntry.Rows[dgvProcessEntry.SelectedRows[0].Index + 1].Cells["ConfigCode"].Value.ToString();

                    configCode = configCode == "IN2" ? "IN1" : configCode;
                    configCode_Next = configCode_Next == "IN2" ? "IN1" : configCode_Next;
                    // Example: with IN1 at StepNo 1 directly above IN1 at StepNo 2, moving the
                    // first one down is refused.
                    if (configCode == configCode_Next && stepNo < stepNo_Next) return;

                    bfa.SortingFormulaProcess(id, sn, id_Next, sn_Next);
                    OperationLog opo = new OperationLog();
                    opo.Field = "W0030";opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                    listOper.Add(opo);
                    opo = new OperationLog();
                    opo.Field = "W0184";
                    opo.NewValue = dgvProcessEntry.SelectedRows[0].Cells["ActionID"].FormattedValue.ToString();
                    listOper.Add(opo);
                    // The log records the formula code and the moved action's display name.
                    AddOperationLogs("W1237", "W1244", "W1237", listOper);

                    dgvFormula_SelectionChanged(null, null);

                    // Selects the moved step again by id after the reload.
                    dgvProcessEntry.ClearSelection();
                    foreach (DataGridViewRow dgvr in dgvProcessEntry.Rows)
                    {
                        if (dgvr.Cells["id2"].Value.ToString() == id.ToString())
                        {
                            dgvr.Selected = true;
                            break;
                        }
                    }
                    #endregion 低混
                }
                else
                {
                    #region 高混
                    // High-mixer branch with the same rules. It writes no operation log.
                    if (dgvHMProcessEntry.SelectedRows.Count <= 0 || dgvHMProcessEntry.SelectedRows[0].Index == dgvHMProcessEntry.Rows.Count - 1) return;
                    int id = int.Parse(dgvHMProcessEntry.SelectedRows[0].Cells["H_id"].Value.ToString());
                    int sn = int.Parse(dgvHMProcessEntry.SelectedRows[0].Cells["H_SN"].Value.ToString());
                    int stepNo = string.IsNullOrEmpty(dgvHMProcessEntry.SelectedRows[0].Cells["H_StepNo"].Value.ToString()) ? 0 : int.Parse(dgvHMProcessEntry.SelectedRows[0].Cells["H_StepNo"].Value.ToString());
                    string configCode = string.IsNullOrEmpty(dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString()) ? "" : dgvHMProcessEntry.SelectedRows[0].Cells["H_ConfigCode"].Value.ToString();
                    int id_Next = int.Parse(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index + 1].Cells["H_id"].Value.ToString());
                    int sn_Next = int.Parse(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index + 1].Cells["H_SN"].Value.ToString());
                    int stepNo_Next = string.IsNullOrEmpty(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index + 1].Cells["H_StepNo"].Value.ToString()) ? 0 : int.Parse(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index + 1].Cells["H_StepNo"].Value.ToString());
                    string configCode_Next = string.IsNullOrEmpty(dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index + 1].Cells["H_ConfigCode"].Value.ToString()) ? "" : dgvHMProcessEntry.Rows[dgvHMProcessEntry.SelectedRows[0].Index + 1].Cells["H_ConfigCode"].Value.ToString();

                    configCode = configCode == "IN2" ? "IN1" : configCode;
                    configCode_Next = configCode_Next == "IN2" ? "IN1" : configCode_Next;
                    if (configCode == configCode_Next && stepNo < stepNo_Next) return;

                    bfa.SortingFormulaProcess(id, sn, id_Next, sn_Next);
                    dgvFormula_SelectionChanged(null, null);

                    dgvHMProcessEntry.ClearSelection();
                    foreach (DataGridViewRow dgvr in dgvHMProcessEntry.Rows)
                    {
                        if (dgvr.Cells["H_id"].Value.ToString() == id.ToString())
                        {
                            dgvr.Selected = true;
                            break;
                        }
                    }
                    #endregion 高混
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvProcessEntry_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the exception instead of the grid's own error dialog.
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// The same right-click selection for the standard process grid. An exception also clears
        /// its selection.
        /// </summary>
        private void dgvProcessEntry_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        if (!dgvProcessEntry.Rows[e.RowIndex].Selected)
                        {
                            dgvProcessEntry.ClearSelection();
                            dgvProcessEntry.Rows[e.RowIndex].Selected = true;
                        }

                        if (dgvProcessEntry.SelectedRows.Count == 1)
                        {
                            dgvProcessEntry.CurrentCell = dgvProcessEntry.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }
                        cmsFormulaProcess.Show(Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                dgvProcessEntry.ClearSelection();
            }
        }
        private void dgvHMProcessEntry_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the exception instead of the grid's own error dialog.
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// The same right-click selection for the high-mixer grid, sharing cmsFormulaProcess.
        /// </summary>
        private void dgvHMProcessEntry_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        if (!dgvHMProcessEntry.Rows[e.RowIndex].Selected)
                        {
                            dgvHMProcessEntry.ClearSelection();
                            dgvHMProcessEntry.Rows[e.RowIndex].Selected = true;
                        }

                        if (dgvHMProcessEntry.SelectedRows.Count == 1)
                        {
                            dgvHMProcessEntry.CurrentCell = dgvHMProcessEntry.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }
                        cmsFormulaProcess.Show(Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // This catch clears the standard grid's selection.
                dgvProcessEntry.ClearSelection();
            }
        }
        private void dgvLMProcessEntry_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the exception instead of the grid's own error dialog.
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// The same right-click selection for the low-mixer grid, sharing cmsFormulaProcess.
        /// </summary>
        private void dgvLMProcessEntry_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        if (!dgvLMProcessEntry.Rows[e.RowIndex].Selected)
                        {
                            dgvLMProcessEntry.ClearSelection();
                            dgvLMProcessEntry.Rows[e.RowIndex].Selected = true;
                        }

                        if (dgvLMProcessEntry.SelectedRows.Count == 1)
                        {
                            dgvLMProcessEntry.CurrentCell = dgvLMProcessEntry.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }
                        cmsFormulaProcess.Show(Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                dgvProcessEntry.ClearSelection();
            }
        }

        //切换浮动入料
        private void tsmiSwitchFeedType_Click(object sender, EventArgs e)
        {
            // Toggles the selected standard step between IN1 and IN2 when the scale check allows
            // it, then reloads and logs. Steps with any other ConfigCode are ignored. Only
            // dgvProcessEntry is read, and the item is hidden on the high-mixer and low-mixer
            // tabs.
            try
            {
                if (dgvProcessEntry.SelectedRows.Count <= 0) return;
                string ConfigCode = dgvProcessEntry.SelectedRows[0].Cells["ConfigCode"].Value.ToString();
                if (ConfigCode != "IN1" && ConfigCode != "IN2") return;

                // The check gets the current code. When it returns false, no toggle is made and a
                // failure message is shown. For a current IN2 step, the check may already have
                // stored IN1.
                if (!VerifySwitchFeedType(ConfigCode, int.Parse(dgvProcessEntry.SelectedRows[0].Cells["PlatformID"].Value.ToString()), dgvProcessEntry.SelectedRows[0].Cells["id2"].Value.ToString()))
                {
                    DataRow[] drConts = dtLang.Select("ControlName='W0172'");
                    string strCont = drConts.Length > 0 ? drConts[0]["ControlText"].ToString() : "执行失败";
                    MessageBox.Show(strCont);
                    return;
                }

                // IN1 becomes IN2, and IN2 becomes IN1.
                ConfigCode = ConfigCode == "IN1" ? "IN2" : "IN1";

                bfa.SwitchFeedType(dgvProcessEntry.SelectedRows[0].Cells["id2"].Value.ToString(), ConfigCode);
                // The log takes the first grid row's action text before and after the reload.
                string sn = dgvProcessEntry.Rows[0].Cells["ActionID"].FormattedValue.ToString();
                dgvFormula_SelectionChanged(null, null);
                OperationLog opo = new OperationLog();
                opo.Field = "W0030"; opo.NewValue = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                listOper.Add(opo);
                opo = new OperationLog();
                opo.Field = "W0184"; opo.OldValve = sn; opo.NewValue = dgvProcessEntry.Rows[0].Cells["ActionID"].FormattedValue.ToString();
                listOper.Add(opo);
                AddOperationLogs("W1237", "W0615", "W1237", listOper);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //验证配方中入料类型(浮动入料/固定)与磅秤类型是否匹配;
        private bool VerifyFeedinTypeMatchScaleOrNot()
        {
            // Returns true when any standard step has ConfigCode IN2, after running the scale
            // check on each such step. The check's own result is not used, but the check may store
            // IN1 for steps whose scale does not allow floating feed. Only dgvProcessEntry is
            // read.
            bool result = false;
            try
            {
                string sConfigCode = string.Empty;
                foreach (DataGridViewRow dr in dgvProcessEntry.Rows)
                {
                    sConfigCode = dr.Cells["ConfigCode"].Value.ToString();
                    if (sConfigCode == "IN2")//要求类型是浮动入料
                    {
                        // Called for its side effect of storing IN1 where the scale does not allow
                        // floating feed.
                        VerifySwitchFeedType(sConfigCode, int.Parse(dr.Cells["PlatformID"].Value.ToString()), dr.Cells["id2"].Value.ToString());
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is shown, and the value found so far is returned.
                MessageBox.Show(ex.Message);
            }
            return result;
        }

        //ConfigCode浮动(IN2)、固定(IN1)
        //return true 是否可切换文字 false切换文字
        private bool VerifySwitchFeedType(string ConfigCode, int PlatformID, string ProcessEntryID)
        {
            // Looks up the scale config SN for PlatformID, maps 5, 6 and 7 to 1, 2 and 3, and
            // returns whether floating feed is allowed. When it is not and the step is IN2, the
            // step is stored back as IN1 here as a side effect.
            bool result = false;
            try
            {
                int SN = bfa.GetPlatformConfigSN(PlatformID);//1大 2小 3复合 4 搅拌
                #region 将获取的磅秤类型进行处理,用"大磅秤主(5)"取代"大磅秤(1)",小磅秤 7  配料秤 6
                switch (SN)
                {
                    case 5:
                        SN = 1;
                        break;
                    case 6:
                        SN = 2;
                        break;
                    case 7:
                        SN = 3;
                        break;
                }
                #endregion

                #region 切换的目标工艺不是搅拌工艺(搅拌工艺是没有磅秤的,外面的大小磅秤都可供切换)
                // Scale 1 needs MasterScaleType "L", scale 2 needs AssistantScaleType "L", and
                // scale 3 needs both; scale 4 is always allowed. Example: SN 5 becomes 1, so with
                // MasterScaleType other than "L" an IN2 step is reset to IN1 and false is
                // returned. Any SN outside 1 to 4 leaves the result false.
                switch (SN)
                {
                    case 1://大磅秤-->大磅秤,大配料秤
                        if (Mtd.MasterScaleType == "L")
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                            if (ConfigCode == "IN2")//要求类型是浮动入料
                            {
                                // Stores IN1 straight away, so the step is changed even though the
                                // caller only asked for a check.
                                bfa.SwitchFeedType(ProcessEntryID, "IN1");
                            }
                        }
                        break;
                    case 2:
                        if (Mtd.AssistantScaleType == "L")
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                            if (ConfigCode == "IN2")//要求类型是浮动入料
                            {
                                bfa.SwitchFeedType(ProcessEntryID, "IN1");
                            }
                        }
                        break;
                    case 3://主辅磅秤
                        if (Mtd.MasterScaleType == "L" && Mtd.AssistantScaleType == "L")
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                            if (ConfigCode == "IN2")//要求类型是浮动入料
                            {
                                bfa.SwitchFeedType(ProcessEntryID, "IN1");
                            }
                        }
                        break;
                    case 4://搅拌
                        // The stirring case has no scale, so every feed type is allowed.
                        result = true;
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // A lookup failure is shown, and false is returned.
                MessageBox.Show(ex.Message);
            }
            return result;
        }

        #region 工艺拖拽
        private void dgvProcessEntry_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag is accepted as a move, so drops from the row-header drag below reach
            // DragDrop.
            e.Effect = DragDropEffects.Move;
        }

        private void dgvProcessEntry_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A drag starts only from a row header (column -1), with a single left-button press
            // held while moving. Double-clicks and drags over cells stay normal edits.
            if (e.Clicks < 2 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (e.ColumnIndex == -1 && e.RowIndex > -1)
                    dgvProcessEntry.DoDragDrop(dgvProcessEntry.Rows[e.RowIndex], DragDropEffects.Move);
            }
        }

        private void dgvProcessEntry_DragDrop(object sender, DragEventArgs e)
        {
            // Turns a drop into single-step moves of the selected row toward the drop row.
            // Example: dragging row 4 onto row 1 calls tsmiUp_Click three times.
            int i = GetRowFromPoint(e.X, e.Y);
            // A drop outside every displayed row is ignored.
            if (i < 0) return;

            // The dragged row is the selected one, since pressing its header selects it under the
            // grid's default selection mode.
            int j = dgvProcessEntry.SelectedRows[0].Index;
            if (j == i) return;
            if (j > i)
            {
                // The step count is fixed before the loop, so a move the up and down rules refuse
                // still counts as one step.
                while (j > i)
                {
                    tsmiUp_Click(null, null);
                    j--;
                }
            }
            else
            {
                while (j < i)
                {
                    tsmiDown_Click(null, null);
                    j++;
                }
            }
        }

        private int GetRowFromPoint(int x, int y)
        {
            // Drop coordinates are screen coordinates, so each row rectangle is converted to
            // screen space before the test.
            for (int i = 0; i < dgvProcessEntry.RowCount; i++)
            {
                // Rows scrolled out of view give an empty rectangle and never match.
                Rectangle r = dgvProcessEntry.GetRowDisplayRectangle(i, false);
                if (dgvProcessEntry.RectangleToScreen(r).Contains(x, y))
                    return i;
            }

            // -1 tells DragDrop that the point is over no displayed row.
            return -1;
        }
        private void dgvHMProcessEntry_DragEnter(object sender, DragEventArgs e)
        {
            // Same as the standard grid: every drag is accepted as a move.
            e.Effect = DragDropEffects.Move;
        }

        private void dgvHMProcessEntry_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Drags start only from a row header, as in the standard grid.
            if (e.Clicks < 2 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (e.ColumnIndex == -1 && e.RowIndex > -1)
                    dgvHMProcessEntry.DoDragDrop(dgvHMProcessEntry.Rows[e.RowIndex], DragDropEffects.Move);
            }
        }

        private void dgvHMProcessEntry_DragDrop(object sender, DragEventArgs e)
        {
            // In high-mixer mode, tsmiUp_Click and tsmiDown_Click act on dgvHMProcessEntry, so the
            // same step-by-step walk applies.
            int i = GetHRowFromPoint(e.X, e.Y);
            if (i < 0) return;

            int j = dgvHMProcessEntry.SelectedRows[0].Index;
            if (j == i) return;
            if (j > i)
            {
                while (j > i)
                {
                    tsmiUp_Click(null, null);
                    j--;
                }
            }
            else
            {
                while (j < i)
                {
                    tsmiDown_Click(null, null);
                    j++;
                }
            }
        }

        private int GetHRowFromPoint(int x, int y)
        {
            // Same screen-space row test, for the high-mixer grid.
            for (int i = 0; i < dgvHMProcessEntry.RowCount; i++)
            {
                Rectangle r = dgvHMProcessEntry.GetRowDisplayRectangle(i, false);
                if (dgvHMProcessEntry.RectangleToScreen(r).Contains(x, y))
                    return i;
            }

            return -1;
        }
        #endregion
        private void dgvProcessEntry_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Only these numeric columns are checked. Edits to any other column pass
                // unchanged.
                if (dgvProcessEntry.Columns[e.ColumnIndex].Name != "MixingTime" && dgvProcessEntry.Columns[e.ColumnIndex].Name != "MixingTemp" && dgvProcessEntry.Columns[e.ColumnIndex].Name != "RotateSpeed" && dgvProcessEntry.Columns[e.ColumnIndex].Name != "Pressure" && dgvProcessEntry.Columns[e.ColumnIndex].Name != "TurningTimes" && dgvProcessEntry.Columns[e.ColumnIndex].Name != "RisingTime" && dgvProcessEntry.Columns[e.ColumnIndex].Name != "FallingTime") return;

                #region TurningTimes
                if (dgvProcessEntry.Columns[e.ColumnIndex].Name == "TurningTimes")
                {
                    int i;
                    // TurningTimes must be an integer or empty.
                    if (!int.TryParse(e.FormattedValue.ToString(), out i) && !string.IsNullOrEmpty(e.FormattedValue.ToString()))
                    {
                        // Cancelling keeps the editor open. SendKeys sends Ctrl+A to select its
                        // text so the user can retype.
                        e.Cancel = true;
                        dgvProcessEntry.CancelEdit();
                        dgvProcessEntry.ClearSelection();
                        SendKeys.Send("^a");
                    }
                }
                else
                {
                    #region 副数据类型Decmal
                    decimal i;
                    // The other listed columns must be a decimal or empty.
                    if (!decimal.TryParse(e.FormattedValue.ToString(), out i) && !string.IsNullOrEmpty(e.FormattedValue.ToString()))
                    {
                        e.Cancel = true;
                        dgvProcessEntry.CancelEdit();
                        dgvProcessEntry.ClearSelection();
                        SendKeys.Send("^a");
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(e.FormattedValue.ToString()))
                        {
                            // Accepted decimals are rounded to one place with Math.Round's default
                            // to-even rule. Example: 12.46 becomes 12.5, and 12.45 becomes 12.4.
                            dgvProcessEntry.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = Math.Round(decimal.Parse(e.FormattedValue.ToString()), 1); //保留1位小数显示数据

                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        private void tsmiConstantTemperatureParam_Click(object sender, EventArgs e)
        {
            // Fills a model from the hidden P, I, D and rotating-speed columns of the selected
            // formula and opens the parameter dialog. When the dialog finishes, the new values are
            // stored and the list reloads with that formula selected.
            if (dgvFormula.SelectedRows.Count <= 0)
                return;
            try
            {
                ConstantTemperatureParamModel ctpModel = new ConstantTemperatureParamModel();
                ctpModel.FormulaGUID = dgvFormula.SelectedRows[0].Cells["FGUID"].Value.ToString();
                ctpModel.FormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                // decimal.Parse fails on an empty cell, which ends in the catch without opening
                // the dialog.
                ctpModel.P = decimal.Parse(dgvFormula.SelectedRows[0].Cells["P"].Value.ToString());
                ctpModel.I = decimal.Parse(dgvFormula.SelectedRows[0].Cells["I"].Value.ToString());
                ctpModel.D = decimal.Parse(dgvFormula.SelectedRows[0].Cells["D"].Value.ToString());
                ctpModel.MinRotatingSpeed = decimal.Parse(dgvFormula.SelectedRows[0].Cells["MinRotatingSpeed"].Value.ToString());
                ctpModel.MaxRotatingSpeed = decimal.Parse(dgvFormula.SelectedRows[0].Cells["MaxRotatingSpeed"].Value.ToString());

                frm_FormulaConstantTemperatureParam frm = new frm_FormulaConstantTemperatureParam(ctpModel);
                frm.EndModifyFormulaConstantTemperatureParam += delegate (ConstantTemperatureParamModel ctp)
                {
                    // Update errors are shown inside UpdateFormulaConstantTemperatureParam, so the
                    // reload below still runs.
                    UpdateFormulaConstantTemperatureParam(ctp);
                    BindFormula(ctp.FormulaCode);
                };
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void UpdateFormulaConstantTemperatureParam(ConstantTemperatureParamModel ctpModel)
        {
            try
            {
                // Stores the parameters through the business object. A failure is shown here
                // instead of reaching the caller.
                bfa.UpdateFormulaConstantTemperatureParam(ctpModel);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Every process menu item is made visible again first, so hiding rules from the
                // previous tab do not carry over.
                foreach (ToolStripItem tmpItem in cmsFormulaProcess.Items)
                {
                    tmpItem.Visible = true;
                }
                // The high-mixer tab loses only the feed-type switch.
                if (tabControl1.SelectedTab.Name == "tabHProcess")
                {
                    tsmiSwitchFeedType.Visible = false;
                }
                else if (tabControl1.SelectedTab.Name == "tabLProcess")
                {
                    // The low-mixer tab keeps only the save item: steps there cannot be added,
                    // deleted or moved from this menu.
                    tsmiAddProcess.Visible = false;
                    tsmiDeleteProcess.Visible = false;
                    tsmiUp.Visible = false;
                    tsmiDown.Visible = false;
                    tsmiSwitchFeedType.Visible = false;
                }
            }
            catch
            {
                // The rethrow passes any failure to the caller unchanged.
                throw;
            }

        }

        private void cmbFormulaGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Reloads the list for the new group and selects the previous code again if it is
                // in that group.
                BindFormula(SelectedFormulaNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiChangeGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the group-change dialog for the selected formula and returns when none is
                // selected.
                if (dgvFormula.SelectedRows.Count <= 0) return;

                // A new model holds the code and current group number for the dialog.
                fm = new FormulaModel();
                fm.FormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                if (dgvFormula.SelectedRows[0].Cells["FormulaGroupNo"] != null)
                    fm.FormulaGroupNo = dgvFormula.SelectedRows[0].Cells["FormulaGroupNo"].Value.ToString();
                frm_FormulaGroupChange f = new frm_FormulaGroupChange(fm);
                // When the dialog finishes, the list reloads with the code it returns selected.
                f.EndCopyFormula += new frm_FormulaGroupChange.PopEventArgs(delegate (string s)
                {
                    BindFormula(s);
                });
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
