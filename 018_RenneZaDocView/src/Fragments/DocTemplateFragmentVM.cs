using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM : DocViewBaseViewModel
    {

        List<BingLiTemplateType> BLList;

        public DocTemplateFragmentVM()
        {
            templateFragments = new Dictionary<string, Fragment>();

            BLTypes = new ObservableCollection<BingLiTemplateType>();
            // The four fixed roots are reached by position elsewhere (0 system, 1 hospital, 2
            // department, 3 user), so their order must not change. They never set Pid, so
            // LoadTemplateList treats them as top-level.
            BLTypes.Add(new BingLiTemplateType { Name = DocResource.SystemTemplateTypeName, Id = -1, IsSystemNode = true });
            BLTypes.Add(new BingLiTemplateType { Name = DocResource.RenMinBillTypeName, Id = -2, IsSystemNode = true });
            BLTypes.Add(new BingLiTemplateType { Name = DocResource.KeShiBingLiTypeName, Id = -3, IsSystemNode = true });
            BLTypes.Add(new BingLiTemplateType { Name = DocResource.YongHuBingLiTypeName, Id = -4, IsSystemNode = true });
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            OpenCommand = new ActionCommand(OnOpenCommand);
            CopyFromHospitalCommand = new ActionCommand(OnCopyFromHospitalCommand);
            // The copy-from-hospital command is shown only when the current hospital code equals
            // this exact literal.
            IsShowCopyFromHospital = "RenneZa.DALSANIA".Equals(DocSysParam.HospitalCode);
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(nameof(RefreshCommand)); }
            set { SetValue(value, nameof(RefreshCommand)); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(nameof(DeleteCommand)); }
            set { SetValue(value, nameof(DeleteCommand)); }
        }

        public ICommand OpenCommand
        {
            get { return (ICommand)GetValue(nameof(OpenCommand)); }
            set { SetValue(value, nameof(OpenCommand)); }
        }

        public ICommand CopyFromHospitalCommand
        {
            get { return (ICommand)GetValue(nameof(CopyFromHospitalCommand)); }
            set { SetValue(value, nameof(CopyFromHospitalCommand)); }
        }

        public ObservableCollection<BingLiTemplateType> BLTypes
        {
            get { return (ObservableCollection<BingLiTemplateType>)GetValue("BLTypes"); }
            set { SetValue(value, "BLTypes"); }
        }

        public String TypePath
        {
            get { return (string)GetValue("TypePath"); }
            set { SetValue(value, "TypePath"); }
        }

        public List<DictDocTmpl> TemplateList
        {
            get { return (List<DictDocTmpl>)GetValue("TemplateList"); }
            set { SetValue(value, "TemplateList"); }
        }

        public BingLiTemplateType SelectedType
        {
            get { return (BingLiTemplateType)GetValue("SelectedType"); }
            set { SetValue(value, "SelectedType"); }
        }

        public DictDocTmpl SelectedTemplate
        {
            get { return (DictDocTmpl)GetValue("SelectedTemplate"); }
            set { SetValue(value, "SelectedTemplate"); }
        }

        public bool IsShowCopyFromHospital
        {
            get { return GetBool("IsShowCopyFromHospital"); }
            set { SetValue(value, "IsShowCopyFromHospital"); }
        }

        /// <summary>
        /// Places top-level categories (Pid 0) under the fixed roots first, and only then builds
        /// their subtrees from the same flat list. A top-level category that matches no root filter
        /// is never shown.
        /// </summary>
        public async Task LoadData()
        {
            //病历分类列表
            BLList = await _docService.GetTemplateTypeList(DocSysParam.HospitalCode);
            foreach (var root in BLTypes)
            {
                root.Children.Clear();
            }

            var system = BLTypes[0];
            var keshi = BLTypes[2];
            var user = BLTypes[3];

            BLList.FindAll(type => type.Pid == 0 && type.IsSys == true).ForEach(item =>
            {
                system.Children.Add(item);
                item.Parent = system;
            });

            BLList.FindAll(type => type.Pid == 0 && DocSysParam.DepartmentIdInt == type.DeptId && type.IsPrivate == false && type.IsSys == false).ForEach(item =>
            {
                keshi.Children.Add(item);
                item.Parent = keshi;
            });

            BLList.FindAll(type => type.Pid == 0 && DocSysParam.UserId == type.UserId && type.IsPrivate == true && type.IsSys == false).ForEach(item =>
            {
                user.Children.Add(item);
                item.Parent = user;
            });

            // Hospital-level categories are top-level ones with DeptId 0 that are neither private
            // nor system and belong to the current hospital.
            BLList.ForEach(AddHospitalType);

            foreach (var node in BLTypes)
            {
                foreach (var item in node.Children)
                {
                    BuildTree(item);
                }
            }
        }

        DocTemplateFragment _fragment;
        public DocTemplateFragment Fragment
        {
            get { return _fragment; }
            internal set { _fragment = value; }
        }

        Dictionary<string, Fragment> templateFragments = null;

        /// <summary>
        /// Depth-first: a child's own subtree is filled before the child is attached to root.
        /// </summary>
        private void BuildTree(BingLiTemplateType root)
        {
            var list = BLList.FindAll(deb => deb.Pid.Equals(root.Id));
            foreach (var item in list)
            {
                if (item != null)
                {
                    var child = item;
                    BuildTree(child);
                }
                root.Children.Add(item);
                item.Parent = root;
            }
        }

        public void SelectType(BingLiTemplateType element, bool isExpand = false)
        {
            SelectedType = element;
            // TypePath must be empty before BuildTypePath, because that method prepends to the
            // current value.
            TypePath = "";
            if (element != null)
            {
                element.IsSelected = true;
                if (isExpand)
                {
                    element.IsExpanded = true;
                }
                TypePath = "";
                BuildTypePath(element);
            }
            // Also runs for a null element, which clears TemplateList.
            LoadTemplateList(element);
        }

        /// <summary>
        /// async void, so callers continue before TemplateList is assigned.
        /// </summary>
        protected async virtual void LoadTemplateList(BingLiTemplateType type)
        {
            //获取模板列表
            if (type != null && type.Pid != 0)
            {

                TemplateList = await _docService.GetTemplateList(DocSysParam.HospitalCode, type.Id);
            }
            else
            {
                TemplateList = null;
            }
        }

        private void BuildTypePath(BingLiTemplateType element)
        {
            // Prepends while walking up. For B under A under root R, this gives "B/", then "A/B/",
            // then "R/A/B/", with a trailing slash.
            TypePath = element.Name + "/" + TypePath;
            if (element.Parent != null)
            {
                BuildTypePath(element.Parent);
            }
        }

        private async void OnRefreshCommand(object obj)
        {

            await LoadData();
        }

