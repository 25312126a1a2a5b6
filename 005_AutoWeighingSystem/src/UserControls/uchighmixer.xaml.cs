/*
 * Code-behind for a mixer graphic that shows a line number, a two-colour line indicator and a
 * mixer picture. The constructor hides the indicator parts unless Common.Mtd.MachineType is 1, and
 * the Loaded handler picks the picture from Common.Mtd.HighMixerORBanburyMixer. A binding to
 * IsLineA lands in xIsLineA, whose change callback passes the new value to the IsLineA setter.
 * That setter stores the value in GradeProperty and swaps the red and yellow brushes of bd01, bd02
 * and tb01.
 */
using AutoWeighingSystem.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucHighMixer.xaml 的交互逻辑
    /// </summary>
    public partial class ucHighMixer : UserControl
    {
        // 依赖属性

        /// <summary>
        /// 超大料 批次号
        /// </summary>
        public static readonly DependencyProperty xLineNo = DependencyProperty.Register(
              "LineNo", typeof(string), typeof(ucHighMixer));

        /// <summary>
        /// 当前是否ready状态
        /// </summary>
        public static readonly DependencyProperty GradeProperty =
        DependencyProperty.RegisterAttached("Grade", typeof(Boolean), typeof(ucHighMixer), new UIPropertyMetadata(false));
        
        /// <summary>
        /// 当前选中配方（超大料lineA或者lineB)
        /// </summary>
        public static readonly DependencyProperty xIsLineA =
            DependencyProperty.Register("IsLineA", typeof(bool), typeof(ucHighMixer),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) => { ucHighMixer c = (ucHighMixer)p; c.IsLineA = (bool)args.NewValue; })));
        
        /// <summary>
        /// 超大料 批次号
        /// </summary>
        public string LineNo
        {
            get { return (string)GetValue(xLineNo); }
            set { SetValue(xLineNo, value); }
        }


        /// <summary>
        /// ucHighMixer  构造函数
        /// </summary>
        public ucHighMixer()
        {

            InitializeComponent();
            // Any machine type other than 1 collapses the border pair and text that show the line
            // colour. The IsLineA setter still recolours them, but they stay invisible.
            if (Common.Mtd.MachineType != 1)
            {
                bd01.Visibility = Visibility.Collapsed;
                bd02.Visibility = Visibility.Collapsed;
                tb01.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 颜色选择属性
        /// </summary>
        public bool IsLineA
        {
            get { return (bool)GetValue(GradeProperty); }
            set
            {
                // The value is stored before recolouring, so the getter, which reads GradeProperty
                // and not xIsLineA, returns it even if a brush change fails.
                SetValue(GradeProperty, value);

                try
                {
                    // True gives a red border, yellow fill and red text, and false gives a yellow
                    // border, red fill and yellow text.
                    if (value == true)
                    {
                        // yellow Red
                        bd01.BorderBrush = Brushes.Red;
                        bd02.Background = Brushes.Yellow;
                        tb01.Foreground = Brushes.Red;
                    }
                    else
                    {
                        // Red yellow
                        bd01.BorderBrush = Brushes.Yellow;
                        bd02.Background = Brushes.Red;
                        tb01.Foreground = Brushes.Yellow;
                    }


                }
                catch (Exception)
                {
                }
            }
        }

        private void HighMixer_Loaded(object sender, RoutedEventArgs e)
        {
            // UriSource on a BitmapImage can only be set between BeginInit and EndInit, so the
            // picture is chosen inside that pair.
            BitmapImage bi3 = new BitmapImage();
            bi3.BeginInit();
            // Only 0 selects the Banbury mixer picture; every other value selects the high mixer
            // picture.
            if (Common.Mtd.HighMixerORBanburyMixer == 0)
            {
                bi3.UriSource = new Uri("/AutoWeighingSystem;component/Images/BanburyMixer.png", System.UriKind.RelativeOrAbsolute);
            }
            else
            {
                bi3.UriSource = new Uri("/AutoWeighingSystem;component/Images/HighMixer.png", System.UriKind.RelativeOrAbsolute);
            }
            bi3.EndInit();
            HighMixer.Source = bi3;
        }
    }
}
