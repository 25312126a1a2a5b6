/*
 * Exposes a bindable collection of MaterialNotify items for the control's XAML to display. The
 * collection is backed by a dependency property, so bindings can supply it.
 */
using AutoWeighingSystem.Business.PropertyUI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucrubberlist.xaml 的交互逻辑
    /// </summary>
    public partial class ucRubberList : UserControl
    {
        public ucRubberList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the value is null until a binding or the setter provides
        /// a collection.
        /// </summary>
        public static readonly DependencyProperty ListRubberDetailsProperty =
       DependencyProperty.Register("ListRubberDetails", typeof(ObservableCollection<MaterialNotify>), typeof(ucRubberList));
        /// <summary>
        /// 当前正在生产的配方详情
        /// </summary>
        public ObservableCollection<MaterialNotify> ListRubberDetails
        {
            get
            {
                return (ObservableCollection<MaterialNotify>)GetValue(ListRubberDetailsProperty);
            }
            set
            {
                SetValue(ListRubberDetailsProperty, value);
            }
        }

    }
}
