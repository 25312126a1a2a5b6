/*
 * Sends the material being weighed on the rubber or main scale to MES real-time data collection,
 * and simulates key presses. MaterialChange writes two records, material number and set weight, on
 * a thread-pool task through UpdateMachineState under the 配料系统 machine type; KeyboardSend wraps
 * the Win32 keybd_event call.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.StationUI;
using Common;

namespace AutoWeighingSystem.Forms.Classes
{
    public partial class Class1
    {
        /// <summary>
        /// MES:胶料秤换料。正在称的物料与设定重量作为配料系统的实时值写给 MES(RealTimeDataCollection,同 StationState 写的机台状态)
        /// </summary>
        public void ms_RubberMaterialChange(string MaterialNo, decimal MaterialWeight, int Batch)
        {
            // The Rubber prefix gives attribute IDs RubberMaterialNo and RubberMaterialWeight.
            MaterialChange("Rubber", MaterialNo, MaterialWeight, Batch);
        }

        /// <summary>
        /// MES:主秤换料,同上
        /// </summary>
        public void ms_HostMaterialChange(string MaterialNo, decimal MaterialWeight, int Batch)
        {
            MaterialChange("Host", MaterialNo, MaterialWeight, Batch);
        }

        private void MaterialChange(string scale, string MaterialNo, decimal MaterialWeight, int Batch)
        {
            // 在称量流程的线程上触发,写库放到后台
            Task.Run(() =>
            {
                // Errors are logged as database errors and not rethrown; if the number write
                // throws, the weight write is skipped too.
                try
                {
                    B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
                    // Each ID doubles as the attribute name; the weight is sent as decimal text,
                    // e.g. 12.50 becomes "12.50".
                    foreach (var item in new[] { new { ID = scale + "MaterialNo", Value = MaterialNo }, new { ID = scale + "MaterialWeight", Value = MaterialWeight.ToString() } })
                    {
                        // The work order is read when the task runs, not when the change was
                        // raised.
                        b_WeighingRecord.UpdateMachineState(new DataCollectionModel
                        {
                            LineID = SystemSetting.MachineID,
                            MachineType = (int)RealMachineType.配料系统,
                            WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo,
                            Batch = Batch,
                            AttributeID = item.ID,
                            AttributeName = item.ID,
                            AttributeValue = item.Value
                        });
                    }
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库);
                }
            });
        }

        /// <summary>
        /// 模拟键盘按键（ucMenu3/ucMenu 用来按下并放开 Windows 键，叫出系统开始菜单）
        /// </summary>
        public static class KeyboardSend
        {
            [DllImport("user32.dll")]
            private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

            private const int KEYEVENTF_EXTENDEDKEY = 0x0001;
            private const int KEYEVENTF_KEYUP = 0x0002;

            public static void KeyDown(Keys vKey)
            {
                // The byte cast keeps the key code and drops modifier flags; a KeyDown without
                // KeyUp leaves the key held.
                keybd_event((byte)vKey, 0, KEYEVENTF_EXTENDEDKEY, 0);
            }

            public static void KeyUp(Keys vKey)
            {
                // Adding KEYEVENTF_KEYUP gives flags 0x0003, which releases the key.
                keybd_event((byte)vKey, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
            }
        }
    }
}
