/*
 * Handles the operator's session with the insurance service and the commands the plug takes over.
 * SignIn and SignOut send the operator's data to the service and keep the sign number and sign-in
 * and sign-out flags in shared fields. OnYiBaoCommand sends each command option to its handler:
 * the visit query and the settlement query run here and show their results in a modal dialog, and
 * unknown options go to the base class. Reversal builds a cancellation request from the caller's
 * dictionary. SignIn, SignOut, OnYiBaoCommand and Reversal store any other exception on the shared
 * context and rethrow it as a YBException that carries that context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 医保插件
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        #region
        /// <summary>
        /// 用户签到
        /// </summary>
        /// <returns>签到流水号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string SignIn()
        {
            // Builds the request, calls the service, then reads the sign number from the JSON
            // reply. The number is stored so that later calls can use it.
            try
            {
                //发送请求参数：
                var dictInput = new Dictionary<string, object>();
                // If the operator has no insurance code (null, empty or only spaces), the HIS user
                // id is sent as the operator number instead.
                dictInput["opter_id"] = string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.UserYbCode) ? RenneZa.His.Common.His.his.UserId.ToString() : RenneZa.His.Common.His.his.UserYbCode; //操作员编号
                dictInput["mac_addr"] = HisUtils.GetMACAddress(); //mac地址
                // Sends only the first local address. If the list is empty, FirstOrDefault gives
                // null and that null is sent.
                dictInput["ip_addr"] = NetworkUtil.LocalIPAddress().FirstOrDefault();//ip地址

                var prams = new Dictionary<string, object>();
                // The fields are wrapped under an "input" key. Every request in this class is sent
                // in this shape.
                prams["input"] = dictInput;

                #region 调用医保
                YBException ex = null;
                string strOutput = null;
                var funNo = YBCommands.执行模块签到;
                // CallService hands back a failure as a returned exception rather than throwing
                // it, and it fills strOutput through the ref argument. The result must be checked
                // before strOutput is parsed.
                ex = CallService(context, funNo, "签到", prams, ref strOutput, "", false, "", false);
                if (ex != null)
                {
                    throw ex;
                }
                #endregion

                #region 处理返回数据
                var jResult = JsonConvert.DeserializeObject<JObject>(strOutput);
                var jOutput = jResult.Value<JObject>("output");
                var jOutputData = jOutput.Value<string>("respond_info");
                // The sign number is read from the "output" object of the reply. If "output" is
                // missing, jOutput is null and this line throws, and the catch below wraps that
                // failure.
                var signNo = jOutput.Value<string>("sign_no");

                // SignOut falls back to this stored value when it is given no sign number. SIGN_NO
                // and IS_SIGN_IN are set only after the reply has been parsed.
                SIGN_NO = signNo;
                IS_SIGN_IN = true;

                #endregion
                return signNo;
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                // A YBException is rethrown as it is, so the context it already carries is not
                // replaced by the wrapping below.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a JSON parse error or a missing key, is recorded on
                // the context before it is wrapped.
                context.Exception = ex;
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 用户签退
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SignOut(string signNo)
        {
            try
            {
                //发送请求参数：
                var dictInput = new Dictionary<string, object>();
                dictInput["opter_id"] = string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.UserYbCode) ? RenneZa.His.Common.His.his.UserId.ToString() : RenneZa.His.Common.His.his.UserYbCode; //操作员编号
                // A null or empty signNo falls back to the number kept from the last SignIn. A
                // signNo made only of spaces is still sent as given.
                dictInput["sign_no"] = string.IsNullOrEmpty(signNo) ? SIGN_NO : signNo;

                var prams = new Dictionary<string, object>();
                prams["input"] = dictInput;

                #region 调用医保
                YBException ex = null;
                string strOutput = null;
                var funNo = YBCommands.用户签退;
                ex = CallService(context, funNo, "签退", prams, ref strOutput, "", false, "", false);
                if (ex != null)
                {
                    throw ex;
                }
                #endregion

                #region 处理返回数据
                var jResult = JsonConvert.DeserializeObject<JObject>(strOutput);
                var jOutputData = jResult.Value<string>("respond_info");

                // The flag is set only when the call returned no exception and the reply parsed as
                // JSON.
                IS_SIGN_OUT = true;

                #endregion
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Each option is handled by the first branch that matches it. Options not listed here go
        /// to the base implementation. Any failure other than a YBException, including a bad Data
        /// type, reaches the caller as a YBException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnYiBaoCommand(YBCommandParameter parameter)
        {
            try
            {
                if (parameter.Option == YBCommand.就诊信息查询)
                {
                    var prams = new Dictionary<string, object>();

                    if (parameter.Data is YBZhuYuanPatient)
                    {
                        var data = parameter.Data as YBZhuYuanPatient;
                        // Widens the search to whole months. Admission in month 3 and discharge in
                        // month 4 give a range from day 1 of month 3 to day 1 of month 5. A null
                        // RuYuanDateTime makes .Value throw, and the outer catch wraps that
                        // failure.
                        var search_begin_date = new DateTime(data.RuYuanDateTime.Value.Year, data.RuYuanDateTime.Value.Month, 1);
                        var search_end_date = new DateTime(data.ChuYuanDate.Year, data.ChuYuanDate.Month, 1).AddMonths(1);

                        prams["psn_no"] = data.YiBaoPatientId;
                        prams["search_begin_date"] = search_begin_date.ToString(DateTimeFormat);
                        prams["search_end_date"] = search_end_date.ToString(DateTimeFormat);
                        prams["med_type"] = data.YiLiaoType;
                        prams["mdtrt_id"] = data.YiBaoId;
                    }
                    else if (parameter.Data is YBMenZhenPatient)
                    {
                        var data = parameter.Data as YBMenZhenPatient;

                        prams["psn_no"] = data.GeRenCode;
                        // For an outpatient, the search range comes from the settlement date
                        // alone, using DateTimeUtil's start and end helpers, and not from the
                        // visit span.
                        prams["search_begin_date"] = DateTimeUtil.DateTimeToStart(data.JieSuanDate).ToString(DateTimeFormat);
                        prams["search_end_date"] = DateTimeUtil.DateTimeToEnd(data.JieSuanDate).ToString(DateTimeFormat);
                        prams["med_type"] = data.YBPayType;
                        prams["mdtrt_id"] = data.YiBaoDjId;
                    }
                    else
                    {
                        // A Data value of any other type, or null, ends here. The outer catch
                        // turns it into a YBException.
                        throw new Exception("参数错误。");
                    }

                    var input = new Dictionary<string, object>();
                    input["input"] = prams;

                    #region 调用医保
                    YBException ex = null;
                    string strOutput = null;
                    var funNo = YBCommands.就医记录;
                    ex = CallService(context, funNo, "就诊信息查询", input, ref strOutput, "", false, "", false);
                    if (ex != null)
                    {
                        throw ex;
                    }
                    #endregion

                    // The reply's "output" node is taken as an array of flat objects, one per
                    // visit record. The foreach cast throws if an element is not a JObject.
                    var sPropertyGroups = JsonConvert.DeserializeObject<JObject>(strOutput).Value<JArray>("output");
                    var propertyGroups = new List<List<YBProperty>>();
                    foreach (JObject jPropertyGroup in sPropertyGroups)
                    {
                        var group = new YBPropertyGroup<YBProperty>();
                        group.Id = "output";
                        group.Name = "就诊信息";
                        foreach (var pair in jPropertyGroup)
                        {
                            AddGroupProperty(group, pair.Key, pair.Value.Value<string>());
                        }
                        // Only each group's property list is kept, so every visit becomes one row
                        // in the grouped display built below.
                        propertyGroups.Add(group.Properties);
                    }

                    var fragment = new YBInfoShowFgm2();
                    fragment.Model.Title = "就诊信息查询";
                    // All the visit rows are put under a single group titled "就诊信息".
                    var groupShow = fragment.Model.BuildPropertiesGroupShowInfo("就诊信息", propertyGroups);
                    fragment.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { groupShow };
                    var win = new FragmentDialogWindow(fragment);
                    // ShowDialog is modal, so the command does not return until the user closes
                    // the window.
                    win.ShowDialog();
                }
                else if (parameter.Option == YBCommand.结算信息查询)
                {
                    var prams = new Dictionary<string, object>();
                    if (parameter.Data is YBZhuYuanPatient)
                    {
                        var data = parameter.Data as YBZhuYuanPatient;
                        prams["psn_no"] = data.YiBaoPatientId;
                        prams["mdtrt_id"] = data.YiBaoId;
                        // The settlement id comes from YBJieSuanId for both patient types. The
                        // person and visit ids come from different fields for each type.
                        prams["setl_id"] = data.YBJieSuanId;
                    }
                    else if (parameter.Data is YBMenZhenPatient)
                    {
                        var data = parameter.Data as YBMenZhenPatient;
                        prams["psn_no"] = data.GeRenCode;
                        prams["mdtrt_id"] = data.YiBaoDjId;
                        prams["setl_id"] = data.YBJieSuanId;
                    }
                    else
                    {
                        throw new Exception("参数错误。");
                    }

                    var input = new Dictionary<string, object>();
                    input["input"] = prams;

                    #region 调用医保
                    YBException ex = null;
                    string strOutput = null;
                    var funNo = YBCommands.出院结算查询;
                    ex = CallService(context, funNo, "出院结算", input, ref strOutput, "", false, "", false);
                    if (ex != null)
                    {
                        throw ex;
                    }
                    #endregion

                    var jResult = JsonConvert.DeserializeObject<JObject>(strOutput).Value<JObject>("output");

                    // setlinfo and baseinfos sit under the reply's "output" node, as the visit
                    // query's rows and the sign-in's number do. If either is missing, Value
                    // returns null and the foreach below throws.
                    var jOutputData = jResult.Value<JObject>("setlinfo");
                    var setlInfo = new YBPropertyGroup<YBProperty>();
                    setlInfo.Id = "setlinfo";
                    setlInfo.Name = "人员结算信息";
                    foreach (var pair in jOutputData)
                    {
                        AddGroupProperty(setlInfo, pair.Key, pair.Value.Value<string>());
                    }

                    var sGroupData = jResult.Value<JArray>("baseinfos");
                    var groupData = new List<List<YBProperty>>();
                    foreach (JObject jGroup in sGroupData)
                    {
                        var group = new YBPropertyGroup<YBProperty>();
                        group.Id = "baseinfos";
                        group.Name = "基本信息";
                        foreach (var pair in jGroup)
                        {
                            AddGroupProperty(group, pair.Key, pair.Value.Value<string>());
                        }
                        groupData.Add(group.Properties);
                    }

                    var fragment = new RenneZa.His.YiBao.Fragments.YBInfoShowFgm();
                    fragment.Model.Title = "出院结算";
                    // The settlement fields are shown as one flat property list. The baseinfos
                    // rows are shown as a grouped table under it.
                    fragment.Model.ShowProperties = setlInfo.Properties;
                    var groupShow = fragment.Model.BuildPropertiesGroupShowInfo("基本信息", groupData);
                    fragment.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { groupShow };
                    var win = new FragmentDialogWindow(fragment);
                    win.ShowDialog();
                }
                else if (parameter.Option == YBCommand.转院备案信息编辑)
                {
                    // The transfer filing commands, the special-attribute commands, the pre-check
                    // analysis and the nursing record upload are handled by separate methods of
                    // this class. Only their exceptions pass through the shared catch here.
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
                    SpecialFlag(parameter);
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
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CheckFlag(YBFlagCheck flagCheck, object parameter)
        {
            // Querying and transfer filing are always allowed, whatever the parameter. Every other
            // flag is decided by the base class.
            if (YBFlagCheck.CanQueryOut == flagCheck)
            {
                return true;
            }
            else if (YBFlagCheck.CanZhuanYuanBeiAn == flagCheck)
            {
                return true;
            }
            return base.CheckFlag(flagCheck, parameter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Reversal(IDictionary<string, object> dictParam)
        {
            try
            {
                #region 调用医保
                YBException ex = null;
                string strOutput = null;

                var option = "";

                IDictionary<string, object> prams = new Dictionary<string, object>();

                var optType = "";
                var sign_no = "";
                // The key psn_no chooses between two request shapes. With it, a fresh request is
                // built with reg_flag "2". Without it, the caller's dictionary is sent unchanged
                // as the input body.
                if (dictParam.ContainsKey("psn_no"))
                {
                    prams = new Dictionary<string, object>();
                    prams["psn_no"] = dictParam["psn_no"];
                    prams["mdtrt_id"] = dictParam["mdtrt_id"];
                    prams["reg_flag"] = "2";

                    // A missing treatment_type counts as "1". Only "2" needs sign_no and opt_type
                    // in the dictionary. If either is absent, the indexer throws
                    // KeyNotFoundException, and that is wrapped as a YBException.
                    var treatmentType = dictParam.ContainsKey("treatment_type") ? dictParam["treatment_type"].ToString() : "1";
                    if ("2".Equals(treatmentType))
                    {
                        sign_no = dictParam["sign_no"].ToString();
                        optType = dictParam["opt_type"].ToString();
                    }
                    // "2" selects the CancelZYRegister operation and any other value selects
                    // CancelRegister. InitBuss runs before the service call, so the operation is
                    // set up when CallService runs.
                    InitBuss(("2".Equals(treatmentType) ? His.Plug.GuiZhou.Operations.OperationItem.CancelZYRegister : His.Plug.GuiZhou.Operations.OperationItem.CancelRegister), null);
                }
                else
                {
                    prams = dictParam;
                    option = dictParam.ContainsKey("mdtrt_id") ? dictParam["mdtrt_id"]?.ToString() ?? "" : "";
                }

                var input = new Dictionary<string, object>();
                input["input"] = prams;
                // Both branches send the same 出院登记撤销 command. optType and sign_no stay empty
                // unless treatment_type was "2".
                ex = CallService(context, YBCommands.出院登记撤销, "出院", input, ref strOutput, optType, false, sign_no);
                if (ex != null)
                {
                    throw ex;
                }
                #endregion
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Fragment BuildManagePanel(object data = null)
        {
            // A new management panel is created on every call, and the data argument is ignored.
            return new His.YiBao.Plug.GuiZhou.GzOrg.Fragments.GzOrgMgrPanel();
        }
        #endregion
    }
}
