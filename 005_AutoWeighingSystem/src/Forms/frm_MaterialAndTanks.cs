/*
 * Shows the buckets returned by B_MaterialAndTanks.GetBuckets in a read-only grid with their area,
 * group, bucket number and part number, and lets the user assign, clear or regroup a bucket's
 * material. Right-clicking a data cell selects its row and opens a context menu, and
 * double-clicking or a menu item opens a search or group dialog whose result goes to SaveMaterial
 * or SaveBucketGroup. A save writes through B_MaterialAndTanks first. It then reads the selected
 * row's still-old values into operation-log entries in the inherited listOper list, rebinds the
 * grid and calls UpdateBasicDataChange. When Common.Mtd.BasicInfoStoragePC is false the menu items
 * are hidden and double-click does nothing.
 */
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms.frmTemplates;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_MaterialAndTanks : FrmTemp1
    {
        /// <summary>
        /// Holds the last table from GetBuckets. Each bind replaces it whole rather than refreshing
        /// rows, and it stays empty until the form loads.
        /// </summary>
        DataTable dtBucket = new DataTable();

        public frm_MaterialAndTanks()
        {
            InitializeComponent();
        }

        private void frm_MaterialAndTanks_Load(object sender, EventArgs e)
        {
            // The double-click handler checks this flag itself, but the clear and regroup handlers
            // do not, so they stay out of reach only because these items are hidden.
            if (!Common.Mtd.BasicInfoStoragePC)
            {
                this.tsmiSelectPN.Visible = false;
                this.tsmiClearPN.Visible = false;
                this.tsmiModifyMGN.Visible = false;
            }

            // Language is set before the grid is bound, and SetDecimalDigit is called on the whole
            // form only after the data is in place.
            SetLanguage();
            BindTanksMaterial();
            SetDecimalDigit(this);
        }

        /// <summary>
        /// 绑定料桶和原料信息
        /// </summary>
        private void BindTanksMaterial()
        {
            // If loading fails, the message is shown and both dtBucket and the grid keep their
            // previous data.
            try
            {
                B_MaterialAndTanks bl = new B_MaterialAndTanks();
                dtBucket = bl.GetBuckets();
                // With column generation off, only the five designer columns appear, each filled
                // from the table column named by its DataPropertyName. Other table columns are not
                // shown.
                dgvBucket.AutoGenerateColumns = false;
                dgvBucket.DataSource = dtBucket;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 选取物料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBucket_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!Common.Mtd.BasicInfoStoragePC) return;
            if (dgvBucket.SelectedRows.Count <= 0) return;
            try
            {
                // The id and group are read before the modal dialog opens. sid is captured by the
                // FinishSearch handler, so the save targets this row's id.
                string groupID = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                string sid = dgvBucket.SelectedRows[0].Cells["id"].Value.ToString();
                List<string> list = new List<string>();
                list.Add("5");
                frm_PartsSearch frm = new frm_PartsSearch(list, sid, groupID);
                //产品基本数据只能PC机维护
                frm.FinishSearch += (s) =>
                {
                    // Whatever string FinishSearch passes is saved against sid. An empty or
                    // whitespace string makes SaveMaterial take its clearing branch.
                    SaveMaterial(sid, s);
                };
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// 保存 TanksMaterial
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="spn"></param>
        private void SaveMaterial(string sid, string spn)
        {
            try
            {
                B_MaterialAndTanks bl = new B_MaterialAndTanks();
                // The database update runs before any check below. When the part number is
                // unchanged, the early return skips only logging, rebinding and the change notice,
                // not this write.
                bl.UpdateTanksMaterial(sid, spn);

                //添加修改日志
                if (!string.IsNullOrWhiteSpace(spn))
                {
                    AutoScale.Model.OperationLog operationLlog = new AutoScale.Model.OperationLog();
                    operationLlog.Field = "W0555";
                    // All grid reads must happen before BindTanksMaterial below, because
                    // rebinding replaces the data source and the selection. Until then the row
                    // still shows the values from the last bind.
                    operationLlog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                    listOper.Add(operationLlog);


                    operationLlog = new AutoScale.Model.OperationLog();
                    operationLlog.Field = "W0013";
                    operationLlog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketNo"].Value.ToString();
                    listOper.Add(operationLlog);

                    operationLlog = new AutoScale.Model.OperationLog();
                    operationLlog.Field = "W0003";
                    // Only this third entry carries an old value. For example, a row showing part
                    // A1 saved again with spn A1 makes OldValve equal spn, so all three entries
                    // just added are discarded.
                    operationLlog.OldValve = dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString();
                    operationLlog.NewValue = spn;
                    listOper.Add(operationLlog);

                    // An unchanged part number writes no log and needs no rebind or change notice.
                    if (operationLlog.OldValve == spn)
                    {
                        listOper.Clear();
                        return;
                    }

                    // The entries go to the inherited AddOperationLogs. The shared list is then
                    // cleared on every exit path so the next save starts empty.
                    this.AddOperationLogs("W0414", "W1232", "W0414", listOper);
                    listOper.Clear();
                }
                else //有物料，变为清空
                {
                    // Clearing a bucket that already has no part number writes no log, does not
                    // rebind and sends no change notice. The update above has still run.
                    if (string.IsNullOrWhiteSpace(dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString()))
                        return;

                    //添加修改日志

                    AutoScale.Model.OperationLog operationLlog = new AutoScale.Model.OperationLog();
                    operationLlog.Field = "W0555";
                    operationLlog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                    listOper.Add(operationLlog);


                    operationLlog = new AutoScale.Model.OperationLog();
                    operationLlog.Field = "W0013";
                    operationLlog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketNo"].Value.ToString();
                    listOper.Add(operationLlog);

                    operationLlog = new AutoScale.Model.OperationLog();
                    operationLlog.Field = "W0003";
                    // In the clearing case, the part number being removed is logged as NewValue
                    // with no OldValve, and the message key passed below differs from the assign
                    // case.
                    operationLlog.NewValue = dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString();
                    listOper.Add(operationLlog);



                    this.AddOperationLogs("W0414", "W1233", "W0414", listOper);
                    listOper.Clear();
                }
                // Rebinding comes after every grid read above. UpdateBasicDataChange is reached
                // only on paths that changed the part number or cleared a non-empty one.
                BindTanksMaterial();
                new AutoScale.BLL.B_Common().UpdateBasicDataChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 弹出菜单占击-选取物料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSelectPN_Click(object sender, EventArgs e)
        {
            // The handler is called with null sender and args, and it uses neither. The result is
            // the same as a double-click on the selected row, including the BasicInfoStoragePC
            // check.
            dgvBucket_CellMouseDoubleClick(null, null);
        }

        /// <summary>
        /// 弹出菜单占击-清空物料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiClearPN_Click(object sender, EventArgs e)
        {
            if (dgvBucket.SelectedRows.Count <= 0) return;
            try
            {
                // SaveMaterial catches its own errors, so this catch only sees failures while
                // reading the id cell.
                SaveMaterial(dgvBucket.SelectedRows[0].Cells["id"].Value.ToString(), "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 鼠标右击，记录右击时的行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBucket_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only right clicks on a data cell open the menu. Header cells have a row or column
            // index of -1 and are ignored.
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    // A row that is already selected keeps its selection. Otherwise the clicked
                    // row becomes the only selection, so the menu actions, which read
                    // SelectedRows[0], act on the row under the mouse.
                    if (!dgvBucket.Rows[e.RowIndex].Selected)
                    {
                        dgvBucket.ClearSelection();
                        dgvBucket.Rows[e.RowIndex].Selected = true;
                    }
                    if (dgvBucket.SelectedRows.Count == 1)
                    {
                        dgvBucket.CurrentCell = dgvBucket.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    // Control.MousePosition is in screen coordinates, which is what this Show
                    // overload takes.
                    cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }

        /// <summary>
        /// 保存BucketGroup
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="spn"></param>
        private void SaveBucketGroup(string sid, string spn)
        {
            try
            {
                B_MaterialAndTanks bl = new B_MaterialAndTanks();
                // No old-versus-new comparison is made here, so a log entry is written and the
                // grid is rebound even when the group is unchanged.
                bl.UpdateBucketGroup(sid, spn);

                AutoScale.Model.OperationLog operationLlog = new AutoScale.Model.OperationLog();
                operationLlog.Field = "W0555";
                // The old group must be read before the rebind below.
                operationLlog.OldValve = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                operationLlog.NewValue = spn;
                listOper.Add(operationLlog);
                this.AddOperationLogs("W0414", "W0563", "W0414", listOper);
                listOper.Clear();
                BindTanksMaterial();
                new AutoScale.BLL.B_Common().UpdateBasicDataChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 料桶组号修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiModifyMGN_Click(object sender, EventArgs e)
        {
            if (dgvBucket.SelectedRows.Count <= 0) return;
            try
            {
                // The id and current group are read before the dialog opens. The dialog receives
                // the current group, and the new one comes back through FinishModify to
                // SaveBucketGroup.
                string sid = dgvBucket.SelectedRows[0].Cells["id"].Value.ToString();
                string groupID = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                frm_BucketGroupModify frm = new frm_BucketGroupModify(sid, groupID);
                //修改料桶组号
                frm.FinishModify += (s) =>
                {
                    SaveBucketGroup(sid, s);
                };
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
