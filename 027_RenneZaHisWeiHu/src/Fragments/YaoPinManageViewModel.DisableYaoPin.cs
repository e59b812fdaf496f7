/*
 * Handles drug maintenance commands: disabling same-spec drugs, prompting about edit state,
 * picking a packaging place, linking one drug to another and marking a drug obsolete. Most
 * commands start from the selected row (YaoPinDataRow or SameSpecDrugRow), ask the user to
 * confirm, then either update local rows through SqlSugarService or post to a service through
 * ServiceRequestV2, and report back through Messager. Pickers are shown by pushing a
 * FindSearchBoxPanel onto the parent fragment stack, and its ActionTask runs with whatever the
 * user chooses.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 药品维护页
    /// </summary>
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// Requires right SYS_Right_5000000007. The parameter picks the path: "新品引入" lets the user
        /// tick same-spec drugs from the local cache to disable, while any other value, including
        /// null, disables the selected SameSpecDrugRow through the service.
        /// </summary>
        async void DisableYaoPinCommandI(object obj)
        {
            if(!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000007))
            {
                Messager?.Info("没有该操作权限...");
                return;
            }
            if ("新品引入".Equals(obj?.ToString()))
            {
                var row = YaoPinDataRow;
                if (row == null) return;
                // Continues only when HaveInStock is exactly "1"; any other value, null included,
                // shows the message and stops.
                if (!"1".Equals(row.HaveInStock))
                {
                    Messager?.Info("该药品已停用...");
                    return;
                }
                // The confirmation is asked only if some same-spec drug still has a nonzero
                // Status; with none, or a null list, the picker opens without asking.
                var drug=SameSpecDrugs?.FirstOrDefault(vm=>vm.Status != 0);
                if (drug!=null&&!WdWinUtils.WinConfirm("确定停用该药品并关联到当前药品吗？"))
                {
                    return;
                }
                // Matches rows equal to the selected drug in specs, units, conversion and factor,
                // but with a different DrugCode, so the selected drug itself is never offered.
                var where = HisLocalCacheUtil.QueryDatas("select * from YfSameSpecDrug where DrugSpecs=? and AssistUnit=? and PriceUnit=? and ConvertRelate=? and ZyUnit=? and DrugCode<>? and ZyFactor=?", new Dictionary<string, object>
                {
                    {"DrugSpecs",row.DrugSpecs},
                    {"AssistUnit",row.AssistUnit},
                    {"PriceUnit",row.PriceUnit},
                    {"ConvertRelate",row.ConvertRelate},
                    {"ZyUnit",row.ZyUnit},
                    {"DrugCode",row.DrugCode},
                    {"ZyFactor",row.ZyFactor}
                }, "");
                var fragment = new FindSearchBoxPanel("查找药品", "请输入药品名称或者药品拼音首字母")
                {
                    Items = where,
                    ShowStyle = "CheckBox",
                    ActionTask = async items =>
                    {
                        // Anything other than a List<YfSameSpecDrug> is ignored without a message.
                        // Status 0 is the disabled state, the same value the other path checks and
                        // sets.
                        var list = items as List<YfSameSpecDrug>;
                        if (list != null)
                        {
                            foreach (var item in list)
                            {
                                item.Status = 0;
                            }
                            // The count shown is the number of rows the update reports as
                            // affected.
                            var count = await SqlSugarService.Service.Updateable(list).ExecuteCommandAsync();
                            Messager?.Success("成功停用" + count + "条记录...");
                        }
                    }
                };
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
            }
            else
            {
                var drug = SameSpecDrugRow;
                if (drug == null) return;
                // A row already at Status 0 returns silently, with no confirmation or request.
                if (drug.Status == 0)
                {
                    return;
                }

                if (!WdWinUtils.WinConfirm("确定停用该药品吗？"))
                {
                    return;
                }
                try
                {
                    var rep = await ServiceRequestV2.Post("yfDrugManageService/disableEnableSameSpecDrug")
                    .Add("drugId", drug.DrugCode).RequestAsync("", true);
                    // Status changes only if the post completes without throwing; on failure the
                    // row keeps its status and the exception message is shown as a warning.
                    drug.Status = 0;
                    Messager?.Success("停用成功...");
                }
                catch (Exception ex)
                {
                    Messager?.Warning(ex.Message);
                }
            }
        }

        async void RefreshListCommandI(object obj)
        {
            // The checks run 200 ms after the command. Without whole data only the first prompt
            // shows; otherwise non-root admins get the second prompt when the selected row's
            // DisableSign is not "1".
            await Task.Delay(200);
            if (!IsWholeData)
            {
                Messager?.Send("请先择药品...");
            }
            else if(YaoPinDataRow!=null&&!IsRootAdmin&&!"1".Equals(YaoPinDataRow.DisableSign))
            {
                Messager?.Send("此药品未拷贝数据，不可编辑");
            }
        }

        async void SelectPackagePlaceCommandI(object obj)
        {
            // The hospital list is fetched each time the picker opens, and the chosen item is
            // passed to SetPackagePlace.
            var hospitalData = await GyDictHospitalInfoApi.Hospitals();
            var fragment = new FindSearchBoxPanel("产地", "请输入产地名称或者产地名称拼音首字母")
            {
                Items = hospitalData,
                ActionTask = SetPackagePlace
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
        }

        /// <summary>
        /// isOnlyOne only chooses which success message is shown.
        /// </summary>
        async Task LinkDrug(WdYaoPin ypRow, string soldevexDrugId, bool isOnlyOne)
        {
            var res = await ServiceRequestV2.Post("YfYaoPinService/DrugExecuteAction")
                .Add("drugId", ypRow.DrugCode)
                .Add("linkDrugId", soldevexDrugId)
                .RequestAsync("",true);
            // SoldevexDrugId changes only if the post does not throw.
            ypRow.SoldevexDrugId = soldevexDrugId;
            Messager?.Success(isOnlyOne?"已关联其他药品一同设置...":"关联成功...");
        }

        async void CleanYaoPinCommandI(object obj)
        {
            var row = YaoPinDataRow;
            if (row == null) return;
            // A DisableSign of "1" counts as already obsolete, so no request is sent.
            if ("1".Equals(row.DisableSign?.ToString()))
            {
                Messager?.Info("该药品已废弃...");
                return;
            }
            if (!WdWinUtils.WinConfirm("确定要废弃药品：" + row.DrugCode + "-" + row.DrugName + "？"))
            {
                return;
            }
            try
            {
                var rep = await ServiceRequestV2.Post("yfDrugManageService/obsoleteDrug")
                    .Add("drugId", row.DrugCode)
                    .Add("drugName", row.DrugName)
                    .RequestAsync("", true);
                // After a successful post, the search is set to the obsoleted drug's name and
                // approval number with an empty code before reloading. Errors from the post or the
                // reload are shown in an alert.
                YaoPinCode = "";
                YaoPinName = row.DrugName;
                PiZhunWenHao = row.ApprovalNumber;
                WdWinUtils.Alert("药品已废弃...");
                await LoadYaoPinDatas(0, 0, "");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
    }
}
