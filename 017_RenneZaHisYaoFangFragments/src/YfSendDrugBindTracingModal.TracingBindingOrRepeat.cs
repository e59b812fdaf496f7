/*
 * Turns pharmacy prescription detail rows into trace-code records, one YfTracingCode for each
 * dispensed or returned unit of every drug whose tracing is not disabled. Both methods read the
 * drug tracing-type map and the trace-code map from the local cache, fill missing tracing types
 * from the drug dictionary, and give each traced drug a 0 or 1 marker in turn.
 * TracingBindingOrRepeat handles dispensing: it reuses unused codes from a supplied list before it
 * creates new records, and it reports problems through message boxes. TracingBindingBack handles
 * returns and creates negative-quantity records for each unit returned. In both methods, extra
 * units are cloned from the row's first record through a JSON round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// 绑定追溯码(正常绑定)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<YfTracingCode> TracingBindingOrRepeat(string patientCode, string patientName, List<ZyYaoFangPrescriptionDetail> datas, List<YfTracingCode> yfTracings = null, bool isZyHz = false)
        {
            // The type 0 map gives each drug code its tracing type. The type 10 map is passed to
            // SetWMTraceCode whenever a record needs its code filled.
            var tracingTypeMap = HisLocalCacheUtil.YpTracingMap(0);
            var traceCodeMap = HisLocalCacheUtil.YpTracingMap(10);
            var chgType = 0;
            var sendChgChg = 0;
            int totalCount = 0;
            var list = new List<YfTracingCode>();
            var pList = datas.OrderBy(d => d.PatientCode).ToList();
            var drugList = pList.Select(d => d.ItemCode).Distinct().ToList();
            // The prescription number that every row must share is taken from datas[0], so an
            // empty list throws here instead of returning an empty result.
            var presNo = datas[0].PrescriptNo;
            var dicAdd = new Dictionary<string, object>();
            var sb = new StringBuilder();
            // 计算变换次数
            foreach (var drugCode in drugList)
            {
                object tracingType;
                // A drug missing from the cached map is looked up in the drug dictionary and
                // written into the map, so the second loop finds it too. A drug not found there
                // stays absent and fails later.
                if (!tracingTypeMap.ContainsKey(drugCode))
                {
                    var drugInfo = HisLocalCacheUtil.FindYpInfoByCode(drugCode);
                    if (drugInfo != null)
                    {
                        tracingTypeMap[drugCode] = drugInfo.TracingCode;
                    }
                }
                if (tracingTypeMap.TryGetValue(drugCode, out tracingType) && !RenneZa.His.Common.SysConstant.TRACING_IS_DISABLED.Equals(tracingType.ToString()))
                {
                    // Enabled drugs get 0, 1, 0, 1 in order of first appearance, and disabled or
                    // unknown drugs do not advance the counter. Example: A enabled, B disabled, C
                    // enabled gives A=0 and C=1.
                    dicAdd.Add(drugCode, chgType % 2);
                    chgType++;
                }
            }
            foreach (var item in pList)
            {
                // A row from another prescription throws in normal mode, but in summary mode
                // (isZyHz) it is skipped.
                if (!item.PrescriptNo.Equals(presNo))
                {
                    if (!isZyHz)
                    {
                        throw new Exception("配药单号需一致,不可跨单配药.");
                    }
                    continue;
                }
                // The quantity is added before the missing-type and disabled checks, so those rows
                // still count toward the total used in the closing comparison.
                totalCount += (int)item.Quantity;
                object tracingTypeObject;
                // In summary mode a drug without a tracing type is added to one message shown at
                // the end instead of stopping the run. The heading is written only before the
                // first entry.
                if (!tracingTypeMap.TryGetValue(item.ItemCode, out tracingTypeObject))
                {
                    if (isZyHz)
                    {
                        if (sb.Length == 0)
                        {
                            sb.AppendLine("以下药品关联药典追溯码错误,请到药品字典维护菜单,点击单个修改药品关联关系(完成后,再次回退配药返汇总信息,获取返药):");
                        }
                        sb.AppendLine("回退配药发生错误,患者:"+item.PatientName+",药品名:" + item.ItemName + ",药品Code:" + item.ItemCode + ",技术支持:10000000000(示例公司.王工)");
                        continue;
                    }
                    throw new Exception("药品追溯码错误,请到药品字典,找到药品:"+ item.ItemName + ",药品Code:" + item.ItemCode+",点单个修改药品关联" + ",");
                }
                if (RenneZa.His.Common.SysConstant.TRACING_IS_DISABLED.Equals(tracingTypeObject.ToString()))
                {
                    continue;
                }

                List<YfTracingCode> ylist = null;
                // When yfTracings is null or empty, ylist stays null and every unit becomes a new
                // record.
                if (yfTracings?.Count > 0)
                {
                    // Only this drug's unused codes with a state are candidates. Setting IsUsed
                    // below keeps later rows of the same drug from taking them again.
                    ylist = yfTracings.FindAll(x => x.ItemCode == item.ItemCode && x.IsUsed == false && x.State != null);
                }

                // This lookup always succeeds here, because the first loop added every drug whose
                // tracing type is enabled.
                int chgBianhua = (int)dicAdd[item.ItemCode];
                var produceNo = item.ProduceBatchNo;
                // This record is the row's first unit. It starts with a new snowflake Id and
                // Quantity 1, and every later unit of the row is copied from it.
                var yfTracingCode = new YfTracingCode();
                yfTracingCode.IdChg = chgBianhua;
                yfTracingCode.PatientName = patientName;
                yfTracingCode.TracingType = int.Parse(tracingTypeObject.ToString());
                yfTracingCode.Id = SnowflakeTool.NextId();
                yfTracingCode.RegisterId = patientCode;
                yfTracingCode.PrescriptNo = (item).PrescriptNo;
                yfTracingCode.ZyId =(item).Id;
                yfTracingCode.ItemCode = item.ItemCode;
                yfTracingCode.ItemName = item.ItemName;
                yfTracingCode.DrugStockId = item.DrugStockId;
                yfTracingCode.Quantity = 1;
                yfTracingCode.ProduceBatchNo = produceNo;
                yfTracingCode.Unit = item.Unit;
                bool isAdd = false;
                int minQuantity = 1;
                // The first candidate is consumed whatever its state. Only State 0 is reused,
                // taking its Id, code and creation date and setting Update to 1. Any other state
                // counts as already bound, and this first unit is not added.
                if (ylist != null && ylist.Count > 0)
                {
                    var f = ylist[0];
                    f.IsUsed = true;
                    if (f.State == 0)
                    {
                        yfTracingCode.Id = f.Id;
                        yfTracingCode.TracingCode = f.TracingCode;
                        yfTracingCode.DbTracingCode = f.TracingCode;
                        yfTracingCode.Update = 1;
                        yfTracingCode.CreateDate = f.CreateDate;
                        isAdd = true;
                    }
                    else
                    {
                        sendChgChg++;
                    }
                }
                else
                {
                    // With no candidates, the unit is a new record that SetWMTraceCode fills from
                    // the type 10 map.
                    SetWMTraceCode(traceCodeMap, item.ItemCode, yfTracingCode);
                    isAdd = true;
                }
                if (isAdd)
                {
                    list.Add(yfTracingCode);
                }
                // This snapshot of the first unit serves as a template. Deserializing it gives
                // independent copies that already carry the row's register, prescription, stock
                // and unit fields.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(yfTracingCode);
                if (ylist != null && ylist.Count > 1)
                {
                    // Candidates after the first are used only up to the row's quantity. Example:
                    // quantity 5 with 3 candidates gives minQuantity 3, so candidates 1 and 2 are
                    // handled here and units 3 and 4 come from the next loop. With 4 candidates
                    // and quantity 2, only candidate 1 is used and the rest stay free for later
                    // rows of the drug.
                    minQuantity = Math.Min(ylist.Count, (int)item.Quantity);
                    for (int i = 1; i < minQuantity; i++)
                    {
                        var f = ylist[i];
                        f.IsUsed = true;
                        if (f.State == 0)
                        {
                            var v = Newtonsoft.Json.JsonConvert.DeserializeObject<YfTracingCode>(json);
                            v.IdChg = chgBianhua;
                            v.Id = f.Id;
                            v.PatientName = patientName;
                            v.TracingCode = f.TracingCode;
                            v.DbTracingCode = f.TracingCode;
                            v.ItemName = item.ItemName;
                            v.Update = 1;
                            v.ProduceBatchNo = produceNo;
                            v.CreateDate = f.CreateDate;
                            list.Add(v);
                            isAdd = true;
                        }
                        else
                        {
                            sendChgChg++;
                        }
                    }
                }

                // Units not covered by a candidate get a new Id and cleared codes before
                // SetWMTraceCode runs, with Update set to 0. With fewer than two candidates,
                // minQuantity stays 1, so this loop creates units 2 through Quantity.
                for (int i = minQuantity; i < item.Quantity; i++)
                {
                    var v = Newtonsoft.Json.JsonConvert.DeserializeObject<YfTracingCode>(json);
                    v.IdChg = chgBianhua;
                    v.Id = SnowflakeTool.NextId();
                    v.PatientName = patientName;
                    v.ItemName = item.ItemName;
                    v.TracingCode = "";
                    v.DbTracingCode = "";
                    SetWMTraceCode(traceCodeMap, item.ItemCode, v);
                    v.Update = 0;
                    v.ProduceBatchNo = produceNo;
                    list.Add(v);
                    isAdd = true;
                }
            }
            // The alert appears when the count of already-bound candidates equals the summed
            // quantity, e.g. one row of quantity 2 whose two candidates both have a non-zero
            // state. The list is returned either way.
            if (sendChgChg == totalCount)
            {
                WdMessageBox.Alert("该单药品已绑定过追溯码,请点击查看已绑定追溯码按钮,点击弹出窗口中的查看,查看已绑定的追溯码", "错误");
            }

            // In summary mode, the collected missing-type messages are shown together once all
            // rows are done.
            if(isZyHz && sb.Length > 0)
            {
                WdMessageBox.Alert(sb.ToString(), "错误");
            }

            return list;
        }

        /// <summary>
        /// 绑定追溯码(回退配药)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<YfTracingCode> TracingBindingBack(string patientCode, string patientName, List<ZyYaoFangPrescriptionDetail> datas)
        {
            // The type lookup and 0/1 alternation work as in TracingBindingOrRepeat. Here,
            // however, a missing tracing type always throws, and rows are not checked for a shared
            // prescription number.
            var tracingTypeMap = HisLocalCacheUtil.YpTracingMap(0);
            var traceCodeMap = HisLocalCacheUtil.YpTracingMap(10);
            var chgType = 0;
            var list = new List<YfTracingCode>();
            var pList = datas.OrderBy(d => d.PatientCode).ToList();
            var drugList = pList.Select(d => d.ItemCode).Distinct().ToList();
            var dicAdd = new Dictionary<string, object>();
            // 计算变换次数
            foreach (var drugCode in drugList)
            {
                object tracingType;
                if (!tracingTypeMap.ContainsKey(drugCode))
                {
                    var drugInfo = HisLocalCacheUtil.FindYpInfoByCode(drugCode);
                    if (drugInfo != null)
                    {
                        tracingTypeMap[drugCode] = drugInfo.TracingCode;
                    }
                }
                if (tracingTypeMap.TryGetValue(drugCode, out tracingType) && !RenneZa.His.Common.SysConstant.TRACING_IS_DISABLED.Equals(tracingType.ToString()))
                {
                    dicAdd.Add(drugCode, chgType % 2);
                    chgType++;
                }
            }
            foreach (var item in pList)
            {
                object tracingTypeObject;
                if (!tracingTypeMap.TryGetValue(item.ItemCode, out tracingTypeObject))
                {
                    throw new Exception("药品追溯码错误,请到药品字典,找到药品:"+ item.ItemName + ",药品Code:" + item.ItemCode+",点单个修改药品关联逆向药典追溯码" + ",");
                }
                if (RenneZa.His.Common.SysConstant.TRACING_IS_DISABLED.Equals(tracingTypeObject.ToString()))
                {
                    continue;
                }

                int chgBianhua = (int)dicAdd[item.ItemCode];
                var produceBatchNo = item.ProduceBatchNo;

                var yfTracingCode = new YfTracingCode();
                yfTracingCode.IdChg = chgBianhua;
                yfTracingCode.PatientName = patientName;
                yfTracingCode.TracingType = int.Parse(tracingTypeObject.ToString());
                yfTracingCode.Id = SnowflakeTool.NextId();
                yfTracingCode.RegisterId = patientCode;
                yfTracingCode.PrescriptNo = item.PrescriptNo;
                yfTracingCode.ZyId = item.Id;
                yfTracingCode.ItemCode = item.ItemCode;
                yfTracingCode.ItemName = item.ItemName;
                yfTracingCode.DrugStockId = item.DrugStockId;
                // Returned units carry Quantity -1. No existing codes are reused; every record is
                // filled by SetWMTraceCode.
                yfTracingCode.Quantity = -1;
                yfTracingCode.ProduceBatchNo = produceBatchNo;
                yfTracingCode.Unit = item.Unit;
                SetWMTraceCode(traceCodeMap, item.ItemCode, yfTracingCode);
                list.Add(yfTracingCode);
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(yfTracingCode);
                // The copies bring the row to BackCount records in all, so a BackCount of 1 or
                // less yields only the first record. Each copy keeps Quantity -1 and the
                // template's trace code until SetWMTraceCode runs on it.
                for (int i = 1; i < item.BackCount; i++)
                {
                    var v = Newtonsoft.Json.JsonConvert.DeserializeObject<YfTracingCode>(json);
                    v.IdChg = chgBianhua;
                    v.Id = SnowflakeTool.NextId();
                    v.PatientName = patientName;
                    v.ItemName = item.ItemName;
                    SetWMTraceCode(traceCodeMap, item.ItemCode, v);
                    v.Update = 0;
                    v.ProduceBatchNo = produceBatchNo;
                    list.Add(v);
                }
            }

            // Records come out grouped by row, in patient-code order, with each row's units
            // consecutive.
            return list;
        }
    }
}
