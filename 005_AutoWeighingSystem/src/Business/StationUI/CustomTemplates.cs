/*
 * Reacts to PLC connection changes for a station control and starts periodic device reads. On
 * disconnect, the control is switched to a red ERROR look with its button disabled, done on the UI
 * thread. On reconnect while in Error, MState is re-assigned so its setter runs again.
 * GetRealTimeReadValue caches four named device groups from deviceService, then starts a
 * background task that reads through RealTimeReadValue about once a second.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.GroupDevice;
using DeviceService.Device;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoWeighingSystem.Business.StationUI
{
    public partial class CustomTemplate : Control
    {
        private void isPLCStateChange(bool isConnection)
        {
            try
            {
                // Nothing changes when connected outside Error or disconnected while already in
                // Error, so repeated calls with the same value do nothing.
                if (isConnection)
                {
                    if (runningState == PropertyUI.RunningState.Error)
                    {
                        // Assigning MState its own value re-runs its setter.
                        MState = MState;
                    }
                }
                else
                {
                    if (runningState != PropertyUI.RunningState.Error)
                    {
                        if (btnStart != null)
                        {
                            // Invoke applies the changes synchronously on the button's UI thread;
                            // if btnStart is null, the Error state is not entered.
                            btnStart.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleName = "ERROR";
                                runningState = PropertyUI.RunningState.Error;
                                btnEnable = false;
                                b_Color = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                f_Color = new SolidColorBrush(Colors.White);
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        private void GetRealTimeReadValue()
        {
            try
            {
                // FirstOrDefault leaves the field null when no group has that name.
                gScaleValue = deviceService.listGroups.Where(g => g.Name == "ScaleValue").ToList().FirstOrDefault();
                gMeasurement = deviceService.listGroups.Where(g => g.Name == "Measurement").ToList().FirstOrDefault();
                gAlarm = deviceService.listGroups.Where(g => g.Name == "Alarm").ToList().FirstOrDefault();
                gHandshake = deviceService.listGroups.Where(g => g.Name == "Handshake").ToList().FirstOrDefault();

                Task read = new Task(() =>
                {
                    while (true)
                    {
                        try
                        {
                            // Each pass calls Dispose, then GetMoreDeviceValue; a failure in
                            // either is logged and the loop continues.
                            RealTimeReadValue.Dispose();
                            RealTimeReadValue.GetMoreDeviceValue();
                        }
                        catch (Exception loopEx)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(loopEx, global::Common.Log.LogType.Error);
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                read.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
    }
}
