using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Params
{
    /// <summary>
    /// 添加模块报表的打印机：报表编码、名称、打印机代码与名称、备注
    /// </summary>
    public class EditModuleReportFragmentVM : ModalViewModel
    {
        public EditModuleReportFragmentVM()
        {
            Title = "编辑报表打印机";
        }

        public string Name { get => GetString(nameof(Name)); set => SetValue(value, nameof(Name)); }
        public string Code { get => GetString(nameof(Code)); set => SetValue(value, nameof(Code)); }
        public string ReportCode { get => GetString(nameof(ReportCode)); set => SetValue(value, nameof(ReportCode)); }
        public string ReportName { get => GetString(nameof(ReportName)); set => SetValue(value, nameof(ReportName)); }
        public string Remark { get => GetString(nameof(Remark)); set => SetValue(value, nameof(Remark)); }
    }
}
