/*
 * Adds, updates, deletes and searches rows of YaoPinDatas by posting to the service through
 * ServiceRequestV2, then updating or reloading the list. Add, Update and Delete follow one
 * pattern: a check on IsRootAdmin, a loading indicator that the finally block hides, a service
 * call, and then a message to the user. Update and Delete take their target from YaoPinEditRow and
 * choose between two endpoints by its DisableSign. They then pass the row's former index to
 * LoadYaoPinDatas to reload the list, and Search uses the same loader.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.His.Models.View;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using System.Dynamic;
namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        private async void Add()
        {
            // This reduces to IsRootAdmin or IsSuperAdd; with neither set, Add does nothing and
            // shows no message.
            if (IsRootAdmin || (!IsRootAdmin && IsSuperAdd))
            {
                try
                {
                    Loading?.Show(null);
                    // Returning here still runs the finally block, so the loading indicator is
                    // hidden.
                    if (!CheckInputYaoPinData())
                        return;
                    WdYaoPin wdYP = YaoPinEditRow;
                    // This is called with null before the post, so it runs even if the post then
                    // fails.
                    IdentificationChanged((object)null);
                    await ServiceRequestV2.Post("wd_basic_druginfo_save")
                        .AddDataValues(wdYP, true)
                    .RequestAsync();
                    // IsSuperAdd is cleared only after a successful save, so a non-root user must
                    // set it again before another add.
                    IsSuperAdd = false;

                    WdWinUtils.Alert("保存成功");

                    // The row returned by TransExp Trans, not wdYP itself, is appended to
                    // YaoPinDatas and becomes YaoPinDataRow.
                    WdYaoPin wdNewYP = Renneza.Service.Client.Data.TransExp<WdYaoPin, WdYaoPin>.Trans(wdYP);
                    YaoPinDatas.Add(wdNewYP);
                    YaoPinDataRow = wdNewYP;
                    wdYP = null;
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert("添加数据失败， 原因："+e.Message);
                    return;
                }
                finally {
                    Loading?.Hide();
                }
            }
        }

        private async void Update()
        {
            if (IsRootAdmin)
            {
                try
                {
                    // Only root admins have the edit row re-read through CheckYaoPinRowData; if it
                    // throws, its message is sent and nothing is saved.
                    YaoPinEditRow = CheckYaoPinRowData(false);
                }
                catch (Exception e)
                {
                    Messager?.Send(e.Message);
                    return;
                }
            }
            try
            {
                Loading?.Show("保存中...");
                // Declining the prompt returns early, and the finally block still hides the
                // indicator.
                if (!WdWinUtils.AlertConfirm($"是否保存【{YaoPinEditRow.DrugName}】?", "询问"))
                    return;
                string rid = YaoPinEditRow.DrugCode.ToString();
                // HisCoreType must format as an integer; otherwise int.Parse throws and the outer
                // catch reports it through Messager.Error.
                int core = int.Parse(YaoPinEditRow.HisCoreType.ToString());
                // Rows whose DisableSign equals "isSuperAdd" go to wd_product_need_save. All
                // others go to wd_basic_druginfo_update, whose "message" field is shown as the
                // success text.
                if ("isSuperAdd".Equals(YaoPinEditRow.DisableSign))
                {
                    await ServiceRequestV2.Post("wd_product_need_save")
                        .Add("rid", rid)
                        .Add("hiscore", core)
                        .Add("client_csrf_token2", matchedAuthor)
                        .RequestAsync();
                    Messager?.Success("已保存");
                }
                else {
                    string res = await ServiceRequestV2.Post("wd_basic_druginfo_update")
                        .Add("rid", rid)
                        .Add("hiscore", core)
                        .Add("client_csrf_token2", matchedAuthor)
                        .RequestOne<string>("message");
                    Messager?.Success(res);
                }
                // IndexOf gives −1 if the row is not in YaoPinDatas; that index and the DrugCode
                // are passed to LoadYaoPinDatas to reload the current page.
                int editIndex = YaoPinDatas.IndexOf(YaoPinEditRow);
                await LoadYaoPinDatas(PageIndex,editIndex, YaoPinEditRow.DrugCode);
                
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 删除药品
        /// </summary>
        private async void Delete()
        {
            if (IsRootAdmin)
            {
                try
                {
                    YaoPinEditRow = CheckYaoPinRowData(false);
                }
                catch (Exception e)
                {
                    // Any failure here is reported with this fixed prompt, not the exception's
                    // message.
                    Messager?.Send("请先选择要删除的药品数据!");
                    return;
                }
            }
            try
            {
                Loading?.Show("删除中...");
                if (!WdWinUtils.AlertConfirm($"是否删除【{YaoPinEditRow.DrugName}】?", "询问"))
                    return;
                
                string rid = YaoPinEditRow.DrugCode.ToString();
                int core = int.Parse(YaoPinEditRow.HisCoreType.ToString());
                // Routing matches Update: "isSuperAdd" rows go to wd_product_need_delete, all
                // others to wd_basic_druginfo_delete.
                if ("isSuperAdd".Equals(YaoPinEditRow.DisableSign))
                {
                    await ServiceRequestV2.Post("wd_product_need_delete")
                        .Add("rid", rid)
                        .Add("hiscore", core)
                        .Add("client_csrf_token2", matchedAuthor).
                    RequestAsync();
                    Messager?.Success("已删除");
                }
                else {
                    string res = await ServiceRequestV2.Post("wd_basic_druginfo_delete")
                        .Add("rid", rid)
                        .Add("hiscore", core)
                         .Add("client_csrf_token2", matchedAuthor)
                        .RequestOne<string>("message");
                    Messager?.Success(res);
                }
                int editIndex = YaoPinDatas.IndexOf(YaoPinEditRow);//查找当前数据索引值
                // Unlike Update, no drug code is passed to the reload.
                await LoadYaoPinDatas(PageIndex, editIndex);

            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally {
                Loading?.Hide();
            }
        }


        /// <summary>
        /// 搜索
        /// </summary>
        private async void Search(Object parameter) {
            // The parameter goes where the other callers pass PageIndex, with index 0 and an empty
            // code.
            await LoadYaoPinDatas(parameter, 0, "");
        }

    }
}
