/*
 * Shows the rubber scale's material list in a read-only grid and keeps it current. The form
 * subscribes to the shared list's CollectionChanged on Load and unsubscribes on FormClosed; each
 * change is moved to the UI thread, where the grid is rebound and RubberListEvent raised.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using RealTimeValue = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 胶料清单:列出胶料秤的物料(RealTimeValue.listRubberMaterialNotifys)。清单变化时发出 RubberListEvent,
    /// 打开它的主画面(MainWindow3、MainWindow4)据此把工艺列表滚到当前步骤
    /// </summary>
    public class Form1 : Form
    {
        public delegate void RubberListArgs();
        public event RubberListArgs RubberListEvent;

        private readonly DataGridView dgvRubberList = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public Form1()
        {
            Controls.Add(dgvRubberList);
            Load += (s, e) =>
            {
                BindRubberList();
                RealTimeValue.listRubberMaterialNotifys.CollectionChanged += RubberList_CollectionChanged;
            };
            // Unhooking stops the static list holding a reference to a closed form.
            FormClosed += (s, e) => RealTimeValue.listRubberMaterialNotifys.CollectionChanged -= RubberList_CollectionChanged;
        }

        /// <summary>
        /// Changes before the window handle exists are dropped, since BeginInvoke needs one.
        /// </summary>
        private void RubberList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // 清单可能在别的线程上改动,回到窗体线程再刷新并通知
            if (IsHandleCreated)
                BeginInvoke(new Action(() =>
                {
                    BindRubberList();
                    RubberListEvent?.Invoke();
                }));
        }

        private void BindRubberList()
        {
            // ToList binds a snapshot, so the grid never reads the live list.
            dgvRubberList.DataSource = RealTimeValue.listRubberMaterialNotifys.ToList();
        }
    }
}
