/*
 * Exposes a bindable collection of material entries for the list control's XAML to display.
 */
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.PropertyUI;
using System.Collections.ObjectModel;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    ///ucScaleList.xaml 的交互逻辑
    /// </summary>
    public partial class ucScaleList : UserControl
    {
        /// <summary>
        /// No metadata is given, so the default is null until a collection is bound or assigned.
        /// </summary>
        public static readonly DependencyProperty ListScaleDetailsProperty =
            DependencyProperty.Register("ListScaleDetails", typeof(ObservableCollection<MaterialNotify>), typeof(ucScaleList));
        public ObservableCollection<MaterialNotify> ListScaleDetails
        {
            get
            {
                return (ObservableCollection<MaterialNotify>)GetValue(ListScaleDetailsProperty);
            }
            set
            {
                SetValue(ListScaleDetailsProperty, value);
            }
        }
        public ucScaleList()
        {
            InitializeComponent();
        }
    }
}
