/*
 * Manages nursing templates in a tree: it loads templates from the API for the current hospital,
 * department, user and type code, and hangs them under three fixed category roots. It then lets
 * the user search, add, edit, save and delete them. `DataList` holds the flat result of the last
 * load and feeds both `BuildTree` and `FindTemplate`. `SelectedTemplate` yields an editable copy
 * in `TemplateInfo`, which the save, add and save-as commands work on. In menu mode, `InitMenu`
 * sets `IsMenuMode` before `TypeCode` so that only one load runs, and selection and save-as
 * exchange template content with the host through the two delegates.
 */
#region Header

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;

#endregion

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class HuLiTemplateMgrFragmentVM : HuLiBaseFragment
    {
        /// <summary>
        /// Backing field for `Fragment`, used only to move focus to the name box after Add.
        /// </summary>
        private HuLiTemplateMgrFragment ipc;

        /// <summary>
        /// Flat list from the last `LoadData`: three category roots first, then one leaf per
        /// template. It stays null until the first load, so `FindTemplate` reads it with `?.`.
        /// </summary>
        private List<WDTreeItem> DataList;

        /// <summary>
        /// Backing field for `IsMenuMode`. When true, changing `TypeCode` does not reload by
        /// itself, and `LoadData` also fills `SaveAsTemplateList`.
        /// </summary>
        private bool ipd;

        /// <summary>
        /// Config key under which `TemplateIndex` is read and stored; it is assigned in the static
        /// constructor.
        /// </summary>
        private static readonly string HLT_INDEX_CONFIG;

        /// <summary>
        /// Raised by `OnSelectCommand` with the clicked template and its `Content`.
        /// </summary>
        public SelectedTemplateContentHandle OnSelectedTemplateContent;

        /// <summary>
        /// Asked by `OnSaveAsCommand` for the content to store; with no handler the content is
        /// null.
        /// </summary>
        public GetSaveAsContentHandle OnGetSaveAsContent;

        public delegate string GetSaveAsContentHandle();

        public delegate void SelectedTemplateContentHandle(DictNursingTmpl template, string content);

        public HuLiTemplateMgrFragmentVM() : base()
        {
            TemplateList = new ObservableCollection<WDTreeItem>();
            SaveAsTemplateList = new ObservableCollection<WDTreeItem>();
            // Keys are the type code strings that `TypeCode` takes; values are display labels.
            TypeMap = new Dictionary<string, string>
            {
                { "686", "全部" },
                { "1482", "f护理记录单" },
                { "1488", "f病重护理记录单" },
                { "1494", "f病危护理记录单" },
                { "4298", "f出入量记录单" },
            };
            SearchCommand = new ActionCommand(OnSearchCommand);
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            SaveCommand = new ActionCommand(OnSaveCommand);
            SelectCommand = new ActionCommand(OnSelectCommand);
            SaveAsCommand = new ActionCommand(OnSaveAsCommand);
            // A stored index that cannot be read falls back to 1, the same default passed to the
            // read.
            try
            {
                TemplateIndex = HisConfiguration.GetIntConfig(HLT_INDEX_CONFIG, 1);
            }
            catch
            {
                TemplateIndex = 1;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return (ICommand)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        public string Keywords
        {
            get
            {
                return (string)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        public ObservableCollection<WDTreeItem> TemplateList
        {
            get
            {
                return (ObservableCollection<WDTreeItem>)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        public WDTreeItem SelectedTemplate
        {
            get
            {
                return (WDTreeItem)GetValue();
            }

            // Every new selection first drops the previous `TemplateInfo`. Only leaf items (`Type`
            // 0) get a new one, built by a JSON round trip, so edits go to a separate object until
            // saved. Selecting a category leaves it null, which also turns `IsSaveEnable` off.
            set
            {
                SetValue(value);
                TemplateInfo = null;
                if (value != null && value.Type == 0)
                {
                    TemplateInfo = JsonConvert.DeserializeObject<DictNursingTmpl>(JsonConvert.SerializeObject(value.Data));
                }
            }
        }

        public DictNursingTmpl TemplateInfo
        {
            get
            {
                return (DictNursingTmpl)GetValue();
            }

            set
            {
                SetValue(value);
                // Save stays available exactly while there is a template to edit.
                IsSaveEnable = value != null;
            }
        }

        public Dictionary<string, string> TypeMap
        {
            get
            {
                return (Dictionary<string, string>)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        public string TypeCode
        {
            get
            {
                return GetString();
            }

            // Outside menu mode each type change reloads the tree. In menu mode the caller loads
            // explicitly, as `InitMenu` does.
            set
            {
                SetValue(value);
                if (!IsMenuMode)
                {
                    LoadData();
                }
            }
        }

        public HuLiTemplateMgrFragment Fragment
        {
            get
            {
                return ipc;
            }

            set
            {
                ipc = value;
            }
        }

        public bool IsSaveEnable
        {
            get
            {
                return GetBool();
            }

            set
            {
                SetValue(value);
            }
        }

        public bool IsMenuMode
        {
            get
            {
                return ipd;
            }

            set
            {
                ipd = value;
            }
        }

        public int TemplateIndex
        {
            get
            {
                return GetInt();
            }

            // Changing the index always clears the selection. Only values of 0 or more are
            // persisted, and write failures are ignored.
            set
            {
                SetValue(value);
                SelectedTemplate = null;
                if (value > -1)
                {
                    try
                    {
                        HisConfiguration.SetConfig(HLT_INDEX_CONFIG, value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public ICommand SelectCommand
        {
            get
            {
                return (ICommand)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        public ICommand SaveAsCommand
        {
            get
            {
                return (ICommand)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        public ObservableCollection<WDTreeItem> SaveAsTemplateList
        {
            get
            {
                return (ObservableCollection<WDTreeItem>)GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        static HuLiTemplateMgrFragmentVM()
        {
            HLT_INDEX_CONFIG = "HLT_INDEX";
        }

        /// <summary>
        /// Setting `TypeCode` here triggers the first load unless menu mode is already on.
        /// </summary>
        public new void Init()
        {
            TypeCode = "686";
        }

        /// <summary>
        /// `async void`, so callers cannot await it. Every failure is reported through
        /// `ShowErrorMsg` inside, and the wait message is cleared in `finally` whatever the
        /// outcome.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                WaitMessage = "模板加载中...";
                List<DictNursingTmpl> list = await DictNursingTmplApi.List(RenneZa.His.Common.His.his.HospitalCode, RenneZa.His.Common.His.his.DepartmentId, RenneZa.His.Common.His.his.UserId.ToString(), TypeCode);
                // The three roots have `Type` 1 and an empty `PID`, so `BuildTree` attaches them
                // to the synthetic root whose `ID` is "".
                DataList = new List<WDTreeItem>
                {
                    new WDTreeItem
                    {
                         ID =  "686",
                         PID = "",
                         Name = "护理模板手册",
                         Type = 1,
                         IsExpanded = true
                    },
                    new WDTreeItem
                    {
                         ID =  "3452",
                         PID = "",
                         Name = "护理文书范文库",
                         Type = 1,
                         IsExpanded = true
                    },
                    new WDTreeItem
                    {
                         ID =  "1482",
                         PID = "",
                         Name = "护理相关制度",
                         Type = 1,
                         IsExpanded = true
                    }
                };
                // A null result still yields a tree of the three empty roots.
                if (list != null)
                {
                    list.ForEach(delegate (DictNursingTmpl hl)
                    {
                        // A template's parent is chosen by its `TmplLevel`. For example, a
                        // template with `TmplLevel` 3452 gets `PID` "3452" and ends up under the
                        // second root. A level matching no item `ID` leaves the template out of
                        // the tree, although it still counts in the message below.
                        DataList.Add(new WDTreeItem
                        {
                            ID = $"{hl.Id}",
                            Name = hl.Name,
                            Data = hl,
                            Type = 0,
                            PID = $"{hl.TmplLevel}"
                        });
                    });
                }
                WDTreeItem wDTreeItem = new WDTreeItem
                {
                    ID = ""
                };
                BuildTree(wDTreeItem);
                TemplateList.Clear();
                // The old collection is cleared before the property is replaced with the new
                // root's children.
                TemplateList = wDTreeItem.Children;
                // Save-as targets are the three roots in `DataList` order, plus a "5798" entry
                // that `OnSaveAsCommand` treats as a brand-new template.
                if (IsMenuMode)
                {
                    SaveAsTemplateList.Clear();
                    SaveAsTemplateList.Add(TemplateList[0]);
                    SaveAsTemplateList.Add(TemplateList[1]);
                    SaveAsTemplateList.Add(TemplateList[2]);
                    SaveAsTemplateList.Add(new WDTreeItem { ID = "5798", Name = "-- 新建模板 --" });
                }
                // The three fixed roots are not counted. For example, 5 templates give 8 entries
                // and a reported count of 5.
                this.ShowMessage("加载成功，共" + (DataList.Count - 3) + "条记录", IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Depth-first: each item whose `PID` equals `root.ID` first collects its own children,
        /// then is linked to `root` and appended. Sibling order follows `DataList` order.
        /// </summary>
        private void BuildTree(WDTreeItem root)
        {
            foreach (WDTreeItem item in DataList.FindAll((WDTreeItem deb) => deb.PID.Equals(root.ID)))
            {
                if (item != null)
                {
                    WDTreeItem root2 = item;
                    BuildTree(root2);
                }
                item.Parent = root;
                root.Children.Add(item);
            }
        }

        public void OnSearchCommand(object obj)
        {
            FindTemplate();
        }

        /// <summary>
        /// Case-insensitive substring match over the flat list that selects only the first hit.
        /// Because the roots come first, a keyword found in a root's name selects that root. Empty
        /// keywords or no match change nothing.
        /// </summary>
        public void FindTemplate()
        {
            if (!string.IsNullOrEmpty(Keywords))
            {
                string keyword = Keywords.ToLower();
                WDTreeItem wDTreeItem = DataList?.Find((WDTreeItem de) => de.Name.ToLower().Contains(keyword));
                if (wDTreeItem != null)
                {
                    wDTreeItem.IsExpanded = true;
                    SelectElement(wDTreeItem);
                }
            }
        }

        public void SelectElement(WDTreeItem element)
        {
            SelectedTemplate = element;
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// Also serves as the save-as path, which passes an `Action` to run only after `Save`
        /// succeeds. The name and content checks run before anything is sent.
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            if (string.IsNullOrEmpty(TemplateInfo.Name))
            {
                ShowErrorMsg("请输入名称", IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(TemplateInfo.Content))
            {
                ShowErrorMsg("请设置模板内容", IconType.Error);
                return;
            }
            try
            {
                // The owning hospital, department and operator are always overwritten with the
                // current session's values before saving.
                TemplateInfo.HospCode = RenneZa.His.Common.His.his.HospitalCode;
                TemplateInfo.DeptId = RenneZa.His.Common.His.his.DepartmentId;
                TemplateInfo.OpUserName = RenneZa.His.Common.His.his.UserName;
                TemplateInfo.OpUserId = $"{RenneZa.His.Common.His.his.UserId}";
                await DictNursingTmplApi.Save(TemplateInfo);
                // The reload is not awaited, so the callback runs while the tree is still loading.
                LoadData();
                (obj as Action)?.Invoke();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Requires a category node, not a leaf. The new template's `Id` is 0, and its level is the
        /// category `ID` parsed as an int. For example, selecting the root "3452" gives `TmplLevel`
        /// 3452, so after saving it appears under that root.
        /// </summary>
        private void OnAddCommand(object obj)
        {
            if (SelectedTemplate == null || SelectedTemplate.Type == 0)
            {
                ShowErrorMsg("请选择左侧目录左侧", IconType.Error);
                return;
            }
            TemplateInfo = new DictNursingTmpl();
            TemplateInfo.Id = 0L;
            TemplateInfo.TmplLevel = int.Parse(SelectedTemplate.ID);
            TemplateInfo.Type = int.Parse(TypeCode);
            Fragment?.FocusName();
        }

        /// <summary>
        /// Only leaf items can be deleted, and only after the user answers Yes. Success shows an
        /// alert and reloads the tree.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedTemplate == null || SelectedTemplate.Type != 0)
            {
                Message = "请选择待删除的项目";
                MessageLevel = IconType.Error;
                return;
            }
            if (MessageBox.Show("确定要删除：" + SelectedTemplate.Name, "删除确认", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await DictNursingTmplAutoApi.Delete($"{SelectedTemplate.ID}");
                WdWinUtils.Alert("删除成功", "模板另存为");
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Fails with an error when no template is being edited; otherwise the base checks decide.
        /// </summary>
        public override bool Validate()
        {
            if (TemplateInfo == null)
            {
                AddError("基础数据", "请重新选择规则规则配置");
                return false;
            }
            return base.Validate();
        }

        /// <summary>
        /// Menu mode is switched on before `TypeCode` is set, so the setter skips its own load and
        /// the explicit `LoadData` below runs once. `LoadData` handles its own errors, so this
        /// catch sees only synchronous ones.
        /// </summary>
        public void InitMenu(string type)
        {
            try
            {
                IsMenuMode = true;
                TypeCode = type;
                LoadData();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The item comes in as the command parameter. Category nodes are ignored, and the handler
        /// receives the tree's own `Data` object, not a copy.
        /// </summary>
        private void OnSelectCommand(object obj)
        {
            WDTreeItem wDTreeItem = obj as WDTreeItem;
            if (wDTreeItem != null && wDTreeItem.Type == 0)
            {
                DictNursingTmpl dictNursingTmpl = (DictNursingTmpl)wDTreeItem.Data;
                this.OnSelectedTemplateContent?.Invoke(dictNursingTmpl, dictNursingTmpl.Content);
            }
        }

        /// <summary>
        /// Two routes, both ending in `OnSaveCommand` with a success alert as its callback. The
        /// "5798" entry opens an edit dialog prefilled with the host's content and builds a new
        /// template from its fields; cancelling stops. Any other leaf is copied with `Id` reset to
        /// 0 and its content replaced, and it keeps that leaf's type and level.
        /// </summary>
        private void OnSaveAsCommand(object obj)
        {
            WDTreeItem item = obj as WDTreeItem;
            if (item != null && item.Type == 0)
            {
                string content = this.OnGetSaveAsContent?.Invoke();
                if ("5798".Equals(item.ID))
                {
                    EditHuLiTemplateFragment fragment = new EditHuLiTemplateFragment();
                    fragment.Model.Content = content;
                    if (!new FragmentDialog(fragment).ShowDialog().GetValueOrDefault())
                    {
                        return;
                    }
                    TemplateInfo = new DictNursingTmpl();
                    TemplateInfo.Name = fragment.Model.Name;
                    // The dialog's level text must parse as an int, or this throws.
                    TemplateInfo.TmplLevel = int.Parse(fragment.Model.Level);
                    TemplateInfo.Content = fragment.Model.Content;
                    TemplateInfo.Remark = fragment.Model.Remark;
                    TemplateInfo.Type = int.Parse(TypeCode);
                }
                else
                {
                    // Copying over an existing template needs content from the host; empty or null
                    // content stops with an alert.
                    if (string.IsNullOrEmpty(content))
                    {
                        WdWinUtils.Alert("请拉取左侧的模板内容", "模板另存为");
                        return;
                    }
                    if (WdWinUtils.AskYesNo($"将在【{item.Name}】基础上创建新模板，是否要继续", "模板另存为") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    TemplateInfo = JsonConvert.DeserializeObject<DictNursingTmpl>(JsonConvert.SerializeObject(item.Data));
                    TemplateInfo.Id = 0L;
                    TemplateInfo.Content = content;
                }
                OnSaveCommand(new Action(() => WdWinUtils.Alert("保存成功", "模板另存为")));
            }
        }
    }
}
