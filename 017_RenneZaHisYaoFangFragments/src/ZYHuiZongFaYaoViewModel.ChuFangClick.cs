/*
 * Handles two button actions on the selected summary prescription row: dispensing it and adding an
 * order for it. Both need a selected row and a user confirmation, then post the row's Id to a
 * server endpoint while the loading indicator is shown. A successful dispense stamps the row with
 * the current user and time, and a successful order removes the row from the list and moves the
 * selection.
 */
#pragma warning disable 1591

namespace RenneZa.His.YaoFang.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Constant;
    using Common.Util;
    using Controls;
    using His.Common;
    using Prism.Commands;
    using Renneza.Service.Client;


    using Db = Models.Db;
    using View = Models.View;

    using static His.Common.WdWinUtils;


    public partial class ZYHuiZongFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 发药
        /// </summary>
        /// <returns></returns>
        async void FaYao_Click()
        {
            if (HZChuFangMainRowData == null)
            {
                WdWinUtils.Alert(Messager, "请选择需要发药的药方号！", IconType.Error);
                return;
            }

            if (!WdWinUtils.WinConfirm($"确定要发药的发药单号：{HZChuFangMainRowData.Id}？"))
            {
                return;
            }

            // HuiZongFaYao shows its own alert and returns false on failure, so the row is stamped
            // only after the server accepted the dispense.
            if (await HuiZongFaYao(HZChuFangMainRowData.Id))
            {
                HZChuFangMainRowData.FaDrugPersonId = His.his.UserName;
                HZChuFangMainRowData.FaDrugTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 新增单据
        /// </summary>
        async void ChuFang_Click()
        {
            if (HZChuFangMainRowData == null)
            {
                WdWinUtils.Alert(Messager, "请选择需要发药的药方号！", IconType.Error);
                return;
            }

            if (!WdWinUtils.WinConfirm($"确定要新增订单号吗？"))
            {
                return;
            }

            Loading?.Show();

            try
            {

                var res = await
                    ServiceRequestV2.Post("api/zy/hzfy/sending/addOrder")
                    .Add("mainId", HZChuFangMainRowData.Id)
                    .RequestAsync();

                // Once the order is added, the row leaves the local list and the first remaining
                // row becomes selected, or the selection is cleared when none remain.
                var datas = HZChuFangMainDatas;
                datas.Remove(HZChuFangMainRowData);

                if (datas?.Count > 0)
                {
                    HZChuFangMainRowData = datas[0];
                }
                else
                {
                    HZChuFangMainRowData = null;
                }

                WdWinUtils.Alert(Messager, "新增成功", IconType.Success);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
            finally
            {
                if (Loading != null) Loading.Hide();
            }
        }
        /// <summary>
        /// Posts the summary id to the dispense endpoint and alerts the user with the outcome;
        /// returns true only when the request completes without throwing.
        /// </summary>
        async Task<bool> HuiZongFaYao(long huiZongDanCode)
        {
            bool result = false;

            Loading?.Show();

            try
            {

                var res = await
                    ServiceRequestV2.Post("api/zy/hzfy/fy")
                    .Add("mainId", huiZongDanCode)
                    .RequestAsync();

                // Failure is detected only through exceptions; the response content is not
                // inspected.
                result = true;

                WdWinUtils.Alert(Messager, "发药成功", IconType.Success);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
            finally
            {
                // Runs on both success and failure, so the indicator never stays visible.
                Loading?.Hide();
            }

            return result;
        }

    }
}
