/*
 * Implements the plug-in's sign-in, sign-out, query commands, reversal, dictionary lookup and
 * chronic-disease filing for the YBBase host. Each operation builds a dictionary of business
 * fields, wraps it under "inputParam", and passes it to CallService with the shared context, a
 * service code or null, a message and an insured-area code. A non-null YBException from
 * CallService is thrown as is; the JSON reply text is read with Newtonsoft JObject. SignIn stores
 * SIGN_NO, which SignOut falls back on when no sign number is given, so that fallback needs a
 * successful SignIn first. Other exceptions are stored on context.Exception and rethrown wrapped
 * in a YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华信省统筹，接入流程
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {

        #region 接口成员

        /// <summary>
        /// 返回医保插件各项能力支持状态的检测值，默认只支持医保签到和签退
        /// </summary>
        /// <returns></returns>
        public override bool StaticCheckSignEnable()
        {
            // Returns true whatever the configuration, so sign support is always reported as
            // enabled by this plug-in.
            return true;
        }

        /// <summary>
        /// 医保签到，并返回签到流水号，有的医保接口中没有签到这个说法，请忽略
        /// </summary>
        /// <returns>签到流水号，如果医保没有签到这个说法可以返回空值</returns>
        public override string SignIn()
        {
            try
            {
                Dictionary<string, object> signinParam = new Dictionary<string, object>();
                // Uses UserYbCode unless it is null, empty or whitespace; for example a code of "
                // " falls back to UserId converted to a string.
                signinParam["user"] = string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.UserYbCode) ? RenneZa.His.Common.His.his.UserId.ToString() : RenneZa.His.Common.His.his.UserYbCode;
                signinParam["netWorkMacAddr"] = HisUtils.GetMACAddress();
                // Takes the first local IP address; if the list is empty, FirstOrDefault yields
                // null and serverIp is sent as null.
                signinParam["serverIp"] = System.Linq.Enumerable.FirstOrDefault(NetworkUtil.LocalIPAddress());

                Dictionary<string, object> request = new Dictionary<string, object>();
                request["inputParam"] = signinParam;

                YBException err = null;
                string returnData = null;

                string sbm = "9001"; // 签到
                // Sign-in uses the fixed service code "9001" and an empty area code; a failure
                // comes back as the returned YBException rather than being thrown by the call.
                err = CallService(context, sbm, "IS_SIGN_IN", request, ref returnData, "", false, "");
                if (err != null)
                {
                    throw err; //表达医保签到失败
                }

                // The reply is expected as {"Response": {"heusBizCode": ..., "output": ...}}; if
                // "Response" is missing, base_info is null and the next read throws, which the
                // general catch wraps.
                JObject respObj = JsonConvert.DeserializeObject<JObject>(returnData);
                JToken base_info = respObj.Value<JObject>("Response");
                string info = base_info.Value<string>("heusBizCode");
                string output = base_info.Value<string>("output");
                // SIGN_NO and IS_SIGN_IN are set only after the reply parsed, so a failed sign-in
                // leaves the previous values unchanged.
                SIGN_NO = output;
                IS_SIGN_IN = true;
                return output;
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


        /// <summary>
        /// 医保签退
        /// </summary>
        /// <param name="signNo">有的医保是通过登录注册来实现互联互通的，在退出程序的时候需要对医疗机构进行退出登记</param>
        public override void SignOut(string signNo)
        {
            try
            {
                Dictionary<string, object> signinParam = new Dictionary<string, object>();
                // Unlike SignIn, there is no fallback to UserId here, so a blank UserYbCode is
                // sent as it is.
                signinParam["user"] = RenneZa.His.Common.His.his.UserYbCode;
                // A null or empty signNo falls back to SIGN_NO from the last successful SignIn;
                // without one, SIGN_NO is sent as it currently stands.
                signinParam["output"] = string.IsNullOrEmpty(signNo) ? SIGN_NO : signNo;

                Dictionary<string, object> request = new Dictionary<string, object>();
                request["inputParam"] = signinParam;

                YBException err = null;
                string returnData = null;
                string sbm = "9002"; // 签退
                err = CallService(context, sbm, "IS_SIGN_OUT", request, ref returnData, "", false, "");
                if (err != null) { throw err; } //表达医保签退失败

                // An empty reply is accepted as a successful sign-out; only a non-empty reply is
                // parsed.
                if (!string.IsNullOrEmpty(returnData))
                {
                    JObject respObj = JsonConvert.DeserializeObject<JObject>(returnData);
                    string info = respObj.Value<string>("heusBizCode");
                }

                // Only IS_SIGN_OUT is set; IS_SIGN_IN is left as it was.
                IS_SIGN_OUT = true;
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


        /// <summary>
        /// 省医保对接，就诊信息查询
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnYiBaoCommand(YBCommandParameter parameter)
        {
            // The two query commands are handled inline, other known commands go to helper
            // methods, and anything unmatched goes to the base class.
            try
            {
                string insuplc_admdvs = "";
                if (parameter.Option == YBCommand.就诊信息查询)
                {
                    Dictionary<string, object> inputParam = new Dictionary<string, object>();
                    var yBZhuYuanPatient = parameter.Data as YBZhuYuanPatient;
                    // Data is tried as an inpatient record first, then as an outpatient record;
                    // any other type, or null, raises a plain exception that the outer catch wraps
                    // into a YBException.
                    if (yBZhuYuanPatient != null)
                    {
                        inputParam["yiBaoPatientId"] = yBZhuYuanPatient.YiBaoPatientId;

                        // RuYuanDateTime is nullable, so startDate is null when no admission time
                        // is set; ChuYuanDate is always formatted.
                        inputParam["startDate"] = yBZhuYuanPatient.RuYuanDateTime?.ToString(DateTimeFormat);
                        inputParam["endDate"] = yBZhuYuanPatient.ChuYuanDate.ToString(DateTimeFormat);
                        inputParam["visitType"] = yBZhuYuanPatient.YiLiaoType;
                        inputParam["yiBaoId"] = yBZhuYuanPatient.YiBaoId;
                        insuplc_admdvs = yBZhuYuanPatient.InsuplcAdmdvs;
                    }
                    else
                    {
                        var ybMenZhenPatient = parameter.Data as YBMenZhenPatient;
                        if (ybMenZhenPatient != null)
                        {
                            inputParam["yiBaoPatientId"] = ybMenZhenPatient.GeRenCode;

                            // For outpatients the date window is built from the single JieSuanDate
                            // through DateTimeUtil's start and end helpers, so both ends come from
                            // the same day.
                            inputParam["startDate"] = DateTimeUtil.DateTimeToStart(ybMenZhenPatient.JieSuanDate).ToString(DateTimeFormat);
                            inputParam["endDate"] = DateTimeUtil.DateTimeToEnd(ybMenZhenPatient.JieSuanDate).ToString(DateTimeFormat);
                            inputParam["visitType"] = ybMenZhenPatient.YBPayType;
                            inputParam["yiBaoId"] = ybMenZhenPatient.YiBaoDjId;
                            insuplc_admdvs = ybMenZhenPatient.YBCenterCode;
                        }
                        else
                        {
                            throw new Exception("当前病人数据不合法，非医保病人");
                        }
                    }

                    Dictionary<string, object> request = new Dictionary<string, object>();
                    request["inputParam"] = inputParam;

                    YBException err = null;
                    string returnData = null;
                    string msg = "登记信息查询";
                    string sbm = null;
                    // No service code is passed here; the request is identified by the message
                    // text and routed with the patient's insured-area code.
                    err = CallService(context, sbm, msg, request, ref returnData, insuplc_admdvs, false, "");
                    if (err != null)
                    {
                        throw err; //表达查询失败
                    }

                    // The reply's "inputParam" array holds one object per record; if the array is
                    // absent, respObj is null and the foreach below throws, which becomes a
                    // YBException.
                    JArray respObj = JsonConvert.DeserializeObject<JObject>(returnData).Value<JArray>("inputParam");
                    //约定每个节点为一组
                    List<List<YBProperty>> groupedList = new List<List<YBProperty>>();
                    foreach (JObject item in respObj)
                    {
                        YBPropertyGroup<YBProperty> ybContainer = new YBPropertyGroup<YBProperty> { Id = "inputParam", Name = "" };
                        foreach (KeyValuePair<string, JToken> kv in item)
                        {
                            // Each field is read as a string, so values are expected to be
                            // scalars; every record becomes its own property group in reply order.
                            AddGroupProperty(ybContainer, kv.Key, kv.Value.Value<string>());
                        }
                        groupedList.Add(ybContainer.Properties);
                    }

                    YBInfoShowFgm2 YBInfoShowFgm2 = new YBInfoShowFgm2();
                    YBInfoShowFgm2.Model.Title = "登记信息查询";
                    YBPropertyGroupShowInfo showPropsGroup = YBInfoShowFgm2.Model.BuildPropertiesGroupShowInfo("", groupedList);
                    YBInfoShowFgm2.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo> { showPropsGroup };
                    FragmentDialogWindow diag = new FragmentDialogWindow(YBInfoShowFgm2);
                    // ShowDialog is modal, so OnYiBaoCommand does not return until the user closes
                    // the window.
                    diag.ShowDialog();
                }


                else if (parameter.Option == YBCommand.结算信息查询)
                {

                    // Same patient-type dispatch as the visit query, but the request carries the
                    // settlement id instead of a date range.
                    Dictionary<string, object> inputParam = new Dictionary<string, object>();
                    var yBZhuYuanPatient = parameter.Data as YBZhuYuanPatient;
                    if (yBZhuYuanPatient != null)
                    {
                        inputParam["yiBaoPatientId"] = yBZhuYuanPatient.YiBaoPatientId;

                        inputParam["settlementId"] = yBZhuYuanPatient.YBJieSuanId;
                        inputParam["yiBaoId"] = yBZhuYuanPatient.YiBaoId;
                        insuplc_admdvs = yBZhuYuanPatient.InsuplcAdmdvs;
                    }
                    else
                    {
                        var ybMenZhenPatient = parameter.Data as YBMenZhenPatient;
                        if (ybMenZhenPatient != null)
                        {
                            inputParam["yiBaoPatientId"] = ybMenZhenPatient.GeRenCode;

                            inputParam["settlementId"] = ybMenZhenPatient.YBJieSuanId;
                            inputParam["yiBaoId"] = ybMenZhenPatient.YiBaoDjId;
                            insuplc_admdvs = ybMenZhenPatient.YBCenterCode;
                        }
                        else
                        {
                            throw new Exception("当前病人数据不合法，非医保病人");
                        }
                    }

                    string msg = "结算信息查询";
                    Dictionary<string, object> request = new Dictionary<string, object>();
                    request["inputParam"] = inputParam;

                    YBException err = null;
                    string returnData = null;


                    string sbm = null;
                    err = CallService(context, sbm, msg, request, ref returnData, insuplc_admdvs, false, "");
                    if (err != null)
                    {
                        throw err; //表达查询失败
                    }

                    // The reply has a summary "output" object and a "setlDetailArray" of detail
                    // rows; a missing either part makes its foreach throw, which is wrapped.
                    JObject respObj = JsonConvert.DeserializeObject<JObject>(returnData);
                    JObject output = respObj.Value<JObject>("output");

                    YBPropertyGroup<YBProperty> ybContainer = new YBPropertyGroup<YBProperty> { Id = "output", Name = "" };
                    foreach (KeyValuePair<string, JToken> kv in output)
                    {
                        AddGroupProperty(ybContainer, kv.Key, kv.Value.Value<string>());
                    }

                    JArray outputDetail = respObj.Value<JArray>("setlDetailArray");
                    List<List<YBProperty>> groupedList = new List<List<YBProperty>>();
                    foreach (JObject item in outputDetail)
                    {
                        YBPropertyGroup<YBProperty> ybContainer2 = new YBPropertyGroup<YBProperty> { Id = "setlDetailArray", Name = "" };
                        foreach (KeyValuePair<string, JToken> kv in item)
                        {
                            AddGroupProperty(ybContainer2, kv.Key, kv.Value.Value<string>());
                        }
                        groupedList.Add(ybContainer2.Properties);
                    }

                    // Unlike the visit query, this dialog shows the summary as flat properties
                    // above the grouped detail rows.
                    YBInfoShowFgm YBInfoShowFgm = new YBInfoShowFgm();
                    YBInfoShowFgm.Model.Title = "结算信息查询";
                    YBInfoShowFgm.Model.ShowProperties = ybContainer.Properties;
                    YBPropertyGroupShowInfo showPropsGroup = YBInfoShowFgm.Model.BuildPropertiesGroupShowInfo("", groupedList);
                    List<YBPropertyGroupShowInfo> showPropsGroupList = new List<YBPropertyGroupShowInfo> { showPropsGroup };
                    YBInfoShowFgm.Model.ShowPropertiesGroup = showPropsGroupList;
                    FragmentDialogWindow diag = new FragmentDialogWindow(YBInfoShowFgm);
                    diag.ShowDialog();
                }


                else if (parameter.Option == YBCommand.转院备案信息编辑)
                {
                    // Transfer-filing edit, filing and cancel each run in their own handler with
                    // the same parameter.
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
                    UploadTejianInBatchAsync(parameter);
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
                    UploadNursingRecordAsync(parameter);
                }

                else
                {
                    // Commands this plug-in does not handle fall through to the base
                    // implementation.
                    base.OnYiBaoCommand(parameter);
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


        /// <summary>
        /// 因为省私有参数等，预留给省份自定义检测项使用
        /// </summary>
        /// <param name="flagCheck">检测项</param>
        /// <param name="parameter">执行参数</param>
        /// <returns></returns>
        public override bool CheckFlag(YBFlagCheck flagCheck, object parameter)
        {
            // Transfer filing and its availability check are always reported as supported; every
            // other flag is decided by the base class.
            if (flagCheck == YBFlagCheck.ZhuanYuanBeiAn || flagCheck == YBFlagCheck.CanZhuanYuanBeiAn)
            {
                 return true;
            }
            else
            {
                return base.CheckFlag(flagCheck, parameter);
            }
        }


        /// <summary>
        /// 通用冲正接口
        /// </summary>
        public override void Reversal(IDictionary<string, object> data)
        {
            try
            {
                Dictionary<string, object> request = new Dictionary<string, object>();
                // The caller's dictionary (the manager panel's psn_no, omsgid, oinfno and
                // insuplc_admdvs) is sent unchanged as inputParam, to the insured place
                // insuplc_admdvs (blank: the plug-in's area).
                request["inputParam"] = data;
 
                YBException err = null;
                string returnData = null;

                string sbm = null;
                // data["psn_no"] must be present; Dictionary's indexer throws KeyNotFoundException
                // for a missing key, which the general catch wraps.
                string msg = "医保退号：" + data["psn_no"]; 
                // The ?. handles a null insuplc_admdvs value but not a missing key; no reply is
                // parsed, so success means only that CallService returned no error.
                err = CallService(context, sbm, msg, request, ref returnData, data["insuplc_admdvs"]?.ToString(), false, "");

                if (err != null)
                {
                    throw err; //表达查询失败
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

        /// <summary>
        /// 构建医保插件提供的管理面板，用户可以自己维护医保插件相关信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override global::RenneZa.Common.Fragments.Fragment BuildManagePanel(object data = null)
        {
            // A new panel is created on every call; data is not used.
            return new HuaXinMgrPanel();
        }


 

        /// <summary>
        /// 获取医保插件所在地区的字典值
        /// </summary>
        /// <param name="code">医保插件提供的字典类型，比如医保险种类型等</param>
        /// <returns></returns>
        public override Dictionary<string, string> GetDictByCode(string code)
        {
            // Three shared dictionary names are mapped to this region's dictionary names before
            // lookup; codes that match none pass through unchanged.
            if (string.Equals(code, RenneZa.His.YiBao.Service.YBHospHelper.Dict_DeformityType.Name))
            {
                code = RenneZa.His.YiBao.Service.Dict_ChanelID.Name;
            }

            if (string.Equals(code, RenneZa.His.YiBao.Service.YBHospHelper.Dict_DeformityCertificateType.Name))
            {
                code = RenneZa.His.YiBao.Service.Dict_AppID.Name;
            }

            if (string.Equals(code, RenneZa.His.YiBao.Service.YBHospHelper.Dict_MedicalServicesType.Name))
            {
                code = RenneZa.His.YiBao.Service.Dict_INSUTYPE.Name;
            }
            // GetMapByField does the actual lookup with the possibly remapped code.
            return GetMapByField(code);
        }

        /// <summary>
        /// 慢病备案
        /// </summary>
        /// <param name="data">慢病备案参数</param>
        /// <returns></returns>
        public override Dictionary<string, object> ChronicDiseaseRec(IDictionary<string, object> data)
        {
            // These field reads sit outside the try, so a missing key or a null value here
            // surfaces as a raw exception rather than a YBException.
            Dictionary<string, string> inputParam = new Dictionary<string, string>();
            inputParam["yiBaoPatientId"] = data["geRenCode"].ToString();
            inputParam["giveFields"] = data["jieSuanJingBanRenZu"].ToString();
            inputParam["insuCode"] = data["jieSuanJiGuanRenZu"].ToString();
            inputParam["recCode"] = data["recCode"].ToString();
            // Only diseCode, diseName and beiAnDocName default to "" when null; every other key
            // must hold a non-null value.
            inputParam["diseCode"] = data["diseCode"] == null ? "" : data["diseCode"].ToString();
            inputParam["diseName"] = data["diseName"] == null ? "" : data["diseName"].ToString();
            inputParam["isValid"] = data["isValid"].ToString(); //备案状态
            inputParam["regType"] = data["regType"].ToString();
            inputParam["isMain"] = data["isMain"].ToString();
            // filingStartTime and validityEndTime are parsed through DateTimeUtil.GetDateTime and
            // reformatted with DateFormat, while filingEndTime and validityStartTime are passed
            // through as their string form.
            inputParam["filingStartTime"] = DateTimeUtil.GetDateTime(data["jianKangID"]).ToString(DateFormat);
            inputParam["filingEndTime"] = data["geRenRiQi"].ToString();
            inputParam["validityStartTime"] = data["beiAnValidity"].ToString();
            inputParam["validityEndTime"] = DateTimeUtil.GetDateTime(data["beiAnEnd"]).ToString(DateFormat);
            inputParam["unitName"] = data["beiAnDocName"] == null ? "" : data["beiAnDocName"].ToString();

            // These four fields are always sent as empty strings.
            inputParam["recCause"] = "";
            inputParam["orgCode"] = "";
            inputParam["optType"] = "";
            inputParam["optMachineId"] = "";
            try
            {
                Dictionary<string, object> request = new Dictionary<string, object>();
                request["inputParam"] = inputParam;

                YBException err = null;
                string returnData = null;

                string sbm = null;
                string msg = "慢病备案|"; ;
                // YBCenterCode is required as the insured-area code; a null value throws before
                // the call and is wrapped by the general catch.
                err = CallService(context, sbm, msg, request, ref returnData, data["YBCenterCode"].ToString(), false, "");

                 
                if (err != null)
                {
                    throw err; //表达查询失败
                }

                // The filing number is taken from output.recCode and returned under the key
                // "beiAnCode"; a missing "output" object throws and is wrapped.
                JObject respObj = JsonConvert.DeserializeObject<JObject>(returnData);
                JToken output = respObj.Value<JObject>("output");
                String recCode = output.Value<String>("recCode");
                return new Dictionary<string, object> { { "beiAnCode", recCode } };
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
        #endregion
    }
}
