/*
 * Fills the packing-label layout and prints it. PrintCard_New takes the first PrintBarcode whose
 * StationName is PackingLabelPrint from LoadDeviceXml.printBarcodes. It sets each text item's
 * Content to that item's Text plus the PrintModel value chosen by Key, and sets every barcode
 * item's Code to pm.Barcode. It then calls TSCBarcodePrint. The layout objects are changed in
 * place and keep this label's content afterwards.
 */
using System.Linq;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace Model
{
    /// <summary>
    /// 包装小标签打印：标签格式取打印设定（PrintSettngs.xml）中 StationName 为 PackingLabelPrint 的一项，
    /// 文字项的 Key 为 PrintModel 的属性名，内容为其 Text 加该属性值；条码项印 Barcode
    /// </summary>
    public class ReportPrintHelper
    {
        public void PrintCard_New(PrintModel pm)
        {
            // First throws InvalidOperationException when no station with that name is loaded.
            PrintBarcode printService = LoadDeviceXml.printBarcodes.Where(sn => sn.StationName == "PackingLabelPrint").First();
            if (printService.printWords != null)
            {
                foreach (var item in printService.printWords)
                {
                    // An item whose Key matches no case keeps the Content it already had.
                    switch (item.Key)
                    {
                        case "WorkOrderNo":
                            item.Content = item.Text + pm.WorkOrderNo;
                            break;
                        case "BatchNo":
                            item.Content = item.Text + pm.BatchNo;
                            break;
                        case "Factory":
                            item.Content = item.Text + pm.Factory;
                            break;
                        case "FormulaNo":
                            item.Content = item.Text + pm.FormulaNo;
                            break;
                        case "FormulaName":
                            item.Content = item.Text + pm.FormulaName;
                            break;
                        case "MasterbatchWeight":
                            // Both weights are appended as given. For example, Text "Weight: " and
                            // PackingWeight "25.3" give "Weight: 25.3 kg".
                            item.Content = item.Text + pm.MasterbatchWeight + " kg";
                            break;
                        case "PackingWeight":
                            item.Content = item.Text + pm.PackingWeight + " kg";
                            break;
                        case "Barcode":
                            item.Content = item.Text + pm.Barcode;
                            break;
                    }
                }
            }
            if (printService.printCodes != null)
            {
                printService.printCodes.ForEach(b => b.Code = pm.Barcode);
            }
            printService.TSCBarcodePrint();
        }
    }
}
