/*
 * Holds the state of the MasterTest control: device services, protocol command objects, monitors,
 * notifiers, scale objects and write-only flags that switch measurement on or off for each scale
 * type and slot. Each of the 36 measurement setters keeps a backing bool and calls MeasurementON
 * or MeasurementOFF only when the incoming value differs, so writing the same value again sends
 * nothing. MState stores the running state in a dependency property. On the start button's
 * dispatcher it copies that state into runningState and RealTimeValue.runningState, then restyles
 * the button. Four events are declared for other code to subscribe to.
 */
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using AutoWeighingSystem.Model;
using System;
using System.Collections;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FatekProtocol = DeviceService.FatekProtocol;

namespace AutoWeighingSystem.Business.StationUI
{
	public partial class MasterTest : UserControl
	{
		/// <summary>
		/// Formula type codes are strings, not numbers. The host, deputy and liquid setters pass
		/// "1", "2" and "3" as literals rather than through these constants, so editing a constant
		/// here does not change what those setters send.
		/// </summary>
		private const string hostFormulaType = "1";

		private const string deputyFormulaType = "2";

		private const string liquidFormulaType = "3";

		/// <summary>
		/// None of the measurement setters below pass the "0" code.
		/// </summary>
		private const string manualFormulaType = "0";

		/// <summary>
		/// Three separate service instances are kept, one each for the general, rubber and
		/// data-collection roles named by the fields, so each can be set up and used independently.
		/// </summary>
		private Common.SystemClass.DeviceService deviceService;

		private Common.SystemClass.DeviceService RubberdeviceService;

		private Common.SystemClass.DeviceService DataCollectiondeviceService;

		private string[] strLineNo;

		private ArrayList arrLog;

		private MasterMonitor MMReadPLC;

		private MasterMonitor MMRubberReadPLC;

		private FatekProtocol FpConnectionStatus;

		private ReadMonitor RMPLCManual;

		private ReadMonitor RMPLCAuto;

		/// <summary>
		/// Each protocol field holds one object per command rather than one object with a
		/// parameter, so every command that is sent has its own field.
		/// </summary>
		private FatekProtocol FpAutoManual;

		/// <summary>
		/// Pause uses a pair of objects, one per direction. The same ON/OFF pairing repeats for
		/// system ready, both calls, both metering commands, both discharge commands and both
		/// discharge-ready commands.
		/// </summary>
		private FatekProtocol FpPauseON;

		private FatekProtocol FpPauseOFF;

		private FatekProtocol FpAlarm;

		private FatekProtocol FpRealTimeWeighing;

		private FatekProtocol FpRubberRealTimeWeighing;

		private FatekProtocol FpRealTimeMeasurement;

		/// <summary>
		/// Restart, metering stop, discharge complete and remote discharge complete each pair a
		/// Group with a MasterNotify, declared side by side.
		/// </summary>
		private Group RestartGroup;

		private MasterNotify MNRestart;

		private FatekProtocol FpSystemReset;

		private Group MeteringStopGroup;

		private MasterNotify MNMeteringStop;

		private FatekProtocol FpSystemReadyON;

		private FatekProtocol FpSystemReadyOFF;

		private ReadMonitor RMPLCRUNNING;

		/// <summary>
		/// Host, deputy and liquid each pair a DeviceParam with a MainScale; rubber pairs a
		/// DeviceParam with a RubberStation instead.
		/// </summary>
		private DeviceParam HostDeviceParm;

		private MainScale HostScale;

		private DeviceParam DeputyDeviceParm;

		private MainScale DeputyScale;

		private DeviceParam LiquidDeviceParm;

		private MainScale LiquidScale;

		private RubberStation Rubber_Station;

		private DeviceParam RubberDeviceParm;

		/// <summary>
		/// Call A and call B each have the same set of fields: a ReadMoreMonitor, an ON and an OFF
		/// protocol object, a Device and a RequestNotify.
		/// </summary>
		private ReadMoreMonitor RMMCall_A;

		private FatekProtocol FpCall_AON;

		private FatekProtocol FpCall_AOFF;

		private Device Call_ADevice;

		private RequestNotify RNCall_ADevice;

		private ReadMoreMonitor RMMCall_B;

		private FatekProtocol FpCall_BON;

		private FatekProtocol FpCall_BOFF;

		private Device Call_BDevice;

		private RequestNotify RNCall_BDevice;

		private FatekProtocol FpACallON;

		private FatekProtocol FpACallOFF;

		private FatekProtocol FpBCallON;

