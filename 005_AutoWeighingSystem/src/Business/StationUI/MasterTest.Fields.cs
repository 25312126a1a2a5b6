/*
 * Holds the state shared by the MasterTest partial class: controls built in code, the current work
 * order, the list of loaded work orders, a step counter, click queues, data-access and conversion
 * objects, and paired boolean signal flags. GetWorkOrder fills listWorkOrders from b_WorkOrder and
 * b_Process results converted by chFormulaModel and chWorkOrderProcess. It appends without
 * clearing earlier entries. The process confirmations read CurrentWorkOrder's number, batches and
 * BU code. GetMaterialQty queries b_MaterialAndTanks on a worker thread.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest 的字段:与 CustomTemplate(CustomTemplate.Constructor.cs)同名同义的那些照搬过来,
    /// 其余是 MasterTest 自己的(代码建的画面 MasterTest.Component.cs、复位确认、最小段号)
    /// </summary>
    public partial class MasterTest
    {
        #region 画面(MasterTest.Component.cs 的 InitializeComponent 建立)
        private bool _contentLoaded;
        private Grid LayoutBody;
        private Button btnStart;
        private Button btnManual;
        #endregion

        /// <summary>
        /// 工站名称
        /// </summary>
        private string StationName = "";
        /// <summary>
        /// 空称配方列表
        /// </summary>
        private List<FormulaDetail> listEmptyFormulaDetails = new List<FormulaDetail>();

        #region ----------生产执行----------
        /// <summary>
        /// 胶料段配方条码号
        /// </summary>
        protected string[] strConduitNo = new string[12];
        /// <summary>
        /// 当前工单
        /// </summary>
        protected WorkOrder CurrentWorkOrder = new WorkOrder();
        /// <summary>
        /// 配方列表
        /// </summary>
        private List<SectionFormula> listRubberSectionFormulaModels = new List<SectionFormula>();
        /// <summary>
        /// 工单队列
        /// </summary>
        protected List<WorkOrder> listWorkOrders = new List<WorkOrder>();
        /// <summary>
        /// 自动称量过程步序
        /// </summary>
        protected int AutoScaleStep = 0;
        /// <summary>
        /// 叫料点击队列
        /// </summary>
        protected List<CallSelect> CallSelectQueue = new List<CallSelect>();
        /// <summary>
        /// 加料点击队列
        /// </summary>
        protected List<CallSelect> FeedingSelectQueue = new List<CallSelect>();
        /// <summary>
        /// 等待加料时最先要加料的段号
        /// </summary>
        private int MinSection = 0;
        #endregion

        #region ----------数据访问与转换对象----------
        /// <summary>
        /// GetWorkOrder uses this for the formula rows and b_Process for the mixer steps of every
        /// loaded order number, fetched in one query.
        /// </summary>
        protected B_WorkOrder b_WorkOrder = new B_WorkOrder();
        protected B_Process b_Process = new B_Process();
        /// <summary>
        /// Convert the first table of each query result into typed lists, which GetWorkOrder groups
        /// into order, formula type, section and material levels.
        /// </summary>
        protected ConvertHelper<FormulaDetail> chFormulaModel = new ConvertHelper<FormulaDetail>();
        protected ConvertHelper<WorkOrderProcess> chWorkOrderProcess = new ConvertHelper<WorkOrderProcess>();
        /// <summary>
        /// Called from GetMaterialQty's worker thread. The result must hold a quantity table and a
        /// barcode table, or both displayed values are cleared.
        /// </summary>
        private B_MaterialAndTanks b_MaterialAndTanks = new B_MaterialAndTanks();
        /// <summary>
        /// Records man-hours only when data collection is on and the confirmed step is the first
        /// process.
        /// </summary>
        private B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
        #endregion

        #region ----------开关量控制对象及变量----------
        private bool isState = false;
        /// <summary>
        /// 获取PLC通讯状态的触发时间=5秒*1000毫秒
        /// </summary>
        private int sleepTime = 0;
        /// <summary>
        /// Each signal has an ON and an OFF flag, and all of them start as true.
        /// </summary>
        private bool isAutoManual = true;
        private bool isPauseON = true;
        private bool isPauseOFF = true;
        private bool isReadyON = true;
        private bool isReadyOFF = true;
        private bool isCall_AON = true;
        private bool isCall_AOFF = true;
        private bool isCall_BON = true;
        private bool isCall_BOFF = true;
        private bool isACallON = true;
        private bool isACallOFF = true;
        private bool isBCallON = true;
        private bool isBCallOFF = true;
        private bool isAMeteringON = true;
        private bool isAMeteringOFF = true;
        private bool isBMeteringON = true;
        private bool isBMeteringOFF = true;
        private bool isADischargeON = true;
        private bool isADischargeOFF = true;
        private bool isBDischargeON = true;
        private bool isBDischargeOFF = true;
        private bool isDischargeReadyON = true;
        private bool isDischargeReadyOFF = true;
        private bool isDischargeBReadyON = true;
        private bool isDischargeBReadyOFF = true;
        /// <summary>
        /// 复位写入确认(写入前清为 false,写完成回调置 true)
        /// </summary>
        private bool isSystemReset = true;
        #endregion
    }
}
