/*
 * A templated WPF control for one suction fan. Its template supplies a Grid named
 * PART_GridSetting, and a left mouse press on that grid raises ccClick with the control's
 * SuctionFanNo. SettingFlag is a bool dependency property, false by default, for the template to
 * bind to.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace AutoWeighingSystem.UserControls3
{
    [TemplatePart(Name = "PART_GridSetting", Type = typeof(Grid))]
    public class SuctionFan : Control
    {
        private Grid buttonGrid;

        static SuctionFan()
        {
            // Makes WPF look up the default style keyed by the SuctionFan type, so the template
            // has to come from such a style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SuctionFan), new FrameworkPropertyMetadata(typeof(SuctionFan)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                // If the template has no such part, the result is null and clicks are never
                // raised. A part that is not a Grid makes the cast throw, and the exception is
                // logged.
                buttonGrid = (Grid)this.GetTemplateChild("PART_GridSetting");
                if (buttonGrid != null)
                {
                    buttonGrid.MouseLeftButtonDown += new MouseButtonEventHandler(buttonGrid_MouseLeftButtonDown);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.E抽粉風扇控制);
            }
        }

        void buttonGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no subscriber, a press does nothing.
            if (ccClick != null)
            {
                ccClick(this.SuctionFanNo);
            }
        }

        public event OnClickEventArgs ccClick;
        public delegate void OnClickEventArgs(int SuctionFanNo);

        public bool SettingFlag
        {
            get { return (bool)GetValue(SettingFlagProperty); }
            set { SetValue(SettingFlagProperty, value); }
        }

        public static readonly DependencyProperty SettingFlagProperty =
            DependencyProperty.Register("SettingFlag", typeof(bool), typeof(SuctionFan), new UIPropertyMetadata(false));

        public int SuctionFanNo
        {
            get { return (int)GetValue(SuctionFanNoProperty); }
            set { SetValue(SuctionFanNoProperty, value); }
        }

        /// <summary>
        /// Defaults to 0 until set, so an unset control reports fan number 0.
        /// </summary>
        public static readonly DependencyProperty SuctionFanNoProperty =
            DependencyProperty.Register("SuctionFanNo", typeof(int), typeof(SuctionFan), new UIPropertyMetadata(0));
    }
}
