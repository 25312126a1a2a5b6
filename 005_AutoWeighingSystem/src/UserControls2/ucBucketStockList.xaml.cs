/*
 * Hosts a list of bucket stock entries, exposing the collection as a dependency property so the
 * control's XAML or a parent binding can supply it.
 */
using AutoWeighingSystem.Business.PropertyUI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// Interaction logic for ucBucketStockList.xaml
    /// </summary>
    public partial class ucBucketStockList : UserControl
    {
        public ucBucketStockList()
        {
            InitializeComponent();
        }
        #region 依赖属性
        public ObservableCollection<BucketStockNotify> ListBucketStockDetails
        {
            get { return (ObservableCollection<BucketStockNotify>)GetValue(ListBucketStockDetailsProperty); }
            set { SetValue(ListBucketStockDetailsProperty, value); }
        }

        /// <summary>
        /// Registered with no metadata, so the value is null until a collection is assigned; item
        /// additions and removals notify through the ObservableCollection itself, not through this
        /// property.
        /// </summary>
        public static readonly DependencyProperty ListBucketStockDetailsProperty =
            DependencyProperty.Register("ListBucketStockDetails", typeof(ObservableCollection<BucketStockNotify>), typeof(ucBucketStockList));

        #endregion
    }
}
