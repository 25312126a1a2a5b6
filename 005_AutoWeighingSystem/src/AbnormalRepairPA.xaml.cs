/*
 * A draggable WPF dialog for repairing abnormal data, bound to a shared AbnormalRepairNotify
 * object, which turns each button click into an event for subscribers to handle. The two test
 * buttons raise ActionTest with true or false, and the rest raise parameterless events. Closing is
 * intercepted so the window is only hidden, and the same instance can be shown again with its
 * bindings in place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    /// <summary>
    /// AbnormalRepairPA.xaml 的交互逻辑
    /// </summary>
    public partial class AbnormalRepairPA : Window, IDisposable
    {
        /// <summary>
        /// 异常修复事件
        /// </summary>
        public event Action RepairData;
        /// <summary>
        /// 放弃修复事件
        /// </summary>
        public event Action GiveUpData;

        /// <summary>
        /// 放弃保存事件
        /// </summary>
        public event Action GiveUpSave;

        /// <summary>
        /// 保存完成事件
        /// </summary>
        public event Action SaveComplete;

        /// <summary>
        /// 测试
        /// </summary>
        public event Action<bool> ActionTest;

        public AbnormalRepairPA()
        {
            InitializeComponent();

            // The grid and the save button bind to the same shared notify object, so changes made
            // to it elsewhere show up here.
            this.ARGrid.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.AbnormalRepairNotify;
            this.btnSaveComplete.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.AbnormalRepairNotify;
        }

        void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is only valid while the left button is held down, which this check
                // ensures.
                DragMove();
            }
        }
        /// <summary>
        /// 修复确认按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveComplete_Click(object sender, RoutedEventArgs e)
        {
            // Close goes through OnClosing, which hides the window, so SaveComplete handlers run
            // while the instance is hidden but still alive.
            this.Close();
            if (null != SaveComplete)
            {
                this.SaveComplete();
            }
        }

        private void btnGiveUpData_Click(object sender, RoutedEventArgs e)
        {
            if (null != GiveUpData)
            {
                this.GiveUpData();
            }

        }

        private void btnRepairData_Click(object sender, RoutedEventArgs e)
        {
            if (null != RepairData)
            {
                this.RepairData();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling and hiding keeps the window and its data contexts reusable, so the close
            // button and save button both just hide it.
            e.Cancel = true;
            this.Hide();
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes true here and false from the second test button.
            if (null != ActionTest) this.ActionTest(true);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (null != ActionTest) this.ActionTest(false);
        }

        /// <summary>
        /// 放弃保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGiveUpSave_Click(object sender, RoutedEventArgs e)
        {
            if (null != GiveUpSave)
            {
                this.GiveUpSave();
            }
        }
    }
}
