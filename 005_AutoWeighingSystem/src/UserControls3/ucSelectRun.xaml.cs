/*
 * A WPF user control shows up to four bin buttons for one scale and recolours its borders and text
 * according to the selected scale type. The SelectScaleType dependency property sets the colours
 * through its change callback. InitializeControl also reads that property to choose the
 * button-name prefix, so the scale type must be set before InitializeControl is called for the
 * deputy prefix to appear. InitializeControl sorts the supplied models by ScrewNo, keeps them in
 * ScrewCollection and labels the first four buttons. Clicking the first or second bin button
 * changes the run button's background.
 */
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// ucSelectRun.xaml 的交互逻辑
    /// </summary>
    public partial class ucSelectRun : System.Windows.Controls.UserControl
    {
        #region 属性
        /// <summary>
        /// The default is None, and the callback runs only when the value changes. Until another
        /// type is assigned, the brushes defined in the XAML stay in place.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectScaleTypeProperty =
            System.Windows.DependencyProperty.Register("SelectScaleType", typeof(ScaleType), typeof(ucSelectRun),
                new PropertyMetadata(ScaleType.None, OnSelectScaleTypePropertyChanged));

        public static void OnSelectScaleTypePropertyChanged(System.Windows.DependencyObject source, System.Windows.DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue != null)
            {
                // The property is registered with ucSelectRun as its owner, so the source passed
                // here is the control whose value changed.
                ucSelectRun target = source as ucSelectRun;

                // HostScale gives blue borders with yellow text. DeputyScale and LiquidScale both
                // use the reverse scheme. None matches no case, so the current brushes are left as
                // they are.
                switch (target.SelectScaleType)
                {
                    case ScaleType.HostScale:
                        target.b01.Background = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        target.b02.Background = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        target.b03.Background = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        target.tb01.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.tb02.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        break;
                    case ScaleType.DeputyScale:
                        target.b01.Background = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.b02.Background = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.b03.Background = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.tb01.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        target.tb02.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        break;
                    case ScaleType.LiquidScale:
                        target.b01.Background = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.b02.Background = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.b03.Background = new SolidColorBrush(Color.FromRgb(255, 255, 74));
                        target.tb01.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        target.tb02.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                        break;
                }
            }
        }

        public enum ScaleType
        {
            None,           //空
            HostScale,      //主秤
            DeputyScale,    //副秤
            LiquidScale     //液体秤
        }

        public ScaleType SelectScaleType
        {
            get { return (ScaleType)GetValue(SelectScaleTypeProperty); }
            set { SetValue(SelectScaleTypeProperty, value); }
        }
        #endregion

        /// <summary>
        /// 仓位名称前缀标识
        /// </summary>
        private string StartHeader = "H_S_";

        /// <summary>
        /// 完整的螺杆/料仓集合
        /// </summary>
        private List<SuctionModel> ScrewCollection = new List<SuctionModel>();
        public ucSelectRun()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化料仓信息
        /// </summary>
        /// <param name="Screws"></param>
        public void InitializeControl(List<SuctionModel> Screws)
        {
            // The "D_S_" prefix is chosen only for DeputyScale. For any other type the field keeps
            // its current value, which starts as "H_S_".
            if (SelectScaleType == ScaleType.DeputyScale)
                StartHeader = "D_S_";
            // OrderBy throws if Screws is null. Sorting makes the buttons follow screw number
            // rather than input order, and ToList stores a new list.
            ScrewCollection = Screws.OrderBy(s => s.ScrewNo).ToList();
            int Count = ScrewCollection.Count;

            // Each button is shown only when the sorted list has an entry at its index, and
            // otherwise gets empty content. Hidden keeps its layout space. For example, ScrewNo 3
            // with the host prefix gives "H_S_03", while ScrewNo 12 gives "H_S_12". Entries after
            // the fourth get no button.
            btnTank1.Visibility = Count > 0 ? Visibility.Visible : Visibility.Hidden;
            btnTank1.Content = Count > 0 ? StartHeader + String.Format("{0:D2}", ScrewCollection[0].ScrewNo) : "";
            btnTank2.Visibility = Count > 1 ? Visibility.Visible : Visibility.Hidden;
            btnTank2.Content = Count > 1 ? StartHeader + String.Format("{0:D2}", ScrewCollection[1].ScrewNo) : "";
            btnTank3.Visibility = Count > 2 ? Visibility.Visible : Visibility.Hidden;
            btnTank3.Content = Count > 2 ? StartHeader + String.Format("{0:D2}", ScrewCollection[2].ScrewNo) : "";
            btnTank4.Visibility = Count > 3 ? Visibility.Visible : Visibility.Hidden;
            btnTank4.Content = Count > 3 ? StartHeader + String.Format("{0:D2}", ScrewCollection[3].ScrewNo) : "";
        }

        private void Run_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Tank1_Click(object sender, RoutedEventArgs e)
        {
            // Tank1 and Tank2 each overwrite the run button's brush, so whichever was clicked last
            // decides its colour.
            btnRun.Background = new SolidColorBrush(Color.FromRgb(0, 226, 4));
        }

        private void Tank2_Click(object sender, RoutedEventArgs e)
        {
            btnRun.Background = new SolidColorBrush(Color.FromRgb(215, 235, 226));
        }

        private void Tank3_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Tank4_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
