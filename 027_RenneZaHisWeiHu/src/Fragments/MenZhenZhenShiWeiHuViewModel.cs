/*
 * View model for maintaining outpatient consultation rooms: it loads department and room-type
 * lookup dictionaries from the local cache, fetches the room list from the `MenZhen/ZhenShi`
 * service and posts edits back to it. Selecting a room in the grid fills the editable
 * `ZhenShiShowItem`, and every command (modify, save, enable/disable, template pick) works on that
 * item or on `ZhenShiSelItem`. Add mode is shared state: `AddCancle` sets `IsAdd` and disables the
 * room grid through `RoomFragment`, so `RoomFragment` must be assigned before any add, save or
 * cancel runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.DocView.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.His.WeiHu.Fragments
{
    public class MenZhenZhenShiWeiHuViewModel : ListViewModel<object>
    {
        /// <summary>
        /// True while a new room is being entered; `AddCancle` sets it together with the grid's
        /// enabled state, which stays its opposite.
        /// </summary>
        public bool IsAdd
        {
            get => GetBool(nameof(IsAdd));
            set { SetValue(value, nameof(IsAdd)); }
        }

        /// <summary>
        /// 部门翻译
        /// </summary>
        public Dictionary<object, object> DeptMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(DeptMap));
            set => SetValue(value, nameof(DeptMap));
        }

        /// <summary>
        /// 诊室列表
        /// </summary>
        public ObservableCollection<MzDictConsultationRoom> ZhenShiDatas
        {
            get => (ObservableCollection<MzDictConsultationRoom>)GetValue(nameof(ZhenShiDatas));
            set => SetValue(value, nameof(ZhenShiDatas));
        }

        /// <summary>
        /// 选中的诊室
        /// </summary>
        public MzDictConsultationRoom ZhenShiSelItem
        {
            get => (MzDictConsultationRoom)GetValue(nameof(ZhenShiSelItem));
            set
            {
                // Setting null leaves `ZhenShiShowItem` as it was; only a non-null selection
                // replaces the edited item.
                SetValue(value, nameof(ZhenShiSelItem));
                if (value != null)
                { 
                    // `ZhenShiShowItem` gets the result of `Trans` on the selection rather than
                    // the selection itself, so after a save the list entry is replaced with the
                    // server's entity.
                    ZhenShiShowItem = Renneza.Service.Client.Data.TransExp<MzDictConsultationRoom, MzDictConsultationRoom>.Trans(value);
                }
            }
        }

        public MzDictConsultationRoom ZhenShiShowItem
        {
            get => (MzDictConsultationRoom)GetValue(nameof(ZhenShiShowItem));
            set
            {
                SetValue(value, nameof(ZhenShiShowItem));
            }
        }

        /// <summary>
        /// 类型翻译
        /// </summary>
        public Dictionary<object, object> ZhenShiTypeMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(ZhenShiTypeMap));
            set => SetValue(value, nameof(ZhenShiTypeMap));
        }

        public ActionCommand CommandModify
        {
            get => (ActionCommand)GetValue(nameof(CommandModify));
            set => SetValue(value, nameof(CommandModify));
        }
        public ActionCommand CommandSave
        {
            get => (ActionCommand)GetValue(nameof(CommandSave));
            set => SetValue(value, nameof(CommandSave));
        }

        public ActionCommand CommandSearch
        {
            get => (ActionCommand)GetValue(nameof(CommandSearch));
            set => SetValue(value, nameof(CommandSearch));
        }

        public ActionCommand CommandUseOrNot
        {
            get => (ActionCommand)GetValue(nameof(CommandUseOrNot));
            set => SetValue(value, nameof(CommandUseOrNot));
        }

        public ActionCommand CommandCancel
        {
            get => (ActionCommand)GetValue(nameof(CommandCancel));
            set => SetValue(value, nameof(CommandCancel));
        }   
        public ActionCommand CommandFindDocTemplate
        {
            get => (ActionCommand)GetValue(nameof(CommandFindDocTemplate));
            set => SetValue(value, nameof(CommandFindDocTemplate));
        }

        /// <summary>
        /// 诊室维护界面
        /// </summary>
        public MenZhenZhenShiWeiHuFragment RoomFragment { get; internal set; }

        /// <summary>
        /// 初始化key valuse 数据
        /// </summary>
        internal async void Init()
        {
            // Both dictionaries are built inside one try, so if the department dictionary is
            // missing, the room-type map is not built either and only the first error is shown.
            try
            {
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                var deptMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "NAME");
                if (deptMap == null || deptMap.Count == 0)
                {
                    throw new Exception("没有找到部门字典");
                }
                this.DeptMap = deptMap.ToDictionary(k => k.DEPT_ID.ToString(), v => v.NAME);

                var zhenshiTypeData = HisLocalCacheUtil.LoadGroupData("MzDictConsultationRoom");
                if (zhenshiTypeData == null || zhenshiTypeData.Count == 0)
                {
                    throw new Exception("没有找到诊室翻译字典");
                }
                this.ZhenShiTypeMap = zhenshiTypeData.ToDictionary(k => k.CODE.ToString(), v => v.NAME);
            }
            catch (Exception ex)
            {
                Messager.Send(ex.Message, RenneZa.Common.Constant.IconType.Error);
            }

            // Runs after the catch, so the room list is fetched even when a dictionary failed to
            // load.
            await LoadZhenShiDatas();
        }

        private async Task LoadZhenShiDatas()
        {
            try
            {
                Loading?.Show();
                var mzDicts = await ServiceRequestV2.Get("MenZhen/ZhenShi").RequestList<MzDictConsultationRoom>("data");
                // The whole collection is replaced rather than updated, so bindings see a new
                // list; on failure the previous list stays.
                ZhenShiDatas = new ObservableCollection<MzDictConsultationRoom>(mzDicts);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        internal void OnCommandAdd(object obj)
        {
            // Enters add mode first, which disables the grid so the selection cannot change while
            // the blank room is being filled in.
            AddCancle(true);
            ZhenShiShowItem = new MzDictConsultationRoom();
        }

        internal void OnCommandModify(object obj)
        {
            if (ZhenShiSelItem == null)
            {
                Messager.Warning("请选择要维护的诊室");
                return;
            }

            // Modify asks for confirmation, then saves with `isAdd` false, which replaces the
            // selected row instead of appending.
            if (!WdWinUtils.WinConfirm("确认保存" , "操作确认"))
            {
                return;
            }

            SaveData();

        }

        internal void OnCommandSave(object obj)
        {
            // Save always passes `isAdd` true, so the returned entity is appended and the list
            // re-sorted.
            SaveData(true);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private async void SaveData(bool isAdd = false)
        {
            var value = this.ZhenShiShowItem;
            // Checks run in order: a blank or whitespace name stops first, then a `DeptId` of 0
            // means no department was chosen.
            if (String.IsNullOrWhiteSpace(value.Name))
            {
                Messager.Warning("请输入诊室名称");
                return;
            }
            if (value.DeptId == 0)
            {
                Messager.Warning("请选择关联科室");
                return;
            }
            try
            {
                Loading?.Show();
                var entity = await ServiceRequestV2.Post("MenZhen/ZhenShi").AddDataValues(value, true).RequestOne<MzDictConsultationRoom>("data");
                Messager.Info("操作成功");
                // Add mode ends only after the server returns; on an exception the grid stays
                // disabled and `IsAdd` stays set.
                AddCancle(false);
                var zhenShiDatas = ZhenShiDatas;
                if (isAdd)
                {
                    zhenShiDatas.Add(entity);
                    // `OrderBy` is stable, so rooms sharing a `DeptId` keep their current order
                    // and the new room lands last among them; e.g. existing departments 3 and 5
                    // plus a new 4 give 3, 4, 5.
                    var oaList = zhenShiDatas.OrderBy(a => a.DeptId);
                    ZhenShiDatas = new ObservableCollection<MzDictConsultationRoom>(oaList);
                }
                else
                {
                    // The index is looked up before `ZhenShiSelItem` is reassigned below, because
                    // the old selection is the object still held in the list.
                    var index = zhenShiDatas.IndexOf(ZhenShiSelItem);
                    zhenShiDatas[index] = entity;
                }
                // Reselecting the saved entity runs the setter again, which refreshes
                // `ZhenShiShowItem` from the server's version.
                ZhenShiSelItem = entity;
            }
            catch (Exception ex)
            {
                Messager.Error(ex.Message);
            }
            finally { Loading?.Hide(); }
        }

        internal async void OnCommandUseOrNot(object obj)
        {
            // A command parameter of "1" means enable; any other value means disable, and the raw
            // parameter is sent as `type`.
            var use = "1".Equals(obj.ToString());
            string useStr = use ? "启用" : "停用";
            var value = ZhenShiSelItem;
            if (value == null)
            {
                Messager.Warning("请选择要" + useStr + "的诊室类型");
                return;
            }
            // If the room is already in the requested state, no request is sent.
            if (value.IsUse == use)
            {
                Messager.Warning("操作成功");
                return;
            }
            if (!WdWinUtils.WinConfirm("是否确认" + useStr + "【" + value.Name + "】物品?", "操作确认"))
            {
                return;
            }
            try
            {
                await ServiceRequestV2.Post("MenZhen/ZhenShiUseOrNot").Add("code", value.Code).Add("type", obj).RequestAsync();
                Messager.Info("操作成功");
                // The local flag is updated only after the service call succeeds, so a failed call
                // leaves the row unchanged.
                value.IsUse = use;
            }
            catch (Exception ex)
            {
                Messager.Error(ex.Message);
            }
        }

        internal async void OnCommandSearch(object obj)
        {
            await LoadZhenShiDatas();
        }

        internal void OnCommandCancel(object obj)
        {
            AddCancle(false);
        }

        private void AddCancle(bool isAdd = false)
        {
            IsAdd = isAdd;
            // While adding, the grid is disabled; cancelling or a successful save enables it
            // again.
            RoomFragment.DgZhenShi.IsEnabled = !isAdd;
        }

        /// <summary>
        /// 选择默认病历模板
        /// </summary>
        internal void OnFindDocTemplate(object obj)
        {
            try
            {
                var zhenshi = this.ZhenShiShowItem;
                if (zhenshi == null)
                {
                    Messager?.Warning("没有选择诊室模板");
                    return;
                }
                // The template list is opened for the `MenZhen_ZhenKuang` kind, as a modal dialog
                // owned by the application's main window.
                DocTemplateListFgm tplateListPage = new DocTemplateListFgm("MenZhen_ZhenKuang", null, null);
                var dialog = new FragmentDialogWindow(tplateListPage, System.Windows.Application.Current.MainWindow);
                bool? result = dialog.ShowDialog();
                // A null dialog result counts as cancelled; both a true result and a selected
                // template are needed before anything is written.
                if ((result ?? false) && tplateListPage.ViewModel.SelectedTemplate != null)
                {
                    // Only the edited item's default case id and name change here; nothing is sent
                    // to the server until a save command runs.
                    zhenshi.DefaultCaseId = tplateListPage.ViewModel.SelectedTemplate.Id;
                    zhenshi.DefaultCaseName = tplateListPage.ViewModel.SelectedTemplate.Name;
                }
            }
            catch (Exception ex)
            {
                base.ShowErrorMsg("处理保存时异常：" + ex.Message);
            }
        }
    }
}
