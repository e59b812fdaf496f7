/*
 * View model for the bed dialog, following the same save flow as the sickroom model but checking
 * only the bed name before posting to the bed endpoint. Loading is shown during the save and
 * hidden in finally on every path.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Dialogs
{
    public class AddOrModifyChuangWeiVM : ModalViewModel
    {
        public ZyDictBed DictBed { get => (ZyDictBed)GetValue("DictBed"); set => SetValue(value, "DictBed"); }

        async public Task<bool> SaveDataAsync()
        {
            try
            {
                Loading?.Show();
                var model = DictBed;
                // An empty or null name ends the save with a warning and false, and no request is
                // sent.
                if (string.IsNullOrEmpty(model.BedName))
                {
                    WdWinUtils.Alert(Messager, "(床)名称不能为空,请先输入", IconType.Warning);
                    return false;
                }
                // Any service or parse failure throws here and lands in the catch, which reports
                // it and returns false.
                var lastId = await ServiceRequestV2.Post("WeiHu/SaveBed")
                    .AddDataValues(model)
                    .RequestOne<long>("CommonResult");
                WdWinUtils.Alert(Messager, "保存成功!", IconType.Success);
                // A new bed (Id 0) adopts the id returned by the service, so callers holding
                // DictBed see the stored identity.
                if (model.Id == 0)
                {
                    model.Id = lastId;
                }
                return true;
            }
            catch (Exception ex)
            {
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
