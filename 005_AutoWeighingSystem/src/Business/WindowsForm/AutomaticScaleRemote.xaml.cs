/*
 * Shows a draggable dialog whose OK button asks subscribers of ProcessContinueNext whether to
 * proceed, and hides the window only when they return true. Cancel hides it at once. Closing is
 * always turned into hiding, so the same instance can be shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem.Business.WindowsForm
{
    /// <summary>
    /// AutomaticScaleRemote.xaml 的交互逻辑
    /// </summary>
    public partial class AutomaticScaleRemote : Window
    {
        public delegate bool WindowEventArgs(object EventArgs);
        public event WindowEventArgs ProcessContinueNext;


        public AutomaticScaleRemote()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            if (this.ProcessContinueNext != null)
            {
                // With several subscribers attached, only the last handler's return value decides.
                if (this.ProcessContinueNext(this))
                {
                    this.Close();
                }
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Close from either button ends here, so the window is hidden rather than disposed.
            this.Hide();
            e.Cancel = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
