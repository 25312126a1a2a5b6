/*
 * Carries three bin-and-stock pairs, numbered 1 to 3, for one view, each property raising
 * PropertyChanged on every set. The pairs are addressed by the digit in the name rather than by
 * index, so a caller filling them from a list maps entries 1, 2 and 3 by hand. Dispose blanks all
 * six strings through the setters and leaves the object usable.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// BucketNo物料库存通知类。
    /// </summary>
    public class MaterialStockNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 料仓编号BucketNo1
        /// </summary>
        public string BucketNo1
        {
            get { return _BucketNo1; }
            set { _BucketNo1 = value; OnPropertyChanged("BucketNo1"); }
        }
        /// <summary>
        /// No initializer, so all six values read null until first assigned, whereas Dispose leaves
        /// them as empty strings; a view may show null and "" differently.
        /// </summary>
        private string _BucketNo1;
        /// <summary>
        /// 料仓物料库存1
        /// </summary>
        public string MaterialStock1
        {
            get { return _MaterialStock1; }
            set { _MaterialStock1 = value; OnPropertyChanged("MaterialStock1"); }
        }
        private string _MaterialStock1;

        /// <summary>
        /// 料仓编号BucketNo2
        /// </summary>
        public string BucketNo2
        {
            get { return _BucketNo2; }
            set { _BucketNo2 = value; OnPropertyChanged("BucketNo2"); }
        }
        private string _BucketNo2;
        /// <summary>
        /// 料仓物料库存2
        /// </summary>
        public string MaterialStock2
        {
            get { return _MaterialStock2; }
            set { _MaterialStock2 = value; OnPropertyChanged("MaterialStock2"); }
        }
        private string _MaterialStock2;

        /// <summary>
        /// 料仓编号BucketNo3
        /// </summary>
        public string BucketNo3
        {
            get { return _BucketNo3; }
            set { _BucketNo3 = value; OnPropertyChanged("BucketNo3"); }
        }
        private string _BucketNo3;
        /// <summary>
        /// 料仓物料库存3
        /// </summary>
        public string MaterialStock3
        {
            get { return _MaterialStock3; }
            set { _MaterialStock3 = value; OnPropertyChanged("MaterialStock3"); }
        }
        private string _MaterialStock3;

        /// <summary>
        /// INotifyPropertyChanged成员。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #region IDispose成员
        /// <summary>
        /// Assignment raises even when a value is already "", because these setters do not compare;
        /// calling Dispose twice raises twelve notifications.
        /// </summary>
        public void Dispose()
        {
            BucketNo1 = "";
            BucketNo2 = "";
            BucketNo3 = "";
            MaterialStock1 = "";
            MaterialStock2 = "";
            MaterialStock3 = "";
        }
        #endregion
    }
}