		private FatekProtocol FpBCallOFF;

		private FatekProtocol FpAMeteringON;

		private FatekProtocol FpAMeteringOFF;

		private FatekProtocol FpBMeteringON;

		private FatekProtocol FpBMeteringOFF;

		private FatekProtocol FpADischargeON;

		private FatekProtocol FpADischargeOFF;

		private FatekProtocol FpBDischargeON;

		private FatekProtocol FpBDischargeOFF;

		private FatekProtocol FpDischargeReadyON;

		private FatekProtocol FpDischargeReadyOFF;

		private FatekProtocol FpDischargeBReadyON;

		private FatekProtocol FpDischargeBReadyOFF;

		private Group DischargeCompleteGroup;

		private MasterNotify MNDischargeComplete;

		private Group RemoteDischargeCompleteGroup;

		private MasterNotify MNRemoteDischargeComplete;

		private MasterDataCollection masterDc;

		/// <summary>
		/// The MState setter writes this field in every case it handles. Assigning the field
		/// directly leaves the dependency property, RealTimeValue.runningState and the start button
		/// unchanged.
		/// </summary>
		public RunningState runningState;


		/// <summary>
		/// Every backing flag starts false, so a first write of false does nothing and a first
		/// write of true calls MeasurementON.
		/// </summary>
		private bool _HostMeasurement_NO_1;

