/*
 * Drives an LED board from a WPF window in two layers. A title write sends fixed label areas taken
 * from the window's text boxes, and content writes fill value areas from an LEDBoardModel
 * according to its production state. Each write builds a fresh list of LEDContentModel areas, each
 * with a UID, a width and a height, and hands it to one of two LEDProtocol objects on a background
 * task. The protocol objects exist only when Mtd.LEDboard was true at construction; otherwise the
 * write tasks send nothing. Completion events report back: the title result is shown in a message
 * box, and the content result goes to the run log.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Common;
using LEDDeviceServiceEx;
using LEDDeviceService;

namespace AutoWeighingSystem
{
    /// <summary> 
    /// LED看板控制类
    /// </summary>
    public partial class LEDBoard : Window
    {
     

        /// <summary>
        /// LED屏日志文件名
        /// </summary>
        private string LogName = "LEDBoard";
        /// <summary>
        /// Holds the lines for the next run-log entry; each logging step replaces it with a new
        /// ArrayList rather than clearing the old one.
        /// </summary>
        protected ArrayList arrLog;

        /// <summary> 
        /// LED屏控制协议 ——Title
        /// </summary>
        private LEDProtocol ledProtocolTitle;

        /// <summary> 
        /// LED屏控制协议 ——Content
        /// </summary>
        private LEDProtocol ledProtocolContent;

        /// <summary> 
        /// LED屏写入参数对象
        /// </summary>
        private List<LEDContentModel> LEDContentModelList;

        /// <summary> 
        /// LED屏写入对象
        /// </summary>
        private LEDContentModel ledContentModel;

        /// <summary>
        /// Supplies the shift name shown in value area 10.
        /// </summary>
        private B_Shifts b_Shifts = new B_Shifts();

        /// <summary>
        /// Set by ledProtocolTitle_WriteLEDDataComplete to the result of the latest title write;
        /// starts true before any write has reported.
        /// </summary>
        private bool isWirteTitleSuc = true;

        /// <summary>
        /// Builds the window with an empty area list; the protocol objects are created only when
        /// the board is enabled.
        /// </summary>
        public LEDBoard()
        {
            this.InitializeComponent();

            //初始化LED屏写入参数
            this.LEDContentModelList = new List<LEDContentModel>();
            // Both protocol objects are created together or not at all, so a null check on either
            // one tells whether the board is in use.
            if (Mtd.LEDboard)
            {
                //实例化LED协议对象 ——Title
                ledProtocolTitle = new LEDProtocol();
                // Each protocol object has its own completion handler, so title and content
                // results are reported separately.
                ledProtocolTitle.LEDWriteDataComplete += ledProtocolTitle_WriteLEDDataComplete;

                //实例化LED协议对象 ——Content
                ledProtocolContent = new LEDProtocol();
                ledProtocolContent.LEDWriteDataComplete += ledProtocolContent_WriteLEDDataComplete;
            }
            
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// 保存标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Sends the current text box values as the board's labels; the outcome arrives later
            // through ledProtocolTitle_WriteLEDDataComplete, not from this call.
            this.IniLEDBoardTitle();
        }

        /// <summary>
        /// LED看板初始化—— 写入LED看板Title
        /// </summary>
        public void IniLEDBoardTitle()
        {
            try
            {
                // Starts a new list so entries from an earlier write are left out, and a write
                // still sending the old list is not disturbed.
                LEDContentModelList = new List<LEDContentModel>();

                //LED屏标题
                ledContentModel = new LEDContentModel();
                // Area 1 is 104 wide and area 2 is 88 wide, both 26 high, and both take the text
                // box value exactly as typed.
                ledContentModel.UID = 1;
                ledContentModel.AreaWidth = 104;
                ledContentModel.AreaHeight = 26;
                ledContentModel.MaterialContent = this.txtTitle.Text; ;
                LEDContentModelList.Add(ledContentModel);

                //机身代码标题
                ledContentModel = new LEDContentModel();
                ledContentModel.UID = 2;
                ledContentModel.AreaWidth = 88;
                ledContentModel.AreaHeight = 26;
                ledContentModel.MaterialContent = this.txtMachineCode.Text;
                LEDContentModelList.Add(ledContentModel);

                //配方名称标题
                ledContentModel = new LEDContentModel();
                // The four labels from here on are 112 wide and get a colon appended, e.g. a text
                // box holding "Shift" is sent as "Shift:".
                ledContentModel.UID = 3;
                ledContentModel.AreaWidth = 112;
                ledContentModel.AreaHeight = 26;
                ledContentModel.MaterialContent = this.txtFormulaName.Text + ":";
                LEDContentModelList.Add(ledContentModel);

                //工单编号标题
                ledContentModel = new LEDContentModel();
                ledContentModel.UID = 5;
                ledContentModel.AreaWidth = 112;
                ledContentModel.AreaHeight = 26;
                ledContentModel.MaterialContent = this.txtWorkOrderNo.Text + ":";
                LEDContentModelList.Add(ledContentModel);

                //称量批次标题
                ledContentModel = new LEDContentModel();
                ledContentModel.UID = 7;
                ledContentModel.AreaWidth = 112;
                ledContentModel.AreaHeight = 26;
                ledContentModel.MaterialContent = this.txtMixerBatch.Text + ":";
                LEDContentModelList.Add(ledContentModel);

                //班次标题
                ledContentModel = new LEDContentModel();
                ledContentModel.UID = 9;
                ledContentModel.AreaWidth = 112;
                ledContentModel.AreaHeight = 26;
                ledContentModel.MaterialContent = this.txtShift.Text+":";
                LEDContentModelList.Add(ledContentModel);


                // Captures the list just built, so the task sends these six areas even if another
                // call replaces LEDContentModelList before the task runs.
                List<LEDContentModel> titleList = LEDContentModelList;
                Task taskWriteTitleLEDBoard = new Task(() =>
                {
                    if (this.ledProtocolTitle != null)
                    {
                        this.ledProtocolTitle.WriteStartIndex = 0;
                        // The title write passes true as the last argument, while the content
                        // write passes false.
                        this.ledProtocolTitle.WriteLEDContent(Mtd.LEDboardIP, titleList, true);
                    }
                });
                taskWriteTitleLEDBoard.Start();
            }
            catch (Exception ex)
            {
                // Only failures while building the list or starting the task reach this message
                // box; an exception thrown inside the task stays with the task.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        ///LED行写入完成事件
        /// </summary>
        public void ledProtocolTitle_WriteLEDDataComplete(object sender, bool isSuc)
        {
            if (isSuc)
            {
                this.isWirteTitleSuc = true;
                MessageBox.Show("执行成功");
            }
            else
            {
                this.isWirteTitleSuc = false;
                MessageBox.Show("执行失败");
            }
        }

        /// <summary>
        /// 写入LED看板内容
        /// </summary>
        public void WriteLEDBoardContent(LEDBoardModel ledBoardModel)
        {
            try
            {
                // The shift name is looked up for every state, including Finish and unknown
                // states, where it is not used.
                string currShiftName = b_Shifts.GetShiftNameByCurTime();
                // Starts a new list so entries from the title write or an earlier content write are
                // left out, and a write still sending the old list is not disturbed. Only the
                // four value areas built below are sent.
                LEDContentModelList = new List<LEDContentModel>();
                // LEDWriteAuto and BeginBatch build the same four areas and differ only in the log
                // text. Finish sends a single space to each area. Any other state leaves the list
                // empty, and the task still runs with that empty list.
                switch (ledBoardModel.ProductionState)
                {
                    case ProductionState.LEDWriteAuto://LED赋值
                        // The entry records the work order, formula number, total and completed
                        // batches before the write starts, so it is logged even if the write later
                        // fails.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("工单编号-{0}，生产启动，更新LED看板内容：配方编号-{1}、生产批次-{2}、完工批次-{3}",
                            ledBoardModel.WorkOrderNo, ledBoardModel.FormulaNo, ledBoardModel.Batch, ledBoardModel.CurBatch));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RunLog, LogName);

                        //配方名称
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 4;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = ledBoardModel.FormulaName;
                        LEDContentModelList.Add(ledContentModel);

                        //工单编号
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 6;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        // Drops the first two characters of the work order number, e.g. "WO12345"
                        // becomes "12345". A null or blank number gives an empty string, and a
                        // one-character number makes Substring throw, which the outer catch logs
                        // before any write starts.
                        ledContentModel.MaterialContent = string.IsNullOrWhiteSpace(ledBoardModel.WorkOrderNo) ? "" : ledBoardModel.WorkOrderNo.Substring(2, ledBoardModel.WorkOrderNo.Length-2);
                        LEDContentModelList.Add(ledContentModel);

                        //称量批次
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 8;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        // Shows progress as completed over total, e.g. CurBatch 3 and Batch 10
                        // give "3 / 10".
                        ledContentModel.MaterialContent = ledBoardModel.CurBatch.ToString() + " / " + ledBoardModel.Batch.ToString();
                        LEDContentModelList.Add(ledContentModel);

                        //班次
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 10;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = currShiftName;
                        LEDContentModelList.Add(ledContentModel);
                        break;

                    case ProductionState.BeginBatch://排料开始
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("工单编号-{0}，排料开始，更新LED看板内容：配方编号-{1}、生产批次-{2}、完工批次-{3}",
                            ledBoardModel.WorkOrderNo, ledBoardModel.FormulaNo, ledBoardModel.Batch, ledBoardModel.CurBatch));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RunLog, LogName);

                        //配方名称
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 4;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = ledBoardModel.FormulaName;
                        LEDContentModelList.Add(ledContentModel);

                        //工单编号
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 6;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        // Same two-character trim as in the LEDWriteAuto case.
                        ledContentModel.MaterialContent = string.IsNullOrWhiteSpace(ledBoardModel.WorkOrderNo) ? "" : ledBoardModel.WorkOrderNo.Substring(2, ledBoardModel.WorkOrderNo.Length - 2);
                        LEDContentModelList.Add(ledContentModel);

                        //称量批次
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 8;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = ledBoardModel.CurBatch.ToString() + " / " + ledBoardModel.Batch.ToString();
                        LEDContentModelList.Add(ledContentModel);

                        //班次
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 10;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = currShiftName;
                        LEDContentModelList.Add(ledContentModel);

                        break;

                    case ProductionState.Finish://制作结束
                        arrLog = new ArrayList();
                        // Only the work order number is logged for Finish, since no values are
                        // sent.
                        arrLog.Add(string.Format("工单编号-{0}，工艺结束，LED看板内容清空", ledBoardModel.WorkOrderNo));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RunLog, LogName);

                        //配方名称
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 4;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        // Each value area is overwritten with a single space, which replaces
                        // whatever the running states displayed there.
                        ledContentModel.MaterialContent = " ";
                        LEDContentModelList.Add(ledContentModel);

                        //工单编号
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 6;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = " ";
                        LEDContentModelList.Add(ledContentModel);

                        //称量批次
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 8;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = " ";
                        LEDContentModelList.Add(ledContentModel);

                        //班次
                        ledContentModel = new LEDContentModel();
                        ledContentModel.UID = 10;
                        ledContentModel.AreaWidth = 144;
                        ledContentModel.AreaHeight = 26;
                        ledContentModel.MaterialContent = " ";
                        LEDContentModelList.Add(ledContentModel);

                        break;

                    // No areas are added, so the write that follows sends an empty list.
                    default:
                        break;
                }

                //异步写LED
                List<LEDContentModel> contentList = LEDContentModelList;
                Task taskWriteContentLEDBoard = new Task(() =>
                {
                    try
                    {
                        // Both protocol objects are created together in the constructor, so this
                        // check on the title object also tells whether the content object exists.
                        if (this.ledProtocolTitle != null)
                        {
                            this.ledProtocolContent.WriteStartIndex = 0;
                            this.ledProtocolContent.WriteLEDContent(Mtd.LEDboardIP, contentList, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures inside the task are logged here because the outer catch only
                        // covers building the list and starting the task.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                    }

                });
                // The method returns once the task starts; the result comes back through
                // ledProtocolContent_WriteLEDDataComplete.
                taskWriteContentLEDBoard.Start();


            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
            }
        }

        /// <summary>
        ///Content行写入完成事件
        /// </summary>
        public void ledProtocolContent_WriteLEDDataComplete(object sender, bool isSuc)
        {
            if (isSuc)
            {
                arrLog = new ArrayList();
                arrLog.Add("LED看板内容写入成功 ");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RunLog, LogName);
            }
            else
            {
                arrLog = new ArrayList();
                arrLog.Add("LED看板内容写入失败 ");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RunLog, LogName);
            }
            
        }
    }
}
