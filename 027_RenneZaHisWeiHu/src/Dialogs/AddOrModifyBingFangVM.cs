/*
 * View model behind the sickroom dialog. InitData fills the department choices from the local
 * cache. SaveDataAsync validates the bound room, posts it to the service, and copies the returned
 * id back onto a new record. The loading indicator is shown for the whole save and hidden in the
 * finally block on every path, including validation failures and exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Dialogs
{
    public class AddOrModifyBingFangVM : ModalViewModel
    {
        public Dictionary<object,object> BFKeShiDatas { get => (Dictionary<object, object>)GetValue("BFKeShiDatas"); set => SetValue(value, "BFKeShiDatas"); }

        public ZyDictSickroom DictRoom { get => (ZyDictSickroom)GetValue("DictRoom"); set => SetValue(value, "DictRoom"); }

        public void InitData()
        {
            //加载科室数据
            var depDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "");
            // Adds an extra choice whose key and value are both "All" only when this parameter
            // check passes for the current ModuleId.
            if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100317, "ALL", "All", false))
            {
                dynamic all = new System.Dynamic.ExpandoObject();
                all.key = "All";
                all.value = "All";
                depDatas.Add(all);
            }
            // Builds the binding map from each row's key, as a string, to its value; if two rows
            // share a key, ToDictionary throws.
            BFKeShiDatas = depDatas.ToDictionary<object, object, object>((dynamic k) => k.key.ToString(), (dynamic v) => v.value);
        }

         async public Task<bool> SaveDataAsync()
        {
            try
            {
                Loading?.Show();
                var model = DictRoom;
                if (string.IsNullOrEmpty(model.SickRoomName))
                {
                    WdWinUtils.Alert(Messager, "病房名称不能为空,请先输入", IconType.Warning);
                    return false;
                }
                // A department is required; an unset DeptId stops the save before any request is
                // sent.
                if (!model.DeptId.HasValue)
                {
                    WdWinUtils.Alert(Messager, "科室不能为空,请先选择", IconType.Warning);
                    return false;
                }
                // The service answers with a long read from "CommonResult"; a request or parse
                // failure throws and is handled by the catch below.
                var lastId = await ServiceRequestV2.Post("WeiHu/SaveSickRoom")
                    .AddDataValues(model)
                    .RequestOne<long>("CommonResult");
                WdWinUtils.Alert(Messager, "保存成功!", IconType.Success);
                // Only new records take the returned id: a room with Id 0 whose save returns 42
                // becomes Id 42, while an existing room keeps its own Id.
                if (model.Id == 0)
                {
                    model.Id = lastId;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Returning false keeps the calling dialog open so the user can retry.
                WdWinUtils.Alert("保存数据失败:" + ex.Message);
                return false;
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
