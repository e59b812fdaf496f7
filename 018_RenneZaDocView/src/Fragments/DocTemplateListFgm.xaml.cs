/*
 * A document-template browser: a window and its view model. The window constructor links itself to
 * the view model and starts LoadData. LoadData loads the type tree and a list of standards, then
 * finds and selects a starting type by id or name. Each template query combines the selected type,
 * the keyword, the use-scope and sex checkboxes and a standard id into one API call, and reports
 * failures through Message. Tree selection changes and right-clicks go back to the view model
 * through SelectType.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 病历模板FragmentVM
    /// </summary>
    public class DocTemplateListFgmVM : DocTemplateFragmentVM
    {

        /// <summary>
        /// 标准同步命令
        /// </summary>
        public ICommand StandardTypeCommand
        {
            get { return (ICommand)GetValue(nameof(StandardTypeCommand)); }
            set { SetValue(value, nameof(StandardTypeCommand)); }
        }

        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(nameof(SearchCommand)); }
            set { SetValue(value, nameof(SearchCommand)); }
        }

        /// <summary>
        /// 清空标准目录命令
        /// </summary>
        public ICommand DeleteStandardTypeCommand
        {
            get { return (ICommand)GetValue(nameof(DeleteStandardTypeCommand)); }
            set { SetValue(value, nameof(DeleteStandardTypeCommand)); }
        }

        public List<object> StandardList
        {
            get { return (List<object>)GetValue(nameof(StandardList)); }
            set { SetValue(value, nameof(StandardList)); }
        }

        /// <summary>
        /// 标准目录名称
        /// </summary>
        public string StandardTypeName
        {
            get { return GetString(nameof(StandardTypeName)); }
            set { SetValue(value, nameof(StandardTypeName)); }
        }

        /// <summary>
        /// 标准编码
        /// </summary>
        public string StandardTypeId
        {
            get { return GetString(nameof(StandardTypeId)); }
            set { SetValue(value, nameof(StandardTypeId)); }
        }

        /// <summary>
        /// 不限模板使用科室
        /// </summary>
        public bool UseTypeAll
        {
            get { return GetBool(nameof(UseTypeAll)); }
            set { SetValue(value, nameof(UseTypeAll)); }
        }

        /// <summary>
        /// 医生可用
        /// </summary>
        public bool UseTypeDoctor
        {
            get { return GetBool(nameof(UseTypeDoctor)); }
            set { SetValue(value, nameof(UseTypeDoctor)); }
        }

        /// <summary>
        /// 护士可用
        /// </summary>
        public bool UseTypeNurse
        {
            get { return GetBool(nameof(UseTypeNurse)); }
            set { SetValue(value, nameof(UseTypeNurse)); }
        }

        /// <summary>
        /// 不限模板使用性别
        /// </summary>
        public bool UseSexAll
        {
            get { return GetBool(nameof(UseSexAll)); }
            set { SetValue(value, nameof(UseSexAll)); }
        }

        /// <summary>
        /// 男性可用
        /// </summary>
        public bool UseSexMale
        {
            get { return GetBool(nameof(UseSexMale)); }
            set { SetValue(value, nameof(UseSexMale)); }
        }

        /// <summary>
        /// 女性可用
        /// </summary>
        public bool UseSexFemale
        {
            get { return GetBool(nameof(UseSexFemale)); }
            set { SetValue(value, nameof(UseSexFemale)); }
        }

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keywords
        {
            get { return GetString(nameof(Keywords)); }
            set { SetValue(value, nameof(Keywords)); }
        }

        /// <summary>
        /// Back-reference to the owning window, assigned by the DocTemplateListFgm constructor
        /// before LoadData runs.
        /// </summary>
        private DocTemplateListFgm docTemplateListFgm;
        public DocTemplateListFgm DocTemplateListFgm
        {
            get => docTemplateListFgm;
            internal set => docTemplateListFgm = value;
        }

        public DocTemplateListFgmVM()
        {
            Title = "文书模板列表";
            // The three commands are wired once here; the view binds to the command properties
            // rather than to the handler methods.
            StandardTypeCommand = new ActionCommand(OnStandardTypeCommand);
            SearchCommand = new ActionCommand(OnSearchCommand);
            DeleteStandardTypeCommand = new ActionCommand(OnDeleteStandardTypeCommand);
        }

        /// <summary>
        /// Declared async void, so callers such as the window constructor return before loading
        /// finishes. The base LoadData is awaited first because FindType below reads BLTypes. For
        /// the input document type, the given name is tried first and then DocData.TYPE_INPUT is
        /// used as the name; any other type is looked up once with the values given.
        /// </summary>
        public async void LoadData(string typeId, string typeName)
        {
            await LoadData();
            // 加载标准
            var dictStandards = await Api().DictStandardApi.List();
            // The JSON round trip turns each standard into an ExpandoObject so the list holds
            // plain dynamic objects; a null API result gives an empty list instead of null.
            StandardList = dictStandards != null ? new List<object>(JsonConvert.DeserializeObject<List<ExpandoObject>>(JsonConvert.SerializeObject(dictStandards))) : new List<object>();
            if (DocData.DOCTYPE_INPUT.Equals(typeId))
            {
                if (!FindType(typeId, typeName))
                {
                    if (!FindType(typeId, DocData.TYPE_INPUT))
                    {
                        FindType(typeId, DocData.TYPE_INPUT);
                    }
                }
            }
            else
            {
                FindType(typeId, typeName);
            }

        }

        /// <summary>
        /// Searches the roots in the order BLTypes[3], [2], [1], [0]; the first match is selected
        /// with true as SelectType's second argument. This assumes at least four roots whenever the
        /// tree is non-empty. It returns false, selecting nothing, when the tree is empty or both
        /// id and name are empty.
        /// </summary>
        private bool FindType(string typeId, string typeName)
        {
            if (BLTypes.Count > 0 && (!string.IsNullOrEmpty(typeId) || !string.IsNullOrEmpty(typeName)))
            {
                var find = FindType(BLTypes[3], typeId, typeName);
                find = find ?? FindType(BLTypes[2], typeId, typeName);
                find = find ?? FindType(BLTypes[1], typeId, typeName);
                find = find ?? FindType(BLTypes[0], typeId, typeName);
                if (find != null)
                {
                    SelectType(find, true);
                    return true;
                }
            }
            return false;
        }

        public BingLiTemplateType FindType(BingLiTemplateType root, string id, string name)
        {
            // A null name becomes "", so the Length check below treats it as no name filter.
            name = name ?? "";
            // A node matches when its StandardId text equals id or its Name contains a non-empty
            // name as a substring; the node itself is tested before its children, depth first.
            if ((root != null && root.StandardId.ToString().Equals(id)) || (name.Length > 0 && root?.Name.Contains(name) == true))
            {
                return root;
            }
            else
            {
                // The lazy Select stops at the first child subtree that yields a match. For
                // example, id "12" returns the first node in depth-first order whose StandardId
                // prints as 12, even if its name differs.
                return root.Children.Select(child => FindType(child, id, name)).FirstOrDefault(find => find != null);
            }
        }

        /// <summary>
        /// 选择标准目录
        /// </summary>
        /// <param name="standardTypeId"></param>
        public void LoadTemplateListWith(string standardTypeId)
        {
            // 保存视图状态
            StandardTypeId = standardTypeId;
            // 加载数据
            LoadTemplateList(null);
        }

        /// <summary>
        /// Builds the query filters. typeId stays null, meaning no type restriction, when no type
        /// is given; for a given type it starts at 0 and becomes type.Id unless the node is a
        /// system node. typePath uses the first marker found in TypePath, checked in the order
        /// APPRO, BLTLCX, HLJHTL, RCBL, and stays "" if none is found.
        /// </summary>
        protected override async void LoadTemplateList(BingLiTemplateType type)
        {
            long? typeId = null;
            var typePath = "";
            if (type != null)
            {
                typeId = 0;
                if (TypePath.IndexOf(DocData.TYPE_APPRO) > -1)
                {
                    typePath = DocData.TDATA_APPRO;
                }
                else if (TypePath.IndexOf(DocData.TYPE_BLTLCX) > -1)
                {
                    typePath = DocData.TDATA_BLTLCX;
                }
                else if (TypePath.IndexOf(DocData.TYPE_HLJHTL) > -1)
                {
                    typePath = DocData.TDATA_HLJHTL;
                }
                else if (TypePath.IndexOf(DocData.TYPE_RCBL) > -1)
                {
                    typePath = DocData.TDATA_RCBL;
                }
                if (!type.IsSystemNode)
                {
                    typeId = type.Id;
                }
            }
            int? useType = null, useRole = null;
            // If all three use-type boxes are checked, or none is, useType and useRole stay null,
            // so no filter is applied. Example: All checked, Doctor unchecked, Nurse checked gives
            // useType All and useRole Nur. With All unchecked, the else branch always sends Dept
            // and Nur.
            if (!UseTypeAll || !UseTypeDoctor || !UseTypeNurse)
            {
                if (UseTypeAll || UseTypeDoctor || UseTypeNurse)
                {
                    if (UseTypeAll)
                    {
                        useType = (int)DocData.UseType.All;
                    }
                    if (useType.HasValue)
                    {
                        if (UseTypeDoctor)
                        {
                            useRole = (int)DocData.UseRole.Doc;
                        }
                        else
                        {
                            useRole = (int)DocData.UseRole.Nur;
                        }
                    }
                    else
                    {
                        useType = (int)DocData.UseType.Dept;
                        useRole = (int)DocData.UseRole.Nur;
                    }
                }
            }
            // Same pattern for sex: all three or none checked leaves both values null. Example:
            // All and Male checked, Female unchecked gives useSex All and useGender Male. With All
            // unchecked, Dept and Female are sent.
            int? useSex = null, useGender = null;
            if (UseSexAll || UseSexMale || UseSexFemale)
            {
                if (!UseSexAll || !UseSexMale || !UseSexFemale)
                {
                    if (UseSexAll)
                    {
                        useSex = (int)DocData.UseSex.All;
                    }
                    if (useSex.HasValue)
                    {
                        if (UseSexMale)
                        {
                            useGender = (int)DocData.UseGender.Male;
                        }
                        else
                        {
                            useGender = (int)DocData.UseGender.Female;
                        }
                    }
                    else
                    {
                        useSex = (int)DocData.UseSex.Dept;
                        useGender = (int)DocData.UseGender.Female;
                    }
                }
            }

            // 查询
            try
            {
                // After the clear-standard command, StandardTypeId is "", and that empty string is
                // passed as is. Keywords carries the search box text.
                TemplateList = await Api().DictDocTmplApi.List(typePath, DocSysParam.HospitalCode, DocSysParam.DepartmentIdInt, DocSysParam.UserId, "", typeId, Keywords, useType, useRole, useSex, useGender, StandardTypeId);
            }
            catch (Exception e)
            {
                // On failure TemplateList is not assigned, so the previous list stays on screen
                // next to the error message.
                Message = "加载模板失败：" + e.Message;
                MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
        }

        #region 打开选择窗口

        private void OnStandardTypeCommand(object obj)
        {
            try
            {
                // The finally block clears WaitMessage whether or not the body throws.
                WaitMessage = "打开选择窗体";

            }
            catch (Exception e)
            {
                Message = "打开选择窗体失败：" + e.Message;
                MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        #endregion

        #region 搜索病历模板

        private void OnSearchCommand(object obj)
        {
            // Reruns the query for the currently selected type, using whatever filter and keyword
            // values are set at that moment.
            LoadTemplateList(SelectedType);
        }

        #endregion

        private void OnDeleteStandardTypeCommand(object obj)
        {
            // Clears only the stored standard; the list is not reloaded until the next search or
            // type selection.
            StandardTypeName = "";
            StandardTypeId = "";
        }
    }

    /// <summary>
    /// 病历模板
    /// </summary>
    public partial class DocTemplateListFgm : DialogFragmentModal
    {
        /// <summary>
        /// Copied into Model.ModuleId by each constructor call.
        /// </summary>
        public static int MODULE_ID = 903004;
        public DocTemplateListFgmVM ViewModel { get => Model; }

        /// <summary>
        /// The module id, parent module and back-reference are set before LoadData starts. Because
        /// LoadData is async void, the window is constructed before the templates and standards
        /// arrive. The optional standard arguments are passed on as the type id and name that
        /// LoadData searches for.
        /// </summary>
        public DocTemplateListFgm(string parentModule, string standardTypeId = null, string standardTypeName = null)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = parentModule;
            Model.DocTemplateListFgm = this;
            Model.LoadData(standardTypeId, standardTypeName);
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its containing TreeViewItem. That item is
            // focused and selected with false as the second argument, and the event is marked
            // handled so it stops here.
            if (VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) is TreeViewItem sTreeViewItem)
            {
                sTreeViewItem.Focus();
                e.Handled = true;
                Model.SelectType((BingLiTemplateType)sTreeViewItem.DataContext, false);
            }
        }

        /// <summary>
        /// 在UI界面中向上层查找指定类型的控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Matches the exact type only, not subclasses; it returns null if it reaches the top
            // of the visual tree without a match.
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }

        private void BLTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The direct cast gives null when the selection is cleared, and that null is passed on
            // to SelectType.
            BingLiTemplateType template = (BingLiTemplateType)BLTree.SelectedItem;
            Model.SelectType(template, false);
        }
    }
}
