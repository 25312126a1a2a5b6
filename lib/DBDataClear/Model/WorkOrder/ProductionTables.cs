/*
 * Lists the fourteen tables the clearing job processes, each with the date column compared against
 * the cutoff and an extra row filter. WorkOrder rows qualify only when OrderState is 3. Every
 * other table uses the shared OrderFinished filter, which ties each record to its work order.
 */
using System.Collections.Generic;

namespace DBDataClear.Model.WorkOrder
{
    /// <summary>
    /// 要清理的生产记录表（工单、称量记录、过程记录、数据采集）及其时间列，同 Database/AMMWS*.sql；
    /// 后五张为过程库表，也在各半年过程库中
    /// </summary>
    public static class ProductionTables
    {
        //其他表的记录随其工单：工单仍在排程中（未完成）时留下；子查询的 WorkOrder 为连接的主库
        private const string OrderFinished = "WorkOrderNo NOT IN (SELECT WorkOrderNo FROM WorkOrder WHERE OrderState <> 3)";

        /// <summary>
        /// Under OrderFinished a record is kept whenever its WorkOrderNo matches any WorkOrder row
        /// whose state is not 3, even if its own time is older than the cutoff. For example,
        /// weighing records of an order in state 1 stay. Records of an order in state 3, or of an
        /// order no longer in WorkOrder, go once their time is before the cutoff.
        /// </summary>
        public static readonly List<ClearTableModel> List = new List<ClearTableModel>
        {
            //只删已完成的工单，待生产/生产中的留在排程里
            new ClearTableModel("WorkOrder", "CreateTime", "OrderState = 3"),
            new ClearTableModel("WorkOrderCompletion", "CompletionTime", OrderFinished),
            new ClearTableModel("WeighingRecord", "WeighTime", OrderFinished),
            new ClearTableModel("RealTimeWeighingRecord", "WeighTime", OrderFinished),
            new ClearTableModel("WeighingRecheckRecord", "RecheckingTime", OrderFinished),
            new ClearTableModel("RubberBarcode", "CreateTime", OrderFinished),
            new ClearTableModel("ManHours", "StartTime", OrderFinished),
            new ClearTableModel("DataCollection", "CollectTime", OrderFinished),
            new ClearTableModel("PackingList", "PackingTime", OrderFinished),
            new ClearTableModel("ProcessTypeRecord", "RecordTime", OrderFinished),
            new ClearTableModel("ProcessDataCollection", "CollectTime", OrderFinished),
            new ClearTableModel("TRS_DataCollection", "CollectTime", OrderFinished),
            new ClearTableModel("TRS_StepData", "CollectTime", OrderFinished),
            new ClearTableModel("TRS_Parameter", "CollectTime", OrderFinished),
        };
    }
}
