/*
 * Links the selected drug row to a record in the drug-trace service by storing that record's id on
 * the row. The row is validated, a package spec is built from its unit names, and the service is
 * queried by drug name and approval number. A single hit is saved at once, several hits are
 * narrowed by package spec, and anything still ambiguous goes to a selection dialog. Failures end
 * in an alert, and the finally block hides the loading indicator on every exit.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Api;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.Soldevex;
using Top.Api.Response;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using System.Collections.ObjectModel;
using XGetDict = System.Func<string, System.Func<string, string, bool>, string, System.Threading.Tasks.Task<System.Collections.Generic.List<RenneZa.His.Models.Db.YbDictSub>>>;


namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        private async void UpDrugInfo()
        {
            try
            {
                Loading?.Show();

                // Root admins skip the whole lookup, so for them only the loading indicator is
                // shown and hidden.
                if (!IsRootAdmin)
                {
                    WdYaoPin yaopinRow = null;
                    try
                    {
                        yaopinRow = CheckYaoPinRowData();
                    }
                    catch (Exception ee)
                    {
                        // A validation failure only sends the message and stops, and the return
                        // still runs the outer finally block.
                        Messager?.Send(ee.Message);
                        return;
                    }
                    // If the assist unit maps to "A", ConvertRelate is 10 and the price unit maps
                    // to "B", the spec is "A10B". A unit code missing from the map throws here and
                    // lands in the outer catch.
                    var packageSpec = ProjiectDanWeiMap[yaopinRow.AssistUnit] + yaopinRow.ConvertRelate +
                        ProjiectDanWeiMap[yaopinRow.PriceUnit];

                    //调用接口
                    List<Top.Api.Response.AlibabaAlihealthDrugtraceTopYljgGetdruglistResponse.DrugDetailInfoDtoDomain> idData =
                        AliSoldevexApiUtil.FindDrugInfo(yaopinRow.DrugName, yaopinRow.ApprovalNumber);

                    if (idData?.Count > 0)
                    {
                        if (idData.Count > 1)
                        {
                            // With several candidates, keep those whose package spec equals the
                            // local one.
                            var tmp = idData.FindAll(a =>
                            {
                                return a.PkgSpec == packageSpec;
                            });

                            // A second query that includes the spec runs only when exactly one
                            // candidate matched. An empty second result keeps the original list,
                            // and a single result is saved without asking.
                            if (tmp?.Count == 1)
                            {
                                var tmp2 = AliSoldevexApiUtil.FindDrugInfo(yaopinRow.DrugName, yaopinRow.ApprovalNumber, packageSpec);
                                var tmpCount = tmp2?.Count ?? 0;
                                if(tmpCount > 0) idData = tmp2;

                                if (tmpCount == 1)
                                {
                                    await this.UpdateSoldevexDrugId(yaopinRow, idData[0].DrugEntBaseInfoId);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            await this.UpdateSoldevexDrugId(yaopinRow, idData[0].DrugEntBaseInfoId);
                            return;
                        }

                        //多个匹配 需人工核对
                        //将数据转换成字典对象
                        ObservableCollection<ExpandoObject> dict = new ObservableCollection<ExpandoObject>();

                        // Builds one dynamic row per candidate for the dialog, using the generic
                        // name or the product name when the generic name is blank.
                        foreach (var item in idData)
                        {
                            dynamic cTemp = new ExpandoObject();
                            dict.Add(cTemp);
                            cTemp.SoldevexDrugId = item.DrugEntBaseInfoId;
                            cTemp.DrugName = string.IsNullOrWhiteSpace(item.PhysicName) ? item.ProdName : item.PhysicName; ;
                            cTemp.PizhunWenHao = item.ApprovalLicenceNo;
                            cTemp.GuiFan = item.PkgSpec;
                            cTemp.YaoPinJiXing = item.PrepnSpec;
                            cTemp.ShengChanQiYe = item.ProduceEntName;
                            cTemp.ProdCode = item.ProdCode;
                        }

                        //选择药品名称
                        SoldevexSelectDrugIdFragment fg = new SoldevexSelectDrugIdFragment(dict);

                        var window = new FragmentDialogWindow(fg);
 
                        // Cancelling leaves the row unchanged. On confirm, the chosen id is saved
                        // with the extra flag set to false, unlike the automatic paths.
                        if (window.ShowDialog() == true)
                        {
                            //更改
                            await this.UpdateSoldevexDrugId(yaopinRow, fg.SoldevexDrugId, false);
                        }

                        return;
                    }
                    else
                    {
                        Messager?.Error("没有查询到匹配药品信息!");
                        return;
                    }
                }
            }
            catch (Exception ee)
            {
                WdMessageBox.Alert(ee.Message, "修改信息失败");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
