/*
 * Builds a material consumption report whose columns come from the columns of the table given to
 * the form, not from a fixed layout. On Load the table's numeric-looking cells are rounded to two
 * places. ModifyRdlc then loads the RDLC template as XML and makes one SetRdlcColumn call per data
 * column, which clones a field, a column, a column-hierarchy member, a header cell and a data cell
 * for that column. ModifyRdlc then sums the column widths, hides the template's own model column
 * and pins the header row. GetRdlcStream turns the edited XML into a stream that the ReportViewer
 * loads, with the renamed table bound as its data source.
 */
using AutoScale.BLL.BaseParameters;
using AutoScale.Common;
using AutoScale.Model.DataEntry;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcMaterialConsumption : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        /// <summary>
        /// The caller's table is held by reference. Load rounds its cells and ModifyRdlc renames
        /// its columns, so the caller sees both changes.
        /// </summary>
        DataTable dtOrderCost = null;
        /// <summary>
        /// dtLang is only read through GetLangName, here just to translate the window title.
        /// </summary>
        DataTable dtLang = null; ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;
        public frm_Rpt_RdlcMaterialConsumption()
        {
            InitializeComponent();
        }
        public frm_Rpt_RdlcMaterialConsumption(DataTable pDtOrderCost, DataTable pDtLang)
        {
            InitializeComponent();
            dtOrderCost = pDtOrderCost;
            dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcMaterialConsumption_Load(object sender, EventArgs e)
        {
            // The translated title is reused below as the prefix of the display name and as the
            // PTitle parameter.
            this.Text = reportViewCommon.GetLangName(dtLang, "frm_Rpt_MaterialConsumption", "原料耗用统计");
            //设置ReportViewer的报表路径
            string str = DateTime.Now.ToString("yyMMddHHmmss");
            // Unlike the other report forms, this loop checks no column type, so any cell whose
            // text passes IsNumber is rounded, with halves going to even: 3.14159 becomes 3.14 and
            // 2.345 becomes 2.34. DBNull cells are skipped.
            for (int i = 0; i < dtOrderCost.Rows.Count; i++)
            {
                for (int j = 0; j < dtOrderCost.Columns.Count; j++)
                {
                    if (dtOrderCost.Rows[i][j] == System.DBNull.Value)
                    {
                        continue;
                    }
                    if (reportViewCommon.IsNumber(dtOrderCost.Rows[i][j].ToString()))
                    {
                        dtOrderCost.Rows[i][j] = Math.Round(Convert.ToDecimal(dtOrderCost.Rows[i][j]), 2);
                    }

                }
            }
            // This must run before the data source is added, because it renames the table's
            // columns to the names the cloned fields bind to.
            XmlDocument document2 = this.ModifyRdlc(dtOrderCost);

            // LoadReportDefinition reads the memory stream inside this block, and the stream is
            // disposed when the block ends.
            using (System.IO.Stream xmlStream = GetRdlcStream(document2))
            {
                // The yyMMddHHmmss stamp puts twelve digits after the title, and the viewer uses
                // the result as the default name for exported files.
                this.reportViewer1.LocalReport.DisplayName = this.Text + str;
                this.reportViewer1.LocalReport.LoadReportDefinition(xmlStream);
                this.reportViewer1.LocalReport.DataSources.Clear();
                // MaterialConsumption must match the dataset name in the template, and the table's
                // columns now carry the generated names.
                this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("MaterialConsumption", dtOrderCost));
                this.reportViewer1.Messages = new ReportViewMessageClass();
                // Normal mode is used here, while the other report forms use PrintLayout.
                this.reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.Normal);
                this.reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
                this.reportViewer1.ZoomPercent = 100;
                Microsoft.Reporting.WinForms.ReportParameter[] parameters = new Microsoft.Reporting.WinForms.ReportParameter[]
                {
                 new Microsoft.Reporting.WinForms.ReportParameter("PTitle",this.Text),
                };
                // PTitle must be declared as a parameter in the template.
                this.reportViewer1.LocalReport.SetParameters(parameters);

                this.reportViewer1.RefreshReport();
            }


        }

        /// <summary>
        /// 修改Rdlc模板，根据报表参数显示列
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private XmlDocument ModifyRdlc(DataTable dt)
        {
            //将rdlc模板转为xml
            XmlDocument XmlDoc = new XmlDocument();
            // The template is read from the Forms/Reports folder under the executable's folder,
            // and a missing file makes Load throw.
            XmlDoc.Load(Application.StartupPath + "/Forms/Reports/MaterialConsumption.rdlc");
            // Caption is read before the rename. When no caption was set it returns the old column
            // name, so the header shows either the caption or the original name.
            foreach (System.Data.DataColumn dc in dt.Columns)
            {
                string colTitle = dc.Caption;
                // Each new name must differ from every other column name in the table, because a
                // duplicate ColumnName makes this assignment throw. The same name then names the
                // cloned Field and the data textbox.
                dc.ColumnName = reportViewCommon.GetColName(4); //列名设置为C001
                string ColumnName = dc.ColumnName;
                // Each call appends one set of clones after the template's model nodes, so a table
                // with three columns yields the model column plus three new ones.
                SetRdlcColumn(XmlDoc, ColumnName, colTitle);
            }
            double totalWidth = 0;
            // Widths are summed over every TablixColumns element, starting at child index 1 to
            // skip the model column that is hidden below. With a model and three clones of 2.5cm
            // each, the total is 7.5.
            XmlNodeList tablixColumnNodeList = XmlDoc.GetElementsByTagName("TablixColumns");
            for (int i = 0; i < tablixColumnNodeList.Count; i++)
            {
                XmlNode tablixColumnw = tablixColumnNodeList[i];
                //赋值 TablixColumnss
                for (int j = 1; j < tablixColumnw.ChildNodes.Count; j++)
                {
                    string stringa = tablixColumnw.ChildNodes[j].InnerText;
                    if (!string.IsNullOrEmpty(stringa)) totalWidth += Convert.ToDouble(stringa.Replace("cm", ""));
                }
            }
            XmlNodeList TextboxList1 = XmlDoc.GetElementsByTagName("Textbox");
            foreach (XmlNode ts in TextboxList1)
            {
                // Only the textbox named Textbox1 is changed: its child at index 5 receives the
                // summed width as text, such as 7.5cm.
                if ((ts.Attributes["Name"].Value == "Textbox1") && (ts.ChildNodes[5] != null))
                {
                    ts.ChildNodes[5].InnerText = totalWidth.ToString() + "cm";
                }

            }
            XmlNodeList tablixHierarchyNodeList = XmlDoc.GetElementsByTagName("TablixColumnHierarchy");   //仅修改第一个报表的TablixColumnHierarchy
            // Every SetRdlcColumn call has already cloned this first member, so only the model
            // column gets hidden and the clones stay visible.
            XmlNode tablixMemberNode = tablixHierarchyNodeList.Item(0).FirstChild.FirstChild;      //获取 TablixColumnHierarchy/TablixMembers/TablixMember node
            //增加<Visibility><Hidden>节点,隐藏列管理节点
            XmlElement VisibilityNode = XmlDoc.CreateElement("Visibility", XmlDoc.DocumentElement.NamespaceURI);
            tablixMemberNode.AppendChild(VisibilityNode);
            XmlElement HiddenNode = XmlDoc.CreateElement("Hidden", XmlDoc.DocumentElement.NamespaceURI);
            // FirstChild is the Visibility element just appended only if the template's first
            // member had no children, so the template must keep that member empty.
            tablixMemberNode.FirstChild.AppendChild(HiddenNode);
            tablixMemberNode.FirstChild.FirstChild.InnerText = "true";

            // FixedData on the first row member keeps the header row in view while scrolling, and
            // RepeatOnNewPage prints it at the top of each page.
            XmlNodeList tablixRowNodeList = XmlDoc.GetElementsByTagName("TablixRowHierarchy");   //仅修改第一个报表的TablixRowHierarchy
            //增加<RowGroup><TablixMembers><TablixMember><FixedData>节点和<RepeatOnNewPage>节点
            XmlElement FixedDataNode = XmlDoc.CreateElement("FixedData", XmlDoc.DocumentElement.NamespaceURI);
            FixedDataNode.InnerText = "true";
            tablixRowNodeList.Item(0).FirstChild.FirstChild.AppendChild(FixedDataNode);
            XmlElement RepeatOnNewPageNode = XmlDoc.CreateElement("RepeatOnNewPage", XmlDoc.DocumentElement.NamespaceURI);
            RepeatOnNewPageNode.InnerText = "true";
            tablixRowNodeList.Item(0).FirstChild.FirstChild.AppendChild(RepeatOnNewPageNode);
            return XmlDoc;
        }

        /// <summary>
        /// 设置需要显示的列
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="colName"></param>
        /// <param name="colTitle"></param>
        private void SetRdlcColumn(XmlDocument xmlDoc, string colName, string colTitle)
        {

            //1、处理Fields
            XmlNodeList fieldsXmlNodeList = xmlDoc.GetElementsByTagName("Fields");      //获取Fields模型节
            // The first Field under the first Fields element is the model and is deep-cloned. Its
            // FirstChild, taken as DataField, gets the same name so the report field reads the
            // renamed table column.
            XmlNode fieldCloneNode = fieldsXmlNodeList.Item(0).FirstChild.CloneNode(true);  //获取子节点Field，并且克隆该节
            fieldCloneNode.Attributes["Name"].Value = colName;   //修改克隆节点的的Name属性
            fieldCloneNode.FirstChild.InnerText = colName;     //同时修改DataField的值
            fieldsXmlNodeList.Item(0).AppendChild(fieldCloneNode);  //将克隆节点插入模型节点中

            //2、处理TablixColumns
            XmlNodeList tablixColumnNodeList = xmlDoc.GetElementsByTagName("TablixColumns");      //获取 TablixColumns 模型节
            //取第一个TablixColumn，作为模型克隆
            XmlNode tablixColumnModelNode = tablixColumnNodeList.Item(0).FirstChild;  //获取子节点 TablixColumn，并且克隆该节
            // The clone copies the model column's width, so every added column has that width,
            // which ModifyRdlc later sums.
            XmlNode tablixColumnCloneNode = tablixColumnModelNode.CloneNode(true);
            tablixColumnNodeList.Item(0).AppendChild(tablixColumnCloneNode);  //将克隆节点插入模型节点中

            //3、处理TablixColumnHierarchy
            XmlNodeList tablixHierarchyNodeList = xmlDoc.GetElementsByTagName("TablixColumnHierarchy");   //仅修改第一个报表的TablixColumnHierarchy
            XmlNode tablixMemberNode = tablixHierarchyNodeList.Item(0).FirstChild.FirstChild;      //获取 TablixColumnHierarchy/TablixMembers/TablixMember node
            XmlNode tablixMemberCloneNode = tablixMemberNode.CloneNode(true);  //克隆该<TablixMember/> 节
            tablixHierarchyNodeList.Item(0).FirstChild.AppendChild(tablixMemberCloneNode);  //将克隆节点插入模型节点中

            //4、处理TablixRows
            XmlNodeList tablixRowNodeList = xmlDoc.GetElementsByTagName("TablixRows");      //获取 TablixRows 模型节

            //第1行标题行模型
            XmlNode carTitleRowModel = tablixRowNodeList.Item(0).FirstChild.ChildNodes[1];   //模型0
            XmlNode carTitleRowCloneNode = carTitleRowModel.FirstChild.CloneNode(true);//克隆该<TablixMember/> 节
            XmlNode carTitleCellModel = carTitleRowCloneNode.FirstChild.ChildNodes[0];//模型

            // The T suffix keeps the header textbox name apart from the data textbox, which takes
            // colName itself, because report item names must be unique. For a column named X the
            // two textboxes become XT and X.
            carTitleCellModel.Attributes["Name"].Value = colName + "T";
            XmlNode carTitleParagraphsModel = carTitleCellModel.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "Paragraphs").FirstOrDefault();
            // The nested FirstChild chain reaches the first text run's value, which becomes the
            // caption read in ModifyRdlc.
            carTitleParagraphsModel.FirstChild.FirstChild.FirstChild.FirstChild.InnerText = colTitle;
            carTitleCellModel.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "rd:DefaultName").FirstOrDefault().InnerText = (colName + "T");
            carTitleRowModel.AppendChild(carTitleRowCloneNode);  //将克隆节点插入模型节点中
            //第2行数据行模型
            XmlNode carDataRowModel = tablixRowNodeList.Item(0).ChildNodes[1].ChildNodes[1];   //模型0

            XmlNode carDataRowCloneNode = carDataRowModel.FirstChild.CloneNode(true);//克隆该<TablixMember/> 节
            XmlNode carDataCellModel = carDataRowCloneNode.FirstChild.ChildNodes[0];//模型
            carDataCellModel.Attributes["Name"].Value = colName;
            XmlNode carDataParagraphsModel = carDataCellModel.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "Paragraphs").FirstOrDefault();
            // For a column named X the data cell shows =Fields!X.Value, which resolves through the
            // cloned Field to the table column X.
            carDataParagraphsModel.FirstChild.FirstChild.FirstChild.FirstChild.InnerText = string.Format("=Fields!{0}.Value", colName);
            carDataCellModel.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "rd:DefaultName").FirstOrDefault().InnerText = colName;
            carDataRowModel.AppendChild(carDataRowCloneNode);  //将克隆节点插入模型节点中
        }

        /// <summary>
        /// 转换为stream流返回
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private System.IO.Stream GetRdlcStream(XmlDocument xmlDoc)
        {
            // XmlSerializer writes the edited document into an in-memory stream, so the changed
            // template never goes to disk.
            System.IO.Stream xmlStream = new System.IO.MemoryStream();
            XmlSerializer xsalize = new XmlSerializer(typeof(XmlDocument));
            xsalize.Serialize(xmlStream, xmlDoc);

            // Rewinding is required because writing leaves the position at the end, where a reader
            // would find no report definition. The caller owns and disposes the stream.
            xmlStream.Position = 0;
            return xmlStream;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This is the designer layout: the viewer fills the maximized form, and the Load handler
        /// wired at the end is where all report building happens.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(858, 558);
            this.reportViewer1.TabIndex = 0;
            // 
            // frm_Rpt_RdlcMaterialConsumption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcMaterialConsumption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "原料耗用统计";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcMaterialConsumption_Load);
            this.ResumeLayout(false);
        }
    }
}
