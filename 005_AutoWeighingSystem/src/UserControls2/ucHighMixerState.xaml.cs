/*
 * Shows two on/off indicators as images, each driven by a boolean dependency property that can be
 * bound or set from code. Each indicator keeps its value twice: once in a registered attached
 * Grade property, which the CLR getter reads, and once in the bindable property, whose change
 * callback sends new values back into the CLR setter. The setter then swaps the matching image
 * between the on and off bitmaps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucHighMixerState.xaml 的交互逻辑
    /// </summary>
    public partial class ucHighMixerState : UserControl
    {
        /// <summary>
        /// Static, so these two bitmaps are created once and shared by every instance of the
        /// control; only the ShangDingShuanBot setter reuses them.
        /// </summary>
        private static BitmapImage LaserOnImageSource = new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative));
        private static BitmapImage LaserOffImageSource = new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));

        #region //第五个秤称状态
        //依赖项属性 
        public static readonly DependencyProperty GradeProperty5 = DependencyProperty.RegisterAttached("Grade5", typeof(Boolean), typeof(ucHighMixerState), new UIPropertyMetadata(false));
        //包装器
        public static readonly DependencyProperty xShangDingShuanBot = DependencyProperty.Register("ShangDingShuanBot", typeof(Boolean), typeof(ucHighMixerState), new PropertyMetadata(false, ShangDingShuanBotValueChanged));
        /// <summary>
        /// The CLR wrapper writes Grade5 and also the current value of the ShangDingShuanBot
        /// property, keeping any binding on it, so later bindings or styles see the change.
        /// </summary>
        public bool ShangDingShuanBot
        {
            set
            {
                SetValue(GradeProperty5, value);
                // Setting an equal value raises no change callback, so when the callback itself
                // invoked this setter the round trip stops here instead of recursing; a new value
                // from code triggers the callback once, which re-enters the setter with that same
                // value.
                SetCurrentValue(xShangDingShuanBot, value);
                // Any exception while swapping the image is swallowed, so both stored values stay
                // updated even if the image cannot be set.
                try
                {
                    imgShangDingShuanBot.Source = value ? LaserOnImageSource : LaserOffImageSource;
                }
                catch (Exception)
                {

                }
            }
            get
            {
                // Reads the Grade5 copy, not ShangDingShuanBot itself; the two agree only because
                // the setter writes them together.
                return Convert.ToBoolean(GetValue(GradeProperty5));
            }
        }

        /// <summary>
        /// Runs when ShangDingShuanBot actually changes, for example through a binding, and routes
        /// the new value through the CLR setter so Grade5 and the image follow it.
        /// </summary>
        private static void ShangDingShuanBotValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucHighMixerState control = (ucHighMixerState)d;
            control.ShangDingShuanBot = (bool)e.NewValue;
        }
        #endregion

        #region //第三个秤称状态
        //依赖项属性 
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(Boolean), typeof(ucHighMixerState), new UIPropertyMetadata(false));
        //包装器
        public static readonly DependencyProperty xPaiLiao = DependencyProperty.Register("PaiLiao", typeof(Boolean), typeof(ucHighMixerState), new PropertyMetadata(false, PaiLiaoValueChanged));
        public bool PaiLiao
        {
            set
            {
                SetValue(GradeProperty3, value);
                SetCurrentValue(xPaiLiao, value);
                try
                {
                    // Unlike the ShangDingShuanBot setter, this builds a new bitmap on every write
                    // instead of using the shared static images.
                    imgPaiLiao.Source = value ? new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception)
                {

                }
            }
            get
            {
                return Convert.ToBoolean(GetValue(GradeProperty3));
            }
        }

        private static void PaiLiaoValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucHighMixerState control = (ucHighMixerState)d;
            control.PaiLiao = (bool)e.NewValue;
        }
        #endregion

        public ucHighMixerState()
        {
            InitializeComponent();
        }


    }
}
