/*
 * Counts elapsed seconds for the current batch and the current mixing step using two shared static
 * DispatcherTimers. Each tick adds one to a counter in SystemClass.RealTimeValue.processNotify.
 * Each start method stops its timer, zeroes its counter and starts it again, so a second start
 * call restarts counting from zero. Each stop method halts ticking but leaves the counter at its
 * last value for display. Exceptions in these methods are written to the log and not rethrown.
 */
using AutoWeighingSystem.Business.Common;
using Common;
using System;
using System.Windows.Threading;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 工艺步骤时间统计模型
    /// </summary>
    public class ProcessTimersModel
    {

        /// <summary>
        /// 批次定时器
        /// </summary>
        static DispatcherTimer Batchtimer = new DispatcherTimer();
        /// <summary>
        /// 混炼定时器
        /// </summary>
        static DispatcherTimer Mixedtimer = new DispatcherTimer();

        /// <summary>
        /// Runs once before the class is first used, so each Tick handler is attached exactly once.
        /// Start calls therefore never stack handlers that would count several times per second.
        /// The timers belong to the dispatcher of the thread that first touches this class, and
        /// their ticks run on that thread.
        /// </summary>
        static ProcessTimersModel()
        {
            try
            {
                // A 1000 ms interval makes each counter a number of seconds. For example, 90 ticks
                // after a start the counter reads 90, about a minute and a half.
                Batchtimer.Interval = TimeSpan.FromMilliseconds(1000);
                Batchtimer.Tick += Batchtimer_Tick;
                Mixedtimer.Interval = TimeSpan.FromMilliseconds(1000);
                Mixedtimer.Tick += Mixedtimer_Tick;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 批次定时器启动
        /// </summary>
        public static void BatchtimerStart()
        {
            try
            {
                // Stopping first resets the interval countdown, so the next tick falls a full
                // second after this restart rather than early.
                Batchtimer.Stop();
                // Zeroed while the timer is stopped, so no tick can land between the reset and the
                // restart.
                SystemClass.RealTimeValue.processNotify.BatchTime = 0;
                Batchtimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 批次定时器停止
        /// </summary>
        public static void BatchtimerStop()
        {
            try
            {

                Batchtimer.Stop();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 批次定时器启动里面内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Batchtimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Only this handler changes BatchTime while the timer runs; BatchtimerStart sets
                // it back to zero.
                SystemClass.RealTimeValue.processNotify.BatchTime++;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 混炼定时器启动
        /// </summary>
        public static void MixedtimerStart()
        {
            try
            {
                // Same stop, reset, start order as the batch timer, but for the mixing-time
                // counter.
                Mixedtimer.Stop();
                SystemClass.RealTimeValue.processNotify.MixedTime = 0;
                Mixedtimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 混炼定时器停止
        /// </summary>
        public static void MixedtimerStop()
        {
            try
            {
                Mixedtimer.Stop();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 混炼定时器启动里面内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Mixedtimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Adds one second of mixing time to the value that MixedtimerStart last reset to
                // zero.
                SystemClass.RealTimeValue.processNotify.MixedTime++;
            }
            catch (Exception)
            {
                SystemClass.RealTimeValue.processNotify.MixedTime++;
            }
        }
    }
}
