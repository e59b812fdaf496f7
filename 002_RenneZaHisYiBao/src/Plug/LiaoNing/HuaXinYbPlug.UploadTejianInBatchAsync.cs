/*
 * Adds three asynchronous UI command handlers to the insurance plugin. The reconciliation query
 * pulls settlement rows from a remote API, can merge rows cached in a local JSON file and filter
 * them by date, marks rows from other areas, and fills the panel totals. The nursing-record upload
 * and the special-flag upload work on the selected inpatient and send data through CallService
 * with the shared context. The flag upload also saves the flag locally before sending it, then
 * stores the returned detail id, which later blocks re-editing. Both upload handlers report their
 * result through the parameter's callback in a finally block, so the callback fires on success,
 * early return and failure alike.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;
using RenneZa.Controls;
using System.Net.Http;
using System.Windows.Documents;
using NPOI.HSSF.Record;
using log4net;
using RenneZa.Common.Fragments;
using Newtonsoft.Json.Converters;
using RenneZa.Common;
using RenneZa.Api;
using Newtonsoft.Json.Serialization;
using RenneZa.Common.Constant;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Constant;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    using His = RenneZa.His.Common.His;
    public partial class HuaXinYbPlug : YBBase
    {
        #region 对账

        /// <summary>
        /// 对账
        /// </summary>
        private async void PerformDuiZhangAsync()
        {
            // Disables the reconciliation action while the query runs. Only the success path turns
            // it back on; if any step throws, the outer catch leaves it disabled.
            DuiZhangPanelVM.CanDoDuiZhang = false;
            try
            {
                // BEGNTIME is the start of the Begin day. ENDTIME is the last second of the End
                // day: an End on day D becomes D plus one day minus one second, i.e. D at
                // 23:59:59. Either value is null when its date is unset.
                Dictionary<string, object> searchObj = new Dictionary<string, object> {
                        { "HOSP_CODE", His.his.HospitalCode},
                        { "PLUG_ID", ID},
                        { "INSUTYPE",  DuiZhangViewModel.InsureType},
                        { "OPER_CODE","000000"},
                        { "CLRTYPE",DuiZhangViewModel.QingSuanType},
                        { "BEGNTIME",DuiZhangViewModel.Begin?.Date},
                        { "ENDTIME",DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1)},
                        { "CLINTYPE",DuiZhangViewModel.GuiShuType}
                    };
                // The result may be null. Every later use goes through ?. or ??, so a null result
                // ends with an empty grid and zero totals.
                List<dynamic> data = await HuaXinYbApi.ListDuiZhang(searchObj);
                try
                {
                    // The cache file name uses the hospital code and Begin's default string form,
                    // relative to the working directory. Any failure while reading, parsing or
                    // filtering is swallowed here, and processing goes on with whatever data holds
                    // at that point.
                    string jsonFile = string.Format("DuiZhang_{0}_{1}.json", His.his.HospitalCode,DuiZhangViewModel.Begin);
                    // The confirmation prompt only appears when the file exists, because &&
                    // short-circuits. Answering No skips the merge and keeps only the remote rows.
                    if (File.Exists(jsonFile) && WdWinUtils.AskYesNo("全面对账（线下线上）会先同步线上数据，是否继续？", "对账同步") == MessageBoxResult.Yes)
                    {
                        JObject jObj = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(jsonFile));
                        // The file is a JSON object whose keys are settlement types. Only the
                        // array under the currently selected type is merged.
                        string key = DuiZhangViewModel.QingSuanType;
                        if (jObj.ContainsKey(key))
                        {
                            JArray jArr = jObj.Value<JArray>(key);
                            // If the remote call returned null, AddRange is skipped and the cached
                            // rows are not used either.
                            data?.AddRange(JsonConvert.DeserializeObject<List<ExpandoObject>>(jArr.ToString()));
                            //过滤掉单据日期超出范围的数据
                            data = data?.FindAll(m => {
                                // The filter runs over the combined list, so remote rows are
                                // filtered too. Begin is inclusive and the day after End is
                                // exclusive.
                                DateTime dt_fjzf_time_bd = Convert.ToDateTime(m.FJZF_TIME_BD);
                                // Begin and End are nullable, so if either is null every
                                // comparison is false and all rows are dropped. End is extended to
                                // cover the whole end day, as for ENDTIME.
                                return DuiZhangViewModel.Begin <= dt_fjzf_time_bd && dt_fjzf_time_bd < DuiZhangViewModel.End?.Date.AddDays(1);
                            });
                        }
                    }
                }
                catch (Exception) { }
                // A row whose ROYTY_CODE differs from AREA_CODE, including a null code, gets its
                // ROYTY_CNAME replaced with a marker so it shows as non-local.
                data?.ForEach(m =>
                {
                    var Setl_optins = m.ROYTY_CODE;
                    if (!AREA_CODE.Equals(Setl_optins))
                    {
                        m.ROYTY_CNAME = "异";
                    }
                });
                // The two comparison result lists are reset to empty so results from an earlier
                // run are not shown beside the new rows.
                DuiZhangViewModel.SetPatients(data);
                DuiZhangViewModel.SetYBResultPatients(new List<dynamic>());
                DuiZhangViewModel.SetHisResultPatients(new List<dynamic>());
                DuiZhangPanelVM.INSUTYPE = DuiZhangViewModel.InsureType;
                DuiZhangPanelVM.CLR_TYPE = DuiZhangViewModel.QingSuanType;
                DuiZhangPanelVM.STMT_BEGNDATE = DuiZhangViewModel.Begin;
                DuiZhangPanelVM.STMT_ENDDATE = DuiZhangViewModel.End;
                // Each amount is converted with Convert.ToDecimal and summed. For example, rows of
                // 100.50 and 20 give 120.50; null data gives 0.
                DuiZhangPanelVM.MEDFEE_SUMAMT = data?.Select(m => (decimal)Convert.ToDecimal(m.MEDFEE_SUMAMT)).Sum(m => m) ?? 0;
                DuiZhangPanelVM.FUND_PAY_SUMAMT = data?.Select(m => (decimal)Convert.ToDecimal(m.FUND_PAY_SUMAMT)).Sum(m => m) ?? 0;
                DuiZhangPanelVM.ACCT_PAY = data?.Select(m => (decimal)Convert.ToDecimal(m.ACCT_PAY)).Sum(m => m) ?? 0;
                // Counts the rows after the merge and the date filter.
                DuiZhangPanelVM.FIXMEDINS_SETL_CNT = data?.Count() ?? 0;
                DuiZhangPanelVM.SETL_OPTINS = AREA_CODE;
                DuiZhangPanelVM.CanDoDuiZhang = true;
                DuiZhangViewModel.ShowErrorMsg("查询完成",IconType.Success);
            }
            catch (Exception ex)
            {
                // CanDoDuiZhang stays false here, so a failed query leaves the action disabled.
                DuiZhangViewModel.ShowErrorMsg("查询失败：" + ex.Message, IconType.Error);
            }
        }
        #endregion

        /// <summary>
        /// 上传护理记录
        /// </summary>
        private async void UploadNursingRecordAsync(YBCommandParameter parameter)
        {
            // Any parameter data that is not a YBZhuYuanPatient leaves this null. The check inside
            // the try then throws, so even that case reaches the callback.
            YBZhuYuanPatient endPatient = null;
            if (parameter.Data is YBZhuYuanPatient patient)
            {
                endPatient = patient;
            }
            // The result starts as success, and only the catch blocks change it.
            YBCallbackObject yb = new YBCallbackObject();
            yb.IsOk = true;
            try
            {
                NursingRecordData nursing = new NursingRecordData();
                if (endPatient == null) { throw new Exception("请点击一行住院病人"); }

                List<dynamic> records = await ZyRegisterInfoApi.ListPatientYbNursingRec(His.his.HospitalCode, endPatient.PatientId);
                // A null list is treated as an error. An empty list is not, and it sends an empty
                // data list.
                if (records == null)
                {
                    throw new Exception(StringTable.StringLookup.Lookup(404744));
                }
                nursing.data = new List<Dictionary<string, object>>();
                // Passes each record to nursing.AddRow to build the rows that are sent.
                records.ForEach(nursing.AddRow);
                Dictionary<string, dynamic> parameters = new Dictionary<string, dynamic>();
                parameters[StringTable.StringLookup.Lookup(191184)] = nursing.data;
                YBException exception = null;
                string text = null;
                string method = StringTable.StringLookup.Lookup(225582);
                // CallService returns a YBException instead of throwing it. Rethrowing it sends it
                // to the first catch unchanged. The response text filled through ref is not used
                // here.
                exception = CallService(context, method, StringTable.StringLookup.Lookup(225594), parameters, ref text, "", false, "");
                if (exception != null)
                {
                    throw exception;
                }
                // The success alert only appears after the service reports no error.
                WdWinUtils.Alert(StringTable.StringLookup.Lookup(362676), StringTable.StringLookup.Lookup(121846));
            }
            catch (YBException ex)
            {
                // A YBException is passed on as it is, without touching context.Exception or
                // Source.
                yb.Event = YBCallbackEvent.EndCommand;
                yb.Exception = ex;
                yb.IsOk = false;
            }
            catch (Exception exp)
            {
                // Any other exception is recorded on the shared context and wrapped, so the
                // callback always gets a YBException.
                context.Exception = exp;
                yb.Event = YBCallbackEvent.EndCommand;
                yb.Exception = new YBException(exp.Message, context);
                yb.IsOk = false;
                yb.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(yb);
            }
        }

        /// <summary>
        /// 维护并上传住院病人特殊标志
        /// </summary>
        private async void UploadTejianInBatchAsync(YBCommandParameter parameter)
        {
            // The mapper holds the selected patient and takes the property rows below.
            PatientFieldMapper mapper = new PatientFieldMapper();
            mapper.patient = null;
            if (parameter.Data is YBZhuYuanPatient patient)
            {
                mapper.patient = patient;
            }
            YBCallbackObject yb = new YBCallbackObject();
            yb.IsOk = true;
            try
            {
                if (mapper.patient == null) { throw new Exception("请点击一行住院病人"); }

                (await YbTyScxxApi.ListPatientYbProperties(His.his.HospitalCode, mapper.patient.ZhuYuanNo, int.Parse(mapper.patient.PatientCostType), mapper.patient.YiBaoId))?.ForEach(mapper.MapPatientField);
                List<YbPatientSpecialFlag> flags = await YbPatientSpecialFlagApi.List(His.his.HospitalCode, mapper.patient.ZhuYuanNo, mapper.patient.YiBaoId);
                YbPatientSpecialFlag flag = null;
                // Only the first stored flag is used.
                if (flags?.Count > 0)
                {
                    flag = flags[0];
                }
                // A non-empty detail id means the flag was already uploaded. The user is alerted
                // and the method returns, and the finally still runs the callback with IsOk true.
                if (flag != null && !string.IsNullOrEmpty(flag.IptPsnSpFlagDetlId))
                {
                    WdWinUtils.Alert(StringTable.StringLookup.Lookup(404788), StringTable.StringLookup.Lookup(121846));
                    return;
                }

                EditSpecialFlagFgm dialog = new EditSpecialFlagFgm();
                dialog.Model.IPT_PSN_SP_FLAG_TYPE_MAP = FieldValueMap[StringTable.StringLookup.Lookup(174624)];
                dialog.Model.RIPT_PSN_SP_FLAG_MAP = FieldValueMap[StringTable.StringLookup.Lookup(404826)];
                // An existing flag fills the dialog; with no flag every field starts empty.
                dialog.Model.IPT_PSN_SP_FLAG = flag?.IptPsnSpFlag ?? "";
                dialog.Model.IPT_PSN_SP_FLAG_TYPE = flag?.IptPsnSpFlagType ?? "";
                dialog.Model.MEMO = flag?.Remark ?? "";
                FragmentDialogWindow dialogWindow = new FragmentDialogWindow(dialog, null);
                // Cancelling saves nothing, but the callback still reports success.
                if (dialogWindow.ShowDialog() == true)
                {
                    // A new flag gets a fresh snowflake id. An existing flag reuses its Id, so
                    // Save updates that same record.
                    bool isNew = flag == null;
                    YbPatientSpecialFlag saveFlag = new YbPatientSpecialFlag
                    {
                        Id = isNew ? SnowflakeTool.NextId().ToString() : flag.Id,
                        HospCode = His.his.HospitalCode,
                        PatientCode = mapper.patient.ZhuYuanNo,
                        MdtrtId = mapper.patient.YiBaoId,
                        IptPsnSpFlagType = dialog.Model.IPT_PSN_SP_FLAG_TYPE,
                        IptPsnSpFlag = dialog.Model.IPT_PSN_SP_FLAG,
                        Remark = dialog.Model.MEMO
                    };
                    // The local save happens before the upload. If the upload fails, the record
                    // stays saved without a detail id, so the check above does not block a later
                    // retry.
                    await YbPatientSpecialFlagApi.Save(saveFlag, isNew);

                    Dictionary<string, dynamic> parameters = new Dictionary<string, dynamic>();
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data[StringTable.StringLookup.Lookup(193748)] = mapper.patient.YiBaoId;
                    data[StringTable.StringLookup.Lookup(193098)] = mapper.patient.YiBaoPatientId;
                    // These two values come through the patient's indexer, not its typed
                    // properties.
                    data[StringTable.StringLookup.Lookup(127676)] = mapper.patient[StringTable.StringLookup.Lookup(127676)];
                    data[StringTable.StringLookup.Lookup(191304)] = mapper.patient[StringTable.StringLookup.Lookup(191304)];
                    data[StringTable.StringLookup.Lookup(191320)] = mapper.patient.PatientName;
                    data[StringTable.StringLookup.Lookup(193938)] = mapper.patient.ZhuYuanNo;
                    data[StringTable.StringLookup.Lookup(174624)] = dialog.Model.IPT_PSN_SP_FLAG_TYPE;
                    data[StringTable.StringLookup.Lookup(174686)] = dialog.Model.IPT_PSN_SP_FLAG;
                    data[StringTable.StringLookup.Lookup(196202)] = dialog.Model.MEMO;
                    data[StringTable.StringLookup.Lookup(210924)] = AREA_CODE;
                    parameters[StringTable.StringLookup.Lookup(404862)] = data;
                    YBException exception = null;
                    string text = null;
                    string method = StringTable.StringLookup.Lookup(341340);
                    // Uses the same pattern as the nursing upload: a returned exception is
                    // rethrown to the YBException catch.
                    exception = CallService(context, method, StringTable.StringLookup.Lookup(219944), parameters, ref text, "", false, "");
                    if (exception != null)
                    {
                        throw exception;
                    }
                    // The detail id is read from a nested object in the response text. If parsing
                    // fails, the local flag stays saved without a detail id and the failure goes
                    // to the callback.
                    string detlId = JsonConvert.DeserializeObject<JObject>(text).Value<JObject>(StringTable.StringLookup.Lookup(404900)).Value<string>(StringTable.StringLookup.Lookup(210874));
                    // A second update on the same Id records the uploader, the time and the detail
                    // id. A later run finds that id and stops before opening the dialog.
                    await YbPatientSpecialFlagAutoApi.Update(new YbPatientSpecialFlag
                    {
                        Id = saveFlag.Id,
                        UserName = His.his.UserName,
                        UserId = His.his.UserId.ToString(),
                        UploadDate = DateTime.Now,
                        IptPsnSpFlagDetlId = detlId
                    });
                }
            }
            catch (YBException ex)
            {
                yb.Event = YBCallbackEvent.EndCommand;
                yb.Exception = ex;
                yb.IsOk = false;
            }
            catch (Exception exp)
            {
                // Same wrapping as the nursing upload, so the caller's callback always receives a
                // YBException.
                context.Exception = exp;
                yb.Event = YBCallbackEvent.EndCommand;
                yb.Exception = new YBException(exp.Message, context);
                yb.IsOk = false;
                yb.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(yb);
            }
        }
    }
}
