/*
 * Sets up the modal fragment's view model with its module id and an export command that writes the
 * dgPatient grid to Excel.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Excel;

namespace RenneZa.His.Common.Fragments.ID
{
    /// <summary>
    /// InfectiousDiseaseMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class InfectiousDiseaseMgrFgm : FragmentModal
    {

        public static int MODULE_ID = 150001;//150001传染病信息管理

        public InfectiousDiseaseMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.ExportCommand = new ActionCommand(OnExcelCommand, 500);
            // Init is called only after the module id, fragment and export command are set.
            Model.Init();
        }

        private void OnExcelCommand(object obj)
        {
            ExcelExport.ExportExcel(this, dgPatient, "传染病报卡");
            // Shown after the export, advising opening Excel via My Computer if characters appear
            // garbled.
            Model.ShowErrorMsg("如有汉字乱码，请使用我的电脑打开Excel后打印。", IconType.Success);
        }
    }
}
