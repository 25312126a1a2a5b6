/*
 * Keeps the application's dongle check state in EncryptDogState and reacts to the outcome events
 * raised by AutoScaleEncrypt. The constructor subscribes one handler per event. Each handler sets
 * the state, writes to the log, or shows a message, and some set shared flags on
 * RealTimeSoftDogNotify. AppEncryptDogCheck runs at start-up and again each time
 * DoTimerDogCheckEvent fires. WORunEncryptDogCheck runs before a work order and reads the state
 * right after the check returns. Both skip the dongle check when the machine's UUID is in NBCodes
 * or dongleCancel.ISEncrypt() returns true.
 */
using System;
using System.Linq;
using System.Windows;

namespace AutoWeighingSystem
{
    public class EncryptDogMtd //System.Object
    {
        #region Fields
        /// <summary>
        /// Source of every event handled below and of the expiry date; created and subscribed once,
        /// in the constructor.
        /// </summary>
        private AutoScaleEncryptDogMtd.AutoScaleEncrypt autoScaleEncrypt;

        /// <summary>
        /// Shared buffer for log writes; each handler clears it before adding its one line, so each
        /// write carries only that line.
        /// </summary>
        private System.Collections.ArrayList arrLog = new System.Collections.ArrayList();

        private EncryptDogCancel.EncryptDogCancel dongleCancel = new EncryptDogCancel.EncryptDogCancel();

        private string logFileName = "EncryptDogLog";
        #endregion

        #region Properties

        /// <summary>
        /// 当前加密狗状态 ture:验证通过 false验证不通过
        /// </summary>
        public bool EncryptDogState { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        public EncryptDogMtd()
        {
            this.autoScaleEncrypt = new AutoScaleEncryptDogMtd.AutoScaleEncrypt(30);
            // Handlers are attached before any check runs, so the first AppEncryptDogCheck call
            // already updates EncryptDogState.
            this.autoScaleEncrypt.DogLoginFailEvent += new AutoScaleEncryptDogMtd.AutoScaleEncrypt.AutoScaleEncryptEvents(this.AutoScaleEncrypt_DogLoginFailEvent);
            this.autoScaleEncrypt.FactoryTestEvent += new AutoScaleEncryptDogMtd.AutoScaleEncrypt.AutoScaleEncryptEvents(this.AutoScaleEncrypt_FactoryTestEvent);
            this.autoScaleEncrypt.ExpDateCheckFailEvent += new AutoScaleEncryptDogMtd.AutoScaleEncrypt.AutoScaleEncryptEvents(this.AutoScaleEncrypt_ExpDateCheckFailEvent);
            this.autoScaleEncrypt.ExpDataPastEvent += new AutoScaleEncryptDogMtd.AutoScaleEncrypt.AutoScaleEncryptEvents(this.AutoScaleEncrypt_ExpDataPastEvent);
            this.autoScaleEncrypt.DogCheckPassEvent += new AutoScaleEncryptDogMtd.AutoScaleEncrypt.AutoScaleEncryptEvents(this.AutoScaleEncrypt_DogCheckPassEvent);
            this.autoScaleEncrypt.DoTimerDogCheckEvent += new AutoScaleEncryptDogMtd.AutoScaleEncrypt.AutoScaleEncryptEvents(this.AutoScaleEncrypt_DoTimerDogCheckEvent);
        }
        #endregion
        /// <summary>
        /// Machine identifiers compared with the string from Common.FingerPrint.GetUUID(); a match
        /// makes both check methods return before the dongle check runs.
        /// </summary>
        public static string[] NBCodes = { "9E06C701-53C8-11CB-A96E-A19063A2AB9A", 
                                            "DC01EC01-53C4-11CB-A8D0-F7974BA934DA", 
                                            "4C4C4544-0050-4C10-8044-B5C04F313232",
                                            "EB3E-DBCB-8313-ED39-D323-793E-F1F5-9D78",
                                            "1777E581-54AD-11CB-B51C-B5A6F6E660BB",
                                            "4C4C4544-0034-5A10-8033-C6C04F5A5931",
                                            "39DE1481-5455-11CB-9F65-A979F9D5BEBE",
                                            "CD64CEE1-8F29-11DE-946C-818D8A02FDE3",
                                            "554C1E01-545B-11CB-B4D4-80903495553F"};    

        #region AutoScaleEncryptEvent 发生时执行的逻辑处理函数
        public void AutoScaleEncrypt_DogLoginFailEvent(object obj)
        {
            try
            {
                this.EncryptDogState = false;

                // During initial load a login failure is fatal: the user sees the message, the
                // failure is logged, and the process exits with code 0.
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isInitLoad)
                {
                    MessageBox.Show(Application.Current.FindResource("A556").ToString(), "", MessageBoxButton.OK, MessageBoxImage.Error);
                    arrLog.Clear();
                    arrLog.Add("加密狗登录验证失败,错误状态：" + obj.ToString());
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.ERROR, "EncryptDogLog");

                    Environment.Exit(0);
                    return;
                }

                // Outside initial load, DogLoginFail makes the log entry and dialog happen only
                // once; later failures do nothing while the flag stays true, because nothing in
                // this class clears it.
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.DogLoginFail == false)
                {
                    AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.DogLoginFail = true;

                    arrLog.Clear();
                    arrLog.Add("加密狗登录验证失败,错误状态：" + obj.ToString());
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.ERROR, "EncryptDogLog");

