using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 病历管理
    /// </summary>
    public partial class BingLiTemplateFragmentVM : ModalViewModel
    {
        private List<BingLiTemplateType> BLList;
        private BingLiTemplateFragment fragment;
        private Dictionary<string, Fragment> templateFragments; // 打开的cachekey列表                                                                

        /// <summary>
        /// 构造函数
        /// </summary>
        public BingLiTemplateFragmentVM()
        {
            templateFragments = new Dictionary<string, Fragment>();

            BLTypes = new ObservableCollection<BingLiTemplateType>();
            var hospCode = RenneZa.His.Common.His.his.HospitalCode;
            // Negative Ids mark the four fixed roots. BuildTree and LoadTemplateList branch on
            // these exact values, and LoadData and OnDeleteCommand reach the roots by index 0, 1
            // and 3, so the order here must not change.
            BLTypes.Add(new BingLiTemplateType { Name = "全院通用", Id = -1, IsSystemNode = true });
            BLTypes.Add(new BingLiTemplateType { Name = "科室", Id = -2, IsSystemNode = true });
            BLTypes.Add(new BingLiTemplateType { Name = "个人", Id = -3, IsSystemNode = true });
            BLTypes.Add(new BingLiTemplateType { Name = "回收站", Id = -4, IsSystemNode = true });

            RefreshCommand = new ActionCommand(OnRefreshCommand);
            DeleteCommand = new ActionCommand(OnDeleteTemplateCommand);
            OpenCommand = new ActionCommand(OnOpenCommand);

            CopyFromHospitalCommand = new ActionCommand(OnCopyHospTemplateCommand);
            // The command is shown only when the current hospital code equals this literal
            // exactly, with case significant.
            IsShowCopyFromHospital = "HKSYY".Equals(RenneZa.His.Common.His.his.HospitalCode);
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)this.GetValue("RefreshCommand"); }
            set { this.SetValue(value, "RefreshCommand"); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)this.GetValue("DeleteCommand"); }
            set { this.SetValue(value, "DeleteCommand"); }
        }

        public ICommand OpenCommand
        {
            get { return (ICommand)this.GetValue("OpenCommand"); }
            set { this.SetValue(value, "OpenCommand"); }
        }

        public ICommand CopyFromHospitalCommand
        {
            get { return (ICommand)this.GetValue("CopyFromHospitalCommand"); }
            set { this.SetValue(value, "CopyFromHospitalCommand"); }
        }


        /// <summary>
        /// 病历类型列表
        /// </summary>
        public ObservableCollection<BingLiTemplateType> BLTypes
        {
            get { return (ObservableCollection<BingLiTemplateType>)GetValue("BLTypes"); }
            set { SetValue(value, "BLTypes"); }
        }

        /// <summary>
        /// 病历类型路径
        /// </summary>
        public string TypePath
        {
            get { return (string)GetValue("TypePath"); }
            set { SetValue(value, "TypePath"); }
        }

        public List<DictCaseTmpl> TemplateList
        {
            get { return (List<DictCaseTmpl>)GetValue("TemplateList"); }
            set { SetValue(value, "TemplateList"); }
        }

        /// <summary>
        /// 选取的病历类型
        /// </summary>
        public BingLiTemplateType SelectedType
        {
            get { return (BingLiTemplateType)GetValue("SelectedType"); }
            set { SetValue(value, "SelectedType"); }
        }

        public DictCaseTmpl SelectedTemplate
        {
            get { return (DictCaseTmpl)GetValue("SelectedTemplate"); }
            set { SetValue(value, "SelectedTemplate"); }
        }
        /// <summary>
        /// 是否显示从 其他院区复制
        /// </summary>
        public bool IsShowCopyFromHospital
        {
            get { return GetBool("IsShowCopyFromHospital"); }
            set { SetValue(value, "IsShowCopyFromHospital"); }
        }

