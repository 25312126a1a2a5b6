/*
 * Describes one table for the clearing job: its name, the date column compared with the cutoff,
 * and an optional extra SQL filter that is null when omitted.
 */
namespace DBDataClear.Model
{
    /// <summary>
    /// 一张要清理的表：DateColumn 早于所选日期（且符合 Condition）的行删除
    /// </summary>
    public class ClearTableModel
    {
        public string TableName { get; set; }
        public string DateColumn { get; set; }
        public string Condition { get; set; }

        public ClearTableModel(string tableName, string dateColumn, string condition = null)
        {
            TableName = tableName;
            DateColumn = dateColumn;
            Condition = condition;
        }
    }
}
