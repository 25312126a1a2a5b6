using System.Collections.Generic;

namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// 标签类
    /// </summary>
    public class PrintBarcode
    {
        /// <summary>
        /// 工站名
        /// </summary>
        public string StationName { get; set; }

        /// <summary>
        /// 打印机名
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        /// 打印份数
        /// </summary>
        public int PrintQty { get; set; }

        /// <summary>
        /// 标签设定
        /// </summary>
        public PrintSetup printSetup { get; set; }

        /// <summary>
        /// 线段打印
        /// </summary>
        public List<PrintLine> printLines { get; set; }

        /// <summary>
        /// 文字打印
        /// </summary>
        public List<PrintWord> printWords { get; set; }

        /// <summary>
        /// 条码打印
        /// </summary>
        public List<PrintCode> printCodes { get; set; }

        /// <summary>
        /// 设定
        /// </summary>
        public class PrintSetup
        {
            /// <summary>
            /// 纸张宽度
            /// </summary>
            public string Width { get; set; }

            /// <summary> 
            /// 纸张高度
            /// </summary>
            public string Height { get; set; }

            /// <summary>
            /// 打印速度
            /// </summary>
            public string Speed { get; set; }

            /// <summary>
            /// 打印浓度
            /// </summary>
            public string Density { get; set; }

            /// <summary>
            /// 传感器型式
            /// </summary>
            public string Sensor { get; set; }

            /// <summary>
            /// 垂直间距
            /// </summary>
            public string Vertical { get; set; }

            /// <summary>
            /// 页面偏移量
            /// </summary>
            public string Pchar { get; set; }
        }

        /// <summary>
        /// 文字打印
        /// </summary>
        public class PrintWord
        {
            /// <summary>
            /// 起始x坐标（dots）
            /// </summary>
            public int X { get; set; }

            /// <summary>
            /// 起始y坐标（dots）
            /// </summary>
            public int Y { get; set; }

            /// <summary>
            /// 字体高度
            /// </summary>
            public int FontHeight { get; set; }

            /// <summary>
            /// 旋转角度（0表示不旋转）
            /// </summary>
            public int Rotation { get; set; }

            /// <summary>
            /// 字体类型（0表示常规，1表示粗体）
            /// </summary>
            public int FontStype { get; set; }

            /// <summary>
            /// 字体类型（0表示无下划线，1表示有下划线）
            /// </summary>
            public int FontUnderLine { get; set; }

            /// <summary>
            /// 字体名称（建议不使用此参数，而使用 codepage命令实现多语言打印）
            /// </summary>
            public string FaceName { get; set; }

            /// <summary>
            /// 打印内容
            /// </summary>
            public string Content { get; set; }

            /// <summary>
            /// 识别替换符内容
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            /// 识别替换业务Key
            /// </summary>
            public string Key { get; set; }
        }

        /// <summary>
        /// 条码打印
        /// </summary>
        public class PrintCode
        {
            /// <summary>
            /// 起始x坐标
            /// </summary>
            public string X { get; set; }

            /// <summary>
            /// 起始y坐标
            /// </summary>
            public string Y { get; set; }

            /// <summary>
            /// 条码类型代码
            /// </summary>
            public string CodeType { get; set; }

            /// <summary>
            /// 条码高度，以点为单位
            /// </summary>
            public string Height { get; set; }

            /// <summary>
            /// “0”表示不打印条码内容，“１” 表示条码日期左对齐打印，“２” 表示条码日期右对齐打印
            /// </summary>
            public string Readable { get; set; }

            /// <summary>
            /// （0 表示不旋转，90 表示顺时针旋转90度，180表示顺时针旋转180度，270 表示顺时针旋转270度），条码旋转角度
            /// </summary>
            public string Rotation { get; set; }

            /// <summary>
            /// 窄条条码的单元宽度，以点为单位
            /// </summary>
            public string Narrow { get; set; }

            /// <summary>
            ///粗条条码的单元宽度，以点为单位
            /// </summary>
            public string Wide { get; set; }

            /// <summary>
            ///条码文字
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            ///条码内容
            /// </summary>
            public string Code { get; set; }
        }

        /// <summary>
        /// 单画图块打印
        /// </summary>
        public class PrintLine
        {
            /// <summary>
            /// 起始x坐标
            /// </summary>
            public string X { get; set; }

            /// <summary>
            /// 起始y坐标
            /// </summary>
            public string Y { get; set; }

            /// <summary>
            /// 图宽
            /// </summary>
            public string Width { get; set; }

            /// <summary>
            /// 图高
            /// </summary>
            public string Height { get; set; }

            /// <summary>
            ///识别替换业务Key
            /// </summary>
            public string Key { get; set; }
        }

        /// <summary>
        /// TSC打印
        /// </summary>
        public void TSCBarcodePrint()
        {
            // The port is opened by PrintName and closed only after printlabel. PrintQty is sent
            // as its decimal text. Any exception passes to the caller unchanged.
            try
            {
                //打开打印机
                BaseTSCPrint.openport(this.PrintName);

                //标签纸参数
                if (this.printSetup != null)
                {
                    // The values go to setup in this fixed order: width, height, speed, density,
                    // sensor, vertical, Pchar. Each is passed as text exactly as stored.
                    BaseTSCPrint.setup(this.printSetup.Width, this.printSetup.Height, this.printSetup.Speed, this.printSetup.Density, this.printSetup.Sensor, this.printSetup.Vertical, this.printSetup.Pchar);
                }
                else
                {
                    // When printSetup is null, these fixed values are used for every label.
                    BaseTSCPrint.setup("76", "38", "4", "8", "0", "3", "0");
                }

                //清除打印机缓冲区
                BaseTSCPrint.clearbuffer();

                //打印Word
                if (this.printWords != null)
                {
                    // Drawing starts only after clearbuffer, so only this label's words, codes and
                    // lines are sent. A null list is skipped, and an empty list adds nothing.
                    foreach (var item in this.printWords)
                    {
                        // Only Content is printed. Text and Key are not sent from here.
                        BaseTSCPrint.windowsfont(item.X, item.Y, item.FontHeight, item.Rotation, item.FontStype, item.FontUnderLine, item.FaceName, item.Content);
                    }
                }
                
                //打印条码
                if (this.printCodes != null)
                {
                    foreach (var item in this.printCodes)
                    {
                        // Code is the value encoded in the barcode. Text is not sent from here.
                        BaseTSCPrint.barcode(item.X, item.Y, item.CodeType, item.Height, item.Readable, item.Rotation, item.Narrow, item.Wide, item.Code);
                    }
                }

                //打印线段
                if (this.printLines != null)
                {
                    foreach (var item in this.printLines)
                    {
                        // The fields are joined verbatim into one command. For example, X "10", Y
                        // "20", Width "300" and Height "2" give "BAR 10, 20, 300, 2". A null field
                        // becomes empty text.
                        BaseTSCPrint.sendcommand("BAR " + item.X + ", " + item.Y + ", " + item.Width + ", " + item.Height);
                    }
                }

                //打印标签
                BaseTSCPrint.printlabel("1", this.PrintQty.ToString());

                //关闭打印机
                BaseTSCPrint.closeport();
            }
            catch
            {
                throw;
            }
        }
    }
}
