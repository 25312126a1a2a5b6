/*
 * Converts between XML files and DataTables. Reading loads the file with external resolution
 * disabled, re-parses its markup into a DataSet and returns the first table. Writing builds one
 * element per row, with a child element per column holding the value's string form, and saves it
 * to the path.
 */
namespace DataBackupRestore
{
    using System;
    using System.Data;
    using System.Xml;
    using System.IO;
    using System.Xml.Linq;

    public class XmlHelper
    {
        public DataTable ReadXmlToDataTable(String xmlFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Load sits outside the try, so a missing or malformed file throws to the caller
            // instead of returning null.
            xmlDoc.Load(xmlFilePath);
            StringReader stream = null;
            XmlTextReader reader = null;
            try
            {
                DataSet xmlDS = new DataSet();
                stream = new StringReader(xmlDoc.InnerXml);
                //从stream装载到XmlTextReader
                reader = new XmlTextReader(stream);
                reader.XmlResolver = null;
                xmlDS.ReadXml(reader);
                // When the XML yields no tables, indexing the empty collection throws, and the
                // catch turns that into null.
                return xmlDS.Tables[0];
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        }
        public void WriteXmlFromDataTable(DataTable dtDBLinkServers, string xmlFilePath, string RootElementName, string RowElementName)
        {
            try
            {
                // An empty table writes only the root element, replacing any existing file at the path.
                XElement xbean = new XElement(RootElementName);
                foreach (DataRow r in dtDBLinkServers.Rows)
                {
                    XElement xel = new XElement(RowElementName);
                    foreach (DataColumn c in dtDBLinkServers.Columns)
                    {
                        // ToString turns DBNull into an empty string, so every column still gets a
                        // child element.
                        xel.SetElementValue(c.ColumnName, r[c.ColumnName].ToString());
                    }
                    xbean.Add(xel);
                }
                xbean.Save(xmlFilePath);
            }
            catch
            {
                throw;
            }
        }
    }
}
