namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 按时间段查询的报表，另可按工单编号、配方编号筛选（生产配料记录、碎片化称重记录）
    /// </summary>
    public partial class frm_Rpt_WorkOrderPeriodReport : frm_Rpt_PeriodReport
    {
        public frm_Rpt_WorkOrderPeriodReport()
        {
            InitializeComponent();
        }
    }
}
