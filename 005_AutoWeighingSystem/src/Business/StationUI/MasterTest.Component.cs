/*
 * Runs a station control with a start button and a manual button, and turns start clicks into
 * actions chosen by runningState: load work orders and start, reset, pause or resume. Database
 * writes for rubber barcodes, recheck records, collected data, machine state and material stock
 * each run on their own BackgroundWorker, so the caller returns before the write happens. Errors
 * inside a worker are logged under LogType.数据库, and errors while starting one under
 * LogType.实时数据过程. InitializeComponent must run before any size or click event can reach the
 * handlers.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AutoWeighingSystem.Business.Common.SystemClass;
using static Common.Log;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTest : UserControl
    {

        /// <summary>
        /// Registers MState with a default of RunningState.IDLE. The change callback copies each
        /// new value into the MState property of the instance that raised it, so values set by WPF
        /// binding or styles reach the same property that code sets directly.
        /// </summary>
        public static readonly DependencyProperty xStateMachine =
        DependencyProperty.Register("MState", typeof(RunningState), typeof(MasterTest),
         new PropertyMetadata(RunningState.IDLE, new PropertyChangedCallback((p, args) =>
         {
             MasterTest _this = (MasterTest)p;
             _this.MState = (RunningState)args.NewValue;
         })));

        /// <summary>
        /// Delegate signatures for a parameterless schedule refresh, a material meter change
        /// carrying material number, weight and batch, and a parameterless work batch notice.
        /// </summary>
        public delegate void RefreshScheduleEventArgs();
        public delegate void MaterialMeterChangeEventArgs(string MaterialNo, decimal MaterialWeight, int Batch);
        public delegate void WorkBatchEventArgs();

        /// <summary>
        /// Builds the layout in code: a grid with two equal star columns, with the start button in
        /// column 0 and the manual button in column 1. The _contentLoaded flag makes later calls
        /// return early, so handlers and children are attached only once.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            SizeChanged += UserControl_SizeChanged;
            Unloaded += UserControl_Unloaded;

            LayoutBody = new Grid();
            LayoutBody.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            LayoutBody.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            btnStart = new Button();
            btnStart.Click += btnStart_Click;
            Grid.SetColumn(btnStart, 0);
            LayoutBody.Children.Add(btnStart);

            btnManual = new Button();
            btnManual.Click += btnManual_Click;
            Grid.SetColumn(btnManual, 1);
            LayoutBody.Children.Add(btnManual);

            Content = LayoutBody;
        }

        /// <summary>
        /// Queues b_WeighingRecord.AddRubberBarcode for the record on a worker thread and returns
        /// at once. The caller gets no result, and database errors are only logged.
        /// </summary>
        private void AddRubberValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // Leaving the using block right after RunWorkerAsync does not cancel the queued
                // work. The RunWorkerCompleted handler disposes the worker again once the work
                // ends, and the other methods here use the same pattern.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) => {
                        try
                        {
                            b_WeighingRecord.AddRubberBarcode(weighingRecordModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.数据库);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        /// <summary>
        /// Writes a batch of recheck records on a worker thread, and an empty list starts no
        /// worker. The list is read later on another thread, so the caller must not change it after
        /// the call.
        /// </summary>
        private void AddWeighingRecheckRecord(List<WeighingRecheckRecordModel> listWeighingRecheckRecordModels)
        {
            try
            {

                if (listWeighingRecheckRecordModels.Count > 0)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) => {
                            try
                            {
                                b_WeighingRecord.AddWeighingRecheckRecord(listWeighingRecheckRecordModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.数据库);
                            }
                        };
                        backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        /// <summary>
        /// With a non-empty list, a worker first calls RealTimeDataCollection, which queues
        /// UpdateDataCollection on a second worker and returns, and then calls AddDataCollection.
        /// The update and the insert therefore run at the same time on separate threads, and
        /// neither waits for the other.
        /// </summary>
        private void masterDc_DataCollectionComplete(List<DataCollectionModel> listDataCollectionModels)
        {
            try
            {
                if (listDataCollectionModels.Count > 0)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) => {
                            try
                            {
                                RealTimeDataCollection(listDataCollectionModels);
                                b_WeighingRecord.AddDataCollection(listDataCollectionModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.数据库);
                            }
                        };
                        backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        /// <summary>
        /// Queues UpdateDataCollection for the whole list on its own worker and returns before it
        /// runs. Empty lists are ignored.
        /// </summary>
        private void RealTimeDataCollection(List<DataCollectionModel> listDataCollectionModels)
        {
            try
            {
                if (listDataCollectionModels.Count > 0)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) => {
                            try
                            {
                                b_WeighingRecord.UpdateDataCollection(listDataCollectionModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.数据库);
                            }
                        };
                        backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        /// <summary>
        /// Records one machine state only while SystemSetting.DataCollection is on. That setting is
        /// read on the worker thread when the work runs, not when the call is made.
        /// </summary>
        private void RealTimeDataCollection(DataCollectionModel dataCollectionModel)
        {
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) => {
                        try
                        {
                            if (SystemSetting.DataCollection)
                            {
                                // Writes the state twice: first under the MachineType the caller
                                // set, then under 配料系统. The second write changes MachineType on
                                // the caller's object, so a caller that reuses the model sees 配料系统
                                // afterwards.
                                b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                                dataCollectionModel.MachineType = (int)RealMachineType.配料系统;
                                b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.数据库);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        /// <summary>
        /// Calls Dispose on RealTimeValue.materialStockNotify, then reads
        /// b_MaterialAndTanks.GetMaterialStock on a worker thread and fills up to three bucket and
        /// stock slots from the first table.
        /// </summary>
        private void GetMaterialStock()
        {
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) => {
                        try
                        {
                            RealTimeValue.materialStockNotify.Dispose();
                            DataSet dataSet = b_MaterialAndTanks.GetMaterialStock();
                            // The row index picks the slot: row 0 fills BucketNo1 and
                            // MaterialStock1, row 1 the second pair, and row 2 the third. Rows
                            // from index 3 on are not stored, and with fewer than three rows the
                            // later slots are not set here.
                            for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        RealTimeValue.materialStockNotify.BucketNo1 = dataSet.Tables[0].Rows[i]["BucketNo"].ToString();
                                        // Parsing to double and back normalizes the text, so
                                        // "12.50" becomes "12.5". A value that does not parse
                                        // throws, the catch below logs it, and the rows after it
                                        // are not read.
                                        RealTimeValue.materialStockNotify.MaterialStock1 = double.Parse(dataSet.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 1:
                                        RealTimeValue.materialStockNotify.BucketNo2 = dataSet.Tables[0].Rows[i]["BucketNo"].ToString();
                                        RealTimeValue.materialStockNotify.MaterialStock2 = double.Parse(dataSet.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 2:
                                        RealTimeValue.materialStockNotify.BucketNo3 = dataSet.Tables[0].Rows[i]["BucketNo"].ToString();
                                        RealTimeValue.materialStockNotify.MaterialStock3 = double.Parse(dataSet.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.数据库);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        public void SystemRun()
        {
            SystemReadyON();
        }

        /// <summary>
        /// Does nothing while runningState is Error. Otherwise ResetBool and then SystemResetOFF
        /// run in that order on a worker thread, so the method returns before the reset finishes.
        /// An exception from either call is raised on the worker and does not reach the catch
        /// below.
        /// </summary>
        public void SystemReset()
        {
            if(runningState == RunningState.Error)
                return;
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) => {
                        ResetBool();
                        SystemResetOFF();
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        /// <summary>
        /// In IDLE, writes the pair {"0","1"} through AutoManualWrite; in MANUAL, writes the
        /// reverse pair. Any other state writes nothing.
        /// </summary>
        public void AutoManual()
        {
            try
            {
                if (runningState == RunningState.IDLE)
                {
                    AutoManualWrite(new string[] { "0", "1" });
                }
                else if (runningState == RunningState.MANUAL)
                {
                    AutoManualWrite(new string[] { "1", "0" });
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        private void UserControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            initUI(e.NewSize);
        }

        /// <summary>
        /// Sets both button fonts to the control height divided by 2.5, so a height of 50 gives a
        /// font size of 20. A zero or negative width or height returns without changing anything.
        /// </summary>
        private void initUI(System.Windows.Size s)
        {
            try
            {
                double width = 0;
                double height = 0;
                width = s.Width;
                height = s.Height;
                if (width <= 0 || height <= 0)
                {
                    return;
                }
                btnStart.FontSize = height / 2.5;
                btnManual.FontSize = height / 2.5;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.实时数据过程);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// IDLE clears listWorkOrders, reloads orders for strLineNo and starts only if at least one
        /// order was found. Ready goes back to IDLE and resets, RUNNING pauses and Pause resumes.
        /// Error and any other state are ignored.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            switch (runningState)
            {
                case RunningState.IDLE:
                    listWorkOrders.Clear();
                    GetWorkOrder(strLineNo);
                    if (listWorkOrders.Count > 0)
                    {
                        SystemRun();
                    }
                    break;
                case RunningState.Ready:
                    // MState is written through the button's Dispatcher before SystemReset queues
                    // its work on a worker thread.
                    btnStart.Dispatcher.Invoke(() => { MState = RunningState.IDLE; });
                    SystemReset();
                    break;
                case RunningState.RUNNING:
                    PauseON();
                    break;
                case RunningState.Pause:
                    PauseOFF();
                    break;
                case RunningState.Error:
                    break;
                default:
                    break;
            }
        }

        private void btnManual_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
