/*
 * Asks the operator how to proceed with a discharge step through three buttons. Each button raises
 * its own event and hides the window only when the handler returns true; without a subscriber, a
 * button does nothing. The constructor that takes a model picks the message resource for the scale
 * type. Closing is always converted into hiding, so the instance stays reusable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AutoWeighingSystem.Business.CustomModel;
using Common;

namespace AutoWeighingSystem.Business.WindowsForm
{
    /// <summary>
    /// DischargeAffirm.xaml 的交互逻辑
    /// </summary>
    public partial class DischargeAffirm : Window
    {
        public delegate bool WindowEventArgs(object EventArgs);
        public event WindowEventArgs DischargeContinue;
        public event WindowEventArgs DischargeSkip;
        public event WindowEventArgs DischargeCancel;

        public DischargeAffirm()
        {
            InitializeComponent();
        }

        public DischargeAffirm(ScaleGroupParamModel scaleGroupParamModel)
        {
            InitializeComponent();

            try
            {
                // ScaleType "1", "2" or "3" selects a resource key; any other value leaves
                // txtScaleMsg untouched.
                switch (scaleGroupParamModel.ScaleType)
                {
                    case "1":
                        // A resource reference rather than a fixed string lets the text follow
                        // later changes to the resource dictionary.
                        txtScaleMsg.SetResourceReference(TextBlock.TextProperty, "A197");
                        break;
                    case "2":
                        txtScaleMsg.SetResourceReference(TextBlock.TextProperty, "A199");
                        break;
                    case "3":
                        txtScaleMsg.SetResourceReference(TextBlock.TextProperty, "A201");
                        break;
                }

            }
            catch (Exception ex)
            {
                // A null model fails on the ScaleType read and is only logged, so the window is
                // still constructed with its default text.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WindowsForm);
            }
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            if (this.DischargeContinue != null)
            {
                // If several handlers are attached, only the last one's result decides whether the
                // window hides.
                if (this.DischargeContinue(this))
                {
                    this.Close();
                }
            }
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            if (this.DischargeSkip != null)
            {
                if (this.DischargeSkip(this))
                {
                    this.Close();
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.DischargeCancel != null)
            {
                if (this.DischargeCancel(this))
                {
                    this.Close();
                }
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Hiding and then cancelling means Close never disposes this window.
            this.Hide();
            e.Cancel = true;
        }
    }
}