#if false // repeat: AddType stands in DocTemplateFragmentVM.AddType.cs on the program's template API
        internal async void AddType(BingLiTemplateType parent, EditBLTypeFragmentVM model)
        {

            var newType = model.BuildModel();
            newType.Pid = parent.Id;
            newType.Parent = parent;
            newType.DictDocTmpl.Pid = parent.Id;
            newType.DictDocTmpl.CreateBy = DocSysParam.UserId;
            newType.DictDocTmpl.CreateDate = DateTime.Now;
            newType.DictDocTmpl.UpdateBy = DocSysParam.UserId;
            newType.DictDocTmpl.UpdateDate = DateTime.Now;
            newType.DictDocTmpl.HospCode = DocSysParam.HospitalCode;
            newType.IsSys = false;
            // Inherits the StandardId of the nearest ancestor whose value is nonzero, or 0 if none
            // has one.
            newType.StandardId = GetStandardTypeId(parent);
            newType.DictDocTmpl.IsSys = false;
            await _docService.AddType(newType);
            //提交成功后 重新组织树形列表，指定父节点下添加本条节点
            var IsExpanded = parent.IsExpanded;
            parent.Children.Add(newType);
            newType.Parent = parent;
            SelectType(newType);
            parent.IsExpanded = IsExpanded;
        }
#endif

#if false // repeat: EditType stands in DocTemplateFragmentVM.AddType.cs on the program's template API
        internal async void EditType(DictDocTmpl type, EditBLTypeFragmentVM model)
        {
            var newValue = model.BuildModel(true);
            newValue.DictDocTmpl.Id = type.Id;
            newValue.DictDocTmpl.UpdateBy = DocSysParam.UserId;
            newValue.DictDocTmpl.UpdateDate = DateTime.Now;
            if (newValue.IsPrivate)
            {
                newValue.IsSys = false;
            }
            await _docService.UpdateType(newValue);

            //提交成功后重新组织树形列表，替换节点为本条节点
            var nnm = BLTypes.Search(t => t.Id.Equals(type.Id));
            nnm.SetValue(newValue.Name, nameof(newValue.Name));
        }
