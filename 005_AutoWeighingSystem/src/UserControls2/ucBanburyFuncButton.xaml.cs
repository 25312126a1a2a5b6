/*
 * Shows an on/off switch image that follows a bindable boolean state, and raises a reset event
 * when its image is clicked. The registered ControlState property has a change callback that
 * assigns the CLR ControlState setter. That setter stores the value in the attached Grade1
 * property and swaps the image, and the getter reads Grade1 back.
 */
using Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucBanburyFuncButton.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyFuncButton : UserControl
    {
        #region "控件绑定"
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucBanburyFuncButton), new UIPropertyMetadata(false));

        /// <summary>
        /// WPF calls this callback only when the value changes. The default is false, so a false
        /// value that never changes leaves the image as the XAML sets it.
        /// </summary>
        public static readonly DependencyProperty xControlState =
          DependencyProperty.Register("ControlState", typeof(bool),
          typeof(ucBanburyFuncButton), new PropertyMetadata(false, (p,args) =>
          {
              ucBanburyFuncButton us = (ucBanburyFuncButton)p;
              us.ControlState = (bool)args.NewValue;

          }));
        public ucBanburyFuncButton()
        {
            InitializeComponent();
        }
        public bool ControlState
        {
            get
            {
                // This reads Grade1, not the ControlState dependency property, so the two can
                // differ if Grade1 is set directly.
                return (bool)GetValue(GradeProperty1);
            }
            set
            {
                SetValue(GradeProperty1, value);
                try
                {
                    // Any failure while loading the image is swallowed, leaving the previous image
                    // in place.
                    imgOnLineLocalSwitch.Source = value ?
                        new BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative)) :
                        new BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception ex)
                {
                }

            }
        }
        #endregion
        #region"事件处理"

        /// <summary>
        /// 班中数据清除按钮
        /// </summary>
        public delegate void ParamEventArgs();
        public event ParamEventArgs ClickReset;
        private void ImgBanguryReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no subscriber, the click does nothing.
            if (ClickReset != null)
            {
                ClickReset();
            }
        }
        #endregion
    }
}
