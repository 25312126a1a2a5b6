/*
 * Describes one hopper's material line for the view: code, name, planned and actual amounts as
 * text, a numeric metering state, scale number, feeding step and barcode. Every setter assigns and
 * raises PropertyChanged unconditionally, so repeated writes of an equal value still refresh the
 * binding. There is no reset method.
 */
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    //料斗的物料信息
    //为了分开界面刷新
    //避免使用静态变量项目留后患
    public class MaterialNotify : INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// 料斗物料编号
        /// </summary>
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set { _MaterialNo = value; OnPropertyChanged("MaterialNo"); }
        }
        private string _MaterialNo = "";

        /// <summary>
        /// 计划量
        /// </summary>
        public string PlanValue
        {
            get { return _PlanValue; }
            // Planned and actual amounts are strings, so any number formatting is done by the
            // caller; both start as empty strings.
            set { _PlanValue = value; OnPropertyChanged("PlanValue"); }
        }
        private string _PlanValue = "";

        /// <summary>
        /// 实际量
        /// </summary>
        public string ActualValue
        {
            get { return _ActualValue; }
            set { _ActualValue = value; OnPropertyChanged("ActualValue"); }
        }
        private string _ActualValue = "";

        /// <summary>
        /// 计量状态
        /// </summary>
        public int MeteringState
        {
            get { return _MeteringState; }
            set { _MeteringState = value; OnPropertyChanged("MeteringState"); }
        }
        /// <summary>
        /// Starts at 0 and any int is accepted; the meaning of each state value is not defined in
        /// this class.
        /// </summary>
        private int _MeteringState = 0;

        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName
        {
            get { return _MaterialName; }
            set { _MaterialName = value; OnPropertyChanged("MaterialName"); }
        }
        private string _MaterialName = "";
        /// <summary>
        /// 秤号
        /// </summary>
        public int ScaleNo
        {
            get { return _ScaleNo; }
            set { _ScaleNo = value; OnPropertyChanged("ScaleNo"); }
        }
        

        /// <summary>
        /// 投料步骤
        /// </summary>
        public int FeedingStep
        {
            get { return _FeedingStep; }
            set { _FeedingStep = value; OnPropertyChanged("FeedingStep"); }
        }
        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode
        {
            get { return _Barcode; }
            set { _Barcode = value; OnPropertyChanged("Barcode"); }
        }
        /// <summary>
        /// These three backing fields are public, so code that writes _ScaleNo, _FeedingStep or
        /// _Barcode directly changes the value without raising PropertyChanged and the view will
        /// not update; assign through the properties to notify.
        /// </summary>
        public int _ScaleNo = 0;
        public int _FeedingStep = 0;

        public string _Barcode = string.Empty;
        #endregion

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
