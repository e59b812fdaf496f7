/*
 * Runs the commands of the treatment-item maintenance screen: saving an item's medical-insurance
 * code match, syncing data, loading match data, stepping between rows, and refreshing derived
 * fields after edits. Save and sync post to the admin service, call Check on the result, then
 * reload the treatment list. ShowDuiMaErrorInfo and the save guard test the same conditions. Edits
 * go to ZhenLiaoEdit in super-add mode and to the selected ZhenLiaoRow otherwise.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        public ZhenLiaoManageViewModel()
        {
        }

        /// <summary>
        /// 保存诊疗与医保对码关系
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandSaveDuiMa(object obj)
        {
            // The helper only shows a message; the guard below is what stops the save.
            ShowDuiMaErrorInfo();

            var row = ZhenLiaoRow;
            // A save goes ahead only when IsWholeData is true and, for a non-root admin with a row
            // selected, that row's ValidSign is "1". A null row passes the second test.
            if (!this.IsWholeData || (row != null && !IsRootAdmin && !"1".Equals(row.ValidSign?.ToString())))
                return;

            var result = await ServiceRequestV2.Post(AdminApi.api_save_zl_ybmatch)
                .Add("zlbm", ZhenLiaoKeys.zlFeiLeiBm, false)
                .Add("ybcode", obj, false)
                .RequestAsync("", true);

            result.Check();

            // The list is reloaded only after Check returns.
            await this.LoadZhenLiaoDatas();
        }

        internal void ShowDuiMaErrorInfo()
        {
            if (!this.IsWholeData)
            {
                Messager?.Info("非管理员账户，无法操作【保存】功能");
                return;
            }

            var row = ZhenLiaoRow;

            if (row != null && !IsRootAdmin && !"1".Equals(row.ValidSign?.ToString()))
            {
                Messager?.Info("非自编码诊疗费用，无法操作【保存】功能");
                return;
            }
        }

        /// <summary>
        /// 同步无订单诊疗数据
        /// </summary>
        /// <param name="obj"></param>
        public async void SynchronizationData(object obj)
        {
            var result = await ServiceRequestV2.Post(AdminApi.api_getzl_synchronizationdata)
                .RequestAsync("", true);
            result.Check();

            await LoadZhenLiaoDatas();
        }


        internal async Task LoadZlYbMatchDatas()
        {
            string zlbm = ZhenLiaoRow?.FeiLeiCode;
            // Takes the name of the first row that has the selected row's FeiLeiCode and the main
            // YlSign subtype. It is null when there is no match or no row is selected.
            string ybDictMc = ZhenLiaoDatas?.FirstOrDefault(f => f.FeiLeiCode == zlbm && f.YlSign == YbDictSubEnum.SubType_MAIN)?.ZlName;
            var result = await ServiceRequestV2.Post(AdminApi.api_get_zl_ybmatch_datas)
                .Add("zlbm", zlbm)
                .Add("ybdictsubmc", ybDictMc)
                .RequestAsync("", true);
            result.Check();
        }


        internal void OnCommandNext(object obj)
        {
            string next = obj?.ToString();

            // IndexOf gives -1 when ZhenLiaoRow is not in the list. "next" then selects row 0,
            // since -1 + 1 = 0 < Count, while "pre" reports that the first item is reached.
            int curIndex = ZhenLiaoDatas.IndexOf(ZhenLiaoRow);

            // Any argument other than "next" or "pre" does nothing.
            if ("next".Equals(next))
            {
                if (curIndex + 1 < ZhenLiaoDatas.Count)
                    this.ZhenLiaoRow = ZhenLiaoDatas[curIndex + 1];
                else
                    Messager?.Send("已到达最后一项", IconType.Info);
            }
            else if ("pre".Equals(next))
            {
                if (curIndex > 0)
                    this.ZhenLiaoRow = ZhenLiaoDatas[curIndex - 1];
                else
                    Messager?.Send("已到达第一项", IconType.Info);
            }
        }

        internal void NameLostFocus(object obj)
        {
            var row = IsSuperAdd ? this.ZhenLiaoEdit : ZhenLiaoRow;
            if (row == null)
                return;

            // The pinyin and Wubi codes are rebuilt from the name on every focus loss, which
            // replaces any manual edits to them.
            row.SpellCode = PyWbCode.getPyCode(row.ZlName);
            row.WubiCode = PyWbCode.getWbCode(row.ZlName);
        }

        internal void OnCommandIsOutHospital(object obj)
        {
            var row = IsSuperAdd ? this.ZhenLiaoEdit : ZhenLiaoRow;
            if (row == null)
                return;

            // Only "1" shows the unit code field; any other value, null included, hides it.
            this.IsShowWjUnitCode = row.IsOutHospital == "1";
        }
    }

    
}
