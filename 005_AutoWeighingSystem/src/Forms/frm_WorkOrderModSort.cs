/*
 * Loads the work orders into a grid ordered by SortID then id. Moving a row up or down rewrites
 * SortID values in the shared table dt through its DefaultView. Saving first commits pending cell
 * edits and passes dt and the grid to B_WorkOrder.SaveWorkOrderSort. It then raises
 * EndModifyWorkOrderSort, reloads the list, and shows the dtLang text for W0140.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 排程中工单的派工顺序：上移、下移或直接改 SortID，存档后写回
    /// </summary>
    public partial class frm_WorkOrderModSort : frmTemplates.FrmTemp1
    {
        /// <summary>
        /// EndModifyWorkOrderSort is raised after a successful save and before the grid is
        /// reloaded.
        /// </summary>
        public delegate void ParamEventArgs();
        public event ParamEventArgs EndModifyWorkOrderSort;

        /// <summary>
        /// dt is replaced on every bind; the grid shows its DefaultView, so a grid row index is
        /// also a view index.
        /// </summary>
        DataTable dt = new DataTable();

        public frm_WorkOrderModSort()
        {
            InitializeComponent();
        }

        private void frm_WorkOrderModSort_Load(object sender, EventArgs e)
        {
            BindWorkOrder();
        }

        private void BindWorkOrder()
        {
            try
            {
                B_MainForm bm = new B_MainForm();
                dgvWorkOrder.AutoGenerateColumns = false;
                dt = bm.GetWorkOrderListNew();
                // id breaks ties between equal SortIDs, which keeps the order stable.
                dt.DefaultView.Sort = "SortID, id";
                dgvWorkOrder.DataSource = dt.DefaultView;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 选中行与相邻行对调 SortID；两者相同时选中行排到相邻行的前一位或后一位
        /// </summary>
        private void MoveSelected(int step)
        {
            if (dgvWorkOrder.CurrentRow == null) return;
            int index = dgvWorkOrder.CurrentRow.Index;
            int other = index + step;
            // This does nothing for the first row moving up or the last row moving down.
            if (other < 0 || other >= dt.DefaultView.Count) return;
            DataRowView drv = dt.DefaultView[index];
            DataRowView drvOther = dt.DefaultView[other];
            int sort = Convert.ToInt32(drv["SortID"]);
            int sortOther = Convert.ToInt32(drvOther["SortID"]);
            // Swapping equal values would change nothing, so only the selected row changes. For
            // example, with both rows at 5, moving up gives it 4 and moving down gives it 6.
            if (sort == sortOther)
            {
                drv["SortID"] = sortOther + step;
            }
            else
            {
                // Otherwise the two values are exchanged. For example, a selected row at 3 with 2
                // above it becomes 2, and the neighbour becomes 3.
                drv["SortID"] = sortOther;
                drvOther["SortID"] = sort;
            }
            // The selection moves to the target index, so repeated clicks keep working from there.
            dgvWorkOrder.CurrentCell = dgvWorkOrder.Rows[other].Cells["WorkOrderNo"];
        }

        private void tsmiUp_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void tsmiDown_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits a SortID typed in the grid into dt before dt is saved.
                this.Validate();
                B_WorkOrder bo = new B_WorkOrder();
                bo.SaveWorkOrderSort(dt, dgvWorkOrder);
                if (EndModifyWorkOrderSort != null)
                    EndModifyWorkOrderSort();
                BindWorkOrder();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                // The default text is used when dtLang has no W0140 row.
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