		/// <summary>
		/// Example: setting this to true calls MeasurementON("1", 1) and stores true. Setting true
		/// again does nothing. Setting false then calls MeasurementOFF("1", 1). There is no getter,
		/// so the backing field is the only record of the last value applied.
		/// </summary>
		public bool HostMeasurement_NO_1
		{
			set
			{
				if (_HostMeasurement_NO_1 != value)
				{
					if (value)
					{
						MeasurementON("1", 1);
					}
					else
					{
						MeasurementOFF("1", 1);
					}
					// The flag is stored after the call. If MeasurementON or MeasurementOFF
					// throws, the old value stays, and the next write of the same value tries the
					// call again.
					_HostMeasurement_NO_1 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_2;

		public bool HostMeasurement_NO_2
		{
			set
			{
				if (_HostMeasurement_NO_2 != value)
				{
					if (value)
					{
						MeasurementON("1", 2);
					}
					else
					{
						MeasurementOFF("1", 2);
					}
					_HostMeasurement_NO_2 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_3;

		public bool HostMeasurement_NO_3
		{
			set
			{
				if (_HostMeasurement_NO_3 != value)
				{
					if (value)
					{
						MeasurementON("1", 3);
					}
					else
					{
						MeasurementOFF("1", 3);
					}
					_HostMeasurement_NO_3 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_4;

		public bool HostMeasurement_NO_4
		{
			set
			{
				if (_HostMeasurement_NO_4 != value)
				{
					if (value)
					{
						MeasurementON("1", 4);
					}
					else
					{
						MeasurementOFF("1", 4);
					}
					_HostMeasurement_NO_4 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_5;

		public bool HostMeasurement_NO_5
		{
			set
			{
				if (_HostMeasurement_NO_5 != value)
				{
					if (value)
					{
						MeasurementON("1", 5);
					}
					else
					{
						MeasurementOFF("1", 5);
					}
					_HostMeasurement_NO_5 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_6;

		public bool HostMeasurement_NO_6
		{
			set
			{
				if (_HostMeasurement_NO_6 != value)
				{
					if (value)
					{
						MeasurementON("1", 6);
					}
					else
					{
						MeasurementOFF("1", 6);
					}
					_HostMeasurement_NO_6 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_7;

		public bool HostMeasurement_NO_7
		{
			set
			{
				if (_HostMeasurement_NO_7 != value)
				{
					if (value)
					{
						MeasurementON("1", 7);
					}
					else
					{
						MeasurementOFF("1", 7);
					}
					_HostMeasurement_NO_7 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_8;

		public bool HostMeasurement_NO_8
		{
			set
			{
				if (_HostMeasurement_NO_8 != value)
				{
					if (value)
					{
						MeasurementON("1", 8);
					}
					else
					{
						MeasurementOFF("1", 8);
					}
					_HostMeasurement_NO_8 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_9;

		public bool HostMeasurement_NO_9
		{
			set
			{
				if (_HostMeasurement_NO_9 != value)
				{
					if (value)
					{
						MeasurementON("1", 9);
					}
					else
					{
						MeasurementOFF("1", 9);
					}
					_HostMeasurement_NO_9 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_10;

		public bool HostMeasurement_NO_10
		{
			set
			{
				if (_HostMeasurement_NO_10 != value)
				{
					if (value)
					{
						MeasurementON("1", 10);
					}
					else
					{
						MeasurementOFF("1", 10);
					}
					_HostMeasurement_NO_10 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_11;

		public bool HostMeasurement_NO_11
		{
			set
			{
				if (_HostMeasurement_NO_11 != value)
				{
					if (value)
					{
						MeasurementON("1", 11);
					}
					else
					{
						MeasurementOFF("1", 11);
					}
					_HostMeasurement_NO_11 = value;
				}
			}
		}

		private bool _HostMeasurement_NO_12;

		public bool HostMeasurement_NO_12
		{
			set
			{
				if (_HostMeasurement_NO_12 != value)
				{
					if (value)
					{
						MeasurementON("1", 12);
					}
					else
					{
						MeasurementOFF("1", 12);
					}
					_HostMeasurement_NO_12 = value;
				}
			}
		}

		/// <summary>
		/// Deputy setters follow the host pattern but pass "2", the same value as
		/// deputyFormulaType, with slots 1 to 12.
		/// </summary>
		private bool _DeputyMeasurement_NO_1;

		public bool DeputyMeasurement_NO_1
		{
			set
			{
				if (_DeputyMeasurement_NO_1 != value)
				{
					if (value)
					{
						MeasurementON("2", 1);
					}
					else
					{
						MeasurementOFF("2", 1);
					}
					_DeputyMeasurement_NO_1 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_2;

		public bool DeputyMeasurement_NO_2
		{
			set
			{
				if (_DeputyMeasurement_NO_2 != value)
				{
					if (value)
					{
						MeasurementON("2", 2);
					}
					else
					{
						MeasurementOFF("2", 2);
					}
					_DeputyMeasurement_NO_2 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_3;

		public bool DeputyMeasurement_NO_3
		{
			set
			{
				if (_DeputyMeasurement_NO_3 != value)
				{
					if (value)
					{
						MeasurementON("2", 3);
					}
					else
					{
						MeasurementOFF("2", 3);
					}
					_DeputyMeasurement_NO_3 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_4;

		public bool DeputyMeasurement_NO_4
		{
			set
			{
				if (_DeputyMeasurement_NO_4 != value)
				{
					if (value)
					{
						MeasurementON("2", 4);
					}
					else
					{
						MeasurementOFF("2", 4);
					}
					_DeputyMeasurement_NO_4 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_5;

		public bool DeputyMeasurement_NO_5
		{
			set
			{
				if (_DeputyMeasurement_NO_5 != value)
				{
					if (value)
					{
						MeasurementON("2", 5);
					}
					else
					{
						MeasurementOFF("2", 5);
					}
					_DeputyMeasurement_NO_5 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_6;

		public bool DeputyMeasurement_NO_6
		{
			set
			{
				if (_DeputyMeasurement_NO_6 != value)
				{
					if (value)
					{
						MeasurementON("2", 6);
					}
					else
					{
						MeasurementOFF("2", 6);
					}
					_DeputyMeasurement_NO_6 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_7;

		public bool DeputyMeasurement_NO_7
		{
			set
			{
				if (_DeputyMeasurement_NO_7 != value)
				{
					if (value)
					{
						MeasurementON("2", 7);
					}
					else
					{
						MeasurementOFF("2", 7);
					}
					_DeputyMeasurement_NO_7 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_8;

		public bool DeputyMeasurement_NO_8
		{
			set
			{
				if (_DeputyMeasurement_NO_8 != value)
				{
					if (value)
					{
						MeasurementON("2", 8);
					}
					else
					{
						MeasurementOFF("2", 8);
					}
					_DeputyMeasurement_NO_8 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_9;

		public bool DeputyMeasurement_NO_9
		{
			set
			{
				if (_DeputyMeasurement_NO_9 != value)
				{
					if (value)
					{
						MeasurementON("2", 9);
					}
					else
					{
						MeasurementOFF("2", 9);
					}
					_DeputyMeasurement_NO_9 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_10;

		public bool DeputyMeasurement_NO_10
		{
			set
			{
				if (_DeputyMeasurement_NO_10 != value)
				{
					if (value)
					{
						MeasurementON("2", 10);
					}
					else
					{
						MeasurementOFF("2", 10);
					}
					_DeputyMeasurement_NO_10 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_11;

		public bool DeputyMeasurement_NO_11
		{
			set
			{
				if (_DeputyMeasurement_NO_11 != value)
				{
					if (value)
					{
						MeasurementON("2", 11);
					}
					else
					{
						MeasurementOFF("2", 11);
					}
					_DeputyMeasurement_NO_11 = value;
				}
			}
		}

		private bool _DeputyMeasurement_NO_12;

		public bool DeputyMeasurement_NO_12
		{
			set
			{
				if (_DeputyMeasurement_NO_12 != value)
				{
					if (value)
					{
						MeasurementON("2", 12);
					}
					else
					{
						MeasurementOFF("2", 12);
					}
					_DeputyMeasurement_NO_12 = value;
				}
			}
		}

		/// <summary>
		/// Liquid setters pass "3", the same value as liquidFormulaType, with slots 1 to 12.
		/// </summary>
		private bool _LiquidMeasurement_NO_1;

		public bool LiquidMeasurement_NO_1
		{
			set
			{
				if (_LiquidMeasurement_NO_1 != value)
				{
					if (value)
					{
						MeasurementON("3", 1);
					}
					else
					{
						MeasurementOFF("3", 1);
					}
					_LiquidMeasurement_NO_1 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_2;

		public bool LiquidMeasurement_NO_2
		{
			set
			{
				if (_LiquidMeasurement_NO_2 != value)
				{
					if (value)
					{
						MeasurementON("3", 2);
					}
					else
					{
						MeasurementOFF("3", 2);
					}
					_LiquidMeasurement_NO_2 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_3;

		public bool LiquidMeasurement_NO_3
		{
			set
			{
				if (_LiquidMeasurement_NO_3 != value)
				{
					if (value)
					{
						MeasurementON("3", 3);
					}
					else
					{
						MeasurementOFF("3", 3);
					}
					_LiquidMeasurement_NO_3 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_4;

		public bool LiquidMeasurement_NO_4
		{
			set
			{
				if (_LiquidMeasurement_NO_4 != value)
				{
					if (value)
					{
						MeasurementON("3", 4);
					}
					else
					{
						MeasurementOFF("3", 4);
					}
					_LiquidMeasurement_NO_4 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_5;

		public bool LiquidMeasurement_NO_5
		{
			set
			{
				if (_LiquidMeasurement_NO_5 != value)
				{
					if (value)
					{
						MeasurementON("3", 5);
					}
					else
					{
						MeasurementOFF("3", 5);
					}
					_LiquidMeasurement_NO_5 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_6;

		public bool LiquidMeasurement_NO_6
		{
			set
			{
				if (_LiquidMeasurement_NO_6 != value)
				{
					if (value)
					{
						MeasurementON("3", 6);
					}
					else
					{
						MeasurementOFF("3", 6);
					}
					_LiquidMeasurement_NO_6 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_7;

		public bool LiquidMeasurement_NO_7
		{
			set
			{
				if (_LiquidMeasurement_NO_7 != value)
				{
					if (value)
					{
						MeasurementON("3", 7);
					}
					else
					{
						MeasurementOFF("3", 7);
					}
					_LiquidMeasurement_NO_7 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_8;

		public bool LiquidMeasurement_NO_8
		{
			set
			{
				if (_LiquidMeasurement_NO_8 != value)
				{
					if (value)
					{
						MeasurementON("3", 8);
					}
					else
					{
						MeasurementOFF("3", 8);
					}
					_LiquidMeasurement_NO_8 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_9;

		public bool LiquidMeasurement_NO_9
		{
			set
			{
				if (_LiquidMeasurement_NO_9 != value)
				{
					if (value)
					{
						MeasurementON("3", 9);
					}
					else
					{
						MeasurementOFF("3", 9);
					}
					_LiquidMeasurement_NO_9 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_10;

		public bool LiquidMeasurement_NO_10
		{
			set
			{
				if (_LiquidMeasurement_NO_10 != value)
				{
					if (value)
					{
						MeasurementON("3", 10);
					}
					else
					{
						MeasurementOFF("3", 10);
					}
					_LiquidMeasurement_NO_10 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_11;

		public bool LiquidMeasurement_NO_11
		{
			set
			{
				if (_LiquidMeasurement_NO_11 != value)
				{
					if (value)
					{
						MeasurementON("3", 11);
					}
					else
					{
						MeasurementOFF("3", 11);
					}
					_LiquidMeasurement_NO_11 = value;
				}
			}
		}

		private bool _LiquidMeasurement_NO_12;

		public bool LiquidMeasurement_NO_12
		{
			set
			{
				if (_LiquidMeasurement_NO_12 != value)
				{
					if (value)
					{
						MeasurementON("3", 12);
					}
					else
					{
						MeasurementOFF("3", 12);
					}
					_LiquidMeasurement_NO_12 = value;
				}
			}
		}

		/// <summary>
		/// The getter reads the dependency property directly and is not marshalled through a
		/// dispatcher. Reading a WPF dependency property from a thread other than its own raises an
		/// exception.
		/// </summary>
		public RunningState MState
		{
			get
			{
				// The stored value is unboxed to RunningState, so the property must hold that
				// type.
				return (RunningState)GetValue(xStateMachine);
			}
			set
			{
				// Dispatcher.Invoke runs the store and the button update synchronously on the
				// button's thread. The setter can therefore be called from a thread other than the
				// UI thread, and it returns only after the update has finished.
				btnStart.Dispatcher.Invoke((Action)delegate
				{
					// The value is stored first, and the switch then reads MState back. The
					// branches therefore act on the value the property actually holds, even if the
					// property changes it on the way in.
					SetValue(xStateMachine, value);
					// A value with no case here is still stored, but runningState,
					// RealTimeValue.runningState and the button keep whatever the previous state
					// set.
					switch (MState)
					{
					case RunningState.IDLE:
						// FindResource looks up the button text in the application resources and
						// throws if the key is absent. The text therefore follows whichever
						// resource dictionary is loaded.
						btnStart.Content = Application.Current.FindResource("W0510").ToString();
						runningState = RunningState.IDLE;
						RealTimeValue.runningState = RunningState.IDLE;
						// Every handled state enables the button, so a button disabled elsewhere
						// comes back on at the next state change.
						btnStart.IsEnabled = true;
						btnStart.Foreground = new SolidColorBrush(Colors.White);
						// IDLE and MANUAL share this background (230, 146, 4) with white text, so
						// only the resource text tells them apart on the button.
						btnStart.Background = new SolidColorBrush(Color.FromRgb(230, 146, 4));
						break;
					case RunningState.Ready:
						btnStart.Content = Application.Current.FindResource("W0511").ToString();
						runningState = RunningState.Ready;
						RealTimeValue.runningState = RunningState.Ready;
						btnStart.IsEnabled = true;
						btnStart.Foreground = new SolidColorBrush(Colors.White);
						// Ready is the only handled state with this background (0, 51, 153).
						btnStart.Background = new SolidColorBrush(Color.FromRgb(0, 51, 153));
						break;
					case RunningState.RUNNING:
						btnStart.Content = Application.Current.FindResource("W0512").ToString();
						runningState = RunningState.RUNNING;
						RealTimeValue.runningState = RunningState.RUNNING;
						btnStart.IsEnabled = true;
						btnStart.Foreground = new SolidColorBrush(Colors.Black);
						// RUNNING and Pause share background (102, 204, 0) with black text, so
						// only the resource text tells them apart.
						btnStart.Background = new SolidColorBrush(Color.FromRgb(102, 204, 0));
						break;
					case RunningState.Pause:
						btnStart.Content = Application.Current.FindResource("W0513").ToString();
						runningState = RunningState.Pause;
						RealTimeValue.runningState = RunningState.Pause;
						btnStart.IsEnabled = true;
						btnStart.Foreground = new SolidColorBrush(Colors.Black);
						btnStart.Background = new SolidColorBrush(Color.FromRgb(102, 204, 0));
						break;
					case RunningState.MANUAL:
						btnStart.Content = Application.Current.FindResource("W0515").ToString();
						runningState = RunningState.MANUAL;
						RealTimeValue.runningState = RunningState.MANUAL;
						btnStart.IsEnabled = true;
						btnStart.Foreground = new SolidColorBrush(Colors.White);
						btnStart.Background = new SolidColorBrush(Color.FromRgb(230, 146, 4));
						break;
					}
				});
			}
		}

		/// <summary>
		/// A field-like event is null until something subscribes, so code that raises it has to
		/// allow for no handlers.
		/// </summary>
		public event RefreshScheduleEventArgs RefreshSchedule;

		public event WorkBatchEventArgs UpdateWorkBatch;

		/// <summary>
		/// The rubber and host material events share one delegate type, so a handler written for
		/// one can be attached to the other.
		/// </summary>
		public event MaterialMeterChangeEventArgs RubberMaterialChange;

		public event MaterialMeterChangeEventArgs HostMaterialChange;
	}
}
