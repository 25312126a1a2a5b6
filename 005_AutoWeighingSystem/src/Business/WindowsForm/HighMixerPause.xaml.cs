/*
 * Shows a pause prompt for a mixing process with Continue, Skip and Cancel buttons. Each button
 * forwards to a subscriber event, and that event's bool result decides whether the prompt goes
 * away. The two-argument constructor records a title and the process line the prompt belongs to,
 * and on load that line picks the screen position. Closing is turned into hiding, so one instance
 * can be shown again after a button succeeds.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common;
using AutoWeighingSystem.Business.PropertyUI;

namespace AutoWeighingSystem.Business.WindowsForm
{
    /// <summary>
    /// HighMixerPause.xaml 的交互逻辑
    /// </summary>
    public partial class HighMixerPause : Window
    {
        /// <summary>
        /// Set only by the two-argument constructor; the parameterless one leaves the enum at its
        /// default value.
        /// </summary>
        private HighProcessTypeEnum HighProcessTypeEnum;
        /// <summary>
        /// Handlers receive either this window or the process-line enum, depending on
        /// UseHighMixerControl. With several subscribers, only the last handler's return value
        /// counts.
        /// </summary>
        public event WindowEventArgs ProcessContinue;
        public event WindowEventArgs ProcessSkip;
        public event WindowEventArgs ProcessCancel;

        /// <summary>
        /// When this is empty or whitespace, the loaded handler keeps the XAML title and the
        /// default start location.
        /// </summary>
        private string FrmName = string.Empty;

        public HighMixerPause()
        {
            InitializeComponent();
        }

        public HighMixerPause(string frmName, HighProcessTypeEnum processTypeEnum)
        {
            InitializeComponent();
            this.FrmName = frmName;
            HighProcessTypeEnum = processTypeEnum;
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //“两条线”独立存在，相互间没有影响
            if (Mtd.UseHighMixerControl && Mtd.UseLowMixerControl)
            {
                if (!string.IsNullOrWhiteSpace(FrmName))
                {
                    titleName.Text = FrmName;
                    this.WindowStartupLocation = WindowStartupLocation.Manual;
                    int width = (int)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    int height = (int)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                    // Both lines share the same horizontal position, and the low line sits 260
                    // pixels lower. On a 1920x1080 primary screen, Left = (1920-600)/2 = 660 and
                    // Top = (1080-500)/2 = 290 for the high line, or 550 for the low line. Other
                    // enum values set no position after the switch to manual placement.
                    if (HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                    {
                        this.Left = (width - 600) / 2;
                        this.Top = (height - 500) / 2;
                    }
                    else if (HighProcessTypeEnum == HighProcessTypeEnum.LowProcess)
                    {
                        this.Left = (width - 600) / 2;
                        this.Top = ((height - 500) / 2) + 260;
                    }
                }
            }
        }

        /// <summary>
        /// 继续
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, the click does nothing and the window stays open.
            if (ProcessContinue != null)
            {
                if (!Mtd.UseHighMixerControl)
                {
                    // A false return keeps the prompt open so the operator can choose again.
                    if (ProcessContinue(this))
                    {
                        this.Close();
                    }
                }
                else
                {
                    if (ProcessContinue(HighProcessTypeEnum))
                    {
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 跳过
        /// </summary>
        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            if (ProcessSkip != null)
            {
                if (!Mtd.UseHighMixerControl)
                {
                    if (ProcessSkip(this))
                    {
                        this.Close();
                    }
                }
                else
                {
                    if (ProcessSkip(HighProcessTypeEnum))
                    {
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (ProcessCancel != null)
            {
                if (!Mtd.UseHighMixerControl)
                {
                    if (ProcessCancel(this))
                    {
                        this.Close();
                    }
                }
                else
                {
                    if (ProcessCancel(HighProcessTypeEnum))
                    {
                        this.Close();
                    }
                }
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by pressing the left button on any part of it that
            // raises this event.
            if (e.LeftButton == MouseButtonState.Pressed) this.DragMove();
        }

        /// <summary>
        /// Cancelling the close and hiding instead keeps the instance and its event subscriptions
        /// alive. Each Close call in the button handlers therefore only hides the window.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// 弹窗自定义参数
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        public delegate bool WindowEventArgs(object EventArgs);
    }
}
