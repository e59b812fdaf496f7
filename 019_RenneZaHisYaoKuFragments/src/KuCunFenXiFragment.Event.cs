/*
 * Handles the stock analysis fragment's two commands: a paged query and a stock reset. The query
 * checks the optional expiry-day and remaining-stock filters in the model, picks a store scope
 * from system constants, builds a parameter dictionary and loads one page through YkCoreApi. It
 * then writes the page index, total and items back to the model. The reset either goes through the
 * model's selected-item confirmation or, for the EXPORT command value, resets every loaded row
 * that has stock left, one at a time through YkDrugStockApi, then refreshes and reports how many
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class KuCunFenXiFragment : FragmentList
    {
        public async void OnCommandChaXun(object obj)
        {
            try
            {
                Loading?.Show();
                // A boxed int argument selects the page to load; any other argument, including
                // null, reloads the model's current page.
                var pageIndex = obj as int? ?? Model.PageIndex;

                // A non-numeric or empty stock id leaves storeInDrugId at 0, and that 0 is still
                // sent as a filter value.
                long.TryParse(Model.DrugStockId, out long storeInDrugId);


                #region 过期天数

                var passedExpireDays = Model.RemainPassedExpireDays;

                var isCheckedPassedExpire = Model.IsCheckedPassedExpire;
                // Stays 0 when the expiry filter is off, so passedExpireDate below is just the
                // date returned by HisUtils.GetDate.
                var passedExpireDaysInt = 0;
                if (isCheckedPassedExpire)
                {
                    if (string.IsNullOrEmpty(passedExpireDays))
                    {
                        WdWinUtils.Alert(Messager, "过期天数不能为空！", IconType.Error, "提示");
                        // Returning inside the try still runs the finally block, so the loading
                        // indicator is hidden on every validation failure.
                        return;
                    }
                    else
                    {
                        if (!int.TryParse(passedExpireDays, out passedExpireDaysInt))
                        {
                            WdWinUtils.Alert(Messager, "过期天数必须为整数！", IconType.Error, "提示");
                            return;
                        }
                    }
                }


                #endregion

                #region 剩余库存

                var leftStock = Model.LeftStock;

                var leftStockInt = 0;
                if (Model.IsCheckedLeftStock)
                {
                    if (string.IsNullOrEmpty(leftStock))
                    {
                        WdWinUtils.Alert(Messager, "剩余库存不能为空！", IconType.Error, "提示");
                        return;
                    }
                    else
                    {
                        if (!int.TryParse(leftStock, out leftStockInt))
                        {
                            WdWinUtils.Alert(Messager, "剩余库存必须为整数！", IconType.Error, "提示");
                            return;
                        }
                    }
                }

                #endregion


                #region 库房

                // Stays 0 unless store control is on and the type is 1 or 2; type 1 uses the user
                // id and type 2 uses the department id.
                long departmentId = 0;

                var controlKuFangType = SysConstant.ControlKuFangType;
                if (SysConstant.IsControlKuFang)
                {
                    if (controlKuFangType == 1)
                    {
                        departmentId = RenneZa.His.Common.His.his.UserId;
                    }
                    else if (controlKuFangType == 2)
                    {
                        departmentId = RenneZa.His.Common.His.his.DepartmentIdInt;
                    }
                }



                #endregion

                // Checkbox flags are sent as 1 or 0. passedExpireDate is the current date plus the
                // entered day count, so entering 30 gives a date 30 days ahead.
                var parameters = new Dictionary<string, object>
                {
                    {"wsjCode", RenneZa.His.Common.His.his.WsjCode },
                    {"operatorId",RenneZa.His.Common.His.his.UserId },
                    {"hospitalCode",RenneZa.His.Common.His.his.HospitalCode },
                    {"placeValue", Model.PlaceValue },
                    {"producer", Model.Producer },
                    {"supplier", Model.Supplier },
                    {"classValue", Model.ClassValue },
                    {"fareTypeValue", Model.FareTypeValue },
                    {"dosageValue", Model.DosageValue },
                    {"drugName", Model.DrugName },
                    {"basicValue",Model.BasicValue},
                    {"kangShengSu",Model.KangShengSu},
                    {"jinShen",Model.JinShen },
                    {"zanTing",Model.ZanTing },
                    {"frozen",Model.Frozen },
                    {"storeInDrugId",storeInDrugId },
                    {"storeInId",Model.StoreInId},

                    {"controlKuFangType",controlKuFangType},
                    {"kufangId",departmentId},

                    {"isCheckedHasStock",(Model.IsCheckedHasStock ? 1 : 0)},
                    {"isCheckedLowStock",(Model.IsCheckedLowStock ? 1 : 0) },
                    {"isCheckedPassedExpire",(isCheckedPassedExpire ? 1 : 0) },
                    {"passedExpireDate",HisUtils.GetDate().AddDays(passedExpireDaysInt) },
                    {"leftStock",leftStockInt },
                };

                var itemResult = await YkCoreApi.ListByPage("second", parameters, Model.PageSize, pageIndex);
                // The page index is stored only after the call returns, so a failed query keeps
                // the previous page and total.
                Model.PageIndex = pageIndex;
                Model.PageTotal = itemResult.Total;
                var itemList = itemResult.DataList;

                // Replaces the whole collection instead of editing it, so bound views receive the
                // new page as one change.
                Model.Items = new System.Collections.ObjectModel.ObservableCollection<object>(itemList.Select(p => p));

                Messager.Success($"查询成功{Model.Items.Count}条数据");
            }
            catch (Exception ex)
            {
                // Any failure, from the API call through filling the model, is shown as a warning
                // and not rethrown, which matters because an async void method has no caller to
                // catch it.
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 清空流水
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandReset(object obj)
        {
            // Any command value other than EXPORT goes through the model's selected-item
            // confirmation with ResetStock; only EXPORT resets all loaded rows.
            if (obj.ToString() != AppEvent.EXPORT)
            {
                Model.ConfirmSelectedItem(ResetStock);
                return;
            }

            var items = Model.Items;
            if (items == null || items.Count == 0)
            {
                return;
            }
            if (!WdWinUtils.WinConfirm("是否清空所有库存分析表中的数据？", "提示"))
            {
                return;
            }

            var successCount = 0;
            Model.WaitMessage = "正在清空……";
            // Rows are dynamic, so leftNumber, storeInDrugId and storeInId are resolved at run
            // time; rows with no stock left are skipped.
            foreach (dynamic p in items)
            {
                if (p.leftNumber > 0)
                {
                    try
                    {
                        var parameters = new Dictionary<string, object>
                        {
                            { "storeInDrugId", p.storeInDrugId },
                            { "storeInId", p.storeInId },
                        };

                        await YkDrugStockApi.Reset(parameters);//库存-清空流水
                        successCount++;
                        // Calls run one after another, with a one-second pause after each success;
                        // a failing row is reported through the model and the loop moves on.
                        await Task.Delay(1000);
                    }
                    catch (Exception ex)
                    {
                        Model.ShowMessage(ex);
                    }
                }
            }

            // The reported count covers only rows whose reset call returned without error; the
            // refresh reloads the list so reset rows show their new stock.
            Model.WaitMessage = null;
            //继续查询
            OnCommandRefresh(null);
            Model.Message = $"批量撤销成功{successCount}条数据";
            Model.MessageLevel = IconType.Success;
        }
    }
}