#if false // repeats LoadData, written against a template service the program lacks; built once as LoadBLT (BingLiTemplateFragmentVM.LoadBLT.cs)
        public async Task LoadData()
        {
            // Fetches the whole flat type list once, and BuildTree links it into the roots. Index
            // 2, the personal root, is not built here.
            BLList = await Client.Client.current.BingLiTemplateService.GetTypes(0);
            BLTypes[0].Children.Clear();
            BLTypes[1].Children.Clear();
            BLTypes[3].Children.Clear();
            BuildTree(BLTypes[0]);
            BuildTree(BLTypes[1]);
            BuildTree(BLTypes[3]);
        }
#endif

        /// <summary>
        /// 构造树
        /// </summary>
        /// <param name="root"></param>
        private void BuildTree(BingLiTemplateType root)
        {
            var list = BLList.FindAll((a) =>
            {
                if (root.Id == -1)
                {
                    return a.Pid == 0 && a.HospCode == RenneZa.His.Common.His.his.HospitalCode && !a.IsPrivate;
                }
                else if (root.Id == -2)
                {
                    return a.DeptId != 0 && a.HospCode == RenneZa.His.Common.His.his.HospitalCode && !a.IsPrivate
                        && !BLList.Exists(b => b.Id == a.Pid && b.DeptId != 0);
                }
                else if (root.Id == -3)
                {
                    return a.IsPrivate; //- 个人
                }
                else if (root.Id == -4)
                {
                    return !a.IsEnable;
                }
                else
                {
                    // Below the roots, children are found by Pid, so Pid links must form a tree. A
                    // chain that loops back would recurse without end.
                    return a.Pid == root.Id;
                }
            });

            // Each matching type is filled recursively before it is attached. Its Parent is set so
            // BuildTypePath and GetStandardTypeId can walk upward. Children are appended, not
            // replaced.
            foreach (var type in list)
            {
                if (type != null)
                {
                    BuildTree(type);
                }
                root.Children.Add(type);
                type.Parent = root;
            }
        }

        /// <summary>
        /// 选取病历类型
        /// </summary>
        /// <param name="element"></param>
        /// <param name="isExpand"></param>
        public void SelectType(BingLiTemplateType element, bool isExpand = false)
        {
            SelectedType = element;
            // TypePath must be empty before BuildTypePath, because that method prepends.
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
            // Also called for null, which empties the template list.
            LoadTemplateList(element);
        }

        /// <summary>
        /// 加载病历列表
        /// </summary>
        /// <param name="type"></param>
#if false // repeats LoadTemplateList, written against a template service the program lacks; built once from BingLiTemplateFragmentVM.LoadBLT.cs
        protected virtual async void LoadTemplateList(BingLiTemplateType type)
        {
            // Read before any await, so a logged-in department is required even when type is null.
            var loginDept = Context.Instance.LoginContext.Dept.Id;
            if (type != null)
            {
                if (type.Id == -1)
                {
                    type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(0, 0);
                }
                else if (type.Id == -2)
                {
                    type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(0, loginDept);
                }
                else if (type.Id == -3)
                {
                    type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(0, 0, Context.Instance.LoginContext.Emp.Id);
                }
                else if (type.Id == -4)
                {
                    // The query is chosen by the parent root. The recycle root itself keeps the
                    // null Parent the constructor gives it, so it falls through to GetList(-4).
                    if (type.Parent != null && type.Parent.Id == -1)
                    {
                        type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(0, 0);
                    }
                    else if (type.Parent != null && type.Parent.Id == -2)
                    {
                        type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(0, loginDept);
                    }
                    else if (type.Parent != null && type.Parent.Id == -3)
                    {
                        type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(0, 0, Context.Instance.LoginContext.Emp.Id);
                    }
                    else
                    {
                        type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(type.Id);
                    }
                }
                else
                {
                    type.DictCaseTmpls = await Client.Client.current.BingLiTemplateService.GetList(type.Id);

                }
                // A null result becomes an empty list, so TemplateList is never null after
                // loading.
                TemplateList = type.DictCaseTmpls == null ? new List<DictCaseTmpl>() : type.DictCaseTmpls;
            }
            else
            {
                TemplateList = new List<DictCaseTmpl>();
            }
        }
