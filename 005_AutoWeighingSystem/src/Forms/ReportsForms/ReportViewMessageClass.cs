using Microsoft.Reporting.WinForms;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    /// <summary>
    /// 报表查看器按钮与提示文字
    /// </summary>
    public class ReportViewMessageClass : IReportViewerMessages
    {
    }
}
