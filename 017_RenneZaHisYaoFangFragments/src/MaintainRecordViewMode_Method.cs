/*
 * Loads the lookup data, fetches pages of maintenance records and collapses them into one row per
 * product, and sends the init and batch-update requests. InitDatas must run first, because loading
 * and initialising both do nothing while YaoFangCode is empty. A refresh clears the detail cache,
 * then asks the service for one page, keeps the raw rows in MaintainRecordDatas and builds
 * MaintainRecords from them. Editing posts one row's field values for a set of record Ids and then
 * copies those values onto the local objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Util;
using RenneZa.His.Models.Model;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class MaintainRecordViewMode
    {

        internal void InitDatas()
        {
            try
            {
                // Page size sent to the service as "size".
                PageSize = 30;
                List<dynamic> datas = HisLocalCacheUtil.YaoFangDatas();
                // This exception is swallowed by the empty catch below, so the unit and
                // dosage-form dictionaries also stay unset when no pharmacy data is cached.
                if (datas == null || datas.Count == 0)
                {
                    throw new Exception("药房有效全部药品数据异常");
                }
                // Maps each pharmacy's ProName, as a string, to its Name. A duplicate ProName
                // makes ToDictionary throw, and that is swallowed too.
                YaoFangDatas = datas.ToDictionary(k => k.ProName.ToString(), v => v.Name);
                // The first pharmacy becomes the default selection, so later loads are not
                // skipped.
                YaoFangCode = datas[0].ProName.ToString();

                List<dynamic> unitList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                // A null cache result leaves UnitDict null instead of throwing.
                UnitDict = unitList?.ToDictionary(k => k.ProName.ToString(), v => v.Name);
                List<dynamic> dosageformList = HisLocalCacheUtil.LoadGroupData("DosageForm");
                DosageFormDict = dosageformList?.ToDictionary(k => k.ProName.ToString(), v => v.Name);
            }
            catch (Exception)
            {
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            // Cleared before the reload because cached details point at records from the previous
            // page.
            _recordDetailsCache.Clear();
            base.OnCommandRefresh(parameter);
            // The refresh parameter doubles as the page index.
            LoadMaintainRecords(parameter);
        }

        #region ==============列表数据绑定==加载========================


        /// <summary>
        /// 加载当前页维护记录
        /// </summary>
        async void LoadMaintainRecords(object pageIndex)
        {
            try
            {
                // This returns before Show, but the finally block still calls Hide.
                if (string.IsNullOrEmpty(YaoFangCode)) return;

                Loading?.Show();

                // A non-int parameter, such as the null passed after an init, loads page 0.
                PageIndex = pageIndex as int? ?? 0;

                // The range runs from the start of BeginDate's day to the end of EndDate's day,
                // sent as long timestamps.
                var maintainDate_start = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToStart(BeginDate));
                var maintainDate_end = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(EndDate));

                // IsMaintained wins if both status flags are set. When neither is set, an empty
                // string is sent for the "all" case. HaveLeft sends only "true" or an empty
                // string.
                var jarray = await ServiceRequestV2.Post("library/open/wudiapi/maintainrecord/list")
                        .Add("HospitalCode", Common.His.his.HospitalCode)
                        .Add("MaintainDate_start", maintainDate_start)
                        .Add("MaintainDate_end", maintainDate_end)
                        .Add("Name", YaoFangCode)
                        .Add("IsMaintained", IsMaintained ? "true" : IsNotMaintained ? "false" : "")
                        .Add("HaveLeft", HaveLeft ? "true" : "")
                        .Add("SearchKey", SearchKey)
                        .Add("size", PageSize)
                        .Add("page", PageIndex)
                        .RequestAsync();

                PageTotal = jarray.One<int>("totalElements");
                var datas = jarray.List<MaintainRecord>("content");
                MaintainRecordDatas = datas;

                // Records are grouped by the ten product attributes, and each group keeps its
                // latest MaintainDate. Max skips nulls, so the result is null only when every
                // record in the group has no date.
                var groupDatas = datas.GroupBy(a => new { a.Name, a.CurrentLeft, a.Spec, a.ProductNo, a.ApprovalNumber, a.ExpDate, a.Unit, a.DosageForm, a.Manufacturer, a.ProduceDate }).Select(groups =>
                new
                {
                    groups.Key.Name,
                    groups.Key.CurrentLeft,
                    groups.Key.Spec,
                    groups.Key.ProductNo,
                    groups.Key.ApprovalNumber,
                    groups.Key.ExpDate,
                    groups.Key.Unit,
                    groups.Key.DosageForm,
                    groups.Key.Manufacturer,
                    groups.Key.ProduceDate,
                    MaintainDate = groups.Max(be => be.MaintainDate)
                }).ToList();

                var newList = new List<MaintainRecord>();

                // Same key as the grouping, plus MaintainDate as a string, so each group's latest
                // date can find the raw records that carry it.
                var lookupData = datas.ToLookup(a => (a.Name, a.CurrentLeft, a.Spec, a.ProductNo, a.ApprovalNumber, a.ExpDate, a.Unit, a.DosageForm, a.Manufacturer, a.ProduceDate, MaintainDate: a.MaintainDate?.ToString()), a => a);
                foreach (var item in groupDatas)
                {
                    // For example, a group dated the 1st, the 5th and null has a maximum of the
                    // 5th, so the lookup returns the record dated the 5th.
                    var list = lookupData[(
                        item.Name,
                        item.CurrentLeft,
                        item.Spec,
                        item.ProductNo,
                        item.ApprovalNumber,
                        item.ExpDate,
                        item.Unit,
                        item.DosageForm,
                        item.Manufacturer,
                        item.ProduceDate,
                        item.MaintainDate?.ToString()
                    )];
                    if (list.Any())
                    {
                        // The first record with the latest date represents its group in the list.
                        // It is the same object that also sits in MaintainRecordDatas.
                        var ts = list.First();
                        ts.IsSelected = false;
                        // A record counts as maintained (1) only when it has a MaintainDate,
                        // otherwise 0.
                        ts.IsMaintain = ts.MaintainDate != null ? 1 : 0;
                        newList.Add(ts);
                    }
                }

                // A new list instance is assigned, so the property setter runs even when the
                // contents look the same.
                MaintainRecords = new List<MaintainRecord>(newList);
            }
            catch (Exception ex)
            {
                // Any request or parsing failure is shown as a warning, and the existing lists
                // stay as they were.
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #endregion

        #region ==========点击编辑==============

        /// <summary>
        /// 初始化维护记录
        /// </summary>
        /// <param name="obj"></param>
        internal async void MaintainRecordInit(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(YaoFangCode)) return;

                // The user must confirm before the server creates records for the range.
                if (!WdWinUtils.WinConfirm("确定要初始化当前日期范围内的维护记录吗？", "提示")) return;

                Loading?.Show();

                // Unlike the list request, the dates go out as short-format strings, not
                // timestamps. The server replies with the number of records it created.
                var jarray = await ServiceRequestV2.Post("library/open/wudiapi/maintainrecord/init")
                    .Add("HospitalCode", Common.His.his.HospitalCode)
                    .Add("MaintainDate_start", BeginDate.ToString(DateTimeUtil.DateFormatShort))
                    .Add("MaintainDate_end", EndDate.ToString(DateTimeUtil.DateFormatShort))
                    .Add("Name", YaoFangCode)
                    .RequestOne<int>("count");

                WdWinUtils.Alert($"初始化成功初始成功{jarray}条数据", "提示");

                // The list reloads at page 0 only when at least one record was created.
                if (jarray > 0) LoadMaintainRecords(null);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Copies dataRow's maintenance fields onto every record in datas, first on the server and
        /// then locally. There is no try/catch here, so failures reach the awaiting caller.
        /// </summary>
        internal async Task MaintainRecordEdit(MaintainRecord dataRow, List<MaintainRecord> datas)
        {
            // Only the Ids identify the records on the server; their own field values are not
            // sent.
            var ids = new List<string>();
            foreach (var item in datas)
            {
                ids.Add(item.Id);
            }
            // MaintainDate is sent as a short-format date string, or null when dataRow has none.
            var dict = new Dictionary<object, object>
            {
                {"Ids",ids },
                 { "Completeness", dataRow.Completeness },
                 { "Definition", dataRow.Definition },
                 { "DamageDegree", dataRow.DamageDegree },
                 { "PackageColor", dataRow.PackageColor },
                 { "Measures", dataRow.Measures },
                 { "MaintainDate", dataRow.MaintainDate?.ToString(DateTimeUtil.DateFormatShort)}
            };

            // Sent as a JSON body. The reply's "count" field holds the number of records the
            // server updated.
            var count = await ServiceRequestV2.Post("library/open/wudiapi/maintainrecord/updates").Json().AddDataValues(dict)
                .RequestOne<int>("count");

            // The local records change only after the request succeeds, so a failed call leaves
            // them untouched.
            foreach (var item in datas)
            {
                item.Completeness = dataRow.Completeness;
                item.Definition = dataRow.Definition;
                item.DamageDegree = dataRow.DamageDegree;
                item.PackageColor = dataRow.PackageColor;
                item.Measures = dataRow.Measures;
                item.MaintainDate = dataRow.MaintainDate;
            }
            // The alert reports the server's count, which may differ from the number of Ids sent.
            WdWinUtils.Alert($"批量修改成功{count}个产品", "提示");
        }

        #endregion
    }
}
