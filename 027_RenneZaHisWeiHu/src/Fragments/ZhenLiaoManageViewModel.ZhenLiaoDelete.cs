/*
 * Handles the delete, save and first-page load actions for a paged list of items whose records
 * expose a code, name, type and valid flag. Each action runs as async void, so it catches its own
 * exceptions, reports them through Messager and hides the Loading indicator in a finally block.
 * Delete and save send posts through ServiceRequestV2 and act only for a root admin. Delete and
 * initial load both finish by calling LoadZhenLiaoDatas to refresh the list.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        #region 诊疗数据管理


        /// <summary>
        /// 删除诊疗项目
        /// </summary>
        /// <param name="obj"></param>
        private async void ZhenLiaoDelete(object obj)
        {
            // Non-admin users get no message; the command simply ends.
            if (!IsRootAdmin)
            {
                return;
            }
            WdZhenLiao selectedZhenLiao;
            // CheckZhenLiaoRowData(true) reports a missing or unusable row by throwing, so any
            // exception here becomes the "select an item first" message and nothing else runs.
            try
            {
                selectedZhenLiao = CheckZhenLiaoRowData(true);
            }
            catch (Exception)
            {
                Messager?.Send("请先选择要删除的诊疗项目");
                return;
            }
            try
            {
                this.Loading?.Show("提交删除请求...");
                if (!WdWinUtils.AlertConfirm($"确定要删除项目[{selectedZhenLiao.ZlName}]吗？", "提示"))
                {
                    string zlCode = selectedZhenLiao.ZlCode;
                    // CoreType is converted through its string form, so a null or non-numeric
                    // value throws and is shown by Messager.Error below.
                    int coreType = int.Parse(selectedZhenLiao.CoreType.ToString());
                    // ValidSign is compared as text, so a string "1" or a number 1 both match and
                    // null takes the else branch; the two branches send the same request and
                    // differ only in the success message.
                    if ("1".Equals(selectedZhenLiao.ValidSign?.ToString()))
                    {
                        string code = zlCode.ToString();
                        await ServiceRequestV2.Post(ApiUrlConstant.DeleteZhenLiao)
                            .Add("operateUser", code)
                            .Add("operateType", coreType)
                            .Add("userSystem",matchedAuthor )
                            .RequestAsync("");
                        Messager?.Success("使用标记为1的已删除");
                    }
                    else
                    {
                        string code = zlCode.ToString();
                       await ServiceRequestV2.Post(ApiUrlConstant.DeleteZhenLiao)
                            .Add("operateUser", code)
                            .Add("operateType", coreType)
                            .Add("userSystem", matchedAuthor)
                            .RequestAsync("");                     
                        Messager?.Success("诊疗项删除成功");                      
                    }
                    // Reloads the list at the current page and selected index, passing the removed
                    // item's code.
                    await LoadZhenLiaoDatas(this.PageIndex, this.SelectedIndex, zlCode);
                }
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }


        /// <summary>
        /// 提交保存诊疗项目
        /// </summary>
        /// <param name="obj"></param>
        private async void ZhenLiaoSave(object obj)
        {
            // Outside add mode, or for non-admins, saving does nothing.
            if (IsRootAdmin && IsSuperAdd)
            {
                // A failed request is reported and hides the loader, but leaves
                // IsSuperAdd and IsEditing unchanged.
                try
                {
                    this.Loading?.Show();
                    var entity = this.ZhenLiaoEdit;
                    // If validation fails, no request is sent and both flags keep their values.
                    if (this.CheckInputZhenLiaoData(ZhenLiaoEdit, false))
                    {
                        await ServiceRequestV2.Post(ApiUrlConstant.SaveZhenLiao).AddDataValues(entity, false).RequestAsync("");
                        IsSuperAdd = false;
                        IsEditing = false;
                        WdWinUtils.Alert("诊疗信息保存成功!", "提示");
                    }
                }
                catch (Exception e)
                {
                    Messager?.Error(e.Message);
                }
                finally { this.Loading?.Hide(); }
            }
        }


        /// <summary>
        /// 加载第一页诊疗数据,支持选中加载
        /// </summary>
        /// <param name="parameter"></param>
        public async void InitZhenLiaoData(object parameter)
        {
            //pageIndex
            ConfigPageIndex(parameter);
            // ConfigPageIndex runs first so paging is set before the load, which is called with
            // index 0 and an empty code.
            await LoadZhenLiaoDatas(parameter, 0, "");
        }

        #endregion
    }
}
