/*
 * Builds one new T per row, converting each non-null cell to the type of the same-named public
 * member before assigning it. Column names must match member names exactly, including case, so an
 * "ID" column does not fill an id property. Columns without a matching member are ignored, and
 * members without a matching column keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace AutoScale.Model
{
    /// <summary>
    /// DataTable 转实体列表：按列名给同名的可写属性或字段赋值
    /// </summary>
    public class ConvertHelper<T> where T : new()
    {
        public List<T> ConvertToList(DataTable dt)
        {
            List<T> list = new List<T>();
            // A null table gives an empty list rather than an error.
            if (dt == null) return list;
            foreach (DataRow dr in dt.Rows)
            {
                T t = new T();
                foreach (DataColumn dc in dt.Columns)
                {
                    object value = dr[dc];
                    // Database nulls are skipped, so the member keeps its default, for example 0
                    // for an int.
                    if (value == DBNull.Value) continue;
                    PropertyInfo pi = typeof(T).GetProperty(dc.ColumnName);
                    if (pi != null && pi.CanWrite)
                    {
                        pi.SetValue(t, ChangeType(value, pi.PropertyType), null);
                        continue;
                    }
                    FieldInfo fi = typeof(T).GetField(dc.ColumnName);
                    if (fi != null) fi.SetValue(t, ChangeType(value, fi.FieldType));
                }
                list.Add(t);
            }
            return list;
        }

        private static object ChangeType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value)) return value;
            // Enums are built from the integer value: a cell holding 2 becomes the enum member
            // whose value is 2.
            if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
            return Convert.ChangeType(value, target);
        }
    }
}
