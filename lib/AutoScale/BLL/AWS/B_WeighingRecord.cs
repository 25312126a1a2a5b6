/*
 * Writes weighing records, recheck records, batch completions, auto calibration results, collected
 * machine data and man-hour start and end times to MySQL through DbHelperMySQL, and reads back
 * calibration records. List inputs become (SQL, parameters) pairs passed to ExecuteSqlTran, so a
 * whole list is written in one transaction; single rows use ExecuteSql. Many text columns are
 * wrapped in IFNULL(..., '') so null model strings are stored as empty strings. Record times come
 * from the database server's NOW(). A per-material real-time record also debits the source
 * bucket's stock, and a batch completion also adds the batch weight to its work order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AutoScale.DBUtility;
using AutoScale.Model;
using AutoScale.Model.AWS;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 称量记录、复秤记录、完成批次、自动校秤记录，以及数据采集与工时
    /// </summary>
    public class B_WeighingRecord
    {
        /// <summary>
        /// Short alias for DbHelperMySQL.Param that keeps the long parameter arrays readable.
        /// </summary>
        private static MySqlParameter P(string name, object value)
        {
            return DbHelperMySQL.Param(name, value);
        }

        private static object StartTime(string startTime)
        {
            DateTime dt;
            // A null or unparseable start time yields null instead of throwing, so one bad time
            // string does not stop the batch insert.
            return DateTime.TryParse(startTime, out dt) ? (object)dt : null;
        }

        /// <summary>
        /// 一批称完后写入该批所有原料的称量记录
        /// </summary>
        public int AddWeighingRecord(List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Builds one insert per material, and ExecuteSqlTran runs them all in one transaction.
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (WeighingRecordModel m in listWeighingRecordModels)
            {
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO WeighingRecord (WorkOrderNo, Batch, ScaleNo, AreaNo, BucketNo, BucketGroupNo, ChannelNo, MaterialNo, StepNo, WeighingValue, StartTime, " +
                    "HighSpeedTime, LowSpeedTime, MeasurementIndex, isLastMeter, Barcode, WeighTime) VALUES (@WorkOrderNo, @Batch, @ScaleNo, @AreaNo, @BucketNo, " +
                    "IFNULL(@BucketGroupNo, ''), @ChannelNo, IFNULL(@MaterialNo, ''), @StepNo, @WeighingValue, @StartTime, @HighSpeedTime, @LowSpeedTime, @MeasurementIndex, " +
                    "@isLastMeter, IFNULL(@Barcode, ''), NOW())",
                    new[] { P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@ScaleNo", m.ScaleNo ?? ""), P("@AreaNo", m.AreaNo), P("@BucketNo", m.BucketNo),
                        P("@BucketGroupNo", m.BucketGroupNo), P("@ChannelNo", m.ChannelNo), P("@MaterialNo", m.MaterialNo), P("@StepNo", m.StepNo),
                        P("@WeighingValue", m.WeighingValue), P("@StartTime", StartTime(m.StartTime)), P("@HighSpeedTime", m.HighSpeedTime),
                        P("@LowSpeedTime", m.LowSpeedTime), P("@MeasurementIndex", m.MeasurementIndex), P("@isLastMeter", m.isLastMeter), P("@Barcode", m.Barcode) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// Shared insert for plain and rubber real-time records; only the IsRubber flag differs. A
        /// null ScaleNo becomes "" in C#, while MaterialNo and Barcode are defaulted in SQL.
        /// </summary>
        private static int AddRealTime(WeighingRecordModel m, bool isRubber)
        {
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO RealTimeWeighingRecord (WorkOrderNo, Batch, ScaleNo, AreaNo, BucketNo, MaterialNo, StepNo, WeighingValue, Barcode, IsRubber, WeighTime) " +
                "VALUES (@WorkOrderNo, @Batch, @ScaleNo, @AreaNo, @BucketNo, IFNULL(@MaterialNo, ''), @StepNo, @WeighingValue, IFNULL(@Barcode, ''), @IsRubber, NOW())",
                P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@ScaleNo", m.ScaleNo ?? ""), P("@AreaNo", m.AreaNo), P("@BucketNo", m.BucketNo),
                P("@MaterialNo", m.MaterialNo), P("@StepNo", m.StepNo), P("@WeighingValue", m.WeighingValue), P("@Barcode", m.Barcode), P("@IsRubber", isRubber));
        }

        /// <summary>
        /// 每称完一个原料即写入的即时记录，并从所出的料桶（区号为记录的 AreaNo 减 1，PLC 料桶号为 BucketNo）扣去称量值
        /// </summary>
        public int AddRealTimeWeighingRecord(WeighingRecordModel weighingRecordModel)
        {
            // Only the insert's row count is returned; the stock update's result is discarded.
            // Example: a record with AreaNo 2 and BucketNo 5 subtracts its WeighingValue from the
            // bucket with AreaNo 1 and PlcBucketNo 5.
            int rows = AddRealTime(weighingRecordModel, false);
            DbHelperMySQL.ExecuteSql("UPDATE Buckets SET MaterialQty = MaterialQty - @WeighingValue, UpdateTime = NOW() WHERE AreaNo = @AreaNo - 1 AND PlcBucketNo = @BucketNo",
                P("@WeighingValue", weighingRecordModel.WeighingValue), P("@AreaNo", weighingRecordModel.AreaNo), P("@BucketNo", weighingRecordModel.BucketNo));
            return rows;
        }

        /// <summary>
        /// 胶料扣重后的即时记录（带条码）
        /// </summary>
        public int AddRubberRealTimeWeighingRecord(WeighingRecordModel weighingRecordModel)
        {
            // Rubber records do not touch bucket stock.
            return AddRealTime(weighingRecordModel, true);
        }

        /// <summary>
        /// 胶料条码
        /// </summary>
        public int AddRubberBarcode(WeighingRecordModel m)
        {
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO RubberBarcode (WorkOrderNo, Batch, MaterialNo, Barcode, WeighingValue) VALUES (@WorkOrderNo, @Batch, IFNULL(@MaterialNo, ''), IFNULL(@Barcode, ''), @WeighingValue)",
                P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@MaterialNo", m.MaterialNo), P("@Barcode", m.Barcode), P("@WeighingValue", m.WeighingValue));
        }

        /// <summary>
        /// 复秤记录
        /// </summary>
        public int AddWeighingRecheckRecord(List<WeighingRecheckRecordModel> listWeighingRecheckRecordModels)
        {
            // Each row keeps the set, weighed and rechecked values side by side, and the whole
            // list is written in one transaction.
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (WeighingRecheckRecordModel m in listWeighingRecheckRecordModels)
            {
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO WeighingRecheckRecord (WorkOrderNo, Batch, ScaleNo, StepNo, SettingValue, WeighingValue, RecheckingValue, RecheckingTime) " +
                    "VALUES (@WorkOrderNo, @Batch, @ScaleNo, @StepNo, @SettingValue, @WeighingValue, @RecheckingValue, NOW())",
                    new[] { P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@ScaleNo", m.ScaleNo), P("@StepNo", m.StepNo),
                        P("@SettingValue", m.SettingValue), P("@WeighingValue", m.WeighingValue), P("@RecheckingValue", m.RecheckingValue) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 完成一批：记下批重，并累计到工单的完工重量
        /// </summary>
        public int AddWorkOrderCompletion(WorkOrderCompletionModel m)
        {
            // Both statements run in one transaction, so the completion row and the FinishWeight
            // increment are written together. Example: FinishWeight 300 plus BatchWeight 120 gives
            // 420. If no WorkOrder row matches, the update changes nothing and the completion row
            // is still inserted.
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "INSERT INTO WorkOrderCompletion (WorkOrderNo, Batch, BatchWeight, CompletionTime) VALUES (@WorkOrderNo, @Batch, @BatchWeight, NOW())",
                new[] { P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@BatchWeight", m.BatchWeight) }));
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "UPDATE WorkOrder SET FinishWeight = FinishWeight + @BatchWeight, UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo",
                new[] { P("@WorkOrderNo", m.WorkOrderNo), P("@BatchWeight", m.BatchWeight) }));
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 自动校秤结果；同一次保存的记录共用一个记录号
        /// </summary>
        public int AddAutoCheckScaleRecord(List<AutoCalibrateScaleModel> listModels)
        {
            // Client-clock timestamp to the second, shared by every row of this call. Two calls
            // within the same second get the same record number.
            string recordNo = DateTime.Now.ToString("yyyyMMddHHmmss");
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (AutoCalibrateScaleModel m in listModels)
            {
                // MachineID comes from global::Common.Mtd.MachineID, not from the model. A
                // CalibrateStartTime of DateTime.MinValue is treated as unset and passed as null.
                // EndTime is the server time at insert.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO AutoCheckScaleRecord (MachineID, RecordNo, CalibrateType, ScaleNo, StandardValue, Tolerance, RealValue, StartTime, EndTime, IsError) " +
                    "VALUES (IFNULL(@MachineID, ''), @RecordNo, @CalibrateType, @ScaleNo, @StandardValue, @Tolerance, @RealValue, @StartTime, NOW(), @IsError)",
                    new[] { P("@MachineID", global::Common.Mtd.MachineID), P("@RecordNo", recordNo), P("@CalibrateType", m.CalibrateType), P("@ScaleNo", m.ScaleNo),
                        P("@StandardValue", m.SetValue), P("@Tolerance", m.Tolerance), P("@RealValue", m.CalibrateRealValue),
                        P("@StartTime", m.CalibrateStartTime == DateTime.MinValue ? null : (object)m.CalibrateStartTime), P("@IsError", m.IsError) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 自动校秤记录；calibrateType 为空时不限类型。CalibrateType 以文字返回，表格会改写成“类型-名称”
        /// </summary>
        public DataTable GetAutoCheckScaleRecord(string calibrateType, DateTime dtFrom, DateTime dtTo)
        {
            // BETWEEN includes both ends of the range. A null or empty calibrateType makes the
            // IFNULL test true, so every type passes. CAST returns the type as text so the grid
            // can rewrite it.
            return DbHelperMySQL.QueryTable(
                "SELECT MachineID, RecordNo, CAST(CalibrateType AS CHAR) AS CalibrateType, ScaleNo, StandardValue, Tolerance, RealValue, EndTime, IsError " +
                "FROM AutoCheckScaleRecord WHERE EndTime BETWEEN @From AND @To AND (IFNULL(@Type, '') = '' OR CalibrateType = @Type) ORDER BY EndTime, id",
                P("@From", dtFrom), P("@To", dtTo), P("@Type", calibrateType));
        }

        #region 数据采集与工时
        /// <summary>
        /// 采集数据写入历史
        /// </summary>
        public int AddDataCollection(List<DataCollectionModel> listDataCollectionModels)
        {
            // Adds one history row per attribute reading, all in one transaction; DischargeTemp is
            // stored only here.
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (DataCollectionModel m in listDataCollectionModels)
            {
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO DataCollection (LineID, MachineType, WorkOrderNo, Batch, AttributeID, AttributeName, AttributeValue, DischargeTemp, CollectTime) " +
                    "VALUES (@LineID, @MachineType, IFNULL(@WorkOrderNo, ''), @Batch, IFNULL(@AttributeID, ''), IFNULL(@AttributeName, ''), IFNULL(@AttributeValue, ''), @DischargeTemp, NOW())",
                    DataCollectionParams(m)));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 采集数据的实时值（每机台每属性保留最新一笔）
        /// </summary>
        public int UpdateDataCollection(List<DataCollectionModel> listDataCollectionModels)
        {
            // Each model runs RealTimeSql, so the list of current values is upserted in one
            // transaction.
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (DataCollectionModel m in listDataCollectionModels)
                list.Add(new KeyValuePair<string, MySqlParameter[]>(RealTimeSql, DataCollectionParams(m)));
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 机台状态（作为该机台的一项实时值保存）
        /// </summary>
        public int UpdateMachineState(DataCollectionModel dataCollectionModel)
        {
            // Machine state uses the same RealTimeSql, so it lands in RealTimeDataCollection like
            // any other attribute value.
            return DbHelperMySQL.ExecuteSql(RealTimeSql, DataCollectionParams(dataCollectionModel));
        }

        /// <summary>
        /// When the insert hits an existing key, the work order, batch, name, value and time are
        /// replaced. LineID, MachineType and AttributeID are not in the update list and keep their
        /// inserted values.
        /// </summary>
        private const string RealTimeSql =
            "INSERT INTO RealTimeDataCollection (LineID, MachineType, AttributeID, WorkOrderNo, Batch, AttributeName, AttributeValue, UpdateTime) " +
            "VALUES (@LineID, @MachineType, IFNULL(@AttributeID, ''), IFNULL(@WorkOrderNo, ''), @Batch, IFNULL(@AttributeName, ''), IFNULL(@AttributeValue, ''), NOW()) " +
            "ON DUPLICATE KEY UPDATE WorkOrderNo = VALUES(WorkOrderNo), Batch = VALUES(Batch), AttributeName = VALUES(AttributeName), AttributeValue = VALUES(AttributeValue), UpdateTime = NOW()";

        private static MySqlParameter[] DataCollectionParams(DataCollectionModel m)
        {
            return new[] { P("@LineID", m.LineID), P("@MachineType", m.MachineType), P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch),
                P("@AttributeID", m.AttributeID), P("@AttributeName", m.AttributeName), P("@AttributeValue", m.AttributeValue), P("@DischargeTemp", m.DischargeTemp) };
        }

        /// <summary>
        /// 密炼批次开始：记开始时间
        /// </summary>
        public int AddManHours(ManHours m)
        {
            // Nothing checks for an existing row, so calling twice for the same batch adds two
            // start rows.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO ManHours (Corp, MachineID, WorkOrderNo, Batch, StartTime) VALUES (IFNULL(@Corp, ''), @MachineID, IFNULL(@WorkOrderNo, ''), @Batch, NOW())",
                P("@Corp", m.Corp), P("@MachineID", m.MachineID), P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch));
        }

        /// <summary>
        /// 密炼批次结束：记完成时间（加上 AddSeconds 秒）；没有开始记录时返回 false
        /// </summary>
        public bool UpdateManHours(ManHours m)
        {
            // Example: AddSeconds 30 sets EndTime to 30 seconds after the current server time.
            // Every row matching machine, work order and batch is updated; the result is false
            // only when none match.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE ManHours SET EndTime = NOW() + INTERVAL @AddSeconds SECOND WHERE MachineID = @MachineID AND WorkOrderNo = @WorkOrderNo AND Batch = @Batch",
                P("@AddSeconds", m.AddSeconds), P("@MachineID", m.MachineID), P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch)) > 0;
        }
        #endregion
    }
}
