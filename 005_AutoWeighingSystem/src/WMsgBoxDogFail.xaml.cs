/*
 * Shows a titled message window, optionally in red, whose closing ends the whole application. Both
 * the close button and the Closed handler call Environment.Exit(0), so no path leaves the program
 * running after this window shuts.
 */
using System;
using System.Windows;

namespace AutoWeighingSystem
{
    public partial class WMsgBoxDogFail : Window
    {
        private string MsgTitle = string.Empty;
        private string MsgContent = string.Empty;
        private bool isAlarm = false;
        private bool isClose = true;

        public WMsgBoxDogFail(string msgTitle, string msgContent)
        {
            this.InitializeComponent();

            MsgTitle = msgTitle;
            MsgContent = msgContent;
        }
        public WMsgBoxDogFail(string msgTitle, string msgContent, bool isAlarm)
        {
            this.InitializeComponent();
            MsgTitle = msgTitle;
            MsgContent = msgContent;
            this.isAlarm = isAlarm;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Title = MsgTitle;
                tbMsg.Text = MsgContent;

                // When true, the message text is drawn in red.
                if (this.isAlarm)
                {
                    tbMsg.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                }
            }
            catch (Exception ex)
            { }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
                Environment.Exit(0);
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Also covers closing from the title bar, so every way of shutting this window terminates
        /// the process with exit code 0.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
