/*
 * Seeds seven work orders and their formulas under a per-run prefix. For each window type and each
 * Mtd.ShowFormulaName setting, it builds a bare window, runs the refresh and publishes until a
 * second MQTT client sees this run's orders. It then checks the six rows received. The seeded rows
 * are deleted and the static flag is reset in the finally block, even when an assertion fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using AutoScale.DBUtility;
using Common;
using AutoWeighingSystem;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls2;
using ICMQTT;
using WoSchedule = MQTTJsonFormat.WoSchedule;
using Newtonsoft.Json;
using Xunit;

namespace Windows.Tests
{
    /// <summary>
    /// The MQTT work-order topic of AutoScaleNews and FatekWindow: WorkOrderSechdule_Refresh lists the scheduled orders and keeps the
    /// first six for SendWoSchedule, which publishes them. The window is made without its constructor (its XAML and devices don't load
    /// under Mono), with the grids or schedule slots the refresh uses, and the MQTT client as BaseWindow makes it. Whether or not
    /// Mtd.ShowFormulaName shows names on screen, FormulaNo carries the order's formula code and FormulaName its name.
    /// </summary>
    public class WoScheduleTests
    {
        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField with NonPublic
        /// only finds private fields declared on the type asked. A field declared on a base class
        /// would otherwise be missed. If no type declares the name, nothing is set and no error is
        /// raised.
        /// </summary>
        static void SetField(object o, string name, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(o, value); return; }
            }
        }

        [Fact]
        public void TopicCarriesTheFirstSixScheduledOrders()
        {
            // Eight hex characters of a new GUID give each run its own prefix. Its rows can then
            // be told apart from others and deleted with LIKE prefix%.
            string prefix = "WS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            for (int n = 1; n <= 7; n++)
            {
                // SortID runs from -1999999999 for n=1 to -1999999993 for n=7, keeping the seven
                // orders in n order and below any non-negative SortID. TargetBatchNum is 11..17,
                // and only order 1 gets OrderState 2.
                DbHelperMySQL.ExecuteSql("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, TargetBatchNum, OrderState, SortID) VALUES (@W, @P, @B, @S, @Sort)",
                    DbHelperMySQL.Param("@W", prefix + n), DbHelperMySQL.Param("@P", prefix + "P-" + n), DbHelperMySQL.Param("@B", 10 + n),
                    DbHelperMySQL.Param("@S", n == 1 ? 2 : 1), DbHelperMySQL.Param("@Sort", -2000000000 + n));
                // The formula's FormulaCode equals the order's ProductNo, so the expected
                // FormulaNo is prefix+"P-"+n and FormulaName is "N-"+n.
                DbHelperMySQL.ExecuteSql("INSERT INTO Formula (GUID, FormulaCode, FormulaName) VALUES (@W, @P, @N)",
                    DbHelperMySQL.Param("@W", prefix + n), DbHelperMySQL.Param("@P", prefix + "P-" + n), DbHelperMySQL.Param("@N", "N-" + n));
            }
            try
            {
                // Two window types times two flag values give four runs, each with a fresh window
                // and fresh clients.
                foreach (Type type in new[] { typeof(AutoScaleNews), typeof(FatekWindow) })
                    foreach (bool showName in new[] { false, true })
                    {
                        Mtd.ShowFormulaName = showName;
                        // The window is allocated without running any constructor or field
                        // initializer, so only the fields set below are non-null.
                        object window = FormatterServices.GetUninitializedObject(type);
                        SetField(window, "dgWorkOrderlist", new ucWorkOrderList());
                        SetField(window, "dgRubberlist", new ucRubberList());
                        SetField(window, "WoScheduleRealTime", new AutoWeighingSystem.WindowClass.WoSchedule());
                        // Each client gets a new GUID clientId, because an MQTT broker drops an
                        // existing connection when another connects with the same id.
                        ClientOptions options = new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = MQTTSetting.IP, port = MQTTSetting.port, pwd = MQTTSetting.pwd, uid = MQTTSetting.uid };
                        SetField(window, "icmqttRealTime", new ICClient(options));
                        MethodInfo sendWoSchedule = type.GetMethod("SendWoSchedule", BindingFlags.Instance | BindingFlags.NonPublic);

                        ICClient monitor = new ICClient(new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = MQTTSetting.IP, port = MQTTSetting.port, pwd = MQTTSetting.pwd, uid = MQTTSetting.uid });
                        string topic = string.Format("monitor/json/M/{0}/WoSchedule", SystemSetting.MachineID);
                        var received = new BlockingCollection<string>();
                        // Only messages on the WoSchedule topic for this machine are queued.
                        monitor.MessageReceived += (t, payload) => { if (t == topic) received.Add(payload); };
                        monitor.Subscribe(topic);

                        // The refresh is called with a single null argument.
                        type.GetMethod("WorkOrderSechdule_Refresh", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(window, new object[] { null });
                        List<WoSchedule> rows = null;
                        // Retries for up to 15 s: each pass publishes, waits up to 200 ms for a
                        // message, then sleeps 100 ms. It stops once the first row is this run's
                        // order 1, so a payload whose first row is some other order does not end
                        // the wait.
                        for (DateTime end = DateTime.Now.AddSeconds(15); DateTime.Now < end && (rows == null || rows[0].WorkOrderNo != prefix + "1"); Thread.Sleep(100))
                        {
                            sendWoSchedule.Invoke(window, null);
                            string message;
                            if (received.TryTake(out message, 200)) rows = JsonConvert.DeserializeObject<List<WoSchedule>>(message);
                        }

                        // rows stays null when nothing arrived within the 15 s.
                        Assert.NotNull(rows);
                        // Each row is flattened to one string that includes the type name, so a
                        // failure names the window. For n=1 the expected string is
                        // "AutoScaleNews|1|"+prefix+"1|"+prefix+"P-1|N-1|11|2", and exactly six
                        // rows must match in order.
                        Assert.Equal(Enumerable.Range(1, 6).Select(n => string.Join("|", type.Name, n, prefix + n, prefix + "P-" + n, "N-" + n, 10 + n, n == 1 ? 2 : 1)),
                            rows.Select(r => string.Join("|", type.Name, r.SerialNo, r.WorkOrderNo, r.FormulaNo, r.FormulaName, r.Batch, r.OrderState)));
                    }
            }
            finally
            {
                // Mtd.ShowFormulaName is static, so it is set back for later tests.
                Mtd.ShowFormulaName = false;
                DbHelperMySQL.ExecuteSql("DELETE FROM WorkOrder WHERE WorkOrderNo LIKE @W", DbHelperMySQL.Param("@W", prefix + "%"));
                DbHelperMySQL.ExecuteSql("DELETE FROM Formula WHERE GUID LIKE @W", DbHelperMySQL.Param("@W", prefix + "%"));
            }
        }
    }
}