#endif

        /// <summary>
        /// Walks up through Parent links. A null type ends the walk with 0.
        /// </summary>
        private long GetStandardTypeId(BingLiTemplateType type)
        {
            if (type == null)
            {
                return 0;
            }
            else if (type.StandardId != 0)
            {
                return type.StandardId;
            }
            else
            {
                return GetStandardTypeId(type.Parent);
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            if (SelectedType != null && SelectedType.Pid != 0)
            {
                //可否删除
                var res = await _docService.IsDelType(SelectedType.Id);
                if (res)
                {
                    //执行删除
                    var re = await _docService.DeleteType(SelectedType);
                    if (re)
                    {
                        ShowErrorMsg("删除分类成功！", RenneZa.Common.Constant.IconType.Info);
                        var parent = SelectedType.Parent;
                        parent.Children.Remove(SelectedType);
                        // Selects the first remaining sibling. If none remain, no new selection is
                        // made.
                        if (parent.Children.Count > 0)
                        {
                            SelectType(parent.Children[0]);
                        }
                    }
                    else
                    {
                        ShowErrorMsg("删除分类失败！", RenneZa.Common.Constant.IconType.Info);

                    }

                }
                else if (!res)
                {
                    // Both continuations run on the UI synchronization context, so the tree
                    // collections are changed on the UI thread.
                    var first_res = DialogBox.Confirm($"该分类包含病历模板" + "\n" + "确认是否删除此分类？").ContinueWith(s =>
                    {
                        if (DialogBoxResult.Yes == s.Result)
                        {
                            //删除
                            var task = _docService.DeleteType(SelectedType).ContinueWith(ss =>
                            {
                                var se = ss.Result;
                                if (se)
                                {
                                    var parent = SelectedType.Parent;
                                    parent.Children.Remove(SelectedType);
                                    if (parent.Children.Count > 0)
                                    {
                                        SelectType(parent.Children[0]);
                                    }
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());

                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                }

            }

        }

        private void OnOpenCommand(object obj)
        {
            if (SelectedTemplate == null)
            {
                return;
            }
            if (SelectedTemplate.IsType)
            {
                // A list entry flagged IsType is a category. Opening it selects that category
                // instead of opening an editor, and nothing happens if its id is not in BLList.
                var type = FindType(SelectedTemplate.Id);
                if (type != null)
                {
                    SelectType(type, false);
                    return;
                }
            }
            else
            {
                // A template from another hospital still opens after the warning. The flag is
                // passed to the editor.
                var isOtherHospital = !DocSysParam.HospitalCode.Equals(SelectedTemplate.HospCode);
                if (isOtherHospital)
                {
                    ShowErrorMsg("[unreadable]", RenneZa.Common.Constant.IconType.Warning);
                }
                var id = SelectedTemplate.Id.ToString();
                // Each template id has at most one editor tab. Opening the same template again
                // brings up the existing tab.
                if (templateFragments.ContainsKey(id))
                {
                    Fragment.Open(templateFragments[id]);
                    return;
                }
                var editFragment = new EditDocTemplateFragment(id, isOtherHospital, ParentModule);
                // Closing the tab removes its entry, so the next open creates a new editor.
                editFragment.ClosedEvent = new EventHandler((o, e) => { templateFragments.Remove(id); });
                Fragment.FragmentPushTab(editFragment, DocResource.EditTemplateTabTitle + SelectedTemplate.Name, null);
                templateFragments[id] = editFragment;
            }
        }

        private BingLiTemplateType FindType(long id)
        {
            return BLList.Find(type => type.Id.Equals(id));
        }

#if false // repeat: AddTemplate stands in DocTemplateFragmentVM.AddType.cs on the program's template API
        public async void AddTemplate(EditBLFragmentVM model, string content = null)
        {
            var newType = model.BuildModel();

            newType.DictDocTmpl.DictTypeId = SelectedType.Id;
            newType.DictDocTmpl.Id = 0;
            newType.DictDocTmpl.CreateBy = DocSysParam.UserId;
            newType.DictDocTmpl.CreateDate = DateTime.Now;
            newType.DictDocTmpl.UpdateBy = DocSysParam.UserId;
            newType.DictDocTmpl.UpdateDate = DateTime.Now;
            //自动隔离前
            var lockIp = newType.SpecialAttribute.Contains("\"AutGeL\":true");
            if (lockIp)
            {
                newType.SpecialAttribute = newType.SpecialAttribute.Replace("\"AutGeL\":true", "\"LockIp\":\"" + DocSysParam.ClientIP + "\"");
            }
            await _docService.AddTemplate(newType);
            if (content != null)
            {
                // Reads the new template back by newType.Id so its document body can be filled in.
                var type = await LoadTemplate(newType.Id);
                if (type != null)
                {
                    // LoadTemplate returns object, so the body is read by reflection. If the
                    // result has no DocContent property, GetProperty returns null and this line
                    // throws.
                    DocumentBody document = (DocumentBody)type.GetType().GetProperty("DocContent").GetValue(type, null);
                    // The content is stored as UTF-16 (Encoding.Unicode) bytes.
                    var buffer = System.Text.Encoding.Unicode.GetBytes(content);
                    document.Data = buffer;
                    var res = await _docService.UpdateDocumentBody(document);
                    if (!res.Success)
                    {
                        ShowErrorMsg("非空病历创建失败", RenneZa.Common.Constant.IconType.Error);
                    }

                }
            }


            LoadTemplateList(SelectedType);
            SelectTemplate(newType.Id);
        }
#endif

#if false // repeat: LoadTemplate stands in DocTemplateFragmentVM.GetWordList.cs on the program's template API
        /// <summary>
        /// TemplateType 2 returns the XML template. Any other value returns the template record, so
        /// callers must handle both shapes as object.
        /// </summary>
        internal async Task<object> LoadTemplate(long tId)
        {
            var type = await _docService.GetTemplate(tId);
            switch (type.DictDocTmpl.TemplateType)
            {
                case 2:
                    var data = await _docService.GetXmlTemplate(tId);
                    return data;
                default:
                    return type;
            }

        }
#endif

#if false // repeat: EditTemplate stands in DocTemplateFragmentVM.EditTemplate.cs on the program's template API
        internal async void EidtTemplate(object template, EditBLFragmentVM model)
        {

            var value = model.BuildModel(true);
            // Every edit overwrites these two fields with fixed values before they are copied.
            value.DictDocTmpl.MatchRules = "AccountBook";
            value.DictDocTmpl.RequiredConditions = "MedRecord";
            if (template is DictDocTmpl)
            {

            }
            else
            {
                // Only a non-DictDocTmpl object has its fields copied from the dialog. A
                // DictDocTmpl is sent unchanged.
                var data = template.GetType().GetProperty("DictDocTmpl").GetValue(template, null);
                ((DictDocTmpl)data).TempletsName = value.Name;
                ((DictDocTmpl)data).MatchRules = value.DictDocTmpl.MatchRules;
                ((DictDocTmpl)data).RequiredConditions = value.DictDocTmpl.RequiredConditions;
                ((DictDocTmpl)data).DomainId = value.DictDocTmpl.DomainId;
                ((DictDocTmpl)data).UpdateBy = DocSysParam.UserId;
                ((DictDocTmpl)data).UpdateDate = DateTime.Now;
                template = data;
            }
            await _docService.UpdateTemplate(template);
            //修改病历名称刷新列表节点  其他改变不刷新
            if (template is DictDocTmpl)
            {

            }
            else
            {
                // Re-selecting the current category reloads the template list, so a changed name
                // shows up.
                SelectType(SelectedType);
            }
        }
#endif

        private void OnCopyFromHospitalCommand(object obj)
        {
        }

#if false // called nowhere; written for a template record (DictTypeId, UpdateBy) the program's API does not have
        public async void MoveTemplate(object t, BingLiTemplateType type)
        {
            // t must expose a DictDocTmpl property. Only the category id and audit fields change
            // here, and neither the tree nor the list is refreshed.
            var data = t.GetType().GetProperty("DictDocTmpl").GetValue(t, null);
            ((DictDocTmpl)data).DictTypeId = type.Id;
            ((DictDocTmpl)data).UpdateBy = DocSysParam.UserId;
            ((DictDocTmpl)data).UpdateDate = DateTime.Now;
            await _docService.UpdateTemplate(t);
        }
#endif

        public override string GetParentModule()
        {
            return ParentModule;
        }

        private void AddHospitalType(BingLiTemplateType type)
        {
            if (type.Pid == 0 && type.DeptId == 0 && !type.IsPrivate && !type.IsSys && DocSysParam.HospitalCode.Equals(type.HospCode))
            {
                BLTypes[1].Children.Add(type);
                type.Parent = BLTypes[1];
            }
        }
    }
}
