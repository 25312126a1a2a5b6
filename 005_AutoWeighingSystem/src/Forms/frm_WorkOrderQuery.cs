/*
 * Edits the query criteria held on the owning frm_WorkOrder. Load copies its product number, date
 * range and state codes into the controls. Query writes them back, raises EndQuery, and closes the
 * form. Without a frm_WorkOrder owner, Load leaves the designer defaults, and Query still raises
 * EndQuery and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 工单查询条件：写入所属的工单维护窗体（Owner）的查询属性，再通知它重新查询
    /// </summary>
    public partial class frm_WorkOrderQuery : frmTemplates.FrmTemp1
    {
        public delegate void ParamEventArgs();
        public event ParamEventArgs EndQuery;

        public frm_WorkOrderQuery()
        {
            InitializeComponent();
        }

        private void frm_WorkOrderQuery_Load(object sender, EventArgs e)
        {
            frm_WorkOrder frm = this.Owner as frm_WorkOrder;
            if (frm == null) return;
            // 打开时显示上一次的查询条件
            txtProductNo.Text = frm.strProductNo;
            // The date box is ticked only when DateF has a value; DateT is restored separately
            // when present.
            cbDate.Checked = frm.DateF.HasValue;
            if (frm.DateF.HasValue) dtpDateF.Value = frm.DateF.Value;
            if (frm.DateT.HasValue) dtpDateT.Value = frm.DateT.Value;
            // When ltState is null, all three boxes stay unchecked. The codes "1", "2" and "3"
            // pair with cbState1 to cbState3.
            if (frm.ltState != null)
            {
                cbState1.Checked = frm.ltState.Contains("1");
                cbState2.Checked = frm.ltState.Contains("2");
                cbState3.Checked = frm.ltState.Contains("3");
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                frm_WorkOrder frm = this.Owner as frm_WorkOrder;
                if (frm != null)
                {
                    frm.strProductNo = txtProductNo.Text.Trim();
                    // Unticking the date box clears both bounds to null. When it is ticked, .Date
                    // drops the time, so a pick at 14:30 is stored as 00:00 of that day.
                    frm.DateF = cbDate.Checked ? dtpDateF.Value.Date : (DateTime?)null;
                    frm.DateT = cbDate.Checked ? dtpDateT.Value.Date : (DateTime?)null;
                    // A new list is built on every query. With no box ticked it is empty rather
                    // than null, so reopening the form shows all three unchecked.
                    List<string> ltState = new List<string>();
                    if (cbState1.Checked) ltState.Add("1");
                    if (cbState2.Checked) ltState.Add("2");
                    if (cbState3.Checked) ltState.Add("3");
                    frm.ltState = ltState;
                }
                // EndQuery fires after the owner's properties are set, so a handler that queries
                // again sees the new criteria.
                if (EndQuery != null)
                    EndQuery();
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
