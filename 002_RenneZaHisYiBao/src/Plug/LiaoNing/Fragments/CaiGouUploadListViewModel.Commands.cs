/*
 * Command handlers for a list of goods records, all reading the shared SelectedRec and Loading
 * members. Cancel and upload both obtain the plug through YBService.New and pass it a string-keyed
 * dictionary built from the selected record. Cancel then reloads the first page; upload does not
 * reload. Refresh and paging only call LoadData. Every handler except paging reports errors
 * through ShowErrorMsg, so nothing escapes these async void methods.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CaiGouUploadListViewModel : ListViewModel<object>
    {
        async void OnCancelClick(object param)
        {
            try
            {
                // Throwing here routes the missing selection into this method's own catch, so the
                // user sees the message and the finally still runs.
                if (SelectedRec == null)
                {
                    throw new Exception("请确定要操作的记录。");
                }

                Loading?.Show("加载中...");
                // The handler gives control back to its caller for 500 ms before the plug call
                // runs.
                await System.Threading.Tasks.Task.Delay(500);

                var parm0 = new Dictionary<string, object>();
                parm0["商品编码"] = SelectedRec.商品编码;
                parm0["医药机构编码"] = "";
                ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).UploadShangPinCancel(parm0);
                // Reloads page 0 so the list reflects the cancellation.
                await LoadData(0);
            }
            catch (Exception vde)
            {
                ShowErrorMsg("刷新操作失败：" + vde.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Always reloads page 0; the loading indicator is hidden whether or not the load succeeds.
        /// </summary>
        async void OnRefreshClick(object param)
        {
            try
            {
                Loading?.Show("加载中...");
                await LoadData(0);
            }
            catch(Exception vde)
            {
                ShowErrorMsg("刷新操作失败：" + vde.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        async void OnUploadClick(object param)
        {
            try
            {
                if (SelectedRec == null)
                {
                    throw new Exception("请确定要上传的记录。");
                }
                var rec = SelectedRec;
                var plug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                var parm = new Dictionary<string, object>();
                parm["医药机构编码"] = His.Common.His.his.PointOrgCode;
                parm["贵重标志"] = rec.贵重标志;
                // Appending "" turns a null code into an empty string and any other value into its
                // string form.
                parm["商品编码"] = rec.商品编码 + "";
                // A null Begin or End stores null under its key rather than a formatted date.
                parm["开始有效期"] = Begin?.ToString("yyyy-MM-dd HH:mm:ss");
                parm["结束有效期"] = End?.ToString("yyyy-MM-dd HH:mm:ss");
                parm["商品批文"] = rec.商品批文;
                parm["进销存标记"] = "";
                plug.Query3512(parm);
            }
            catch (Exception vde)
            {
                ShowErrorMsg("上传操作失败：" + vde.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        async void OnLoadNextPage(object param)
        {
            // An int parameter is used as the page index, so 3 calls LoadData(3); null or any
            // other type loads page 0.
            if (param is int)
            {
                await LoadData((int) param);
            }
            else
            {
                await LoadData(0);
            }
        }
    }
}
