namespace AutoScale.Model.DataEntry
{
    /// <summary>
    /// 报表数据项的命名空间（报表窗体以 using 引用）；报表以 DataTable 传数据，此处没有公开类型
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
