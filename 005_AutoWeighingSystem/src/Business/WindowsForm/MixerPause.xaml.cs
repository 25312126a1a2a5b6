/*
 * Shows a pause dialog that offers continue, skip and cancel, each mapped to its own event. A
 * button hides the window only when its handler returns true, and does nothing when no handler is
 * attached. Closing is always cancelled and turned into hiding, so the caller can show the same
 * instance again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem.Business.WindowsForm
{
    /// <summary>
    /// MixerPause.xaml 的交互逻辑
    /// </summary>
    public partial class MixerPause : Window
    {
        public delegate bool WindowEventArgs(object EventArgs);
        public event WindowEventArgs ProcessContinue;
        public event WindowEventArgs ProcessSkip;
        public event WindowEventArgs ProcessCancel;

        public MixerPause()
        {
            InitializeComponent();
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {

            if (this.ProcessContinue != null)
            {
                // If several handlers are attached, only the return value of the last one decides
                // whether the window hides.
                if (this.ProcessContinue(this))
                {
                    this.Close();
                }
            }
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {

            if (this.ProcessSkip != null)
            {
                if (this.ProcessSkip(this))
                {
                    this.Close();
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

            if (this.ProcessCancel != null)
            {
                if (this.ProcessCancel(this))
                {
                    this.Close();
                }
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the state is checked first.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
    }
}
