using System.Collections.Generic;

namespace AutoWeighingSystem.Business.StationUI {
    /// <summary>
    /// 生产工单（成品、胶料称量）需要生产的物料、批数、数据写入PLC传参用的ScaleFormulaType对象列表
    /// </summary>
    public class WorkOrder {
        /// <summary>
        /// 物理工厂编号/组织
        /// </summary>
        public string BU_Code {
            get; set;
        }
        /// <summary>
        /// 生产线编号
        /// </summary>
        public string LineNo {
            get; set;
        }
        /// <summary>
        /// 当前生产工单号
        /// </summary>
        public string WorkOrderNo {
            get; set;
        }
        /// <summary>
        /// 当前生产配方号
        /// </summary>
        public string FormulaNo {
            get; set;
        }
        /// <summary>
        /// 开始批数
        /// </summary>
        public int Batch {
            get; set;
        }
        /// <summary>
        /// 完成批数
        /// </summary>
        public int FinishBatch {
            get; set;
        }
        /// <summary>
        /// 工位是否完成标志（标志某个工位是否完成）
        /// </summary>
        public bool isComplete {
            get; set;
        }
        /// <summary>
        /// 工单开始批次
        /// </summary>
        public int StartBatch {
            get; set;
        }
        /// <summary>
        /// 当前生产批数，首次值=开始批数，每完成一批(isComplete = true)加1，同时要写入PLC和保存系统当前任务状态信息
        /// </summary>
        public int CurrentBatch {
            get; set;
        }
        /// <summary>
        /// 胶料当前批数
        /// </summary>
        public int RubberCurrentBatch { get; set; }
        /// <summary>
        /// 成品和胶料共用该数据结构（对象）
        /// </summary>
        /// <summary>
        /// 配方集合
        /// </summary>
        public List<ScaleFormulaType> listScaleFormulas = new List<ScaleFormulaType>();

        /// <summary>
        /// 配方生产节拍/工艺工序
        /// </summary>
        public List<WorkOrderProcess> listWorkOrderProcess = new List<WorkOrderProcess>();
        /// <summary>
        /// Both lists start empty from their field initializers, so a new order can be filled
        /// without null checks.
        /// </summary>
        public WorkOrder() {
        }

        /// <summary>
        /// 工单信息值重置
        /// </summary>
        public void WorkOrderClear() {
            // BU_Code is not reset here, so the factory code carries over into the next order.
            this.LineNo = null;
            this.WorkOrderNo = null;
            this.FormulaNo = null;
            this.Batch = 0;
            this.FinishBatch = 0;
            this.CurrentBatch = 0;
            this.RubberCurrentBatch = 0;
            // A cleared order reports its station as complete rather than pending.
            this.isComplete = true;
            this.StartBatch = 0;
            // Fresh lists are assigned instead of calling Clear, so any code still holding the old
            // lists keeps their contents while this order starts empty.
            this.listScaleFormulas = new List<ScaleFormulaType>();
            this.listWorkOrderProcess = new List<WorkOrderProcess>();
        }
    }
}
