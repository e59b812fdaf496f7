/*
 * Implements sign-in, sign-out, command dispatch, reversal, dictionary-code remapping and
 * chronic-disease upload for this medical-insurance plug-in. Each remote call wraps a "payload"
 * dictionary in an outer dictionary and sends it through CallService with the shared context. A
 * YBException returned by CallService is thrown, a YBException thrown inside a try is rethrown
 * unchanged, and any other exception caught there is stored on context.Exception and wrapped in a
 * new YBException. SignIn stores SIGN_NO, which SignOut sends when it is given an empty sign
 * number. OnYiBaoCommand runs two queries inline, shows their results in modal dialogs, and hands
 * other options to handler methods or to the base class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using System.Windows;
using System.Linq;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;


namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Returns true whatever the current sign-in state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override bool StaticCheckSignEnable()
        {
            return true;
        }

        /// <summary>
        /// Posts the operator, MAC address and first local IP to "user/signIn" on the KHSPI
        /// service, then reads signNo from the response's "data" object. On success it records the
        /// sign-in on the instance and returns the number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override string SignIn()
        {
            try
            {    
                Dictionary<string, object> payload = new Dictionary<string, object>();
                // A null, empty or whitespace UserYbCode falls back to the numeric UserId as a
                // string. For example, UserYbCode "  " with UserId 15 sends "15".
                payload["operator"] = string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.UserYbCode) 
                    ? RenneZa.His.Common.His.his.UserId.ToString() : RenneZa.His.Common.His.his.UserYbCode;
                payload["macAddr"] = NetworkUtil.LocalMACAddress();
                // Only the first address from LocalIPAddress is sent, and with none FirstOrDefault
                // yields the default value.
                payload["ip"] = NetworkUtil.LocalIPAddress().FirstOrDefault();

                Dictionary<string, object> parameter = new Dictionary<string, object>();
                parameter["payload"] = payload;

                YBException ex = null;
                string result = null;

                string service = YBType.KHSPI;
                // CallService reports failure by returning the exception rather than throwing it.
                // result is filled through ref and is read only when no exception came back.
                ex = CallService(context, service, "user/signIn",
                    parameter, ref result);

                if (ex != null) { throw ex; }

                // The sign number sits under the response's "data" object. If "data" is absent,
                // the cast gives null, the next access throws, and the general catch wraps that in
                // a YBException.
                JObject data = (JObject)JsonConvert.DeserializeObject<JObject>(result)["data"];
                data.Value<string>("resCode");
                string signNo = data.Value<string>("signNo");

                // Both fields are set only after a successful response. SignOut falls back to
                // SIGN_NO.
                SIGN_NO = signNo;
                IS_SIGN_IN = true;

                return signNo;
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                // Keeping the original exception on context preserves its type and stack for
                // whatever reads the context, since the YBException built next carries only the
                // message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override void SignOut(string signNo)
        {
            try
            {
                Dictionary<string, object> payload = new Dictionary<string, object>();
                // Falls back to the numeric UserId when UserYbCode is null, empty or whitespace,
                // as in SignIn.
                payload["operator"] = string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.UserYbCode) 
                    ? RenneZa.His.Common.His.his.UserId.ToString() : RenneZa.His.Common.His.his.UserYbCode;
                // IsNullOrEmpty, unlike the operator check, lets a whitespace signNo through
                // unchanged; only null or "" fall back to SIGN_NO.
                payload["signNo"] = string.IsNullOrEmpty(signNo) ? SIGN_NO : signNo;                

                Dictionary<string, object> parameter = new Dictionary<string, object>();
                parameter["payload"] = payload;

                YBException ex = null;
                string result = null;

                string service = YBType.KHSPI;
                ex = CallService(context, service, "user/signOut",
                    parameter, ref result);

                if (ex != null) { throw ex; }

                JsonConvert.DeserializeObject<JObject>(result).Value<string>("resCode");

                // Set only after the call succeeds. IS_SIGN_IN is not cleared here.
                IS_SIGN_OUT = true;
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Dispatches on parameter.Option. Options not matched here are passed to
        /// base.OnYiBaoCommand. Any non-YBException from a branch or handler is stored on context
        /// and wrapped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override void OnYiBaoCommand(YBCommandParameter parameter)
        {
            try
            {
                if (parameter.Option == YBCommand.就诊信息查询)
                {
                    Dictionary<string, object> payload = new Dictionary<string, object>();

                    // Data is tested as an inpatient record first, then as an outpatient record.
                    // Any other type, including null, throws an exception that the outer catch
                    // wraps.
                    YBZhuYuanPatient zyPatient = parameter.Data as YBZhuYuanPatient;
                    if (zyPatient != null)
                    {
                        payload["personBase"] = zyPatient.YiBaoPatientId;
                        // RuYuanDateTime is nullable, so an unset admission time sends begTime as
                        // null. The discharge date is always formatted.
                        payload["begTime"] = zyPatient.RuYuanDateTime?.ToString(DateTimeFormat);
                        payload["endTime"] = zyPatient.ChuYuanDate.ToString(DateTimeFormat);
                        payload["ybOptType"] = zyPatient.YiLiaoType;
                        payload["xHCode"] = zyPatient.YiBaoId;
                    }
                    else
                    {
                        YBMenZhenPatient mzPatient = parameter.Data as YBMenZhenPatient;
                        if (mzPatient != null)
                        {
                            payload["personBase"] = mzPatient.GeRenCode;
                            // For outpatients both bounds are derived from the one settlement date
                            // through DateTimeUtil.DateTimeToStart and DateTimeToEnd.
                            payload["begTime"] = DateTimeUtil.DateTimeToStart(mzPatient.JieSuanDate).ToString(DateTimeFormat);
                            payload["endTime"] = DateTimeUtil.DateTimeToEnd(mzPatient.JieSuanDate).ToString(DateTimeFormat);
                            payload["ybOptType"] = mzPatient.YBPayType;
                            payload["xHCode"] = mzPatient.YiBaoDjId;
                        }
                        else
                        {
                            throw new Exception("传入参数有误");
                        }
                    }

                    Dictionary<string, object> resParam = new Dictionary<string, object>();
                    resParam["payload"] = payload;

                    YBException ex = null;
                    string result = null;

                    // Here the endpoint is passed as the service and the third argument is a
                    // display label. SignIn and SignOut instead pass YBType.KHSPI and a path.
                    string service = "medinsurance/savevisitInfoQry";
                    ex = CallService(context, service, "省看病就医备案查询", resParam, ref result);

                    if (ex != null) { throw ex; }

                    // visit_info is read from the top level of the response, not from a "data"
                    // object. If it is missing, the foreach below throws and the outer catch wraps
                    // the error.
                    JArray visit_infos = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("visit_info");
                    List<List<YBProperty>> properties = new List<List<YBProperty>>();

                    // Each array element becomes one property list, with every field read as a
                    // string, so flat objects are expected. For example, two visits give two lists
                    // in properties.
                    foreach (JObject visit_info in visit_infos)
                    {
                        YBPropertyGroup<YBProperty> group = new YBPropertyGroup<YBProperty>();
                        group.Id = "visit_info";
                        group.Name = "就医备案查询";
                        foreach (var p in visit_info)
                        {
                            AddGroupProperty(group, p.Key, p.Value.Value<string>());
                        }
                        properties.Add(group.Properties);
                    }

                    // Every visit is shown under one titled group. ShowDialog blocks until the
                    // user closes the window.
                    var fgm = new YBInfoShowFgm2();
                    fgm.Model.Title = "省看病就医备案查询";

                    var show = fgm.Model.BuildPropertiesGroupShowInfo("就医备案查询", properties);
                    fgm.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { show };

                    FragmentDialogWindow win = new FragmentDialogWindow(fgm);
                    win.ShowDialog();
                }
                else if (parameter.Option == YBCommand.结算信息查询)
                {
                    Dictionary<string, object> payload = new Dictionary<string, object>();

                    YBZhuYuanPatient zyPatient = parameter.Data as YBZhuYuanPatient;
                    if (zyPatient != null)
                    {
                        payload["personBase"] = zyPatient.YiBaoPatientId;
                        payload["xHCode"] = zyPatient.YiBaoId;
                        // optOid carries the settlement id for the saved-settlement query and is
                        // removed again if a trial query is chosen.
                        payload["optOid"] = zyPatient.YBJieSuanId;
                    }
                    else
                    {
                        YBMenZhenPatient mzPatient = parameter.Data as YBMenZhenPatient;
                        if (mzPatient != null)
                        {
                            payload["personBase"] = mzPatient.GeRenCode;
                            payload["xHCode"] = mzPatient.YiBaoDjId;
                            payload["optOid"] = mzPatient.YBJieSuanId;
                        }
                        else
                        {
                            throw new Exception("传入参数有误");
                        }
                    }

                    string service = "medinsurance/savesettleInfoQry";
                    // Answering Yes switches to the trial endpoint and removes optOid, so the
                    // request carries only personBase and xHCode. Any other answer keeps
                    // savesettleInfoQry with optOid.
                    if (WdWinUtils.AskYesNo("是否进行医保结算前试算？", "操作提示") == MessageBoxResult.Yes)
                    {
                        service = "medinsurance/settleInfoValQry";
                        payload.Remove("optOid");
                    }

                    Dictionary<string, object> resParam = new Dictionary<string, object>();
                    resParam["payload"] = payload;

                    YBException ex = null;
                    string result = null;
                  
                    ex = CallService(context, service, "省看病就医结算信息查询", resParam, ref result);

                    if (ex != null) { throw ex; }

                    // The response holds a top-level "autobalist" object, shown as flat summary
                    // properties, and an "iteminfo" array, shown as one property list per item.
                    JObject data = JsonConvert.DeserializeObject<JObject>(result);

                    // The as-casts give null when a key is missing or has another JSON type. The
                    // foreach then throws, and the outer catch wraps the error.
                    JObject autobalist = data["autobalist"] as JObject;
                    YBPropertyGroup<YBProperty> group1 = new YBPropertyGroup<YBProperty>();
                    group1.Id = "autobalist";
                    group1.Name = "省看病就医结算信息查询";
                    foreach (var p in autobalist)
                    {
                        AddGroupProperty(group1, p.Key, p.Value.Value<string>());
                    }

                    JArray iteminfo = data["iteminfo"] as JArray;
                    List<List<YBProperty>> properties = new List<List<YBProperty>>();

                    foreach (JObject visit_info in iteminfo)
                    {
                        YBPropertyGroup<YBProperty> group = new YBPropertyGroup<YBProperty>();
                        group.Id = "iteminfo";
                        group.Name = "明细信息";
                        foreach (var p in visit_info)
                        {
                            AddGroupProperty(group, p.Key, p.Value.Value<string>());
                        }
                        properties.Add(group.Properties);
                    }

                    // This fragment, unlike the visit query's YBInfoShowFgm2, shows the summary in
                    // ShowProperties above the grouped item rows.
                    var fgm = new YBInfoShowFgm();
                    fgm.Model.Title = "省看病就医结算信息查询";
                    fgm.Model.ShowProperties = group1.Properties;

                    var show = fgm.Model.BuildPropertiesGroupShowInfo("明细信息", properties);
                    fgm.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { show };

                    FragmentDialogWindow win = new FragmentDialogWindow(fgm);
                    win.ShowDialog();
                }
                else if (parameter.Option == YBCommand.转院备案信息编辑)
                {
                   // The remaining known options are handled entirely by their own methods. Each
                   // of them still runs inside this method's try, so its exceptions are wrapped
                   // the same way.
                   OnEditZhuanYuanBeiAn(parameter);
                }
                else if (parameter.Option == YBCommand.转院备案)
                {
                    OnZhuanYuanBeiAn(parameter);
                }
                else if (parameter.Option == YBCommand.转院备案撤销)
                {
                    OnZhuanYuanBeiAnCancel(parameter);
                }
                else if (parameter.Option == YBCommand.就医特殊属性上传)
                {
                    OnUploadSpecialFlag(parameter);
                }
                else if (parameter.Option == YBCommand.就医特殊属性查询)
                {
                    OnQuerySpecialFlag(parameter);
                }
                else if (parameter.Option == YBCommand.明细审核事前分析)
                {
                    OnCommand3101(parameter);
                }
                else if (parameter.Option == YBCommand.护理操作生命体征测量记录)
                {
                    OnUploadNursingRecCommand(parameter);
                }
                else
                {
                    base.OnYiBaoCommand(parameter);
                }
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override bool CheckFlag(YBFlagCheck flagCheck, object parameter)
        {
            // A flag equal to the enum's default value, or CanZhuanYuanBeiAn, is answered true
            // here. Every other flag is decided by the base class.
            if (flagCheck == default(YBFlagCheck) || flagCheck == YBFlagCheck.CanZhuanYuanBeiAn)
            {
                return true;
            }
            else
            {
                return base.CheckFlag(flagCheck, parameter);
            }
        }

        /// <summary>
        /// data holds the manager panel's psn_no, omsgid, oinfno and insuplc_admdvs; the whole
        /// dictionary is sent as the payload, to the insured place insuplc_admdvs (blank: the
        /// plug-in's area). With oinfno "x" the call is logged as "medinsurance/x". Success means
        /// only that CallService returned no exception, and the response body is not read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override void Reversal(IDictionary<string, object> data)
        {
            try
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["payload"] = data;

                YBException ex = null;
                string result = null;
                string service = YBType.KHSPI;
                // The ?. guards only a null insuplc_admdvs value; both keys are still read through
                // the indexer. Any failure there is wrapped by the general catch.
                ex = CallService(context, service,
                    string.Format("medinsurance/{0}", data["oinfno"]),
                    param, ref result, data["insuplc_admdvs"]?.ToString());

                if (ex != null) { throw ex; }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override Fragment BuildManagePanel(object data = null)
        {
            // A new panel is built on each call, and the data argument is ignored.
            return new RaldaVioMgrPanel();
        }

        // 东软的 21 字典（慢性病）和就医性质和人员类型的编码是反过来的，以医保局下发的为准
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override Dictionary<string, string> GetDictByCode(string code)
        {
            // The checks are separate ifs, but no remapped code matches a later test, so at most
            // one substitution happens. For example, "1006" becomes "nature" and "nature_xz"
            // becomes "129728". Any other code is passed to GetMapByField unchanged.
            if (string.Equals(code, "21"))
            {
                code = "130009";
            }
            if (string.Equals(code, "nature_xz"))
            {
                code = "129728";
            }
            if (string.Equals(code, "1006"))
            {
                code = "nature";
            }

            return GetMapByField(code);
        }

        /// <summary>
        /// Maps a local record to the remote field names, uploads it to
        /// "medinsurance/chronicFileInfoUp", and returns the response's recId under the key
        /// "ReceiptItemId".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public override Dictionary<string, object> ChronicDiseaseRec(IDictionary<string, object> data)
        {
            // 先转为全部是string类型的字典，保证value不为Null
            Dictionary<string, string> new_data = new Dictionary<string, string>();
            // These reads run before the try, so a missing key or a null value here escapes as a
            // plain exception, not wrapped in YBException and not stored on context.
            new_data["personBase"] = data["YiBaoPatientId"].ToString();
            new_data["xHCode"] = data["YiBaoId"].ToString();
            new_data["optid"] = data["YBIdentity"].ToString();
            new_data["illType"] = data["YBDrugItemManageType"].ToString();
            // Only certId, copChiFlg and signDate substitute "" for a null source value. Every
            // other field calls ToString directly.
            new_data["certId"] = data["YBDrugItemManageRecordNo"] == null ? "" : data["YBDrugItemManageRecordNo"].ToString();
            new_data["copChiFlg"] = data["YBFormulationType"] == null ? "" : data["YBFormulationType"].ToString();
            new_data["hosOpspNo"] = data["FID"].ToString();
            new_data["misShareInvoiceNo"] = data["Invoice"].ToString();
            new_data["totalAmt"] = data["TotalFee"].ToString();
            // Dates here use DateFormat, while the query payloads above use DateTimeFormat.
            new_data["chronicEffectiveDate"] = DateTimeUtil.GetDateTime(data["CreateTime"]).ToString(DateFormat);
            new_data["medIns"] = data["YBItemNo"].ToString();
            new_data["reqType"] = data["YBDrugDataUploadReq"].ToString();
            new_data["startDate"] = DateTimeUtil.GetDateTime(data["StartTime"]).ToString(DateFormat);
            new_data["signDate"] = data["SignTime"] == null ? "" : DateTimeUtil.GetDateTime(data["SignTime"]).ToString(DateFormat);

            try
            {
                Dictionary<string, object> parameter = new Dictionary<string, object>();
                parameter["payload"] = new_data;

                YBException ex = null;
                string result = null;

                string service = YBType.KHSPI;
                ex = CallService(context, service, "medinsurance/chronicFileInfoUp",
                    parameter, ref result, data["FID"].ToString());

                if (ex != null) { throw ex; }

                // recId is read from the response's "data" object. A missing "data" makes this
                // access throw, which the general catch wraps, while a missing recId gives null.
                JObject data_ = (JObject)((JObject)JsonConvert.DeserializeObject<JObject>(result))["data"];
                string recId = data_.Value<string>("recId");

                // The caller receives only the receipt id, keyed "ReceiptItemId".
                return new Dictionary<string, object>() { { "ReceiptItemId", recId } };
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