#endif

        /// <summary>
        /// 构造路径
        /// </summary>
        /// <param name="element"></param>
        private void BuildTypePath(BingLiTemplateType element)
        {
            // Prepends each ancestor. Selecting B under A gives "B - " and then "A - B - ",
            // trailing separator included.
            TypePath = element.Name + " - " + TypePath;
            if (element.Parent != null)
            {
                BuildTypePath(element.Parent);
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            _ = LoadBLT();
        }

        /// <summary>
        /// 增加病历类型
        /// </summary>
        /// <param name="parent"></param>
#if false // repeats AddType, written against a template service the program lacks; built once as CommitBLType (.3)
        internal async void AddType(BingLiTemplateType parent, EditBLTypeFragmentVM model)
        {
            // Id 0 with EmrTid 0 requests a new type. After the reload, the returned id is used to
            // select that type, skipping deleted rows.
            var blockId = await Client.Client.current.BingLiTemplateService.UpdateType(new Client.BingLiTemplateService.UpdateTypeParam {
                EmrTid = 0,
                Id = 0,
                Pid = model.SelectedNode.Id,
                Name = model.BLTypeName,
                Standard = model.SelectedStandardNode?.Id }
            );
            await LoadData();
            var type = BLList.Find((a) => { return a.Id == blockId && a.DeletedAt == null; });
            if (type != null)
            {
                SelectType(type);
            }
        }
#endif

        /// <summary>
        /// 编辑病历类型
        /// </summary>
        /// <param name="type"></param>
#if false // repeats EditType, written against a template service the program lacks; built once as ResetBLType (.3)
        internal async void EditType(DictCaseTmpl type, EditBLTypeFragmentVM model)
        {
            // Here Id is the template's BlocType and EmrTid is the template's own Id. After the
            // reload, the type whose Id equals BlocType is selected.
            await Client.Client.current.BingLiTemplateService.UpdateType(new Client.BingLiTemplateService.UpdateTypeParam
            {
                EmrTid = type.Id,
                Id = type.BlocType,
                Pid = model.SelectedNode.Id,
                Name = model.BLTypeName,
                Standard = model.SelectedStandardNode?.Id
            }
        );
            await LoadData();
            var blockType = BLList.Find((a) => { return a.Id == type.BlocType; });
            if (blockType != null)
            {
                SelectType(blockType);
            }
        }
#endif

        /// <summary>
        /// Walks up through Parent until it finds a non-zero StandardId. A result of 0 means none
        /// was found up to the root.
        /// </summary>
        private long GetStandardTypeId(BingLiTemplateType type)
        {
            if (type != null)
            {
                if (type.StandardId != 0)
                {
                    return type.StandardId;
                }
                else
                {
                    return GetStandardTypeId(type.Parent);
                }
            }
            return 0;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
#if false // written against a template service and login context the program lacks; the program's version is in BingLiTemplateFragmentVM.Delete.cs
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedTemplate == null)
            {
                return;
            }
            // A type row with Status 16 deletes the whole type by BlocType. Every other row is
            // deleted as a single template.
            if (SelectedTemplate.IsType && SelectedTemplate.Status == 16)
            {
                // The cast to int keeps only the low 32 bits, so a BlocType above int.MaxValue
                // reaches the service as a different number.
                var result = await Client.Client.current.BingLiTemplateService.DeleteBingLiType((int)SelectedTemplate.BlocType);
                if (result)
                {
                    // If the deleted type is a direct child of the recycle bin, its children are
                    // cleared and it is reselected and expanded. Otherwise the selection is
                    // cleared.
                    var recycleType = BLTypes[3].Children.Find((i) => { return i.Id == SelectedTemplate.BlocType; });
                    if (recycleType != null)
                    {
                        recycleType.Children.Clear();
                        SelectType(recycleType, true);
                    }
                    else
                    {
                        ShowInfoMsg("删除成功", RenneZa.Common.Constant.IconType.None);
                        SelectType(null);
                    }
                }
                else
                {
                    ShowInfoMsg("删除失败", RenneZa.Common.Constant.IconType.None);
                }
            }
            else
            {
                // Shared templates need the BingLiMaintain role. Private ones may be deleted only
                // by the employee whose EmpId they carry.
                if (!SelectedTemplate.IsPrivate && !Context.Instance.LoginContext.ContainsRoleCode(Context.Instance.BingLiMaintain))
                {
                    ShowErrorMsg("权限不足，不能删除此病历", RenneZa.Common.Constant.IconType.Error);
                }
                else if (SelectedTemplate.IsPrivate && SelectedTemplate.EmpId != Context.Instance.LoginContext.Emp.Id)
                {
                    ShowErrorMsg("权限不足，不能删除此病历", RenneZa.Common.Constant.IconType.Error);
                }
                else
                {
                    var result = await Client.Client.current.BingLiTemplateService.DeleteTemplate(SelectedTemplate.Id);
                    if (result)
                    {
                        // Only the local list is trimmed, and the tree is not reloaded.
                        TemplateList.Remove(SelectedTemplate);
                        TemplateList = new List<DictCaseTmpl>(TemplateList);
                        ShowInfoMsg("删除成功", RenneZa.Common.Constant.IconType.None);
                    }
                    else
                    {
                        ShowInfoMsg("删除失败", RenneZa.Common.Constant.IconType.None);
                    }
                }
            }
        }