                     // Invoke builds and shows the dialog on the UI thread, whichever thread
                     // raised the event.
                     Application.Current.Dispatcher.Invoke(new Action(delegate
                     {
                         WMsgBoxDogFail wMsgBox = new WMsgBoxDogFail("", Application.Current.FindResource("A556").ToString());
                         wMsgBox.ShowDialog();
                     }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void AutoScaleEncrypt_FactoryTestEvent(object obj)
        {
            try
            {
                // A factory test counts as passing for EncryptDogState, whether obj is true or
                // false.
                this.EncryptDogState = true;

                // Convert.ToBoolean turns a null obj into false, so null takes the reset branch.
                if (Convert.ToBoolean(obj))
                {
                    AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isSoftDogPicShow = true;
                    if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isInitLoad)
                    {
                        MessageBox.Show("厂内试机中", "", MessageBoxButton.OK, MessageBoxImage.Error);
                        // Clearing isInitLoad makes later true events take the background dialog
                        // path instead of the start-up message box.
                        AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isInitLoad = false;
                    }
                    else
                    {
                        System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(delegate
                        {
                            if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isMsgShow == false)
                            {
                                AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isMsgShow = true;
                                Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    WMsgBoxDog wMsgBox = new WMsgBoxDog("系统状态", "厂内试机中");
                                    wMsgBox.ShowDialog();
                                }));
                            }

                        });
                        task.Start();
                    }
                }
                else
                {
                    AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isSoftDogPicShow = false;
                    AutoWeighingSystem.Business.Common.SystemClass.RealTimeSoftDogValue.RealTimeSoftDogNotify.isMsgShow = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 有效期验证失败逻辑处理函数
        /// </summary>
        /// <param name="obj"></param>
        public void AutoScaleEncrypt_ExpDateCheckFailEvent(object obj)
        {
            try
            {
                arrLog.Clear();
                // If obj is null, ToString throws and the catch shows the exception message; the
                // state is then left unchanged.
                arrLog.Add("加密狗有效期验证失败,错误状态：" + obj.ToString());
                // Unlike the start-up login failure, an expiry failure only logs and clears the
                // state; callers must read EncryptDogState to react.
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.ERROR, logFileName);

                this.EncryptDogState = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 有效期过期时发生
        /// </summary>
        /// <param name="obj"></param>
        public void AutoScaleEncrypt_ExpDataPastEvent(object obj)
        {
            try
            {
                arrLog.Clear();
                arrLog.Add("加密狗有效期验证失败,已过期");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.ERROR, logFileName);

                this.EncryptDogState = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void AutoScaleEncrypt_DogCheckPassEvent(object obj)
        {
            try
            {
                this.EncryptDogState = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// 定时执行加密狗检查触发事件
        /// </summary>
        /// <param name="obj"></param>
        public void AutoScaleEncrypt_DoTimerDogCheckEvent(object obj)
        {
            try
            {
                // The timer path uses the same check as start-up, including its check flag true
                // and its early return for listed machines.
                this.AppEncryptDogCheck();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 软件启动时 加密狗检测调用处理
        /// </summary>
        public void AppEncryptDogCheck()
        {
            try
            {
                // For a listed UUID or when ISEncrypt() returns true, this returns without
                // changing EncryptDogState, so the state keeps whatever value it had.
                if(NBCodes.Contains(Common.FingerPrint.GetUUID()) || this.dongleCancel.ISEncrypt())
                    return;

                this.autoScaleEncrypt.AutoScaleEncryptDogCheck(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 工单执行时加密狗检查时调用处理
        /// </summary>
        public void WORunEncryptDogCheck()
        {
            try
            {
                // Unlike AppEncryptDogCheck, this early return sets the state to true, so a work
                // order can start on these machines.
                if (NBCodes.Contains(Common.FingerPrint.GetUUID()) || this.dongleCancel.ISEncrypt())
                {
                    this.EncryptDogState = true;
                    return;
                }

                // EncryptDogState is not reset beforehand; if no handler updates it during this
                // call, the check below sees the previous value.
                this.autoScaleEncrypt.AutoScaleEncryptDogCheck(false);

                //加密狗过期发送
                if (this.EncryptDogState == false)
                {
                    arrLog.Clear();
                    arrLog.Add("工单启动失败,加密狗已过期");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.ERROR, logFileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion AutoScaleEncryptEvent

        /// <summary>
        /// 取得加密狗有效期
        /// </summary>
        /// <returns></returns>
        public string GetExpiryDate()
        {
            // Starts as an empty string, so callers get empty rather than an exception when the
            // library call fails.
            string returnString = string.Empty;

            try
            {
                returnString = this.autoScaleEncrypt.GetExpiryDate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return returnString;
        }
    }
}
