/*
 * A doctor-workstation control that lists orders and their cost lines and hands nearly all work to
 * its Model, so host code drives it through a small set of public methods and callback fields. The
 * constructor fixes the button layout and gives the model its module id and owning fragment, and
 * the model's Init runs once the fragment has loaded. Keyboard handling moves focus on Enter, grid
 * selection flags rows, and the settings icon opens a settings fragment on the parent's stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel
        : ListViewModel<object>
    {
    }

    /// <summary>
    /// MenZhenYiZhuControlNew.xaml 的交互逻辑
    /// </summary>
    public partial class MenZhenYiZhuControlNew : FragmentList
    {
        /// <summary>
        /// Host-assigned callbacks that carry the current order list and, for most, the matching
        /// cost-line list.
        /// </summary>
        public Action<List<MzYzRecViewModel>, List<MzYzCostRecViewModel>> SaveYz;
        public Action<List<MzYzRecViewModel>, List<MzYzCostRecViewModel>> SubmitYz;
        public Action<List<MzYzRecViewModel>> UndoYz;
        public Action<List<MzYzRecViewModel>, int> Print;
        public Action<List<MzYzRecViewModel>, List<MzYzCostRecViewModel>> ImportTemplate;
        public Action<MzDictYzTemplateInfo> TemplateSaveAs;
        public Action AddYzCheck;

        /// <summary>
        /// Read only in the constructor, so changing it affects only controls built afterwards.
        /// </summary>
        public static int MODULE_ID = 102005;

        public MenZhenYiZhuControlNew()
        {
            InitializeComponent();

            // With false, every edit button shows and only the template-import button is hidden.
            HidEditButton(false);

            // The module id and fragment go to the model before loading, which calls Init.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base loading logic runs first, then Model.Init.
            base.OnFragmentLoaded(sender, e);
            Model.Init();
        }

        public void Init(bool isMbEdit = false)
        {
            // Any exception is reported through the parent's messager, and nothing is shown when
            // there is no parent or messager.
            try
            {
                Model.IsMbEdit = isMbEdit;
            }
            catch (Exception ex)
            {
                ParentFragment?.Messager?.Send(ex.Message);
            }
        }

        public void SetPreviewMode(bool isPreview = false)
        {
            Model.IsPreview = !isPreview;
        }

        /// <summary>
        /// 文书加载医嘱
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task LoadYz(string id)
        {
            await Model.LoadYz(id);
        }

        /// <summary>
        /// 设置患者信息
        /// </summary>
        /// <param name="patientInfo"></param>
        public void SetSelPatientInfo(object patientInfo)
        {
            Model.SelectJiuZhenPatient = patientInfo;
        }

        /// <summary>
        /// 清空医嘱
        /// </summary>
        public void ClearYz()
        {
            // Null-conditional, so a model without lists is left as it is rather than throwing.
            Model.YiZhuList?.Clear();
            Model.YiZhuFeiYongList?.Clear();
        }

        /// <summary>
        /// 增加医嘱
        /// </summary>
        public void AddYz(List<MzYzRecViewModel> yzList, List<MzYzCostRecViewModel> yzfyList)
        {
            Model.CopyYiZhuToView(yzList, yzfyList, false);
        }

        /// <summary>
        /// 暂存
        /// </summary>
        public void CommandYzTempSave()
        {
            // Saves only when at least one order has status E_YIZHU_STATUS_0. A null YiZhuList
            // makes the comparison null > 0, which is false, so nothing is saved.
            if (Model.YiZhuList?.ToList().FindAll(t => t.Status == (int)E_YIZHU_STATUS.E_YIZHU_STATUS_0).Count > 0)//存在暂存的医嘱
            {
                Model.OnCommandYzSave(null);
            }
        }

        /// <summary>
        /// 加载医嘱模板
        /// </summary>
        /// <param name="templateId"></param>
        public async Task LoadTemplate(string templateId, bool isUse)
        {
            await Model.LoadTemplate(templateId, isUse);
        }

        /// <summary>
        /// 获取所有医嘱
        /// </summary>
        /// <returns></returns>
        public List<MzYzRecViewModel> GetAllYiZhuData()
        {
            // ToList returns a new list, so adding or removing entries in it leaves
            // Model.YiZhuList unchanged.
            List<MzYzRecViewModel> list = Model.YiZhuList.ToList();
            return list;
        }

        /// <summary>
        /// 隐藏编辑按钮
        /// </summary>
        public void HidEditButton(bool isEidt = false)
        {
            // Every flag except IsImportVis takes the opposite of the argument. For example, true
            // hides add, insert, delete, save, submit, print and template, and shows import.
            Model.IsAddVis = !isEidt;//增加一级模块
            Model.IsAddChildVis = !isEidt;//增加二级模块
            Model.IsInsertVis = !isEidt; //插入
            Model.IsDelVis = !isEidt;//删除
            Model.IsSaveVis = !isEidt;//暂存
            Model.IsSubmitVis = !isEidt;//提交
            Model.IsPrintVis = !isEidt;//打印
            Model.IsImportVis = isEidt;//导入模板
            Model.IsTemplateVis = !isEidt;//模板     
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            var e = obj as KeyEventArgs;
            if (e != null && e.Key == Key.Return && !e.Handled)
            {
                // Enter on a list item returns without setting Handled, so the key is left for the
                // list itself.
                if(e.OriginalSource is ListBoxItem sourceElement)
                {
                    return;
                }
                e.Handled = true;
                // The callback's true result from OnFocusMoveOutside takes no extra action when
                // focus runs past the last element.
                FocusUtil.MoveFocusToNext(this, () => OnFocusMoveOutside());
            }
        }

        protected override bool OnFocusMoveOutside()
        {
            return true;
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only multi-selection flags rows. Each selected item is cast to MzYzRecViewModel, and
            // a single selection leaves IsSelect untouched.
            if (this.DGYiZhuEdit?.SelectedItems?.Count > 1)
            {
                foreach (MzYzRecViewModel item in DGYiZhuEdit.SelectedItems)
                {
                    item.IsSelect = true;
                }
            }
        }

        /// <summary>
        /// 点击设置按钮时，弹出医嘱设置详情
        /// </summary>
        private void Viewbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MzYzShowSettingFragment setting = new MzYzShowSettingFragment(Model.SettintModel);
            setting.Model.Title = "医嘱列表设置";
            // The settings fragment shares Model.SettintModel and is shown by pushing it onto the
            // parent's fragment stack.
            ParentFragment.FragmentStackPush(new FragmentHolder(setting));
        }
    }
}
