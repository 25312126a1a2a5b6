using System.Collections.Generic;

namespace DBDataClear.Model.WorkOrder
{
    /// <summary>
    /// 要清理的生产记录表（工单、称量记录、过程记录、数据采集）及其时间列，同 Database/AMMWS*.sql；
    /// 后五张为过程库表，也在各半年过程库中
    /// </summary>
    public static class ProductionTables
    {
        public static readonly List<ClearTableModel> List = new List<ClearTableModel>
        {
            //只删已完成的工单，待生产/生产中的留在排程里
            new ClearTableModel("WorkOrder", "CreateTime", "OrderState = 3"),
            new ClearTableModel("WorkOrderCompletion", "CompletionTime"),
            new ClearTableModel("WeighingRecord", "WeighTime"),
            new ClearTableModel("RealTimeWeighingRecord", "WeighTime"),
            new ClearTableModel("WeighingRecheckRecord", "RecheckingTime"),
            new ClearTableModel("RubberBarcode", "CreateTime"),
            new ClearTableModel("ManHours", "StartTime"),
            new ClearTableModel("DataCollection", "CollectTime"),
            new ClearTableModel("PackingList", "PackingTime"),
            new ClearTableModel("ProcessTypeRecord", "RecordTime"),
            new ClearTableModel("ProcessDataCollection", "CollectTime"),
            new ClearTableModel("TRS_DataCollection", "CollectTime"),
            new ClearTableModel("TRS_StepData", "CollectTime"),
            new ClearTableModel("TRS_Parameter", "CollectTime"),
        };
    }
}
