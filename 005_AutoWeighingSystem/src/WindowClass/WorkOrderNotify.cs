using System;
using System.ComponentModel;

namespace AutoWeighingSystem.WindowClass
{
    /// <summary>
    /// One batch slot shown on screen; every shown field's setter raises PropertyChanged so bound
    /// fields update at once.
    /// </summary>
    public class WorkOrderNotify : INotifyPropertyChanged, IDisposable
    {
        private string _SerialNo;
        /// <summary>
        /// 上料序號
        /// </summary>
        public string SerialNo
        {
            get
            {
                return this._SerialNo;
            }
            set
            {
                this._SerialNo = value;
                this.OnPropertyChanged("SerialNo");
            }
        }


        private string _WorkOrderNo;
        /// <summary>
        /// 工單號碼
        /// </summary>
        public string WorkOrderNo
        {
            get
            {
                return this._WorkOrderNo;
            }
            set
            {
                this._WorkOrderNo = value;
                this.OnPropertyChanged("WorkOrderNo");
            }
        }

        private string _Batch;
        /// <summary>
        /// Batch
        /// </summary>
        public string Batch
        {
            get
            {
                return this._Batch;
            }
            set
            {
                this._Batch = value;
                this.OnPropertyChanged("Batch");
            }
        }

        private string _FormulaNo;
        /// <summary>
        /// 配方號碼
        /// </summary>
        public string FormulaNo
        {
            get
            {
                return this._FormulaNo;
            }
            set
            {
                this._FormulaNo = value;
                this.OnPropertyChanged("FormulaNo");
            }
        }

        /// <summary>
        /// 配方编号 (FormulaNo shows the name instead when Mtd.ShowFormulaName is on); not shown, so it raises no PropertyChanged
        /// </summary>
        public string FormulaCode { get; set; }

        /// <summary>
        /// 配方名称; not shown, so it raises no PropertyChanged
        /// </summary>
        public string FormulaName { get; set; }

        /// <summary>
        /// "0" is the starting state and the value Dispose puts back, so a fresh slot and a cleared
        /// one look the same.
        /// </summary>
        private string _OrderState = "0";
        public string OrderState
        {
            get
            {
                return this._OrderState;
            }
            set
            {
                this._OrderState = value;
                this.OnPropertyChanged("OrderState");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Dispose does not free anything; it blanks the slot back to the new state so the same
        /// object, and the bindings on it, can be reused. Strings become empty rather than null,
        /// unlike a new instance.
        /// </summary>
        public void Dispose()
        {
            this.SerialNo = "";
            this.WorkOrderNo = "";
            this.FormulaNo = "";
            this.FormulaCode = "";
            this.FormulaName = "";
            this.Batch = "";
            this.OrderState = "0";
        }
    }
}
