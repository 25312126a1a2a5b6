/*
 * Drives PLC coil outputs for calling, metering and discharging on sides A and B, each through its
 * own write-and-confirm routine. Every routine clears its completion flag and looks up a device
 * address by group name and device title in deviceService.listGroups. It then sends an M_Write
 * through its own FatekProtocolYH instance. It blocks for up to about five seconds polling that
 * flag, which the matching WriteSeriesDataComplete handler sets to true. If the flag is still
 * false, the routine schedules itself again on a BackgroundWorker; the aCallSequence counter lets
 * ACallON end pending ACallOFF retries.
 */
using AutoScale.BLL;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using DeviceService.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
namespace AutoWeighingSystem.Business.StationUI
{
	public partial class CustomTemplate : Control
	{
		/// <summary>
		/// Writes two zero values starting at the IO_Address of the device titled Receive in group
		/// CallB, then waits for FpCall_BOFF to confirm the write. One call holds its caller for at
		/// most one wait window; any further attempts run on background threads.
		/// </summary>
		private void Call_BOFF()
		{
			try
			{
				// Cleared before the write so that a true value left over from an earlier attempt
				// does not end this attempt's wait at once.
				isCall_BOFF = false;
				// If no group is named CallB, FirstOrDefault yields null and the listDevices
				// access throws. If there is no Receive device, device is null and
				// device.IO_Address throws. Either way the catch logs the error and no retry is
				// scheduled.
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "CallB"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "Receive").FirstOrDefault();
				((FatekProtocolYH)FpCall_BOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[2] { "0", "0" });
				// The loop runs i = 0 to 49 (4900 < 5000, but 5000 is not), checking the flag
				// before each 100 ms sleep. The wait therefore ends within about 100 ms of
				// confirmation, or after about 5000 ms without it.
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isCall_BOFF)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					// Wait blocks whichever thread called this method until the poll finishes, up
					// to about five seconds per attempt.
					task.Wait();
					task.Dispose();
				}
				// With no confirmation inside the window, the whole method runs again, including
				// the lookup and the write. There is no attempt limit, so the chain repeats
				// roughly every five seconds until the handler reports completion or an exception
				// ends it.
				if (!isCall_BOFF)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							// DoWork runs on a thread-pool thread, so this call returns after
							// scheduling the retry instead of waiting through it.
							Call_BOFF();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				// Errors go to the PLC log. A throwing attempt schedules nothing, because the
				// retry is only queued after the write and the wait complete.
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets the flag that Call_BOFF polls; pointValue is not read.
		/// </summary>
		private void FpCall_BOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			isCall_BOFF = true;
		}

		// Bumped by every ACallON so that an older ACallOFF retry chain stops rewriting 0.
		private int aCallSequence;

		/// <summary>
		/// Writes 1 to the CallingA device in group OtherParameter through FpACallON, then confirms
		/// and retries the same way as Call_BOFF.
		/// </summary>
		private void ACallON()
		{
			try
			{
				// Incremented first, so an ACallOFF retry already queued sees a changed value and
				// stops, even if this ON write later fails. Each ON retry re-enters here and bumps
				// the counter again; any change is enough to stop the OFF chain.
				Interlocked.Increment(ref aCallSequence);
				isACallON = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "CallingA").FirstOrDefault();
				((FatekProtocolYH)FpACallON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "1" });
				// This is the same 50 checks at 100 ms as in Call_BOFF.
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isACallON)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isACallON)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							ACallON();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets the flag that ACallON polls.
		/// </summary>
		private void FpACallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			isACallON = true;
		}

		/// <summary>
		/// Writes 0 to the same CallingA address that ACallON sets to 1, waiting and retrying the
		/// same way. Retries are abandoned once ACallON has run since this chain began.
		/// </summary>
		private void ACallOFF()
		{
			try
			{
				// Captured on each attempt. Because a retry only runs while the value is
				// unchanged, every attempt in one chain captures the same number.
				int aCallSeq = aCallSequence;
				isACallOFF = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "CallingA").FirstOrDefault();
				((FatekProtocolYH)FpACallOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "0" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isACallOFF)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isACallOFF)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							// Example: this chain captured 3, then an ACallON raises the counter
							// to 4. The queued retry compares 3 with 4 and returns without
							// writing, so a late 0 does not follow the 1.
							if (aCallSeq == aCallSequence)
							{
								ACallOFF();
							}
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets the flag that ACallOFF polls.
		/// </summary>
		private void FpACallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			isACallOFF = true;
		}

		/// <summary>
		/// Writes 1 to the CallingB device in OtherParameter through FpBCallON and confirms and
		/// retries like ACallON, but with no sequence counter.
		/// </summary>
		private void BCallON()
		{
			try
			{
				isBCallON = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "CallingB").FirstOrDefault();
				((FatekProtocolYH)FpBCallON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "1" });
				// Polls isBCallON for up to about five seconds, as in the routines above.
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isBCallON)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isBCallON)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							BCallON();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets the flag that BCallON polls.
		/// </summary>
		private void FpBCallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			isBCallON = true;
		}

		/// <summary>
		/// Writes 0 to CallingB through FpBCallOFF. Its retries are queued with no sequence check,
		/// unlike ACallOFF's.
		/// </summary>
		private void BCallOFF()
		{
			try
			{
				isBCallOFF = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "CallingB").FirstOrDefault();
				((FatekProtocolYH)FpBCallOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "0" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isBCallOFF)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isBCallOFF)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							BCallOFF();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets the flag that BCallOFF polls.
		/// </summary>
		private void FpBCallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			isBCallOFF = true;
		}

		/// <summary>
		/// Writes 1 to MeteringA through FpAMeteringON. The indicator state and log entry change in
		/// the completion handler, not here, so they follow the confirmed write rather than the
		/// attempt.
		/// </summary>
		private void AMeteringON()
		{
			try
			{
				isAMeteringON = false;
				// A missing OtherParameter group or MeteringA device throws here, and the catch
				// logs it and ends the chain, as in Call_BOFF.
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "MeteringA").FirstOrDefault();
				((FatekProtocolYH)FpAMeteringON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "1" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isAMeteringON)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isAMeteringON)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							AMeteringON();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Runs once per confirmed write. A write confirmed after several retries still produces
		/// one indicator update and one log entry.
		/// </summary>
		private void FpAMeteringON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.AMetering = true;
			isAMeteringON = true;
			// arrLog is replaced with a new list, so the WriteReadmeLog call gets just this one
			// message.
			arrLog = new ArrayList();
			arrLog.Add("A计量中");
			global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.DataProcessing);
		}

		/// <summary>
		/// Writes 0 to MeteringA through FpAMeteringOFF. Its handler clears AMetering and logs the
		/// end of metering.
		/// </summary>
		private void AMeteringOFF()
		{
			try
			{
				isAMeteringOFF = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "MeteringA").FirstOrDefault();
				((FatekProtocolYH)FpAMeteringOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "0" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isAMeteringOFF)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isAMeteringOFF)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							AMeteringOFF();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Mirrors the ON handler: clears AMetering, sets the flag that AMeteringOFF polls, and
		/// logs a single message in a fresh list.
		/// </summary>
		private void FpAMeteringOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.AMetering = false;
			isAMeteringOFF = true;
			arrLog = new ArrayList();
			arrLog.Add("A计量结束");
			global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.DataProcessing);
		}

		/// <summary>
		/// Writes 1 to MeteringB through FpBMeteringON. Its handler sets BMetering but, unlike side
		/// A, writes no log entry.
		/// </summary>
		private void BMeteringON()
		{
			try
			{
				isBMeteringON = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "MeteringB").FirstOrDefault();
				((FatekProtocolYH)FpBMeteringON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "1" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isBMeteringON)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isBMeteringON)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							BMeteringON();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets BMetering in lightsNotify, then the flag that BMeteringON polls.
		/// </summary>
		private void FpBMeteringON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.BMetering = true;
			isBMeteringON = true;
		}

		/// <summary>
		/// Writes 0 to MeteringB through FpBMeteringOFF. Its handler clears BMetering without
		/// logging.
		/// </summary>
		private void BMeteringOFF()
		{
			try
			{
				isBMeteringOFF = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "MeteringB").FirstOrDefault();
				((FatekProtocolYH)FpBMeteringOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "0" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isBMeteringOFF)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isBMeteringOFF)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							BMeteringOFF();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Clears BMetering, then sets the flag that BMeteringOFF polls.
		/// </summary>
		private void FpBMeteringOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.BMetering = false;
			isBMeteringOFF = true;
		}

		/// <summary>
		/// Writes 1 to DischargeA through FpADischargeON. The handler sets ADischarge in
		/// lightsNotify and logs the start of discharge.
		/// </summary>
		private void ADischargeON()
		{
			try
			{
				isADischargeON = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "DischargeA").FirstOrDefault();
				((FatekProtocolYH)FpADischargeON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "1" });
				// Same 50 polls at 100 ms; a write that is never confirmed keeps scheduling new
				// attempts without limit.
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isADischargeON)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isADischargeON)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							ADischargeON();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets ADischarge, sets the flag that ADischargeON polls, and writes one DataProcessing
		/// readme entry.
		/// </summary>
		private void FpADischargeON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.ADischarge = true;
			isADischargeON = true;
			arrLog = new ArrayList();
			arrLog.Add("A排料中");
			global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.DataProcessing);
		}

		/// <summary>
		/// Writes 0 to DischargeA through FpADischargeOFF. The handler clears ADischarge and logs
		/// the end of discharge.
		/// </summary>
		private void ADischargeOFF()
		{
			try
			{
				isADischargeOFF = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "DischargeA").FirstOrDefault();
				((FatekProtocolYH)FpADischargeOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "0" });
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isADischargeOFF)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				if (!isADischargeOFF)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							ADischargeOFF();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Clears ADischarge, sets the flag that ADischargeOFF polls, and logs one message in a
		/// fresh list.
		/// </summary>
		private void FpADischargeOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.ADischarge = false;
			isADischargeOFF = true;
			arrLog = new ArrayList();
			arrLog.Add("A排料结束");
			global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.DataProcessing);
		}

		/// <summary>
		/// Writes 1 to DischargeB through FpBDischargeON. The handler sets BDischarge without a log
		/// entry.
		/// </summary>
		private void BDischargeON()
		{
			try
			{
				isBDischargeON = false;
				DeviceService.Device.Device device = (from g in deviceService.listGroups
				where g.Name == "OtherParameter"
				select g).ToList().FirstOrDefault().listDevices.Where((DeviceService.Device.Device t) => t.Title == "DischargeB").FirstOrDefault();
				((FatekProtocolYH)FpBDischargeON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.M_Write, device.IO_Address, new string[1] { "1" });
				// Polls isBDischargeON for up to about five seconds before deciding whether to
				// retry.
				using (Task task = new Task(delegate
				{
					for (int i = 0; i * 100 < 5000; i++)
					{
						if (isBDischargeON)
						{
							break;
						}
						Thread.Sleep(100);
					}
				}))
				{
					task.Start();
					task.Wait();
					task.Dispose();
				}
				// An unconfirmed write reruns BDischargeON on a background thread, and so on until
				// confirmation.
				if (!isBDischargeON)
				{
					using (BackgroundWorker backgroundWorker = new BackgroundWorker())
					{
						backgroundWorker.DoWork += delegate
						{
							BDischargeON();
						};
						backgroundWorker.RunWorkerCompleted += delegate
						{
							backgroundWorker.Dispose();
						};
						backgroundWorker.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
			}
		}

		/// <summary>
		/// Sets BDischarge in lightsNotify, then the flag that BDischargeON polls.
		/// </summary>
		private void FpBDischargeON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
		{
			RealTimeValue.lightsNotify.BDischarge = true;
			isBDischargeON = true;
		}
	}
}
