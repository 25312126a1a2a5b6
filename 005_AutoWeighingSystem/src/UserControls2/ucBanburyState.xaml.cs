/*
 * Shows four boolean signals as images that switch between G-on.png and G-off.png. Each signal has
 * a registered dependency property whose change callback passes the new value to the matching CLR
 * setter. That setter stores the value in a second, attached-registered property and swaps the
 * image. Bindings write the registered property, so they reach the image only through that
 * callback. The CLR getters read the second property, so they return the last value pushed through
 * a setter.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucBanburyState.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyState : UserControl
    {
        public ucBanburyState()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created once, when the class is first used, and shared by every instance. Only
        /// ShangDingShuanBot uses them; the other three setters build a new BitmapImage on each
        /// change.
        /// </summary>
        private static BitmapImage LaserOnImageSource = new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative));

        private static BitmapImage LaserOffImageSource = new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));

        /// <summary>
        /// Stores the value that the ShangDingShuan wrapper reads and writes. It defaults to false
        /// and has no callback, so writing it never changes an image.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xShangDingShuan = DependencyProperty.Register("ShangDingShuan", typeof(bool), typeof(ucBanburyState),
            new PropertyMetadata(false, (p, args) => {
                ucBanburyState ucwa = (ucBanburyState)p;
                ucwa.ShangDingShuan = (bool)args.NewValue;
            }));

        //置顶销冲料完成信号
        public bool ShangDingShuan
        {
            // Reads Grade1, not ShangDingShuan. Assigning this property in code updates Grade1 and
            // the image but leaves the registered ShangDingShuan value and its bindings unchanged.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                try
                {
                    imgShangDingShuan.Source = value ? new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception ex)
                {

                }

            }
        }

        public static readonly DependencyProperty GradeProperty5 = DependencyProperty.RegisterAttached("Grade5", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xShangDingShuanBot = DependencyProperty.Register("ShangDingShuanBot", typeof(bool), typeof(ucBanburyState),
            new PropertyMetadata(false, (p, args) =>
            {
                ucBanburyState ucwa = (ucBanburyState)p;
                ucwa.ShangDingShuanBot = (bool)args.NewValue;
            }));

        //置顶销冲料进入信号
        public bool ShangDingShuanBot
        {
            // Uses the same pattern with Grade5 as the store. Here the shared static images are
            // assigned, so every instance in the same state shows the same two BitmapImage
            // objects.
            get { return (bool)GetValue(GradeProperty5); }
            set
            {
                SetValue(GradeProperty5, value);
                try
                {
                    imgShangDingShuanBot.Source = value ? LaserOnImageSource : LaserOffImageSource;
                }
                catch (Exception ex)
                {

                }

            }
        }

        /// <summary>
        /// Grade2 and Grade3 back RuJiaoMen and PaiLiao in the same way that Grade1 backs
        /// ShangDingShuan.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xRuJiaoMen = DependencyProperty.Register("RuJiaoMen", typeof(bool), typeof(ucBanburyState),
            new PropertyMetadata(false, (p, args) => {
                ucBanburyState ucwa = (ucBanburyState)p;
                ucwa.RuJiaoMen = (bool)args.NewValue;
            }));
        //入胶门
        public bool RuJiaoMen
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    imgRuJiaoMen.Source = value ? new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception ex)
                {

                }

            }
        }


        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xPaiLiao = DependencyProperty.Register("PaiLiao", typeof(bool), typeof(ucBanburyState),
            new PropertyMetadata(false, (p, args) => {
                ucBanburyState ucwa = (ucBanburyState)p;
                ucwa.PaiLiao = (bool)args.NewValue;
            }));
        //排料
        public bool PaiLiao
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    imgPaiLiao.Source = value ? new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception ex)
                {

                }

            }
        }
    }
}
