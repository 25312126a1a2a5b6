/*
 * Holds the current work order, formula, line and batch counters shown during production, for data
 * binding. Every setter compares the new value with the stored one and raises PropertyChanged only
 * on a real change, so repeated writes of the same value cause no view refresh. Dispose returns
 * fields to empty or zero through those setters and leaves the instance usable.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class CurrentProductionNotify : INotifyPropertyChanged, IDisposable
    {
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set
            {
                // String inequality compares contents, so assigning an equal string from a fresh
                // read raises nothing, while going from null to "" counts as a change and
                // notifies.
                if (_WorkOrderNo != value)
                {
                    _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo");
                }
            }
        }
        private string _WorkOrderNo;//工单编号

        /// <summary>
        /// 配方编号
        /// </summary>
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set
            {
                if (_FormulaNo != value)
                {
                    _FormulaNo = value; OnPropertyChanged("FormulaNo");
                }
            }
        }
        private string _FormulaNo;//配方编号
        /// <summary>
        /// 计划顺厉数量,数据库中的登记的计划数量
        /// </summary>
        public int Batch
        {
            get { return _Batch; }
            set { if (_Batch != value) { _Batch = value; OnPropertyChanged("Batch"); } }
        }
        /// <summary>
        /// Batch is the planned count and CurrentBatch the one in progress; neither is checked
        /// against the other here, so CurrentBatch can be set above Batch.
        /// </summary>
        private int _Batch;

        /// <summary>
        /// 当前顺厉
        /// </summary>
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set { if (_CurrentBatch != value) { _CurrentBatch = value; OnPropertyChanged("CurrentBatch"); } }
        }
        private int _CurrentBatch;
        /// <summary>
        /// 车间线号
        /// </summary>
        public string LineNo
        {
            get { return _LineNo; }
            set
            {
                if (_LineNo != value)
                {
                    _LineNo = value; OnPropertyChanged("LineNo");
                }
            }
        }
        private string _LineNo;//车间线号


       /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName
        {
            get { return _FormulaName; }
            set
            {
                if (_FormulaName != value)
                {
                    _FormulaName = value; OnPropertyChanged("FormulaName");
                }
            }
        }
        private string _FormulaName;//配方名称

        /// <summary>
        /// 投料中:皮带或主秤正在放料(BeltingNotify.IsDischarging 写入)
        /// </summary>
        public bool IsFeeding
        {
            get { return _IsFeeding; }
            set { if (_IsFeeding != value) { _IsFeeding = value; OnPropertyChanged("IsFeeding"); } }
        }
        private bool _IsFeeding;

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDispose成员
        /// <summary>
        /// Each assignment notifies only if the value differs: with Batch at 5, the first call
        /// raises "Batch" but a second Dispose raises nothing for it. IsFeeding is not reset here
        /// and keeps its last value.
        /// </summary>
        public void Dispose()
        {
            Batch = 0;
            CurrentBatch = 0;
            WorkOrderNo = "";
            FormulaNo = "";
            LineNo = "";
            FormulaName = "";
        }
        #endregion
    }
}
