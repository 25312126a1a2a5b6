using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using AutoScale.BLL.AWS;
using AutoScale.DBUtility;
using AutoWeighingSystem.Business.Common.SystemClass;
using WorkOrderNotify = AutoWeighingSystem.WindowClass.WorkOrderNotify;
using ICMQTT;
using WoSchedule = MQTTJsonFormat.WoSchedule;
using Newtonsoft.Json;
using Xunit;

namespace Windows.Tests
{
    /// <summary>
    /// The MQTT work-order topic of AutoScaleNews: WorkOrderSechdule_Refresh lists GetWorkOrderListNew and keeps the first six in
    /// RealTimeValue.listWinClassWorkOrderNotifys; SendWoSchedule publishes that list. The window is WPF and does not load under Mono:
    /// these are the steps of the two methods that do, against the database and the broker.
    /// </summary>
    public class WoScheduleTests
    {
        [Fact]
        public void TopicCarriesTheScheduledOrders()
        {
            string prefix = "WS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DbHelperMySQL.ExecuteSql("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, TargetBatchNum, FinishBatchNum, OrderState, SortID) VALUES " +
                "(@W1, 'P-100', 10, 4, 2, -2000000030), (@W2, 'P-200', 5, 0, 1, -2000000020)", DbHelperMySQL.Param("@W1", prefix + "1"), DbHelperMySQL.Param("@W2", prefix + "2"));
            try
            {
                // WorkOrderSechdule_Refresh
                ObservableCollection<WorkOrderNotify> listW = new ObservableCollection<WorkOrderNotify>();
                int i = 1;
                foreach (DataRow dr in new B_MainForm().GetWorkOrderListNew().Rows)
                {
                    if (i <= 6) listW.Add(new WorkOrderNotify() { SerialNo = i.ToString(), WorkOrderNo = dr["WorkOrderNo"].ToString(), FormulaNo = dr["ProductNo"].ToString(), Batch = dr["TargetBatchNum"].ToString(), OrderState = dr["OrderState"].ToString() });
                    i++;
                }
                RealTimeValue.listWinClassWorkOrderNotifys = listW;

                ICClient monitor = new ICClient(new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = MQTTSetting.IP, port = MQTTSetting.port, uid = MQTTSetting.uid, pwd = MQTTSetting.pwd });
                ICClient icmqttRealTime = new ICClient(new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = MQTTSetting.IP, port = MQTTSetting.port, uid = MQTTSetting.uid, pwd = MQTTSetting.pwd });
                string topic = string.Format("monitor/json/M/{0}/WoSchedule", SystemSetting.MachineID);
                var received = new BlockingCollection<string>();
                monitor.MessageReceived += (t, payload) => { if (t == topic) received.Add(payload); };
                monitor.Subscribe(topic);

                string message = null;
                for (int n = 0; n < 75 && message == null; n++)
                {
                    // SendWoSchedule
                    List<WoSchedule> list = RealTimeValue.listWinClassWorkOrderNotifys.Select(w => new WoSchedule() { SerialNo = w.SerialNo, WorkOrderNo = w.WorkOrderNo, Batch = w.Batch, FormulaName = w.FormulaNo, FormulaNo = w.FormulaNo, OrderState = int.Parse(w.OrderState) }).ToList();
                    for (int k = list.Count; k < 6; k++) list.Add(new WoSchedule() { SerialNo = string.Empty, WorkOrderNo = string.Empty, FormulaName = string.Empty, FormulaNo = string.Empty, Batch = string.Empty, OrderState = 1 });
                    icmqttRealTime.Publish(topic, JsonConvert.SerializeObject(list), global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
                    received.TryTake(out message, 200);
                }

                Assert.NotNull(message);
                List<WoSchedule> rows = JsonConvert.DeserializeObject<List<WoSchedule>>(message);
                Assert.Equal(6, rows.Count);
                Assert.Equal(new[] { prefix + "1", prefix + "2" }, rows.Take(2).Select(r => r.WorkOrderNo));
                Assert.Equal(new[] { "P-100", "10", "2" }, new[] { rows[0].FormulaNo, rows[0].Batch, rows[0].OrderState.ToString() });
            }
            finally
            {
                DbHelperMySQL.ExecuteSql("DELETE FROM WorkOrder WHERE WorkOrderNo LIKE @W", DbHelperMySQL.Param("@W", prefix + "%"));
            }
        }
    }
}
