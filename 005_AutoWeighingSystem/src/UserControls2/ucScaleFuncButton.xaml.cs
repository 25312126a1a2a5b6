/*
 * Shows a weighing station's remote/local and auto/manual states as indicator images, and passes
 * clicks on its function images to the host as parameterless events. Each bool state uses two
 * registrations. A registered property's change callback pushes the new value into the CLR
 * property. An attached property then stores that value. So a binding flows from callback to
 * setter to stored value and image swap.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucScaleFuncButton.xaml 的交互逻辑
    /// </summary>
    public partial class ucScaleFuncButton : UserControl
    {
        /// <summary>
        /// ClickReset, ClickChaDan and ClickKanDan share this signature with no sender or
        /// arguments, so each event needs its own handler.
        /// </summary>
        public delegate void ParamEventArgs();
        public event ParamEventArgs ClickReset;
        public event ParamEventArgs ClickChaDan;
        public event ParamEventArgs ClickKanDan;
        public delegate void AutoManualEventArgs();
        public event AutoManualEventArgs AutoManualMode;

        // Using a DependencyProperty as the backing store for Grade1.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty1 =
                           DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucScaleFuncButton), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for ControlState.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xControlState = DependencyProperty.Register(nameof(ControlState), typeof(bool), typeof(ucScaleFuncButton), new PropertyMetadata(false,
            (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                // Runs only when the value under xControlState changes. It copies that value into
                // ControlState, whose setter stores it in GradeProperty1 and swaps the image.
                if (p is ucScaleFuncButton ctrl) ctrl.ControlState = (bool)args.NewValue;
            }));

        /// <summary>
        /// 远程/本地 手自动状态
        /// </summary>
        public bool ControlState
        {
            // Reads GradeProperty1, not xControlState, so it returns the last value passed through
            // the setter.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                // Any exception while setting the image is swallowed, so the stored value is kept
                // even when the image cannot be shown.
                try
                {

                    if (value)
                    {
                        // A new BitmapImage is built from a relative path on every set: G-on for
                        // true, G-off for false.
                        imgOnLineLocalSwitch.Source = new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative));
                    }
                    else
                    {
                        imgOnLineLocalSwitch.Source = new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));
                    }
                }
                catch (Exception)
                { }
            }
        }

        // Using a DependencyProperty as the backing store for Grade2.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty2 =
                           DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucScaleFuncButton), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for Auto.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xAuto = DependencyProperty.Register(nameof(Auto), typeof(bool), typeof(ucScaleFuncButton), new PropertyMetadata(false,
            (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                // Same pattern as ControlState: a change of xAuto is forwarded to the Auto setter,
                // which stores it in GradeProperty2.
                if (p is ucScaleFuncButton ctrl) ctrl.Auto = (bool)args.NewValue;
            }));

        /// <summary>
        /// 称重手自动状态
        /// </summary>
        public bool Auto
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    // True shows AUTO.png and false shows MANUAL.png.
                    if (value)
                    {
                        imgScaleModel.Source = new BitmapImage(new Uri("../Images2/AUTO.png", UriKind.Relative));
                    }
                    else
                    {
                        imgScaleModel.Source = new BitmapImage(new Uri("../Images2/MANUAL.png", UriKind.Relative));
                    }
                }
                catch (Exception)
                { }
            }
        }

        #region 称重PC开启系统进程操作

        /// <summary>
        /// 称重控制软件无皮重复位按钮
        /// </summary>
        private void ImgScaleReset_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscriber the null-conditional call does nothing, so the click is ignored.
            ClickReset?.Invoke();
        }
        /// <summary>
        /// 称重控制软件插单操作按钮
        /// </summary>
        private void ImgScaleChaDan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClickChaDan?.Invoke();
        }
        /// <summary>
        /// 称重控制软件看单操作按钮
        /// </summary>
        private void ImgScaleKanDan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClickKanDan?.Invoke();
        }
        /// <summary>
        /// 称重控制软件手自动模式切换按钮
        /// </summary>
        private void ImgScaleModel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Raised on mouse down, unlike the three button-up handlers above, so the mode toggle
            // reacts on press.
            AutoManualMode?.Invoke();
        }
        #endregion
        public ucScaleFuncButton()
        {
            InitializeComponent();
        }
    }
}
