/*
 * Three async handlers of the material maintenance view model that send edits to the server and
 * then mirror the result in local state. The save handler posts the edit row, stores the code the
 * server returns and updates the list and edit flags. The state handler posts an enable or disable
 * request and flips the row's DisableSign. The insurance lookup posts the checked match rows and
 * then reloads them for the current material. Every handler catches exceptions and shows their
 * message instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Models.View;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Newtonsoft.Json;
using Renneza.Service.Client;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        private async Task SaveMetarail(bool isCommonName)
        {
            try
            {
                Loading?.Show();

                var dataRow = MaterialEditRow;

                // 验证数据
                HaveEmptyData(dataRow);

                // 数据发送
                dataRow.HisCoreType = hospitalCoreType;

                var row = dataRow;

                // 数据保存（从服务器获取自身Id）
                var drugCode = await ServiceRequestV2.Post("WebApi/PostMaterialManageData").AddDataValues(dataRow).RequestOne<string>();

                // 保存 并 刷新
                row.DrugCode = drugCode;
                row = null;


                // When isCommonName is true the row is saved but not added to MaterialDatas; the
                // list is created lazily on first add.
                if (!isCommonName)// 保存元素
                {
                    if (MaterialDatas == null) MaterialDatas = new System.Collections.ObjectModel.ObservableCollection<WdYaoPin>();
                    MaterialDatas.Add(dataRow);
                }
                Messager?.Success("保存成功！");
                IsAdding = false;
                IsEditing = false;

                dataRow = null;
            }
            catch (Exception ex)
            {
                // On failure IsAdding and IsEditing are left unchanged, so the edit state stays as
                // it was for a retry.
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the loading indicator never stays open
                // after the request.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 启用或禁用
        /// </summary>
        private async void UChangeState(object obj)
        {
            try
            {
                #region 前置操作

                int flag;
                // 获取当前要操作的数据对象
                int.TryParse(obj?.ToString(), out flag);
                var row = MaterialDataRow;

                // Confirmation is asked only when the flag's text equals the current DisableSign;
                // declining returns before any request.
                if (string.Equals(flag.ToString(), row.DisableSign) &&
                    !WdWinUtils.AlertConfirm("当前状态正确，确定进行保存？", "保存"))
                {
                    return;
                }
                #endregion

                #region 【核心操作】状态修改
                var response = await ServiceRequestV2.Post("WebApi/MaterialManage/ChangeState")
                    .Add("DrugCode", row.DrugCode) // PK
                    .Add("state", flag) // 状态值
                    .RequestAsync();
                #endregion

                #region 后置操作(更改当前室的启用停用状态)
                // The flag is inverted into DisableSign: flag 1 gives "0" and any other flag gives
                // "1".
                if (flag == 1)
                {
                    Messager?.Success("启用成功！");
                    row.DisableSign = "0"; // 已启用
                }
                else
                {
                    Messager?.Success("停用成功！");
                    row.DisableSign = "1";
                }
                #endregion
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }


        /// <summary>
        /// 查询医保对码信息
        /// </summary>
        private async void FindYiBaoDuiMa()
        {
            try
            {
                var row = YiBaoDuiMaDatas.FirstOrDefault();
                // Confirmation is asked only if rows already exist; with an empty list the loop
                // adds nothing and no request is sent.
                if (row != null && !WdWinUtils.WinConfirm("是否重新查询该药品的医保对码？", "查询确认"))
                    return;

                this.Loading?.Show("正在查询医保对码信息...");
                //医保数据匹配
                var yaoping_list = new List<dynamic>();
                foreach (var item in YiBaoDuiMaDatas)
                {
                    // Only checked rows are sent; each is reshaped into the DrugCode, commonName
                    // and machingInfo fields the service reads.
                    if (!item.IsChecked)
                        continue;

                    dynamic yaopin = new ExpandoObject();
                    yaoping_list.Add(yaopin);
                    yaopin.DrugCode = (string)item.drugG;
                    yaopin.commonName = (string)item.aKA110;
                    yaopin.machingInfo = (string)item.ybPZWH;
                }

                //查询
                if (yaoping_list.Count > 0)
                {
                    // The response is not read; success is judged only by the absence of an
                    // exception before the reload.
                    await ServiceRequestV2.Post(ServiceReferenceManageV2.findMaterialByMatchInfo)
                        .Json().Add("access_token", "ABCDEFG", false)  //待用（若服务请求依赖于用户身份 或其他数据）
                        .Add("matchedAuthor", this.matchedAuthor, false)
                        .Add("yaopin", yaoping_list, false).RequestAsync();

                    //重新刷新当前的药品的医保对码信息
                    LoadYiBaoDuiMaDatas(MaterialDataRow);
                    Messager?.Success("医保信息查询执行完成");
                }
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
            finally
            {
                this.Loading.Hide();
            }
        }
    }
}
