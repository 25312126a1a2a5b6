/*
 * A toolbar of image buttons: releasing the left mouse button on an image raises a matching
 * parameterless event (ClickReset, ClickChaDan, ClickKanDan or AutoManualMode), and nothing
 * happens when no handler is attached. Both the imgModel click and ccAM_ccClick raise
 * AutoManualMode, and any exception from its handlers is shown in a message box. SetButtonStatus
 * must be called after construction, because it reads the images' Tag values to enable or disable
 * them for the current user. AutoMode and AM are dependency properties that hold mode state for
 * bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Configuration;


namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucFuncButton.xaml 的交互逻辑
    /// </summary>
    public partial class ucFuncButton : UserControl
    {
        ///手动自动控件切换状态Property
        public static readonly DependencyProperty GradeProperty = DependencyProperty.RegisterAttached("Grade", typeof(bool), typeof(ucFuncButton), new UIPropertyMetadata(false));


        //AutoMode 手动自动模式切换
        public bool AutoMode
        {
            // The CLR property stores its value in GradeProperty (registered as "Grade"), not in
            // xAutoMode.
            get { return (bool)GetValue(GradeProperty); }
            set {
                SetValue(GradeProperty, value);
                try
                {
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        ///AutoMode Property 设置状态或批次箱号
        /// </summary>
        public static readonly DependencyProperty xAutoMode = DependencyProperty.Register("AutoMode", typeof(bool), typeof(ucFuncButton)
          , new PropertyMetadata(false, (p, args) =>
                  {
                      // When the bound "AutoMode" property changes, its value is copied into the
                      // AutoMode CLR property and so into GradeProperty. Nothing copies it back
                      // the other way.
                      ucFuncButton m = (ucFuncButton)p;
                      m.AutoMode = (bool)args.NewValue;
                  }));

        /// <summary>
        /// AM defaults to true, while AutoMode defaults to false.
        /// </summary>
        public static readonly DependencyProperty AMProperty = DependencyProperty.Register("AM", typeof(bool), typeof(ucFuncButton), new UIPropertyMetadata(true));
        public bool AM
        {
            get { return (bool)GetValue(AMProperty); }
            set { SetValue(AMProperty, value); }
        }

        public ucFuncButton()
        {
            InitializeComponent();
        }


        private void imgPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        public delegate void ParamEventArgs();
        public event ParamEventArgs ClickReset;
        public event ParamEventArgs ClickChaDan;
        public event ParamEventArgs ClickKanDan;

        private void imgReset_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the event is null, so the click does nothing.
            if (ClickReset != null)
                ClickReset();
        }

        private void imgChaDan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ClickChaDan != null)
                ClickChaDan();
        }

        private void imgKanDan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ClickKanDan != null)
                ClickKanDan();
        }

        //手动自动控件点击
        public delegate void AutoManualEventArgs();
        public event AutoManualEventArgs AutoManualMode;
        private void imgModel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // An exception thrown by a subscriber is caught here and shown as a message, so it
            // does not propagate into WPF's mouse handling.
            try
            {
                if (AutoManualMode != null)
                {
                    AutoManualMode();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 测试：设置按钮权限
        /// </summary>
        public void SetButtonStatus()
        {
            try
            {

                // Each image's Tag holds the minimum user level it needs. With Tag "2", level 3
                // enables the image and level 1 disables it. A null or non-numeric Tag throws, so
                // the images after it keep their previous state and the message box appears.
                imgReset.IsEnabled = int.Parse(imgReset.Tag.ToString()) <= Common.Mtd.UserLevel ? true : false;
                imgChaDan.IsEnabled = int.Parse(imgChaDan.Tag.ToString()) <= Common.Mtd.UserLevel ? true : false;
                imgKanDan.IsEnabled = int.Parse(imgKanDan.Tag.ToString()) <= Common.Mtd.UserLevel ? true : false;

                // MachineType "1" overrides the level check and disables both images whatever the
                // user level is. If the key is missing or has any other value, the level-based
                // result stays.
                if (ConfigurationManager.AppSettings["MachineType"] != null && ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                {
                    imgChaDan.IsEnabled = false;
                    imgKanDan.IsEnabled = false;
                }

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }

        }


        /// <summary>
        /// This raises the same AutoManualMode event as the imgModel click, so handlers cannot tell
        /// which of the two triggered it.
        /// </summary>
        private void ccAM_ccClick(bool AM)
        {
            try
            {

                if (AutoManualMode != null)
                {
                    AutoManualMode();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
