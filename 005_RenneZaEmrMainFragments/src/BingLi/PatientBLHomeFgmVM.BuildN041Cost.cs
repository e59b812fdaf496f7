/*
 * Part of the patient case home view model: it folds a patient's cost records into a keyed summary
 * for the visit-handling form, and re-runs rule validation whenever the diagnosis or surgery list
 * changes. BuildN041Cost fills a caller-supplied dictionary and returns the total of the
 * categories it counts. The two change handlers share ValidateList: each replaces only its own
 * list's results, then re-sorts the whole list. The remaining helpers forward a search, look up
 * map values, load the DIP group result when editing, and show errors.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Printing;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Common.Helper;
using HC.View;
using System.Printing.Interop;
using System.Collections;
using System.Collections.Specialized;
using BribeFen.TValidate;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 患者病例主页FragmentViewModel
    /// </summary>
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        private void OnSearchUICommand(object obj)
        {
            // A null argument throws NullReferenceException from ToString before the searcher is
            // reached.
            UISearcher.OnSearch(obj.ToString());
        }

        /// <summary>
        /// 组装办理就诊信息-费用信息
        /// </summary>
        /// <param name="pCostList"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        private decimal BuildN041Cost(List<PatientCostRec> pCostList, IDictionary<string, object> detail)
        {
            // cost is the returned total; otherCost collects records whose type has no case of its
            // own, plus the Special type, and ends up in "jdmt".
            decimal cost = 0, otherCost = 0, xyf = 0;
            // Every listed key is reset to zero so the caller's dictionary carries no values from
            // an earlier build, and so the later casts such as (decimal)detail["ptdd"] find a
            // decimal instead of throwing KeyNotFoundException. Keys not listed here, such as "bq"
            // or "ssf", only appear when a matching record exists.
            detail["card"] = decimal.Zero;
            detail["zifei"] = decimal.Zero;
            detail["huanjie"] = decimal.Zero;
            detail["jdmt"] = decimal.Zero;
            detail["zfbl"] = decimal.Zero;
            detail["taiyang"] = decimal.Zero;
            detail["huno"] = decimal.Zero;
            detail["fangsheyaopin"] = decimal.Zero;
            detail["DBF"] = decimal.Zero;
            detail["qita"] = decimal.Zero;
            detail["treat"] = decimal.Zero;
            detail["ambulance"] = decimal.Zero;
            detail["testfee"] = decimal.Zero;
            detail["no"] = decimal.Zero;
            detail["chufanjin"] = decimal.Zero;
            detail["dbf"] = decimal.Zero;
            detail["bingli"] = decimal.Zero;
            detail["yizhu"] = decimal.Zero;
            detail["doctorfee"] = decimal.Zero;
            detail["cailiao"] = decimal.Zero;
            detail["cost"] = decimal.Zero;
            detail["cost1"] = decimal.Zero;
            detail["cost2"] = decimal.Zero;
            detail["otherCost"] = decimal.Zero;
            detail["xyf"] = decimal.Zero;
            detail["ptdd"] = decimal.Zero;
            detail["states"] = decimal.Zero;
            detail["hugelevel"] = decimal.Zero;
            // Records are handled in list order, and that order matters. Most cases assign rather
            // than add, so when two records share a key the last one wins. Only "ptdd", "states",
            // "hugelevel" and "xyf" build running sums.
            pCostList.ForEach(r =>
            {
                // A record without a financial class is skipped entirely: it adds nothing to cost,
                // otherCost or any key.
                if (r.FinancialClassId.HasValue)
                {
                    // For this cost type only financial class 20 counts toward the returned total.
                    // Class 6 is recorded under "bqzc" but not added, and any other class is
                    // ignored.
                    if (r.CostType == CostType.XiaoYao)
                    {
                        switch (r.FinancialClassId)
                        {
                            case 20:
                                cost += r.Cost;
                                detail["bq"] = r.Cost;
                                break;
                            case 6:
                                detail["bqzc"] = r.Cost;
                                break;
                        }
                    }
                    else
                    {
                        switch (r.CostType)
                        {
                            case CostType.ShouShu:
                                cost += r.Cost;
                                detail["ssf"] = r.Cost;
                                break;
                            // HuaYanJianYan and JianYan both write "yyjcw", so whichever of them
                            // comes later overwrites the other.
                            case CostType.HuaYanJianYan:
                                cost += r.Cost;
                                detail["yyjcw"] = r.Cost;
                                break;
                            case CostType.ZhongLiu:
                                cost += r.Cost;
                                detail["zhongliu"] = r.Cost;
                                break;
                            case CostType.ZhenLiao:
                                cost += r.Cost;
                                detail["zlk"] = r.Cost;
                                break;
                            case CostType.HuLiFei:
                                cost += r.Cost;
                                detail["hljf"] = r.Cost;
                                break;
                            case CostType.CuoHu:
                                cost += r.Cost;
                                detail["wsfwf"] = r.Cost;
                                break;
                            case CostType.KangFu:
                                cost += r.Cost;
                                detail["kflcyzhlf"] = r.Cost;
                                break;
                            case CostType.LiChuang:
                                cost += r.Cost;
                                detail["lcsj"] = r.Cost;
                                break;
                            case CostType.RiChangHuLi:
                                cost += r.Cost;
                                // Adds to the value already stored, which starts at zero. For
                                // example, two RiChangHuLi records of 40 and 60 leave "ptdd" at
                                // 100 and raise cost by 100.
                                detail["ptdd"] = r.Cost + (decimal)detail["ptdd"];
                                break;
                            case CostType.ShuXue:
                                cost += r.Cost;
                                detail["sxwzl"] = r.Cost;
                                break;
                            case CostType.XinLiKangFu:
                                cost += r.Cost;
                                detail["xljk"] = r.Cost;
                                break;
                            case CostType.TeShuHuLi:
                                cost += r.Cost;
                                // TeShuHuLi and JingShenSheShou (below) share the "states" running
                                // sum.
                                detail["states"] = r.Cost + (decimal)detail["states"];
                                break;
                            case CostType.TeShuZhiLiao:
                                cost += r.Cost;
                                detail["hdjbzlf"] = r.Cost;
                                break;
                            case CostType.ZhongYi:
                                cost += r.Cost;
                                detail["zyf"] = r.Cost;
                                break;
                            case CostType.JianZhenChaoSheng:
                                cost += r.Cost;
                                detail["jzcsf"] = r.Cost;
                                break;
                            case CostType.JianCha:
                                cost += r.Cost;
                                detail["jcf"] = r.Cost;
                                break;
                            case CostType.JianYan:
                                cost += r.Cost;
                                detail["yyjcw"] = r.Cost;
                                break;

                            case CostType.HuaYan:
                                cost += r.Cost;
                                detail["hyf"] = r.Cost;
                                break;
                            case CostType.JingShenSheShou:
                                cost += r.Cost;
                                detail["states"] = r.Cost + (decimal)detail["states"];
                                break;
                            case CostType.TeShuZhiLiao1:
                                cost += r.Cost;
                                detail["wltzl"] = r.Cost;
                                break;
                            // Counted in the total but given no key of its own.
                            case CostType.TeShuZhiLiao2:
                                cost += r.Cost;
                                break;
                            case CostType.CaoYao:
                                cost += r.Cost;
                                detail["zcyf"] = r.Cost;
                                break;
                            case CostType.XiYao:
                                cost += r.Cost;
                                detail["xyf"] = r.Cost + (decimal)detail["xyf"] + (r.SelfSupportFlag == "1" ? 0 : r.Cost * r.Quantity);
                                break;
                            case CostType.ZhongChengYao:
                                cost += r.Cost;
                                detail["ccsyyywzyf"] = r.Cost;
                                break;
                            case CostType.ChengYao:
                                cost += r.Cost;
                                detail["cyf"] = r.Cost;
                                break;
                            case CostType.XiYaoYongYao:
                                cost += r.Cost;
                                // Shares the "xyf" running sum with the XiYao case. That sum is
                                // copied to "dbf" once the loop finishes.
                                detail["xyf"] = r.Cost + (decimal)detail["xyf"];
                                break;
                            // Writes the same "cyf" key as ChengYao, so the later record replaces
                            // the earlier one.
                            case CostType.ChengYaoYongYao:
                                cost += r.Cost;
                                detail["cyf"] = r.Cost;
                                break;
                            case CostType.GaoZhi:
                                cost += r.Cost;
                                detail["gcxycl"] = r.Cost;
                                break;
                            // Adds the cost to the total, but stores the item's name (a string)
                            // rather than an amount. It goes under "zbzf" when a self-support rate
                            // is present and under "zfyp" otherwise.
                            case CostType.ZiJian:
                                cost += r.Cost;
                                if (!string.IsNullOrWhiteSpace(r.SelfSupportRate))
                                {
                                    detail["zbzf"] = r.ExpenseItemName;
                                }
                                else
                                {
                                    detail["zfyp"] = r.ExpenseItemName;
                                }

                                break;
                            case CostType.XueLvJianCha:
                                cost += r.Cost;
                                // Shares "xljk" with XinLiKangFu. The last such record wins.
                                detail["xljk"] = r.Cost;
                                break;
                            // From here through NewBornBabyCost the amount is recorded but not
                            // added to the returned cost. "treat" is overwritten again after the
                            // loop.
                            case CostType.Treat:
                                detail["treat"] = r.Cost;
                                break;
                            case CostType.Ambulance:
                                detail["ambulance"] = r.Cost;
                                break;
                            case CostType.Examination:
                                detail["testfee"] = r.Cost;
                                break;
                            case CostType.DialysisExamination:
                                detail["dialysisExamination"] = r.Cost;
                                break;
                            case CostType.DialysisCrash:
                                detail["dialysisCrash"] = r.Cost;
                                break;
                            case CostType.NurseCrash:
                                detail["nurseCrash"] = r.Cost;
                                break;
                            case CostType.OtherCrash:
                                detail["otherCrash"] = r.Cost;
                                break;

                            case CostType.CostTravel:
                                detail["travel"] = r.Cost;
                                break;
                            case CostType.NurseCost:
                                detail["nurse"] = r.Cost;
                                break;
                            case CostType.BedCost:
                                detail["bed"] = r.Cost;
                                break;
                            case CostType.NewBornBabyCost:
                                detail["newborn"] = r.Cost;
                                break;
                            // "other" takes the running otherCost at this moment, so it depends on
                            // order. Special 30 followed by an unmatched 20 gives "other" 30 and
                            // "jdmt" 50. The reverse order gives "other" 50 and "jdmt" 50.
                            case CostType.Special:
                                otherCost += r.Cost;
                                detail["other"] = otherCost;
                                break;
                            case CostType.HuLiJiBie1:
                                cost += r.Cost;
                                detail["hugelevel"] = r.Cost + (decimal)detail["hugelevel"];
                                break;
                            case CostType.ZiChuang:
                                cost += r.Cost;
                                detail["ed"] = r.Cost;
                                break;
                            case CostType.TravelCost:
                                cost += r.Cost;
                                detail["travelCost"] = r.Cost;
                                break;
                            case CostType.ChuangWeiFei:
                                cost += r.Cost;
                                detail["chuangweifei"] = r.Cost;
                                break;
                            // Any cost type without a case goes only into otherCost and is left
                            // out of the returned total.
                            default:
                                otherCost += r.Cost;
                                break;
                        }
                    }
                }
            });

            // Replaces whatever the Treat record set with Ambulance plus Examination. For example,
            // 200 + 80 gives 280; with neither present it stays 0.
            detail["treat"] = (decimal)detail["ambulance"] + (decimal)detail["testfee"];
            detail["jdmt"] = otherCost;
            detail["dbf"] = (decimal)detail["xyf"];
            // With an empty list the method returns 0 and every pre-set key stays zero.
            return cost;
        }

        /// <summary>
        /// Returns an empty string both when id is null and when the map has no entry for it, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        private string FindMapValue(Dictionary<long, string> map, long? id)
        {
            if (!id.HasValue)
            {
                return "";
            }
            if (!map.ContainsKey(id.Value))
            {
                return "";
            }

            return map[id.Value];
        }

        private void LoadPatientDipGroup()
        {
            // Loads the DIP group only in edit mode, and only when the group view model exists. It
            // is keyed by the cached hospital code and the current patient code.
            if (!IsEdit) { return; }
            PatientDipGroupVM?.LoadGroupResult(His.Common.His.his.HospitalCode, Info.Info.PatientCode);
        }

        private void ShowError(string msg)
        {
            // Always shows the message with the Error icon.
            base.ShowErrorMsg(msg, IconType.Error);
        }

        private void OnZhenDuanChanged(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec obj, NotifyCollectionChangedAction e)
        {
            // Round-trips the diagnosis records through JSON so that each becomes a plain
            // string-to-object dictionary, which lets the rules read fields by name under the
            // "ZhenDuanList" key.
            IDictionary<string, object> data = new Dictionary<string, object>
            {
                { "ZhenDuanList", JsonConvert.DeserializeObject<List<IDictionary<string, object>>>(JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList)) }
            };
            var results = new List<TRuleResult<IDictionary<string, object>>>();
            // Every rule is run against the diagnosis list, and only failed results are kept.
            foreach (TRuleValidation rule in RuleValidations)
            {
                results.AddRange(rule.Validate<IDictionary<string, object>>(data, "ZhenDuanList").FindAll(IsFailedResult));
            }
            // Removes the previous diagnosis results first, so repeated edits do not pile up
            // duplicates. Surgery and other results already in the list are kept.
            ValidateList.RemoveAll(IsZhenDuanResult);
            if (results.Count > 0)
            {
                ValidateList.AddRange(results);
            }
            // Sorts with ResultSortOrder and assigns a new list instance instead of sorting in
            // place.
            ValidateList = new List<TRuleResult<IDictionary<string, object>>>(ValidateList.OrderBy(ResultSortOrder));
        }

        private void OnSurgeryChanged(PatientSurgeryMgrFgmVM vm, PatientSurgeryRec obj, NotifyCollectionChangedAction e)
        {
            // The same JSON round-trip as the diagnosis handler, here exposing the surgery records
            // under the "SurgeryList" key for the rules.
            IDictionary<string, object> data = new Dictionary<string, object>
            {
                { "SurgeryList", JsonConvert.DeserializeObject<List<IDictionary<string, object>>>(JsonConvert.SerializeObject(SurgeryVM.SurgeryList)) }
            };
            var results = new List<TRuleResult<IDictionary<string, object>>>();
            foreach (TRuleValidation rule in RuleValidations)
            {
                // Every rule is run against the surgery list, and only failed results are kept.
                results.AddRange(rule.Validate<IDictionary<string, object>>(data, "SurgeryList").FindAll(IsFailedResult));
            }
            // Clears only the earlier surgery results before adding the new failures. This mirrors
            // the diagnosis handler, so each list's results are replaced independently.
            ValidateList.RemoveAll(IsSurgeryResult);
            if (results.Count > 0)
            {
                ValidateList.AddRange(results);
            }
            // Re-sorts the combined list of diagnosis, surgery and other results and assigns it as
            // a new list.
            ValidateList = new List<TRuleResult<IDictionary<string, object>>>(ValidateList.OrderBy(ResultSortOrder));
        }
    }
}
