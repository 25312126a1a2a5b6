/*
 * Shows a titled message window, optionally in red, that stays open only while the shared flag
 * RealTimeSoftDogNotify.isMsgShow is true. On load it starts a background task that checks the
 * flag once a second and then closes the window on the UI thread. The close button and the Closed
 * handler both clear the flag. A second closing routine, FunctionClose, counts down on the button
 * before closing and stops early once isClose becomes true.
 */
using static AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace AutoWeighingSystem
{
    public partial class WMsgBoxDog : Window
    {
        private string MsgTitle = string.Empty;
        private string MsgContent = string.Empty;
        /// <summary>
        /// When true, the message text is drawn in red.
        /// </summary>
        private bool isAlarm = false;
        /// <summary>
        /// Read only by the FunctionClose countdown, which returns without closing once the button
        /// click sets it to true.
        /// </summary>
        private bool isClose = true;

        public WMsgBoxDog(string msgTitle, string msgContent)
        {
            this.InitializeComponent();

            MsgTitle = msgTitle;
            MsgContent = msgContent;
        }
        public WMsgBoxDog(string msgTitle, string msgContent,bool isAlarm)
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

                if (this.isAlarm)
                {
                    tbMsg.Foreground = new  System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                }

                // If the flag is already false at this point, the watcher finds nothing to wait
                // for and closes the window almost at once.
                this.frmClose();
            }
            catch (Exception ex)
            { }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RealTimeSoftDogNotify.isMsgShow = false;
                isClose = true;
                this.Close();
            }
            catch (Exception ex)
            { }
        }
        private void frmClose() 
        {
            try
            {
                isClose = false;
                Task task = new Task(() =>
                {
                    // Polls rather than waits on a signal, so closing can lag a flag change by up
                    // to one second.
                    while (RealTimeSoftDogNotify.isMsgShow)
                    {
                        Thread.Sleep(1000);
                    }
                    // The window belongs to the UI thread, so Close is marshalled there from the
                    // pool thread running this task.
                    this.Dispatcher.Invoke(new Action(() => 
                    {
                        try
                        {
                            this.Close();
                        }
                        catch (Exception ex)
                        { }
                    }));
                });
                task.Start();
            }
            catch (Exception ex)
            { }

        }
        private void FunctionClose()
        {
            try
            {
                isClose = false;
                Task task = new Task(() =>
                {
                    int Time = 5;
                    // Time goes 5, 4, 3, 2, 1, 0, so the loop runs six times, shows Close(5) down
                    // to Close(0) and sleeps about six seconds before closing.
                    while ((Time * 1000) >= 0)
                    {
                        if (isClose)
                        {
                            return;
                        }

                        // Invoke blocks until the UI thread has set the text, so the label shows
                        // this pass's Time value before the sleep and decrement.
                        btnClose.Dispatcher.Invoke(new Action(() => {
                            try
                            {
                                btnClose.Content = "Close(" + Time.ToString() + ")";
                            }
                            catch (Exception ex)
                            { }
                        }));

                        Thread.Sleep(1000);

                        Time--;
                    }
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            this.Close();
                        }
                        catch (Exception ex)
                        { }
                    }));
                });
                task.Start();
            }
            catch (Exception ex)
            { }

        }

        /// <summary>
        /// Runs however the window was closed, so clearing the flag here also ends the polling loop
        /// in frmClose.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            RealTimeSoftDogNotify.isMsgShow = false;
        }
    }
}