#endif

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenCommand(object obj)
        {
            if (SelectedTemplate == null)
            {
                return;
            }
            if (SelectedTemplate.IsType)
            {
                // The Id is looked up in the flat BLList, so a type at any depth is found. If
                // there is no match, the selection stays as it is.
                var type = FindType(SelectedTemplate.Id);
                if (type != null)
                {
                    SelectType(type);

                }
            }
            else
            {
                // Templates from another campus still open after the warning, but the flag is
                // passed to the editor.
                var isDisable = !RenneZa.His.Common.His.his.HospitalCode.Equals(SelectedTemplate.HospCode);
                if (isDisable)
                {
                    ShowErrorMsg("非本院区不能修改本院区创建的病历", RenneZa.Common.Constant.IconType.Error);
                }
                // Tabs are cached per template Id, so opening the same template again brings its
                // existing tab forward instead of creating a second one.
                var cacheKey = SelectedTemplate.Id.ToString();
                if (templateFragments.ContainsKey(cacheKey))
                {
                    Fragment.Open(templateFragments[cacheKey]);
                }
                else
                {
                    var frag = new EditBingLiTemplateFragment(cacheKey, isDisable);
                    // The handler is attached before the tab is pushed and drops the cache entry
                    // on close, so the next open builds a fresh editor.
                    frag.ClosedEvent = (a, b) =>
                    {
                        templateFragments.Remove(cacheKey);
                    };
                    Fragment.FragmentPushTab(frag, "编辑-" + SelectedTemplate.Name);
                    templateFragments[cacheKey] = frag;
                }
            }
        }

        private BingLiTemplateType FindType(long id)
        {
            return BLList.Find((a) => { return a.Id == id; });
        }

        /// <summary>
        ///  增加病历
        /// </summary>
