/*
 * Builds the per-unit trace-code rows that the drug-dispensing dialog binds to prescription lines,
 * plus the negative-quantity rows used by the binding-back path. Both static builders sort the
 * lines by item code and read each item's trace setting from the local cache, filling gaps from
 * the drug dictionary. Each item that needs codes gets an alternating 0/1 marker, and the builders
 * then emit one YfTracingCode per unit of quantity. TracingBindingOrRepeat reuses codes already
 * present in yfTracings, marks them used, keeps their ids and dates, and raises an alert when
 * every unit was already bound. SetWMTraceCode fills a default code for items in the second cache
 * map when that setting is on.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YaoFang.Fragments;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 发药-绑定追溯码
    /// </summary>
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// Replaces both scan lists with new empty lists, so references taken earlier keep their
        /// old contents.
        /// </summary>
        private void InitScanLists()
        {
            ErrorTraceCodes = new List<string>();
            HaveScanedCodes = new List<string>();
        }

        /// <summary>
        /// 绑定追溯码或重复扫码
        /// type-1 发药绑定 2-重复扫码
        /// </summary>
        public static List<YfTracingCode> TracingBindingOrRepeat(string patientCode, string patientName, List<MzYaoFangPrescriptionDetail> datas, List<YfTracingCode> yfTracings = null)
        {
            Dictionary<object, object> map = HisLocalCacheUtil.YpTracingMap(); //药品追溯码维护状态  key-itemCode value-wuCode
            Dictionary<object, object> typeMap = HisLocalCacheUtil.YpTracingMap(10); //药品追溯码状态 key-itemCode value-1
            // Counts only items that need codes, so the marker alternates 0, 1, 0 in item-code
            // order across those items.
            int select = 0; //下标

            List<YfTracingCode> bindPrescriptionDetails = new List<YfTracingCode>();
            // Counts units whose existing code has a non-zero State; it is compared with allCnt at
            // the end to detect a scan that added nothing new.
            int haveBindCnt = 0; //已绑定追溯码数 不需要在绑定数
            int allCnt = 0;

            //按药品编码分组 进行分配追溯码   同一药品要求顺序与绑定追溯时一致
            List<MzYaoFangPrescriptionDetail> list = datas.OrderBy(u => u.ItemCode).ToList(); // sendPool
            // OrderBy is a stable sort, so lines of the same drug become adjacent and keep their
            // original relative order.
            List<string> itemCodeDistinct = list.Select(u => u.ItemCode).Distinct().ToList(); //按药品编码排序的所有药品code列表
            // The first line sets the settlement code every other line must match; an empty datas
            // list throws here.
            var settlementCode = datas[0].SettlementCode; //处方单号

            Dictionary<string, object> itemPrescriptionMap = new Dictionary<string, object>(); //itemCode 对应的下标
            foreach (string itemCode in itemCodeDistinct)
            {
                //得到药品追溯维护值
                if (!map.ContainsKey(itemCode))
                {
                    // An item missing from the cache map is looked up in the drug dictionary; if
                    // it is not found there either, it stays absent and the second loop throws the
                    // "not maintained" exception.
                    GyDictDrugInfo ypInfo = HisLocalCacheUtil.FindYpInfoByCode(itemCode);
                    if (ypInfo != null)
                    {
                        map[itemCode] = ypInfo.TracingCode;
                    }
                }

                if (map.TryGetValue(itemCode, out var value))
                {
                    //判断是否需要绑定追溯码 0 需要 1不需要
                    if (!SysConstant.TRACING_IS_DISABLED.Equals(value.ToString()))
                    {
                        // Example: sorted items A (needs codes), B (disabled), C (needs codes)
                        // give A→0 and C→1, and B gets no entry. Add cannot hit a duplicate
                        // because itemCodeDistinct is distinct.
                        itemPrescriptionMap.Add(itemCode, select % 2); //奇偶模式
                        select++;
                    }
                }
            }

            foreach (var item in list)
            {
                // Lines from different settlement codes cannot be mixed in one binding.
                if (!item.SettlementCode.Equals(settlementCode))
                {
                    throw new Exception("绑定追溯码处方号不一致");
                }

                // Quantity is truncated to int, and units of drugs needing no code are counted as
                // well.
                allCnt = allCnt + ((int)item.Quantity.Value); //药品数量

                // By this point the first loop has already tried the dictionary fallback, so a
                // miss here means the drug has no maintained trace setting.
                if (!map.TryGetValue(item.ItemCode, out var value))
                {
                    throw new Exception("绑定追溯码，药品:" + item.ItemName + "[" + item.ItemCode + "]追溯码未维护");
                }
                else
                {
                    //判断是否需要绑定追溯码 0 需要 1不需要
                    if (SysConstant.TRACING_IS_DISABLED.Equals(value.ToString()))
                    {
                        continue; //不需要绑定 下一个
                    }
                    else
                    {
                        //已经绑定需要继续绑定的追溯码
                        List<YfTracingCode> trancingCodes = null;
                        if (yfTracings?.Count > 0)
                        {
                            // Matches on item code only, so if one drug appears on two lines, both
                            // lines start from index 0 of the same existing codes.
                            trancingCodes = yfTracings.FindAll(o => item.ItemCode.Equals(o.ItemCode)); //本条明细药品已经绑定的药品追溯码！！！！
                        }

                        //根据订单规则生成交替写入的码 规则可配置
                        int markId = (int)itemPrescriptionMap[item.ItemCode];
                        // Every row built for this line, including the copies, carries this batch
                        // number.
                        string produceBatchNo = item.ProduceBatchNo; //发药池药品生产批次号
                        // Template row for a single unit; Quantity 1 means each row stands for one
                        // unit, and the loops below add one row per remaining unit.
                        YfTracingCode row = new YfTracingCode
                        {
                            IdChg = markId,
                            PatientName = patientName,
                            TracingType = int.Parse(value.ToString()),
                            Id = SnowflakeTool.NextId(),
                            RegisterId = patientCode,
                            PrescriptNo = item.SettlementCode,
                            MzId = item.Id,
                            ItemCode = item.ItemCode,
                            ItemName = item.ItemName,
                            DrugStockId = item.DrugStockId,
                            Quantity = 1,
                            ProduceBatchNo = produceBatchNo, //生产批号
                            Unit = item.Unit
                        };

                        //把没有绑定的码设置入默认值
                        bool addData = false;
                        int addItemCount = 1; //添加药品数量
                        //判断药品是否绑定追溯码
                        if (trancingCodes != null && trancingCodes.Count > 0)
                        {
                            // The first existing code covers the first unit. With State 0, the row
                            // takes over its id, code and create date and gets Update 1 so the
                            // stored record is edited. Any other State counts as a repeat, and no
                            // row is added for that unit.
                            var u = trancingCodes[0];
                            u.IsUsed = true;
                            if (u.State == 0)
                            {
                                row.Id = u.Id;
                                row.TracingCode = u.TracingCode;
                                row.DbTracingCode = u.TracingCode;
                                row.Update = 1; //修改标识
                                row.CreateDate = u.CreateDate; //设置原先的时间
                                addData = true;
                            }
                            else
                            {
                                //重复绑定
                                haveBindCnt++;
                            }
                        }
                        else
                        {
                            // With no existing codes, the first unit keeps its fresh id and may
                            // receive the default code.
                            addData = true;
                            SetWMTraceCode(typeMap, item.ItemCode, row);
                        }

                        if (addData)
                        {
                            bindPrescriptionDetails.Add(row);
                        }

                        // The template is serialized after the first unit's fields are set, so the
                        // copies inherit them unless overwritten, and deserializing gives each
                        // copy an independent object.
                        string json = JsonConvert.SerializeObject(row); //转换为json格式
                        if (trancingCodes != null && trancingCodes.Count > 1)
                        {
                            int i;
                            // Example: 3 existing codes and quantity 5 give addItemCount 3. Index
                            // 0 was handled above, indexes 1–2 are handled here, and units 3–4 are
                            // created by the next loop. With 6 codes and quantity 2, only indexes
                            // 0–1 are touched or marked used.
                            addItemCount = Math.Min(trancingCodes.Count, (int)item.Quantity.Value);
                            for (i = 1; i < addItemCount; i++)
                            {
                                var u = trancingCodes[i];
                                u.IsUsed = true;
                                if (u.State == 0)
                                {
                                    var row2 = JsonConvert.DeserializeObject<YfTracingCode>(json);
                                    row2.IdChg = markId;
                                    row2.Id = u.Id;
                                    row2.PatientName = patientName;
                                    row2.TracingCode = u.TracingCode;
                                    row2.DbTracingCode = u.TracingCode;
                                    row2.ItemName = item.ItemName;
                                    row2.Update = 1;
                                    row2.ProduceBatchNo = produceBatchNo;
                                    row2.CreateDate = u.CreateDate; //设置原先的时间
                                    bindPrescriptionDetails.Add(row2);
                                    addData = true;
                                }
                                else
                                {
                                    //重复绑定
                                    haveBindCnt++;
                                }
                            }
                        }

                        // Fills the remaining units with new ids. The code is cleared before
                        // SetWMTraceCode so that a reused first row's code is not copied, and
                        // Update is reset to 0 because the template may carry 1.
                        for (int i = addItemCount; i < item.Quantity; i++)
                        {
                            YfTracingCode row3 = JsonConvert.DeserializeObject<YfTracingCode>(json);
                            row3.IdChg = markId;
                            row3.Id = SnowflakeTool.NextId();
                            row3.PatientName = patientName;
                            row3.ItemName = item.ItemName;
                            row3.TracingCode = "";
                            row3.DbTracingCode = "";

                            SetWMTraceCode(typeMap, item.ItemCode, row3);
                            row3.Update = 0;
                            row3.ProduceBatchNo = produceBatchNo; //生产批号
                            bindPrescriptionDetails.Add(row3);
                            addData = true;
                        }
                    }
                }
            }

            // The list is returned either way. If every quantity is zero, both counts are 0 and
            // the alert still fires.
            if (allCnt == haveBindCnt)
            {
                WdMessageBox.Alert("重复扫码", "重复扫描提醒!");
            }

            return bindPrescriptionDetails;
        }

        /// <summary>
        /// 绑定追溯码
        /// </summary>
        public static List<YfTracingCode> TracingBindingBack(string patientCode, string patientName, List<MzYaoFangPrescriptionDetail> datas)
        {
            // Same lookup and marker assignment as TracingBindingOrRepeat, but there is no check
            // that all lines share one settlement code.
            Dictionary<object, object> map = HisLocalCacheUtil.YpTracingMap(); // 药品追溯码维护状态  key-itemCode value-wuCode
            Dictionary<object, object> typemap = HisLocalCacheUtil.YpTracingMap(10); //药品追溯码状态 key-itemCode value-1
            int select = 0; //下标

            List<YfTracingCode> bindPrescriptionDetails = new List<YfTracingCode>();

            //按药品编码分组 进行分配追溯码   同一药品要求顺序与绑定追溯时一致
            List<MzYaoFangPrescriptionDetail> list = datas.OrderBy(u => u.ItemCode).ToList(); // sendPool
            List<string> itemCodeDistinct = list.Select(u => u.ItemCode).Distinct().ToList(); //按药品编码排序的所有药品code列表
            Dictionary<string, object> itemPrescriptionMap = new Dictionary<string, object>(); //itemCode 对应的下标
            foreach (string itemCode in itemCodeDistinct)
            {
                //得到药品追溯维护值
                if (!map.ContainsKey(itemCode))
                {
                    // Drugs not found in the cache or the dictionary stay absent, and the loop
                    // below throws for them.
                    GyDictDrugInfo ypInfo = HisLocalCacheUtil.FindYpInfoByCode(itemCode);
                    if (ypInfo != null)
                    {
                        map[itemCode] = ypInfo.TracingCode;
                    }
                }

                if (map.TryGetValue(itemCode, out var value))
                {
                    //判断是否需要绑定追溯码 0 需要 1不需要
                    if (!SysConstant.TRACING_IS_DISABLED.Equals(value.ToString()))
                    {
                        // Example: two distinct drugs needing codes get markers 0 and 1 in
                        // item-code order.
                        itemPrescriptionMap.Add(itemCode, select % 2); //奇偶模式
                        select++;
                    }
                }
            }

            // Existing codes are not consulted; every unit gets a new row with a new id.
            foreach (var item in list)
            {
                //得到药品追溯维护值
                if (!map.TryGetValue(item.ItemCode, out var value))
                {
                    throw new Exception("绑定追溯码，药品:" + item.ItemName + "[" + item.ItemCode + "]追溯码未维护");
                }
                else
                {
                    //判断是否需要绑定追溯码 0 需要 1不需要
                    if (SysConstant.TRACING_IS_DISABLED.Equals(value.ToString()))
                    {
                        continue; //不需要绑定 下一个
                    }
                    else
                    {
                        int markId = (int)itemPrescriptionMap[item.ItemCode];
                        string produceBatchNo = item.ProduceBatchNo; //发药池药品生产批次号

                        // Quantity -1 marks each row as one unit with a negative sign, unlike the
                        // +1 rows built above.
                        YfTracingCode row = new YfTracingCode
                        {
                            IdChg = markId,
                            PatientName = patientName,
                            TracingType = int.Parse(value.ToString()),
                            Id = SnowflakeTool.NextId(),
                            RegisterId = patientCode,
                            PrescriptNo = item.SettlementCode,
                            MzId = item.Id,
                            ItemCode = item.ItemCode,
                            ItemName = item.ItemName,
                            DrugStockId = item.DrugStockId,
                            Quantity = -1,
                            ProduceBatchNo = produceBatchNo,
                            Unit = item.Unit
                        };
                        //把没有绑定的码设置入默认值
                        SetWMTraceCode(typemap, item.ItemCode, row);
                        // The first unit is always added, so a quantity of zero or less still
                        // yields one row. The loop then adds quantity minus one copies; for
                        // example, quantity 3 yields three rows of -1.
                        bindPrescriptionDetails.Add(row);
                        string json = JsonConvert.SerializeObject(row); //转换为json格式
                        for (int i = 1; i < item.Quantity; i++)
                        {
                            // The copy already carries the template's default code, so calling
                            // SetWMTraceCode again only reapplies it.
                            YfTracingCode row2 = JsonConvert.DeserializeObject<YfTracingCode>(json);
                            row2.IdChg = markId;
                            row2.Id = SnowflakeTool.NextId();
                            row2.PatientName = patientName;
                            row2.ItemName = item.ItemName;
                            SetWMTraceCode(typemap, item.ItemCode, row2);
                            row2.ProduceBatchNo = produceBatchNo;
                            bindPrescriptionDetails.Add(row2);
                        }
                    }
                }
            }

            return bindPrescriptionDetails;
        }


        /// <summary>
        /// 如果维护中药没有绑定追溯码，则默认给定值
        /// </summary>
        private static void SetWMTraceCode(Dictionary<object, object> map, string itemCode, YfTracingCode row)
        {
            // Both the global switch and the item's presence in the map are required; otherwise
            // the row keeps whatever code it already has.
            if (SysConstant.IsAllowWmTraceCode && map.ContainsKey(itemCode))
            {
                row.TracingCode = TraceWMCode;
            }
        }

        /// <summary>
        /// 处理已扫描的追溯码
        /// </summary>
        private async void RunScanedCodes()
        {
            // Because the method is async void, callers cannot await it and get control back at
            // the first incomplete await.
            await ScanedCodes();
        }
    }
}
