/*
 * Holds the bindable state of one work-order process step. Most property setters store the value
 * and then call OnPropertyChanged with the property's name, so bound views refresh. Setting
 * ProcessState to 10 also raises the static ProcessStateChange event, which is shared by every
 * instance. Dispose releases nothing: it resets the properties to zero or empty so the object can
 * be used again.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class WorkOrderProcessNotify : INotifyPropertyChanged, IDisposable
    {
        private string _WorkOrderNo;
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            // The event is raised even when the new value equals the old one, and the name string
            // must match the property name for bindings to pick it up.
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }

        private int _Sort = 0;
        public int Sort
        {
            get { return _Sort; }
            set { _Sort = value; OnPropertyChanged("Sort"); }
        }
        private int _SN = 0;
        public int SN
        {
            get { return _SN; }
            set { _SN = value; OnPropertyChanged("SN"); }
        }
        private int _StepNo = 0;
        public int StepNo
        {
            get { return _StepNo; }
            set { _StepNo = value; OnPropertyChanged("StepNo"); }
        }
        private string _ConfigCode;
        public string ConfigCode
        {
            get { return _ConfigCode; }
            set { _ConfigCode = value; OnPropertyChanged("ConfigCode"); }
        }
        private decimal _MixingTime = 0;
        public decimal MixingTime
        {
            get { return _MixingTime; }
            set { _MixingTime = value; OnPropertyChanged("MixingTime"); }
        }
        private int _ProcessState = 0;
        //0 待机
        //1写数配方对流量
        //2写入称量方式
        //3称量开始
        //4称量中断
        //5称量结束
        //6本步骤结束
        //7门前操作结束后续的步骤结束
        //8投料成功
        //9继续执行步骤
        //10 执行下件

        public delegate void ProcessStateArgs();
        /// <summary>
        /// The event is static, so a subscriber hears state-10 changes from any instance without
        /// learning which one changed, and its handler stays attached until it is removed.
        /// </summary>
        public static event ProcessStateArgs ProcessStateChange;
        public int ProcessState
        {
            get { return _ProcessState; }
            set
            {
                _ProcessState = value; OnPropertyChanged("ProcessState");
                // The field is stored and PropertyChanged is raised before this check, so handlers
                // read the new state. Only 10 fires the event, and setting 10 twice fires it
                // twice.
                if (value == 10)
                if (ProcessStateChange != null)
                        ProcessStateChange();
            }
        }
        private string _ProcessMassage = "";
        public string ProcessMassage
        {
            get { return _ProcessMassage; }
            set { _ProcessMassage = value; OnPropertyChanged("ProcessMassage"); }
        }
        //类型(1加料口投料 2加料桶投料 3称量斗投料 4手动阀门 5称量 6补偿 7暂停 8搅拌 9配方输出稳定时间 10格外稳定 11阀门状态 12吸风口 13斗门 14卸渣门 15气动给料阀 16电动给料阀 17微震给料阀 18翻料门 19卸料杆 20重物料位 21轻物料位 23全自动给料机 24  气体动作开   25气体动作关  30动态物料称量锁斗)
        public int Type { get; set; } = 0;
        private decimal _Temperature = 0;
        //温度
        public decimal Temperature
        {
            get { return _Temperature; }
            set { _Temperature = value; OnPropertyChanged("Temperature"); }
        }
        private decimal _Speed = 0;
        //转数
        public decimal Speed
        {
            get { return _Speed; }
            set { _Speed = value; OnPropertyChanged("Speed"); }
        }
        private decimal _Pressure = 0;
        //压力
        public decimal Pressure
        {
            get { return _Pressure; }
            set { _Pressure = value; OnPropertyChanged("Pressure"); }
        }
        //执行条件(1时间 2温度 3压力)
        public int Condition { get; set; } = 0;
        //关闭条件(1时间 2温度 3压力)
        public string ClosingCondition { get; set; }
        //泄压时间
        public int TippingBucketTime { get; set; } = 0;
        //公差下限
        public decimal DownTime { get; set; } = 0;
        //公差上限
        public decimal UpTime { get; set; } = 0;
        /// <summary>
        /// The setter raises no PropertyChanged, so a bound view does not see changes to this
        /// value.
        /// </summary>
        private ProcessExecute _processExecute = ProcessExecute.ProcessContinue;
        public ProcessExecute processExecute
        {
            get { return _processExecute; }
            set { _processExecute = value; }
        }
        private int _HighLowSpeed = 0;
        public int HighLowSpeed { get { return _HighLowSpeed; } 
            set 
            {
                _HighLowSpeed = value;OnPropertyChanged("HighLowSpeed"); 
            }
        }
        public WorkOrderProcessNotify() { }
        /// <summary>
        /// The auto-properties Type, Condition, DownTime, UpTime and ClosingCondition reset without
        /// notification. StepNo is set twice, so it notifies twice. ProcessState becomes 0, which
        /// does not fire ProcessStateChange. WorkOrderNo and ConfigCode end as "" rather than null,
        /// which is their value after construction.
        /// </summary>
        public void Dispose()
        {
            Condition = 0;
            DownTime = 0;
            Pressure = 0;
            Speed = 0;
            StepNo = 0;
            Temperature = 0;
            Type = 0;
            UpTime = 0;
            ConfigCode = "";
            MixingTime = 0;
            ProcessState = 0;
            SN = 0;
            StepNo = 0;
            WorkOrderNo = "";
            ProcessMassage = "";
            Sort = 0;
            ClosingCondition = "";
            HighLowSpeed = 0;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, the setters only store their values and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
