namespace AutoWeighingSystem.Business.StationUI {
    /// <summary>
    /// 生产工单的生产配方生产节拍/工艺工序
    /// </summary>
    public class WorkOrderProcess {
        /// <summary>
        /// 相当于WorkOrder对象的WorkOrderNo
        /// </summary>
        public string WorkOrderNo {
            // Steps link to their order by WorkOrderNo text only, with no object reference, so the
            // strings must match exactly.
            get;
            set;
        }

        /// <summary>
        /// 生产顺序
        /// </summary>
        public int SN {
            get;
            set;
        }

        /// <summary>
        /// 工步序号
        /// </summary>
        public int StepNo {
            get;
            set;
        }

        /// <summary>
        /// 参数编号
        /// </summary>
        public string ConfigCode {
            get;
            set;
        }

        /// <summary>
        /// 工艺时间/参数值（工序的值(数值大小)）
        /// </summary>
        public int MixingTime {
            // Despite its name this holds any step parameter value, read together with ConfigCode.
            get;
            set;
        }
        /// <summary>
        /// 工序的中文描述值
        /// </summary>
        public string ProcessMassage {
            get;
            set;
        }
        /// <summary>
        /// 当前工序执行情况
        /// 0 初始化状态都是准备执行状态
        /// 1 正在执行状态
        /// 2 执行完毕状态
        /// </summary>
        public int ProcessState {
            // A plain int: only 0, 1 and 2 have a meaning and nothing here rejects other values. A
            // new step starts at 0, the ready state.
            get;
            set;
        }
    }
}
