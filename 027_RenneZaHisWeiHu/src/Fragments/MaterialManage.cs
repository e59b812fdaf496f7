/*
 * Backs a material-code maintenance screen split across a view model and its fragment. The
 * fragment binds each toolbar command to a handler, most on the view model and a few on itself. It
 * gives the model a callback for switching tabs, and on load it stores itself on the model before
 * asking the model to load its data. ShowHospitals and HistoryData open child panels by pushing
 * them onto a fragment stack. The two Excel exports write grids, and the medical-insurance export
 * first waits for its data to load.
 */
using System;
using System.Windows;
using RenneZa.Common.Command;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.His.Common.Fragments;
using System.Dynamic;
using RenneZa.Api.V2.His.Api;
using static RenneZa.Common.Controls.PaginationControl;
using Newtonsoft.Json;
using RenneZa.Common;
namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 加载对码医院选择
        /// </summary>
        public async void ShowHospitals()
        {
            //查询已获取的医院
            var hospitals = await GyDictHospitalInfoApi.Hospitals();

            // The panel lists the hospitals just fetched, and the chosen one is passed on to
            // OnSelectHospChanged.
            var fragment = new FindSearchBoxPanel("选择医院", "请选择要对码的医院") { Items = hospitals, ActionTask = OnSelectHospChanged };

            // Reaches the UI through the Fragment reference that the fragment assigns in
            // OnFragmentLoaded, so it only works after the fragment has loaded.
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment), -1);
        }
    }
    public partial class MaterialManageFragment
    {
        public static int MODULE_ID = 207000;
        public MaterialManageFragment()
        {
            InitializeComponent();

            //初始化SelectTabControlIndex方法
            Model.SelectTabControlIndex = SelectTabControlIndex;
            // The model keeps MODULE_ID, so every instance of this fragment reports the same
            // module.
            Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// 切换到指定TabItem
        /// </summary>
        /// <param name="index">切换索引</param>
        private void SelectTabControlIndex(int index)
        {
            // The index must be a valid tab in TC_Material_Datas; tab 0 is the one OnCommandBack
            // returns to.
            TC_Material_Datas.SelectedIndex = index;
        }

        #region 控件绑定初始化，加载数据
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Assigned before InitDatas so that model code run during loading can reach this
            // fragment.
            Model.Fragment = this;

            Model.InitDatas();
        }
        #endregion

        #region 初始化命令
        protected override void InitialCommand()
        {
            base.InitialCommand();

            Model.CommandQueryDatas = new ActionCommand(Model.LoadMaterialDatas, 500); //查询按钮

            Model.CommandAdd = new ActionCommand(Model.OnCommandAdd);   //新增按钮

            Model.CommandUpdate = new ActionCommand(Model.OnCommandUpdate);

            // CommandDisable below is bound to this same handler.
            Model.CommandEnable = new ActionCommand(Model.OnCommandSetEnable, 500);

            Model.CommandCommonEnable = new ActionCommand(Model.CommonNameEnable, 500);

            Model.CommandDisable = new ActionCommand(Model.OnCommandSetEnable, 500);

            Model.CommandSave = new ActionCommand(Model.OnCommandSave, 500);

            Model.CommandEdit = new ActionCommand(Model.OnCommandEdit, 500);

            Model.CommandAddRelation = new ActionCommand(Model.OnAddRelation, 500);  //新增关联数据

            Model.CommandSaveDuiMa = new ActionCommand(Model.OnCommandSaveDuiMa, 500);

            //返回
            Model.CommandBack = new ActionCommand(OnCommandBack);

            //导出
            Model.CommandExportExcel = new ActionCommand(OnCommandExport, 500);

            Model.CommandImportExcel = new ActionCommand(Model.OnCommandImport, 500);

            //数据同步
            Model.CommandCopy = new ActionCommand(Model.SynchronizationData, 500);

            //导出医保数据
            Model.CommandExportYiBaoExcel = new ActionCommand(OnCommandExportYiBaoExcel, 500);

            // Unlike most commands here, this one and the add, update and back commands are built
            // without the 500 argument.
            Model.CommandMaterialNameChanged = new ActionCommand(Model.MaterialNameChanged);

            Model.IdentificationCodeChanged = new ActionCommand(Model.IdentificationChanged, 500);

            Model.CommandHistoryData = new ActionCommand(HistoryData, 500);       //药品详情
        }
        #endregion

        #region 返回
        private void OnCommandBack(object obj)
        {
            if (Model.IsEditing)
            {
                // A true result from the dialog returns at once, skipping both the row restore and
                // the tab switch.
                if (WdWinUtils.AlertConfirm("确认放弃当前正在编辑等记录吗？", "提示"))
                {
                    return;
                }

                // Resets the selected row to the stored entry at EditIndex; if MaterialDatas is
                // null the selection becomes null, and EditIndex must be in range.
                Model.MaterialDataRow = Model.MaterialDatas?[Model.EditIndex];
            }

            TC_Material_Datas.SelectedIndex = 0;
        }
        #endregion

        #region Excel导出事件处理
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="obj"></param>
        public void OnCommandExport(object obj)
        {
            ExcelExport.ExportExcel(this, DgCaiLiao, "对码数据", true);
        }


        /// <summary>
        /// 导出医保Excel
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandExportYiBaoExcel(object obj)
        {
            // Awaited so the ClYbExport grid holds the loaded rows before it is exported.
            await Model.LoadClYbMatchDatas();
            ExcelExport.ExportExcel(this, ClYbExport, "医保对码数据", true);
        }
        #endregion

        #region 药品详情
        private void HistoryData(object obj)
        {

            WdYaoPin ypRow = Model.MaterialDataRow;
            // With no row selected, a message is shown and nothing opens.
            if (ypRow == null)
            {
                Loading?.Show("请选择要药品后再查看药品预览!");
                return;
            }

            var fragment = new WebViewFragment(768, 1024);
            // The URL is only called once the web view reports it has loaded; calling it earlier
            // would target a view that is not ready.
            fragment.FragmentLoadedAction = () =>
            {
                // Uses the DrugCode of the row captured when the command ran, even if the
                // selection changes before loading finishes.
                fragment.CallUrlFromSys("HospitalStock/DrugDetail?IdType=drug_code&DrugCode=" + ypRow.DrugCode + "&IsGeneric=false", "药品详情", false);
            };

            // Pushed onto this fragment's own stack, whereas ShowHospitals pushes onto the parent
            // fragment's stack.
            FragmentStackPush(new FragmentHolder(fragment), -1);
        }
        #endregion

    }
}
