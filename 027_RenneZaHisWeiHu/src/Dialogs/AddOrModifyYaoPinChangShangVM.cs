/*
 * Backs the supplier dialog. It holds the add flag, the edited BaseSupplierInfo and a lookup of
 * validity statuses. InitData has to run before name edits can recompute SpellCode, because it is
 * what creates CommandNameChanged. SaveDataAsync checks Name, moves the licence expiry to the end
 * of its day, posts the record and writes the returned id back onto SupplierInfo. Any exception
 * becomes a warning and a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 药品厂商维护 - 新增or修改界面 VM
    /// </summary>
    public class AddOrModifyYaoPinChangShangVM : ModalViewModel
    {
        //是否是新增状态
        public bool IsAdd { get; set; } = true;

        public Dictionary<object, object> YouXiaoZhuangTaiDatas { get => (Dictionary<object, object>)this.GetValue(); set => this.SetValue(value); }

        public BaseSupplierInfo SupplierInfo { get => (BaseSupplierInfo)this.GetValue(); set => this.SetValue(value); }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            //加载有效状态数据  可为空
            var items = HisLocalCacheUtil.LoadGroupData(HisConstant.CacheGroup.GroupSettings_YouXiaoZhuangTai);
            // Each cached item's Value becomes a key and its Name the display text. Both are read
            // through dynamic, so the item type is not checked at compile time, and two items with
            // the same Value make ToDictionary throw.
            YouXiaoZhuangTaiDatas = items.ToDictionary<object, object, object>(k => ((dynamic)k).Value, v => ((dynamic)v).Name);
            CommandNameChanged = new ActionCommand(NameChanged, minInterval: 500);
        }


        /// <summary>
        /// 保存数据 并返回 新增or修改是否成功
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SaveDataAsync()
        {
            try
            {
                Loading?.Show();
                var wgdata = SupplierInfo;
                //检查参数
                if (string.IsNullOrEmpty(wgdata.Name))
                {
                    Messager?.Warning("药品名称不能为空");
                    return false;
                }
                //--重置日期为效期当天的最后一秒
                var lsdate = DateTimeUtil.GetDateTime(wgdata.LicenceExpiryDate);
                wgdata.LicenceExpiryDate = DateTimeUtil.DateTimeToEnd(lsdate);
                //提交数据
                var newid = await ServiceRequestV2.Post("api/hisbase/yaopinchangshang/add")
                    .Json().AddDataValues(wgdata)
                    .RequestOne<String>();
                // Id is assigned only after the post returns without an exception, so a failed
                // request leaves the previous Id in place.
                wgdata.Id = newid;
                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // Runs on every exit, including the empty-name early return, so the indicator
                // shown before validation is always hidden.
                Loading?.Hide();
            }
            return false;
        }

        public System.Windows.Input.ICommand CommandNameChanged
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }

        private void NameChanged(object obj)
        {
            var wgdata = SupplierInfo;
            // A null or empty Name clears SpellCode instead of calling getPyCode.
            if (string.IsNullOrEmpty(wgdata.Name))
            {
                wgdata.SpellCode = "";
                return;
            }
            // SpellCode is recomputed from the whole Name each time the command fires, then
            // lowercased.
            wgdata.SpellCode = PyWbCode.getPyCode(wgdata.Name).ToLower();
        }

    }
}