#if false // repeats AddTemplate, written against a template service the program lacks; built once as CommitBLSetting (.3)
        public async void AddTemplate(EditBLFragmentVM model, string content = null)
        {
            // 128 marks multiple images and replaces BLPicture.
            var recordImage = model.BLMutilImageStatus == true ? (byte)128 : model.BLPicture;
            var title = model.SelectedStatus.Value;
            if ("中医诊断设置".Equals(model.BLName))
            {
                // A template with this name needs title bit 2 or 4. Title 1 gives 1 & 6 = 0 and is
                // rejected, while title 2 or 6 passes.
                if ((title & 6) == 0)
                {
                    ShowErrorMsg("类型不支持中医诊断设置", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
            }

            // Structured records send a null Title, Status 4 and only the content argument. Other
            // kinds fall back to BLContent when content is null.
            var blockid = await Client.Client.current.BingLiTemplateService.UpdateTemplate(new Client.BingLiTemplateService.UpdateTemplateParam
            {
                IsImport = model.IsImport,
                IsPrivate = model.IsPrivate,
                Id = 0,
                Code = model.BLCode,
                Name = model.BLName,
                EmrKind = (byte)model.BLKind.Key,
                // 结构化病历没有病例标题
                Title = "结构化病历".Equals(model.SelectedStatus.Key) ? (long?)null : title,
                Status = "结构化病历".Equals(model.SelectedStatus.Key) ? 4 : 0,
                Content = "结构化病历".Equals(model.SelectedStatus.Key) ? content : (content ?? model.BLContent),
                EmrTid = model.SelectedType.Id,
                RecordType = model.BLDbNode == null ? 0 : model.BLDbNode.Id,
                RecordImage = recordImage,
                RecordType2 = model.BLSKNode == null ? 0 : model.BLSKNode.Id,
                PrintName = model.BLPrintName,
                CreateDept = model.BLCreateDeptNode == null ? 0 : model.BLCreateDeptNode.Id,
            });

            // A positive id opens the new template for editing. The reload and close below run
            // either way.
            if (blockid > 0)
            {
                ShowInfoMsg("添加成功，请编辑模板。", RenneZa.Common.Constant.IconType.None);
                var frag = new EditBLFragment(new EditBLFragmentVM
                {
                    Id = blockid.ToString(),
                }, true);
                Fragment.FragmentPushTab(frag, "增加- " + model.BLName);
            }
            await LoadData();
            Close(new ReturnResultArgs
            {
                IsSuccess = true,
            });
        }
#endif


        /// <summary>
        /// 读取病例模版内容
        /// </summary>
        /// <param name="tId"></param>
        /// <returns></returns>
#if false // repeats LoadTemplate, written against a template service the program lacks; built once as GetTemplateDetail (.5)
        internal async Task<object> LoadTemplate(long tId)
        {
            var template = await Client.Client.current.BingLiTemplateService.LoadTemplate(tId);
            return template;
        }
#endif

        /// <summary>
        /// 编辑病历
        /// </summary>
        /// <param name="model"></param>
#if false // repeats EidtTemplate, written against a template service the program lacks; built once as saveCaseTmpl (.4)
        internal async void EidtTemplate(object template, EditBLFragmentVM model)
        {
            if(template == null)
            {
                return;
            }
            if(template is DictCaseTmpl)
            {
                // Status is kept from the stored template, and Status 4 forces Title 0.
                // RecordImage is always sent as 0 in this branch.
                await Client.Client.current.BingLiTemplateService.UpdateTemplate(new Client.BingLiTemplateService.UpdateTemplateParam
                {
                    CreateDept = model.BLCreateDeptNode == null ? 0 : model.BLCreateDeptNode.Id,
                    Code = model.BLCode,
                    Name = model.BLName,
                    EmrKind = (byte)model.BLKind.Key,
                    Title = ((DictCaseTmpl)template).Status == 4 ? 0 : model.SelectedStatus.Value,
                    Status = ((DictCaseTmpl)template).Status,
                    Content = model.BLContent,
                    EmrTid = model.SelectedType.Id,
                    RecordType = model.BLDbNode == null ? 0 : model.BLDbNode.Id,
                    RecordImage = 0,
                    RecordType2 = model.BLSKNode == null ? 0 : model.BLSKNode.Id,
                    PrintName = model.BLPrintName,
                    Id = ((DictCaseTmpl)template).Id,
                    IsPrivate = model.IsPrivate
                });
                await LoadData();
                CloseAll();
            }
            else if(template is RenneZa.Emr.Models.MongoDb.DictCaseTmpl)
            {
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).EmrKind = (byte)model.BLKind.Key;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Name = model.BLName;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).PrintName = model.BLPrintName;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Code = model.BLCode;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).CreateDept = model.BLCreateDeptNode == null ? 0 : model.BLCreateDeptNode.Id;
                var title = model.SelectedStatus.Value;
                if ("中医诊断设置".Equals(model.BLName))
                {
                    if ((title & 6) == 0)
                    {
                        ShowErrorMsg("类型不支持中医诊断设置", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }
                }
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Title = ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Status == 4 ? 0 : model.SelectedStatus.Value;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Creator = Context.Instance.LoginContext.Emp.Id;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).EmrTid = model.SelectedType.Id;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).IsPrivate = model.IsPrivate;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).EmpId = model.Emp.Id;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).CreatedAt = DateTime.Now;
                ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).UpdatedAt = DateTime.Now;
                var tmp = new StringBuilder();
                tmp.Append("update dict_case_tmpl set ");
                tmp.Append("code=@code, name=@name, emr_kind=@emr_kind, title=@title, status=@status, emr_tid=@emr_tid, ");
                tmp.Append("is_share=@is_share,");
                tmp.Append("record_image=@record_image, record_type=@record_type, record_type2=@record_type2, ");
                tmp.Append("remark=@remark, print_name=@print_name, create_dept=@create_dept, ts = @ts, ");
                // Parameters are positional and must follow the @-names appended above: code,
                // name, emr_kind, title, status, emr_tid, is_share, record_image, record_type,
                // record_type2, remark, print_name, create_dept, ts, then tenant_id, hosp_code and
                // id added later. Indexes 3, 4, 7, 8 and 9 are overwritten below, so inserting an
                // entry before them shifts every later fix-up.
                var paras = new List<object>
                {
                    model.BLCode,
                    model.BLName,
                    (byte)model.BLKind.Key,
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Status == 4 ? 0 : model.SelectedStatus.Value,
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Status,
                    model.SelectedType.Id,
                    model.IsPrivate,
                    0,
                    0,
                    0,
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Remark,
                    model.BLPrintName,
                    model.BLCreateDeptNode == null ? 0 : model.BLCreateDeptNode.Id,
                    DateTime.Now,
                };

                if (model.BLDbNode != null)
                {
                    paras[8] = model.BLDbNode.Id;
                }
                if (model.BLSKNode != null)
                {
                    paras[9] = model.BLSKNode.Id;
                }

                if (model.SelectedStatus.Key == "结构化病历")
                {
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Status = 4;
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Title = 0;

                    paras[3] = 0;
                    paras[4] = 4;
                }

                if (model.BLMutilImageStatus == true)
                {
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).RecordImage = 128;
                    paras[7] = 128;
                    // mutil_image is written into the SQL as a literal rather than a parameter, so
                    // it takes no slot in paras and the indexes above stay valid.
                    tmp.Append("mutil_image = true,");
                }
                else
                {
                    tmp.Append("mutil_image = false, ");
                    ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).RecordImage = model.BLPicture;
                    paras[7] = model.BLPicture;
                }

                tmp.Append("tenant_id = @tenant_id,hosp_code = @hosp_code ");
                paras.AddRange(new object[] { ((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).TenantId, RenneZa.His.Common.His.his.HospitalCode });
                tmp.Append("where id = @id");
                paras.Add(((RenneZa.Emr.Models.MongoDb.DictCaseTmpl)template).Id);
                await Client.Client.current.BingLiTemplateService.UpdateMongoTemplate(tmp.ToString(), paras.ToArray());
                await LoadData();
                CloseAll();
            }
        }
