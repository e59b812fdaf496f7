/*
 * Keeps the current department's ZhuTuo records from the local cache table T_BS_DEPARTMENTZHUTUO
 * in a list and lets the user create, rename and delete them. InitDatas must run first: it waits
 * for the cache, fills ZhuTuoDatas, selects the first row, and only then creates the three
 * commands. Each change is posted to /Core/DeptZhuTuo first, then written to the local table by
 * SQL, then applied to ZhuTuoDatas and ZhuTuoItem, so an exception from the service call stops the
 * change before the cache or list is touched. Create and edit push a TextInputPanel onto
 * MainFragment's stack whose Task callback performs the save, while delete asks for confirmation
 * first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.Windows.Input;
using System.Dynamic;
using System.Collections.ObjectModel;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common;
using RenneZa.Controls.Component;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Util;

namespace RenneZa.His.ZhuYuan.Fragments.ZhuTuo
{
    using His = RenneZa.His.Common.His;

    public class DeptZhuTuoViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Must be set before CommandNew or CommandEdit runs, because both push their input panel
        /// onto this fragment's stack.
        /// </summary>
        internal Fragment MainFragment { get; set; }

        public ICommand CommandNew { get => (ICommand)GetValue("CommandNew"); set => SetValue(value, "CommandNew"); }
        public ICommand CommandEdit { get => (ICommand)GetValue("CommandEdit"); set => SetValue(value, "CommandEdit"); }
        public ICommand CommandDelete { get => (ICommand)GetValue("CommandDelete"); set => SetValue(value, "CommandDelete"); }
        /// <summary>
        /// Rows are ExpandoObjects, either loaded from the cache or built in NewDeptZhuTuo;
        /// ZhuTuoItem is the selected row, null when none, and edit and delete act on it.
        /// </summary>
        public ObservableCollection<object> ZhuTuoDatas { get => (ObservableCollection<object>)GetValue("ZhuTuoDatas"); set => SetValue(value, "ZhuTuoDatas"); }
        public dynamic ZhuTuoItem { get => GetValue("ZhuTuoItem"); set => SetValue(value, "ZhuTuoItem"); }

        /// <summary>
        /// Loading is hidden in the finally whether loading succeeds or throws; the commands are
        /// only assigned after the data has loaded, so they stay null if an earlier step throws.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                // Only rows whose DepartmentId equals the current account's department are loaded.
                Dictionary<string, object> filter = new Dictionary<string, object>() { { "DepartmentId", His.his.DepartmentId } };
                var data = HisLocalCacheUtil.LoadTableData("T_BS_DEPARTMENTZHUTUO", filter);
                ZhuTuoDatas = new ObservableCollection<object>(data);
                // An empty result leaves ZhuTuoItem as it was.
                if (ZhuTuoDatas?.Count > 0)
                {
                    ZhuTuoItem = ZhuTuoDatas[0];
                }

                CommandNew = new ActionCommand(AddZhuTuo, 500);
                CommandEdit = new ActionCommand(EditZhuTuo, 500);
                CommandDelete = new ActionCommand(DeleteZhuTuo, 500);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void AddZhuTuo(object obj)
        {
            // The panel starts empty; the entered text is handed to NewDeptZhuTuo when the panel
            // runs its Task.
            TextInputPanel inputPanel = new TextInputPanel("病区住院项目管控", "项目名称", "")
            {
                Task = (txt) => { return NewDeptZhuTuo(txt); }
            };
            MainFragment.FragmentStackPush(new FragmentHolder(inputPanel), -1);
        }

        private async Task NewDeptZhuTuo(string content)
        {
            try
            {
                Loading?.Show();

                // Checked after Loading.Show, so the finally still hides the loader on this early
                // return, and no request is sent without a department.
                if (string.IsNullOrEmpty(His.his.DepartmentId))
                {
                    Messager?.Warning("您的账户没有关联科室，无法进行操作");
                    return;
                }

                Dictionary<string, object> param = new Dictionary<string, object>()
                {
                    { "DepartmentId", His.his.DepartmentId },
                    { "ZhuTuoContent", content },
                };
                // The service returns the new record's id in DeptZhuTuoId, and that id becomes the
                // key of the local row.
                var result = await ServiceRequestV2.Post("/Core/DeptZhuTuo")
                    .AddDataValues(param, false, false)
                    .RequestOne<string>("DeptZhuTuoId");

                string sql = @"INSERT INTO ""T_BS_DEPARTMENTZHUTUO"" 
                            (""DeptZhuTuoId"",""HospitalCode"",""DepartmentId"",""ZhuTuoContent"",""ZhuTuoPy"",""ZhuTuoWb"")
                            VALUES
                            (@DeptZhuTuoId,@HospitalCode,@DepartmentId,@ZhuTuoContent,@ZhuTuoPy,@ZhuTuoWb)";

                // Both codes are computed locally from the content and stored in the cache row and
                // the in-memory model; they are not part of the service request.
                string pycode = PyWbCode.getPyCode(content);
                string wbcode = PyWbCode.getWbCode(content);

                param = new Dictionary<string, object>()
                {
                    { "DeptZhuTuoId", result },
                    { "HospitalCode", His.his.HospitalCode },
                    { "DepartmentId", His.his.DepartmentId },
                    { "ZhuTuoContent", content },
                    { "ZhuTuoPy", pycode },
                    { "ZhuTuoWb", wbcode },
                };
                HisLocalCacheUtil.ExecutSql(sql, param);

                // Mirrors the inserted row's fields so the list matches the cache without a
                // reload; the new row becomes the selection.
                dynamic model = new ExpandoObject();
                model.DeptZhuTuoId = result;
                model.HospitalCode = His.his.HospitalCode;
                model.DepartmentId = His.his.DepartmentId;
                model.ZhuTuoContent = content;
                model.ZhuTuoPy = pycode;
                model.ZhuTuoWb = wbcode;
                ZhuTuoDatas.Add(model);
                ZhuTuoItem = model;

                Messager?.Success("新建成功");
            }
            catch (Exception ex)
            {
                // Service and SQL failures alike end here as a warning; any step that already
                // completed is not undone.
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void EditZhuTuo(object obj)
        {
            // Captured so the panel's callback uses this row's id; nothing happens when no row is
            // selected.
            var item = ZhuTuoItem;
            if (item == null)
            {
                return;
            }

            // The panel is prefilled with the row's current content.
            TextInputPanel inputPanel = new TextInputPanel("病区住院项目管控", "项目名称", item.ZhuTuoContent)
            {
                Task = (txt) => { return ChangeDeptZhuTuo(item.DeptZhuTuoId, txt); }
            };
            MainFragment.FragmentStackPush(new FragmentHolder(inputPanel), -1);
        }

        private async Task ChangeDeptZhuTuo(string id, string content)
        {
            try
            {
                Loading?.Show();

                Dictionary<string, object> param = new Dictionary<string, object>()
                {
                    { "DeptZhuTuoId", id },
                    { "ZhuTuoContent", content },
                };
                // Same endpoint as creation, but the body carries DeptZhuTuoId instead of
                // DepartmentId.
                await ServiceRequestV2.Post("/Core/DeptZhuTuo")
                    .AddDataValues(param, false, false)
                    .RequestAsync("", true, 1);

                // Only ZhuTuoContent changes locally; ZhuTuoPy and ZhuTuoWb keep the values
                // computed when the row was created.
                string sql = @"UPDATE ""T_BS_DEPARTMENTZHUTUO"" SET ""ZhuTuoContent"" = @ZhuTuoContent WHERE ""DeptZhuTuoId"" = @DeptZhuTuoId";
                param = new Dictionary<string, object>()
                {
                    { "ZhuTuoContent", content },
                    { "DeptZhuTuoId", id },
                };
                HisLocalCacheUtil.ExecutSql(sql, param);

                // Writes to whichever row is selected when the save completes, updating the bound
                // list's text.
                ZhuTuoItem.ZhuTuoContent = content;
                Messager?.Success("保存成功");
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

        private async void DeleteZhuTuo(object obj)
        {
            try
            {
                // Both early returns below happen before Loading.Show; the finally still calls
                // Hide.
                dynamic item = ZhuTuoItem;
                if (item == null)
                {
                    return;
                }

                if (!WdWinUtils.WinConfirm("确定删除当前的住院管控项目吗？", "确认"))
                {
                    return;
                }

                Loading?.Show();

                // Deletion posts to the same endpoint with only the id.
                await ServiceRequestV2.Post("/Core/DeptZhuTuo")
                    .Add("DeptZhuTuoId", item.DeptZhuTuoId)
                    .RequestAsync();

                string sql = @"DELETE FROM ""T_BS_DEPARTMENTZHUTUO"" WHERE ""DeptZhuTuoId"" = @DeptZhuTuoId";
                Dictionary<string, object> param = new Dictionary<string, object>()
                {
                    { "DeptZhuTuoId", item.DeptZhuTuoId },
                };
                HisLocalCacheUtil.ExecutSql(sql, param);

                // Keeps the selection at the same position. Example: with 3 rows, removing index 2
                // leaves Count 2; 2 is not less than 2, so index 1 is selected. Removing index 0
                // of 3 selects the new row 0. An emptied list clears the selection.
                int index = ZhuTuoDatas.IndexOf(item);
                ZhuTuoDatas.Remove(item);
                if(ZhuTuoDatas.Count > 0)
                {
                    index = (index < ZhuTuoDatas.Count ? index : (index - 1));
                    var temp = ZhuTuoDatas[index];
                    ZhuTuoItem = temp;
                }
                else
                {
                    ZhuTuoItem = null;
                }
                Messager?.Success("删除成功");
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
    }
}
