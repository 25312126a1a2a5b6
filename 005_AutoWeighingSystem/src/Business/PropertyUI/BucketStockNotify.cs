/*
 * Carries the display state of one storage bin (its area, bin number, material code, name and
 * stock text) for data binding. Each setter stores the value and raises PropertyChanged with the
 * property's name, without comparing against the old value. Dispose only blanks fields through
 * those setters, so subscribers see the cleared text; it does not detach handlers, and the object
 * stays usable afterwards.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// BucketNo物料库存通知类。
    /// </summary>
    public class BucketStockNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 区域编号。
        /// </summary>
        public string AreaNo
        {
            get { return _AreaNo; }
            set { _AreaNo = value; OnPropertyChanged("AreaNo"); }
        }
        /// <summary>
        /// AreaNo, BucketNo and MaterialStock have no initializer, so they read null until first
        /// set, while MaterialNo and MaterialName start as empty strings.
        /// </summary>
        private string _AreaNo;

        /// <summary>
        /// 料仓编号BucketNo
        /// </summary>
        public string BucketNo
        {
            get { return _BucketNo; }
            set { _BucketNo = value; OnPropertyChanged("BucketNo"); }
        }
        private string _BucketNo;

        /// <summary>
        /// 料仓物料编号
        /// </summary>
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set { _MaterialNo = value; OnPropertyChanged("MaterialNo"); }
        }
        private string _MaterialNo = "";

        /// <summary>
        /// 料仓物料名称
        /// </summary>
        public string MaterialName
        {
            get { return _MaterialName; }
            set { _MaterialName = value; OnPropertyChanged("MaterialName"); }
        }
        private string _MaterialName = "";

        /// <summary>
        /// 料仓物料库存
        /// </summary>
        public string MaterialStock
        {
            get { return _MaterialStock; }
            set { _MaterialStock = value; OnPropertyChanged("MaterialStock"); }
        }
        private string _MaterialStock;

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
        /// Resets four fields to empty strings through the public setters, so four change
        /// notifications fire even if a field was already empty; AreaNo keeps its value.
        /// </summary>
        public void Dispose()
        {
            BucketNo = "";
            MaterialNo = "";
            MaterialName = "";
            MaterialStock = "";
        }
        #endregion
    }
}