#endif

#if false // written against a template service and login context the program lacks; the command runs CopyTemplatesToHospital (.2)
        private void OnCopyFromHospitalCommand(object obj)
        {
            var frag = new CopyHospTemplateFragment();
            frag.ActionSubmited += async (vm) =>
            {
                // Both the types and the templates are read from the source campus given by
                // CoyTo.Key before anything is written.
                var types = await Client.Client.current.BingLiTemplateService.GetTypes(0, vm.CoyTo.Key);
                var templates = await Client.Client.current.BingLiTemplateService.GetList(0, hospCode: vm.CoyTo.Key);
                var map = new Dictionary<long, long> { { 0, 0 } };
                if (types != null && types.Exists(it => !it.IsPrivate))
                {
                    var datas = types.FindAll(it => !it.IsPrivate);//不共享的不复制
                    int idx = 0;
                    // Each pass copies only the types whose Pid is already a key of map. A parent
                    // is therefore created before its children, and the children get the parent's
                    // new id.
                    while (datas.Count > 0)
                    {
                        for (int i = 0; i < datas.Count;)
                        {
                            if (map.ContainsKey(datas[i].Pid))
                            {
                                datas[i].Pid = map[datas[i].Pid];
                                var id = await Client.Client.current.BingLiTemplateService.AddBingLiType(new BingLiTemplateType
                                {
                                    Name = datas[i].Name,
                                    DeptId = vm.IsGlobalNode ? 0 : Context.Instance.LoginContext.Dept.Id,
                                    Pid = datas[i].Pid,
                                    CreateTime = DateTime.Now,
                                    DelFlag = false,
                                    IsPrivate = false,
                                    IsSys = false,
                                    Status = 0,
                                    Sort = datas[i].Sort,
                                    EmrKind = datas[i].EmrKind,
                                    HospCode = RenneZa.His.Common.His.his.HospitalCode,
                                    TenantId = Context.Instance.TenantId,
                                    LockVersion = datas[i].LockVersion,
                                });
                                // Maps old id to new id, so children found in later passes and the
                                // templates below can be re-parented onto the copies.
                                map[datas[i].Id] = id;

                                var rows = new List<string>()
                            {
                                "CHILD"
                            };
                                if (datas[i].IsSys)
                                {
                                    rows.Add("IS_SYS");
                                }

                                // "CHILD" is always sent, and "IS_SYS" is added only for system
                                // types, giving "CHILD,IS_SYS".
                                await Client.Client.current.BingLiTemplateService.CopyType(datas[i].Id, id, string.Join(",", rows));

                                //如果是根节点
                                if (datas[i].Pid == 0 && datas[i].DeptId == 0 && !datas[i].IsPrivate && !datas[i].IsSys && RenneZa.His.Common.His.his.HospitalCode.Equals(datas[i].HospCode))

                                {
                                    // By this point Pid already holds the mapped new id assigned
                                    // above, while the other fields tested are still the source
                                    // type's.
                                    BLTypes[1].Children.Add(datas[i]);
                                    datas[i].Parent = BLTypes[1];
                                }

                                // i is not advanced after RemoveAt, because the next element
                                // slides into index i.
                                datas.RemoveAt(i);
                            }
                            else
                            {
                                ++i;
                            }
                        }
                        // The loop stops when the list is empty or a pass removes nothing. For 5
                        // types where the first pass copies 3, idx becomes 2. If the next pass
                        // copies none, the count 2 equals idx and the loop ends, leaving those
                        // types to be reported below.
                        if (idx == datas.Count)
                        {
                            break;
                        }
                        idx = datas.Count;
                    }

                    if (datas.Count > 0)
                    {
                        //有共享的没有复制到完整路径的类型
                        foreach (BingLiTemplateType data in datas)
                        {
                            ShowErrorMsg("无法复制本院区共享类型到新共享区：" + data.Name);
                        }
                    }
                }

                //病历
                if (templates != null && templates.Exists(t => !t.IsPrivate))
                {
                    var datas = templates.FindAll(t => !t.IsPrivate);//不共享的不复制
                    foreach (var item in datas)
                    {
                        // The type id is swapped for the copy's id from map. A template whose type
                        // was not copied has no key here and is skipped.
                        long newTid;
                        if (!map.TryGetValue(item.EmrTid, out newTid))
                        {
                            continue;
                        }
                        item.EmrTid = newTid;
                        var id = await Client.Client.current.BingLiTemplateService.AddTemplate(new DictCaseTmpl
                        {
                            Code = item.Code,
                            Name = item.Name,
                            EmrKind = item.EmrKind,
                            Title = item.Title,
                            Status = item.Status,
                            EmrTid = item.EmrTid,
                            IsPrivate = item.IsPrivate,
                            IsImportant = item.IsImportant,
                            IsFrequent = false,
                            IsCommon = false,
                            RecordImage = item.RecordImage,
                            RecordType = 0,
                            RecordType2 = 0,
                            EmpId = item.EmpId,
                            PrintTitle = item.PrintTitle,
                            PrintName = item.PrintName,
                            ViewRole = "",
                            Creator = Context.Instance.LoginContext.Emp.Id,
                            CreatedAt = DateTime.Now,
                            UpdatedAt = DateTime.Now,
                            DelFlag = false,
                            Status2 = item.Status2,
                            CreateDept = item.CreateDept,
                            LockVersion = item.LockVersion,
                            Ts = item.Ts,
                        });

                        await Client.Client.current.BingLiTemplateService.CopyTemplate(new Client.BingLiTemplateService.CopyTemplateParam
                        {
                            SqlId = "DictCaseTmpl.insert",
                            Id = id,
                            Key = item.Id,
                            Rows = "CONTENT,ELMS",
                            FieldMap = "{\"CONTENT\":\"TEMPLATE\",\"emr_tid\":\"emr_tid\"}",
                            FieldValue = new Dictionary<string, object> {{"tenant_id", Context.Instance.TenantId }, {"hosp_code", RenneZa.His.Common.His.his.HospitalCode } },
                        });

                        // Id is replaced with the new template's id before the web API call, so
                        // the API receives the copy rather than the source.
                        item.Id = id;
                        InterfaceWebApiV2.BingLiTemplate.AddBingLiTemplate(item, Context.Instance.LoginContext.Emp.LoginName);
                    }

                    ShowSuccessMsg("复制成功");
                }


            };
            Fragment.FragmentStackPush(new FragmentHolder(frag), -1);
        }
