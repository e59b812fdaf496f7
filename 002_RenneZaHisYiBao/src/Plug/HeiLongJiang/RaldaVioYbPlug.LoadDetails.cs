/*
 * Runs a set of outpatient special-drug and related queries against the medical insurance service
 * and stores the results on the read-card view model. Each Load method builds an input dictionary
 * from view-model fields and wraps it under an "input" key. It sends that through CallService with
 * a trade code and the selected patient's center code. It then parses one named array from the
 * JSON response and assigns the rows to a view-model property. Failures other than YBException are
 * recorded on the shared context and rethrown as YBException, so callers only ever catch one
 * exception type. Every query reads PSN_NO from BASEINFO, so that object must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        #region 3201 门诊特药登记查询交易

        /// <summary>
        /// 门诊特药登记查询交易
        /// </summary>
        /// <param name="vm"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTreatmentInfo(RaldaVioReadCardFgmVM vm)
        {
            // The try covers the whole body, so JSON parsing errors and missing view-model data
            // reach the generic catch and are wrapped like service errors.
            try
            {
                // This is the only method here that checks SelectedPatient. On null it shows a
                // warning and returns without calling the service, leaving TRTINFO as it was.
                if (vm.SelectedPatient == null)
                {
                    vm.ShowErrorMsg("参保人员数据为空", IconType.Warning);
                    return;
                }

                // The begin time falls back to the current time when BEGNTIME is null. The end
                // time and all diagnosis and disease fields are sent as empty strings, so the
                // query is bounded only by person, insurance type, hospital, medical type and
                // start time.
                var vdata = new Dictionary<string, object>
                {
                    ["PSN_NO"] = vm.BASEINFO.Value<string>("PSN_NO"),
                    ["INSU_TYPE"] =vm.SelectedPatient.InsureType,
                    ["FIXMEDINS_CODE"] =RenneZa.His.Common.His.his.YBHospitalCode,
                    ["MED_TYPE"] = vm.MED_TYPE,
                    ["MDTRT_STAT_TIME"] = vm.BEGNTIME?.ToString(DateTimeFormat) ?? DateTime.Now.ToString(DateTimeFormat),
                    ["MDTRT_END_TIME"] = "",
                    ["ILL_CODE"] = "",
                    ["ILL_NAME"] = "",
                    ["DIAG_NAME"] = "",
                    ["DIAG_CODE"] = "",
                    ["OPSP_DISE_CODE"] = "",
                    ["OPSP_DISE_NAME"] = "",
                };

                // The service expects the parameters nested under an "input" key, which is the
                // same envelope every query in this file uses.
                var Data = new Dictionary<string, object> { ["input"] = vdata };

                YBException err = null;
                string resp = null;
                const string TRADE_CODE = "3201";
                // CallService reports failure by returning a YBException instead of throwing. The
                // response is written through the ref parameter, so resp is only used after err
                // has been checked for null.
                err = CallService(context, TRADE_CODE, "门诊特药登记查询交易", Data, ref resp, vm.SelectedPatient.CenterCode);
                if (err != null) throw err;

                // Rows come from the top-level "data" array of the response.
                var data = JsonConvert.DeserializeObject<JObject>(resp).Value<JArray>("data");
                var dataList = new List<object>();
                foreach (var itemToken in data)
                {
                    var PSN_NO = itemToken.Value<string>("PSN_NO");
                    var MAIN_DIAG_CODE = itemToken.Value<string>("MAIN_DIAG_CODE");
                    var MAIN_DIAG_NAME = itemToken.Value<string>("MAIN_DIAG_NAME");
                    var ILL_NAME = itemToken.Value<string>("ILL_NAME");
                    var DIAG_CODE = itemToken.Value<string>("DIAG_CODE");
                    var DIAG_NAME = itemToken.Value<string>("DIAG_NAME");
                    var MDRD_STAT_TIME = itemToken.Value<string>("MDRD_STAT_TIME");

                    // An ExpandoObject is filled through its IDictionary interface, so each string
                    // key becomes a member that can later be read dynamically by name, such as
                    // item.PSN_NO.
                    IDictionary<string, object> item = new System.Dynamic.ExpandoObject();

                    item["PSN_NO"] = PSN_NO;
                    // Three fields go through GetFieldValueByKey, keyed by their own field name.
                    // PSN_NO, DIAG_CODE, DIAG_NAME and MDRD_STAT_TIME are copied exactly as
                    // returned.
                    item["MAIN_DIAG_CODE"] = GetFieldValueByKey("MAIN_DIAG_CODE", MAIN_DIAG_CODE);
                    item["MAIN_DIAG_NAME"] = GetFieldValueByKey("MAIN_DIAG_NAME", MAIN_DIAG_NAME);
                    item["ILL_NAME"] = GetFieldValueByKey("ILL_NAME", ILL_NAME);
                    item["DIAG_CODE"] = DIAG_CODE;
                    item["DIAG_NAME"] = DIAG_NAME;
                    item["MDRD_STAT_TIME"] = MDRD_STAT_TIME;
                    dataList.Add(item);

                }
                // TRTINFO is replaced with a new list in response order, not merged with earlier
                // results.
                vm.TRTINFO = dataList;
            }
            catch (YBException)
            {
                // A bare throw rethrows the YBException from CallService unchanged, keeping its
                // stack trace and the context it already carries.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is stored on the shared context before wrapping, and its
                // message becomes the YBException message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion 3201 门诊特药登记查询交易

        #region 3202 门诊特药就诊历史信息查询交易

        /// <summary>
        /// 门诊特药就诊历史信息查询交易
        /// </summary>
        /// <param name="vm"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadCumulativeInfo(RaldaVioReadCardFgmVM vm)
        {
            try
            {
                // The month is formatted as a four-digit year, a dash and a two-digit month. When
                // CUM_YM is null, the key is sent with a null value.
                var vdata = new Dictionary<string, string>()
                {
                    ["PSN_NO"] = vm.BASEINFO.Value<string>("PSN_NO"),
                    ["CUM_YM"] = vm.CUM_YM?.ToString("yyyy-MM"),
                };

                var Data = new Dictionary<string, object> { ["input"] = vdata };

                YBException err = null;
                string resp = null;
                const string TRADE_CODE = "3202";
                err = CallService(context, TRADE_CODE, "门诊特药就诊历史信息查询交易", Data, ref resp, vm.SelectedPatient.CenterCode);
                if (err != null) throw err;

                var data = JsonConvert.DeserializeObject<JObject>(resp);
                var npdo = data.Value<JArray>("npdo");
                // A missing npdo array is treated as empty. Each element gets a biztypedesc entry
                // derived from its INSU_TYPE before parsing, so the parsed rows carry that
                // description.
                foreach (JToken fee in npdo ?? new JArray())
                {
                    fee["biztypedesc"] = JToken.FromObject(GetFieldValueByKey("INSU_TYPE", fee.Value<string>("INSU_TYPE")));
                }
                var cumList = DynamicUtil.ParseJsonArray(npdo);
                // A null parse result becomes an empty list, so CUMINFO is never left null.
                if(cumList == null)
                {
                    vm.CUMINFO = new List<dynamic>();
                }
                else
                {
                    // OrderBy is stable, so rows with equal mdtrtsetlid keep their response order.
                    // The key is read and compared at runtime because the rows are dynamic.
                    vm.CUMINFO = new List<dynamic>(cumList.OrderBy(p => p.mdtrtsetlid));
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion 3202 门诊特药就诊历史信息查询交易

        #region 5205 门诊规定病种实时结算（特药患者）

        /// <summary>
        /// 门诊规定病种实时结算（特药患者）
        /// </summary>
        /// <param name="vm"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFeeDetails2(RaldaVioReadCardFgmVM vm)
        {
            try
            {
                // The date range comes from the 5205-specific fields. Unlike 3201, a null date is
                // sent as null instead of defaulting to the current time.
                var vdata = new Dictionary<string, string>()
                {
                    ["PSN_NO"] = vm.BASEINFO.Value<string>("PSN_NO"),
                    ["MDTRT_STAT_TIME"] = vm.BEGNTIME_5205?.ToString(DateTimeFormat),
                    ["MDTRT_END_TIME"] = vm.ENDTIME_5205?.ToString(DateTimeFormat),
                };

                var Data = new Dictionary<string, object> { ["input"] = vdata };

                YBException err = null;
                string resp = null;
                const string TRADE_CODE = "5205";
                err = CallService(context, TRADE_CODE, "门诊特药病种实时结算", Data, ref resp, vm.SelectedPatient.CenterCode);
                if (err != null) throw err;

                // Rows are read from the "data" array and converted into dynamic objects.
                var List = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject<JObject>(resp).Value<JArray>("data"));
                // AddDesc runs once per row, and only when parsing produced a list.
                List?.ForEach(AddDesc);

                // An empty list replaces a null result, so FEEDETAIL5205 is never null.
                vm.FEEDETAIL5205 = List ?? new List<dynamic>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion 5205 门诊规定病种实时结算（特药患者）

        #region 5302 人员定点信息查询

        /// <summary>
        /// 人员定点信息查询
        /// </summary>
        /// <param name="vm"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPersonalFixedMedicines(RaldaVioReadCardFgmVM vm)
        {
            try
            {
                // BIZ_APPY_TYPE is passed through from the view model unchanged and may be null.
                var vdata = new Dictionary<string, string>()
                {
                    ["PSN_NO"] = vm.BASEINFO.Value<string>("PSN_NO"),
                    ["BIZ_APPY_TYPE"] = vm.BIZ_APPY_TYPE,
                };

                var Data = new Dictionary<string, object> { ["input"] = vdata };

                YBException err = null;
                string resp = null;
                const string TRADE_CODE = "5302";
                err = CallService(context, TRADE_CODE, "人员定点信息查询", Data, ref resp, vm.SelectedPatient.CenterCode);
                if (err != null) throw err;

                // The fixed-point records are taken from the "psnfixmedin" array, not from "data".
                var List = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject<JObject>(resp).Value<JArray>("psnfixmedin"));
                List?.ForEach(AddDesc);

                vm.PSNFIXMEDIN = List ?? new List<dynamic>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion 5302 人员定点信息查询

        #region 5303 门诊特药备案明细查询

        /// <summary>
        /// 门诊特药备案明细查询
        /// </summary>
        /// <param name="vm"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPeriodData(RaldaVioReadCardFgmVM vm)
        {
            try
            {
                // This query uses its own 5303 date fields, so its range is independent of the
                // other queries' ranges.
                var vdata = new Dictionary<string, string>()
                {
                    ["PSN_NO"] = vm.BASEINFO.Value<string>("PSN_NO"),
                    ["MDTRT_STAT_TIME"] = vm.BEGNTIME_5303?.ToString(DateTimeFormat),
                    ["MDTRT_END_TIME"] = vm.ENDTIME_5303?.ToString(DateTimeFormat),
                };

                var Data = new Dictionary<string, object> { ["input"] = vdata };

                YBException err = null;
                string resp = null;
                const string TRADE_CODE = "5303";
                err = CallService(context, TRADE_CODE, "门诊特药备案明细查询", Data, ref resp, vm.SelectedPatient.CenterCode);
                if (err != null) throw err;

                // Rows are read from the "data" array. The null-conditional keeps a null
                // deserialize result from throwing at this point.
                var List = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject<JObject>(resp)?.Value<JArray>("data"));
                // Descriptions are added to each parsed row, as in the other queries.
                List?.ForEach(AddDesc);

                vm.DATA5303 = List ?? new List<dynamic>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion 5303 门诊特药备案明细查询

        #region 5304 门诊用药明细查询

        /// <summary>
        /// 门诊用药明细查询
        /// </summary>
        /// <param name="vm"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadReferralMedicines(RaldaVioReadCardFgmVM vm)
        {
            try
            {
                // The 5304 range fields are used here; a null bound is sent as null.
                var vdata = new Dictionary<string, string>()
                {
                    ["PSN_NO"] = vm.BASEINFO.Value<string>("PSN_NO"),
                    ["MDTRT_STAT_TIME"] = vm.BEGNTIME_5304?.ToString(DateTimeFormat),
                    ["MDTRT_END_TIME"] = vm.ENDTIME_5304?.ToString(DateTimeFormat),
                };

                var Data = new Dictionary<string, object> { ["input"] = vdata };

                YBException err = null;
                string resp = null;
                const string TRADE_CODE = "5304";
                err = CallService(context, TRADE_CODE, "门诊用药明细查询", Data, ref resp, vm.SelectedPatient.CenterCode);
                if (err != null) throw err;

                // Medication detail rows come from the "block_clinic_med_fee_dtl" array of the
                // response.
                var List = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject<JObject>(resp).Value<JArray>("block_clinic_med_fee_dtl"));
                List?.ForEach(AddDesc);

                // REFMEDIN falls back to an empty list when nothing was parsed.
                vm.REFMEDIN = List ?? new List<dynamic>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion 5304 门诊用药明细查询

        /// <summary>
        /// 判断记录的险种是否与对账险种一致
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool MatchInsureType(dynamic p)
        {
            // The row is dynamic, so p.insutype is resolved at runtime and compared through
            // IsSameInsureType with the insurance type held by DuiZhangViewModel. This shape makes
            // it usable as a filter predicate over parsed rows.
            return IsSameInsureType(DuiZhangViewModel.InsureType, p.insutype);
        }
    }
}
