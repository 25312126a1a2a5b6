/*
 * Writes a DataTable to a comma-separated file and reads such a file back into a DataTable of
 * string columns. Saving quotes values containing a comma, quote or line break and doubles
 * embedded quotes; Split undoes this when reading, after physical lines are rejoined while a
 * quoted field is still open. Both directions use the same default encoding, so a file saved and
 * opened on one machine keeps its text.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Common
{
    /// <summary>
    /// CSV 文件导入导出
    /// </summary>
    public class CSVFileHelper
    {
        /// <summary>
        /// 把 DataTable 存成 CSV（系统默认编码），第一行为列标题（Caption，报表导出时为画面上的列名）
        /// </summary>
        public void SaveCSV_EncodingDefault(DataTable dt, string fullPath)
        {
            string dir = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            using (StreamWriter sw = new StreamWriter(fullPath, false, Encoding.Default))
            {
                // Captions, not column names, form the header, so reopening the file names the
                // columns after the captions; a caption never set equals the column name.
                sw.WriteLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => Quote(c.Caption))));
                foreach (DataRow dr in dt.Rows)
                    sw.WriteLine(string.Join(",", dr.ItemArray.Select(v => Quote(v.ToString()))));
            }
        }

        /// <summary>
        /// 读取 CSV（系统默认编码）到 DataTable，第一行为列名
        /// </summary>
        public DataTable OpenCSV(string filePath)
        {
            DataTable dt = new DataTable();
            using (StreamReader sr = new StreamReader(filePath, Encoding.Default))
            {
                bool first = true;
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // 引号内的换行：接着读下一行
                    while (line.Count(c => c == '"') % 2 == 1)
                    {
                        string next = sr.ReadLine();
                        if (next == null) break;
                        line += "\n" + next;
                    }
                    List<string> fields = Split(line);
                    if (first)
                    {
                        // Header names are trimmed; a repeated name makes Columns.Add throw
                        // DuplicateNameException, and an empty name gets a generated one such as
                        // Column1.
                        foreach (string f in fields)
                            dt.Columns.Add(f.Trim());
                        first = false;
                    }
                    else if (line.Length > 0)
                    {
                        DataRow dr = dt.NewRow();
                        // Fields beyond the header count are dropped, and missing ones leave the
                        // cell DBNull.
                        for (int i = 0; i < fields.Count && i < dt.Columns.Count; i++)
                            dr[i] = fields[i];
                        dt.Rows.Add(dr);
                    }
                }
            }
            return dt;
        }

        private static string Quote(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        private static List<string> Split(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool inQuotes = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (inQuotes)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                    else if (c == '"') inQuotes = false;
                    else sb.Append(c);
                }
                else if (c == '"') inQuotes = true;
                else if (c == ',') { fields.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            fields.Add(sb.ToString());
            return fields;
        }
    }
}