#endif

        /// <summary>
        /// 移动病历
        /// </summary>
#if false // repeats MoveTemplate, written against a template service the program lacks; built once as Edit (.6)
        public async void MoveTemplate(object t, BingLiTemplateType type)
        {
            if(t == null)
            {
                return;
            }
            if(t is DictCaseTmpl)
            {
                var dict = (DictCaseTmpl)t;
                // Only EmrTid changes to the target type. Every other field, Ts included, is sent
                // back as it was read.
                await Client.Client.current.BingLiTemplateService.UpdateTemplate(new Client.BingLiTemplateService.UpdateTemplateParam
                {
                    Ts = dict.Ts,
                    CreateDept = dict.CreateDept,
                    Code = dict.Code,
                    IsPrivate = dict.IsPrivate,
                    Name = dict.Name,
                    EmrKind = dict.EmrKind,
                    Title = dict.Title,
                    Status = dict.Status,
                    EmrTid = type.Id,
                    RecordType = dict.RecordType,
                    RecordImage = dict.RecordImage,
                    RecordType2 = dict.RecordType2,
                    PrintName = dict.PrintName,
                    Id = dict.Id
                });
                await LoadData();
                // After the move, the hospital-wide root is selected and expanded rather than the
                // target type.
                SelectType(BLTypes[0], true);
            }
            else if(t is RenneZa.Emr.Models.MongoDb.DictCaseTmpl)
            {
                var dict = (RenneZa.Emr.Models.MongoDb.DictCaseTmpl)t;
                // The update runs only while the row still carries the Ts read earlier, so a row
                // changed since loading is left untouched. The trailing condition argument repeats
                // id and ts.
                string sql = @"if exists(select 1 from DictCaseTmpl where id = @id and ts = @ts)
                             update DictCaseTmpl set ts = @newTs, emr_name = @name, 
                             print_title = @print_title, record_type = @record_type, remark = @remark where id = @id";
                await Client.Client.current.BingLiTemplateService.MoveMongoTemplate(sql, dict.Ts, dict.Id, dict.Name, dict.PrintTitle, dict.RecordType, 
                    dict.Remark, type.TenantId, RenneZa.His.Common.His.his.HospitalCode, type.Id, " id = @id and ts = @ts ", dict.Id, dict.Ts);
                await LoadData();
                SelectType(BLTypes[0], true);
            }
        }
#endif

        public BingLiTemplateFragment Fragment
        {
            get { return fragment; }
            internal set { fragment = value; }
        }
    }
}
