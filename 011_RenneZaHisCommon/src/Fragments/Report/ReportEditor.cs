namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// 查询设计器的面板类型
    /// </summary>
    public static class ReportEditor
    {
        /// <summary>自由布局（画布）：控件可拖放定位</summary>
        public static readonly string Design = "Canvas";
    }
}
