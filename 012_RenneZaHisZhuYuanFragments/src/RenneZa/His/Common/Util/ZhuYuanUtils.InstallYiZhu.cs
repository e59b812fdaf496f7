/*
 * Builds patient order records from the order template whose id is given. It fetches the
 * template's detail rows from the service, sorts them by Id and converts each one into a
 * PatientYiZhuRec with its own fee collection. For most rows the fees are the template's cost rows
 * linked by DetailId. For item type 5 the fees come from cached treatment-item details that also
 * appear in the caller's openYiZhuDatas. The records are grouped only after all of them are built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Common.HisCache;
using RenneZa.Controls;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// 病人医嘱实用工具类
    /// </summary>
    public static partial class ZhuYuanUtils
    {

        /// <summary>
        /// 加载医嘱模板明细及费用
        /// </summary>
        public static async Task<List<PatientYiZhuRec>> InstallYiZhu(long id, List<object> openYiZhuDatas, int virtue, RenneZa.Common.Interfaces.ILoading loading = null)
        {
            // The list is created before the try, so an empty or null template result returns an
            // empty list.
            var yzRecList = new List<PatientYiZhuRec>();
            try
            {
                loading?.Show("正在加载医嘱模板...");
                // The template's detail rows are read from the response's "data" list, filtered by
                // modelId.
                var templateRows = await ServiceRequestV2.Get("api/zy/dictyzmodel/detail/list").Arg("modelId", id).RequestList<ZyDictYzModelDetail>("data");
                if (templateRows?.Count > 0)
                {
                    // Sorting by Id keeps the records in the template's detail order.
                    var templateList = new List<ZyDictYzModelDetail>(templateRows.OrderBy(x => x.Id));
                    List<ZyDictYzModelDetailCost> fareList = null;
                    try
                    {
                        loading?.Show("正在加载医嘱费用...");
                        // If this request throws, the error is swallowed and fareList stays null,
                        // so every record keeps an empty fee collection.
                        fareList = await ServiceRequestV2.Get("api/zy/dictyzmodel/detailcost/list").Arg("modelId", id).RequestList<ZyDictYzModelDetailCost>("data");
                    }
                    catch (Exception)
                    {
                    }

                    foreach (var templateRow in templateList)
                    {
                        var yzRec = TransExp<ZyDictYzModelDetail, PatientYiZhuRec>.Trans(templateRow);
                        yzRec.IsUpdate = true;
                        yzRec.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
                        yzRecList.Add(yzRec);
                        // This check comes before the type 5 branch, so when fees failed to load,
                        // type 5 rows also get no fees.
                        if (fareList == null)
                        {
                            continue;
                        }

                        if (templateRow.ItemType == 5)
                        {
                            // For type 5, the fees come from the local cache table
                            // ZyDictZlItemDetail, filtered by this row's ItemCode, and not from
                            // fareList.
                            var details = (List<object>)HisLocalCacheUtil.LoadTableData("ZyDictZlItemDetail", new Dictionary<string, object>()
                            {
                                {"ZlItemCode", templateRow.ItemCode },
                            }, "");
                            foreach (object detailInfo in details)
                            {
                                // Matching uses dynamic ItemCode equality. Detail items with no
                                // entry in openYiZhuDatas produce no fee row.
                                dynamic item = openYiZhuDatas.FirstOrDefault(x => ((dynamic)x).ItemCode == ((dynamic)detailInfo).ItemCode);
                                if (item == null)
                                {
                                    continue;
                                }

                                var fareRow = new ZyYzCostRecExt();
                                fareRow.IsUpdate = true;
                                fareRow.IsFareRowEdit = false;
                                fareRow.IsFareQuantEdit = false;
                                fareRow.CaiWuType = item.CaiWuType;
                                fareRow.Virtue = virtue;
                                fareRow.YzNo = yzRec.YzNo;
                                fareRow.Flag = 1;
                                fareRow.FareType = 4;
                                fareRow.ItemCode = item.ItemCode;
                                fareRow.ItemName = item.ItemName;
                                fareRow.CostCategoryId = item.CostCategoryId;
                                fareRow.UnitId = long.Parse(item.UnitId);
                                fareRow.UnitName = item.UnitName;
                                // Formatting to four decimal places and parsing back rounds the
                                // price. For example, 12.345678 becomes "12.3457" and then
                                // 12.3457.
                                fareRow.Price = decimal.Parse(item.Price.ToString("0.0000"));
                                fareRow.RetailPrice = fareRow.Price;
                                fareRow.DbId = templateRow.ItemCode;
                                fareRow.DbNames = templateRow.YzThing;
                                fareRow.Farely = "1";
                                fareRow.IsSeries = false;
                                int quantity;
                                // A null quantity parses "0". Text that isn't an integer, such as
                                // "1.5", makes TryParse fail, so the quantity is 0.
                                int.TryParse(((dynamic)detailInfo).Quantity?.ToString() ?? "0", out quantity);
                                fareRow.Quantity = quantity;
                                fareRow.IsFareDbData = true;
                                fareRow.ReceiveDeptId = yzRec.ReceiveDeptId;
                                fareRow.FareTypeName = item.FareTypeName;
                                yzRec.YzFareDatas.Add(fareRow);
                                // The lookup gets the row itself and runs after the row is added
                                // to the record's fees.
                                HisUtils.GetYbMatchItemByCode(fareRow.ItemCode, fareRow, false, false, 0);
                            }
                            // Type 5 rows skip the loop below, so they never use the template's
                            // cost rows.
                            continue;
                        }

                        // Cost rows are linked through DetailId to the template row's Id. A row
                        // with no linked cost rows gets no fees.
                        foreach (var fare in fareList.FindAll(x => x.DetailId == templateRow.Id))
                        {
                            var fareRow = TransExp<ZyDictYzModelDetailCost, ZyYzCostRecExt>.Trans(fare);
                            yzRec.YzFareDatas.Add(fareRow);
                            fareRow.IsUpdate = true;
                            fareRow.Quantity = fare.Quantity;
                            // If the item is missing from openYiZhuDatas, the fee row keeps only
                            // its converted values and the lookup is skipped.
                            dynamic item = openYiZhuDatas.FirstOrDefault(x => ((dynamic)x).ItemCode == fareRow.ItemCode);
                            if (item != null)
                            {
                                fareRow.FareTypeName = item.FareTypeName;
                                fareRow.UnitName = item.UnitName;
                                HisUtils.GetYbMatchItemByCode(fare.ItemCode, fareRow, false, false, 0);
                            }
                        }
                    }
                    // Grouping runs once, after every order and its fees are built. A grouping
                    // failure only leaves the built orders ungrouped.
                    try
                    {
                        YiZhuDatasGroup(yzRecList);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is logged, and a bare throw rethrows the exception with its original
                // stack trace.
                Console.WriteLine(ex.Message);
                throw;
            }
            // Any other exception, including a non-numeric UnitId, is passed on to the caller.
            return yzRecList;
        }
    }
}
