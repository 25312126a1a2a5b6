/*
 * Keeps the bindable state of the current rubber run: work order, formula and barcode, planned,
 * finished and current batch and section counters, three material slots each with code, set value,
 * actual value and a weighing flag, a scale reading, two light-curtain flags and three
 * discharge-stage flags. Every setter raises PropertyChanged only when the new value differs from
 * the stored one. DisposeList blanks the three slots' texts and the barcode, while Dispose also
 * clears the weighing flags, order, formula, counters and stage flags; neither touches
 * FinishBatch, RubberWindowOpen, ScaleValue or the light-curtain flags.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class CurrentRubberNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// WorkOrderNo, FormulaNo, RubberBarcode and FormulaName have no initializer, so they read
        /// null until set; a later assignment of "" still counts as a change and notifies.
        /// </summary>
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set
            {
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
        /// Blanked by both DisposeList and Dispose, so either reset clears the scanned code
        /// together with the slot texts.
        /// </summary>
        public string RubberBarcode
        {
            get { return _RubberBarcode; }
            set
            {
                if (_RubberBarcode != value)
                {
                    _RubberBarcode = value; OnPropertyChanged("RubberBarcode");
                }
            }
        }
        private string _RubberBarcode;//胶皮条码


        /// <summary>
        /// 开胶皮参数窗口状态
        /// </summary>
        public bool RubberWindowOpen
        {
            get { return _RubberWindowOpen; }
            set { if (_RubberWindowOpen != value) { _RubberWindowOpen = value; OnPropertyChanged("RubberWindowOpen"); } }
        }
        /// <summary>
        /// Starts false and neither reset method touches it, so a window state set to true stays
        /// true after Dispose.
        /// </summary>
        private bool _RubberWindowOpen = false;

        /// <summary>
        /// 计划顺厉数量,数据库中的登记的计划数量
        /// </summary>
        public int Batch
        {
            get { return _Batch; }
            set { if (_Batch != value) { _Batch = value; OnPropertyChanged("Batch"); } }
        }
        private int _Batch;

        /// <summary>
        /// 已经完成的顺厉数量,为调试过程已经生产胶片
        /// </summary>
        public int FinishBatch
        {
            get { return _FinishBatch; }
            set { if (_FinishBatch != value) { _FinishBatch = value; OnPropertyChanged("FinishBatch"); } }
        }
        /// <summary>
        /// Kept by both reset methods, so this count survives Dispose while Batch and
        /// CurrentRubberBatch go to zero.
        /// </summary>
        private int _FinishBatch;

        /// <summary>
        /// 当前配方正在生产的顺厉,解胶皮完成加1
        /// </summary>
        public int CurrentRubberBatch
        {
            get { return _CurrentRubberBatch; }
            set { if (_CurrentRubberBatch != value) { _CurrentRubberBatch = value; OnPropertyChanged("CurrentRubberBatch"); } }
        }
        /// <summary>
        /// Nothing in this class increments this counter or bounds it by Batch; callers write the
        /// whole value, e.g. changing 3 to 4 raises one "CurrentRubberBatch" notification.
        /// </summary>
        private int _CurrentRubberBatch;
        /// <summary>
        /// 当前正在进行的顺列生产的顺段1、2、3
        /// </summary>
        public int CurrentRubberSection
        {
            get { return _CurrentRubberSection; }
            set { if (_CurrentRubberSection != value) { _CurrentRubberSection = value; OnPropertyChanged("CurrentRubberSection"); } }
        }
        /// <summary>
        /// Section and max section are plain ints with no range check here, so the limit of 3 named
        /// in the comment below is not enforced by this class.
        /// </summary>
        private int _CurrentRubberSection;
        /// <summary>
        /// 最大顺段,最大工序,系统中规定，最大顺段不能超过3，或者没有超过3顺段后，塑炼过后的工序
        /// </summary>
        public int CurrentRubberMaxSection
        {
            get { return _CurrentRubberMaxSection; }
            set { if (_CurrentRubberMaxSection != value) { _CurrentRubberMaxSection = value; OnPropertyChanged("CurrentRubberMaxSection"); } }
        }
        private int _CurrentRubberMaxSection;

        /// <summary>
        /// 物料编码
        /// </summary>
        public string MaterialNo1
        {
            get { return _MaterialNo1; }
            set { if (_MaterialNo1 != value) { _MaterialNo1 = value; OnPropertyChanged("MaterialNo1"); } }
        }
        /// <summary>
        /// Slot 1 of three identical slots; slots are addressed by the digit in the property name
        /// rather than by an index, so code serving a variable slot number must pick the right
        /// property itself.
        /// </summary>
        private string _MaterialNo1 = "";
        /// <summary>
        /// 设定值
        /// </summary>
        public string SetValue1
        {
            // Set and actual values are held as text, so the view shows exactly the string given;
            // comparison is by string content, so "10" and "10.0" are different values and each
            // write of them notifies.
            get { return _SetValue1; }
            set { if (_SetValue1 != value) { _SetValue1 = value; OnPropertyChanged("SetValue1"); } }
        }
        private string _SetValue1 = "";
        /// <summary>
        /// 实际值
        /// </summary>
        public string ActualValue1
        {
            get { return _ActualValue1; }
            set { if (_ActualValue1 != value) { _ActualValue1 = value; OnPropertyChanged("ActualValue1"); } }
        }
        private string _ActualValue1 = "";

        /// <summary>
        /// 是否正在称量
        /// </summary>
        public bool CurrentMatering1
        {
            get { return _CurrentMatering1; }
            set { if (_CurrentMatering1 != value) { _CurrentMatering1 = value; OnPropertyChanged("CurrentMatering1"); } }
        }
        /// <summary>
        /// The weighing flags are cleared by Dispose but not by DisposeList, so a slot can still
        /// show as weighing after its texts have been blanked.
        /// </summary>
        private bool _CurrentMatering1 = false;

        /// <summary>
        /// 物料编码
        /// </summary>
        public string MaterialNo2
        {
            get { return _MaterialNo2; }
            set { if (_MaterialNo2 != value) { _MaterialNo2 = value; OnPropertyChanged("MaterialNo2"); } }
        }
        private string _MaterialNo2 = "";
        /// <summary>
        /// 设定值
        /// </summary>
        public string SetValue2
        {
            get { return _SetValue2; }
            set { if (_SetValue2 != value) { _SetValue2 = value; OnPropertyChanged("SetValue2"); } }
        }
        private string _SetValue2 = "";
        /// <summary>
        /// 实际值
        /// </summary>
        public string ActualValue2
        {
            get { return _ActualValue2; }
            set { if (_ActualValue2 != value) { _ActualValue2 = value; OnPropertyChanged("ActualValue2"); } }
        }
        private string _ActualValue2 = "";

        /// <summary>
        /// 是否正在称量
        /// </summary>
        public bool CurrentMatering2
        {
            get { return _CurrentMatering2; }
            set { if (_CurrentMatering2 != value) { _CurrentMatering2 = value; OnPropertyChanged("CurrentMatering2"); } }
        }
        private bool _CurrentMatering2 = false;

        /// <summary>
        /// 物料编码
        /// </summary>
        public string MaterialNo3
        {
            get { return _MaterialNo3; }
            set { if (_MaterialNo3 != value) { _MaterialNo3 = value; OnPropertyChanged("MaterialNo3"); } }
        }
        private string _MaterialNo3 = "";
        /// <summary>
        /// 设定值
        /// </summary>
        public string SetValue3
        {
            get { return _SetValue3; }
            set { if (_SetValue3 != value) { _SetValue3 = value; OnPropertyChanged("SetValue3"); } }
        }
        private string _SetValue3 = "";
        /// <summary>
        /// 实际值
        /// </summary>
        public string ActualValue3
        {
            get { return _ActualValue3; }
            set { if (_ActualValue3 != value) { _ActualValue3 = value; OnPropertyChanged("ActualValue3"); } }
        }
        private string _ActualValue3 = "";

        /// <summary>
        /// 是否正在称量
        /// </summary>
        public bool CurrentMatering3
        {
            get { return _CurrentMatering3; }
            set { if (_CurrentMatering3 != value) { _CurrentMatering3 = value; OnPropertyChanged("CurrentMatering3"); } }
        }
        private bool _CurrentMatering3 = false;

        /// <summary>
        /// 当前重量---220码垛秤使用
        /// </summary>
        public decimal ScaleValue
        {
            // Decimal equality ignores trailing zeros, so after 12.5 is stored, assigning 12.50
            // raises nothing and the field keeps 12.5 with its original scale. Neither reset
            // method clears this reading.
            get { return _ScaleValue; }
            set { if (_ScaleValue != value) { _ScaleValue = value; OnPropertyChanged("ScaleValue"); } }
        }
        private decimal _ScaleValue = 0;


        /// <summary>
        /// 生胶皮安全光栅
        /// </summary>
        public bool RubberLaser
        {
            get { return _RubberLaser; }
            set { if (_RubberLaser != value) { _RubberLaser = value; OnPropertyChanged("RubberLaser"); } }
        }
        /// <summary>
        /// The two light-curtain flags start false and are left as they are by both reset methods.
        /// </summary>
        private bool _RubberLaser = false;

        /// <summary>
        /// 出生胶皮安全光栅
        /// </summary>
        public bool DeliverRubberLaser
        {
            get { return _DeliverRubberLaser; }
            set { if (_DeliverRubberLaser != value) { _DeliverRubberLaser = value; OnPropertyChanged("DeliverRubberLaser"); } }
        }
        private bool _DeliverRubberLaser = false;

        /// <summary>
        /// 中部投料结束
        /// </summary>
        public bool isMiddleDischarge
        {
            get { return _isMiddleDischarge; }
            set { if (_isMiddleDischarge != value) { _isMiddleDischarge = value; OnPropertyChanged("isMiddleDischarge"); } }
        }
        /// <summary>
        /// The three stage flags start false and are reset to false by Dispose but not by
        /// DisposeList.
        /// </summary>
        private bool _isMiddleDischarge = false;


       /// <summary>
        /// 称量后排气开始
        /// </summary>
        public bool isSuction
        {
            get { return _isSuction; }
            set { if (_isSuction != value) { _isSuction = value; OnPropertyChanged("isSuction"); } }
        }
        private bool _isSuction = false;
        /// <summary>
        /// 电控开启投料门
        /// </summary>
        public bool isDischarge
        {
            get { return _isDischarge; }
            set { if (_isDischarge != value) { _isDischarge = value; OnPropertyChanged("isDischarge"); } }
        }
        private bool _isDischarge = false;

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

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised synchronously on the calling thread after the field has been assigned, so
        /// handlers reading the property see the new value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDispose成员

        /// <summary>
        /// Blanks the three slots' codes, set and actual values and the barcode, raising at most
        /// ten notifications; weighing flags, counters, order and formula stay as they are.
        /// </summary>
        public void DisposeList()
        {
            MaterialNo1 = "";
            MaterialNo2 = "";
            MaterialNo3 = "";
            SetValue1 = "";
            SetValue2 = "";
            SetValue3 = "";
            ActualValue1 = "";
            ActualValue2 = "";
            ActualValue3 = "";
            RubberBarcode = "";
        }
        /// <summary>
        /// Full reset to empty, zero and false through the setters, so only fields whose value
        /// actually changes raise a notification.
        /// </summary>
        public void Dispose()
        {
            MaterialNo1 = "";
            MaterialNo2 = "";
            MaterialNo3 = "";
            SetValue1 = "";
            SetValue2 = "";
            SetValue3 = "";
            ActualValue1 = "";
            ActualValue2 = "";
            ActualValue3 = "";
            CurrentMatering1 = false;
            CurrentMatering2 = false;
            CurrentMatering3 = false;
            WorkOrderNo = "";
            FormulaNo = "";
            RubberBarcode = "";
            Batch = 0;
            CurrentRubberBatch = 0;
            CurrentRubberSection = 0;
            CurrentRubberMaxSection = 0;
            isMiddleDischarge = false;
            isSuction = false;
            isDischarge = false;
            FormulaName = "";
            // Already false from the earlier assignments in this method, so these three writes
            // raise no notification.
            CurrentMatering1 = false;
            CurrentMatering2 = false;
            CurrentMatering3 = false;
        }
        #endregion
    }
}
