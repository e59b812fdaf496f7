/*
 * Queries the medical-insurance service through CallService and shows or returns the results.
 * MobileScanQR asks the operator for a visit type, sends request "0091" with session operator and
 * department fields, and maps the returned data object onto a YBMobileQRPatient. Query3513 and
 * Query3511 send a caller-built data dictionary, possibly redirecting the area code to the login
 * area's prefix, then show the returned JSON rows as property groups in a modal dialog.
 * Query3511Data retries with altered mdtrt_cert_no values while the response stays empty.
 * HistoryMedicationQuery sends "0915" and deserializes its list; the other methods record
 * non-YBException errors on the shared context and rethrow them as YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 修改说明：
    /// 1.（东软插件）在线购药中，查询药品报错，原因是清单号不能超过30位，现强行截取30位发送给医保
    /// 2.（东软插件） 【查询历史用药】
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMobileQRPatient MobileScanQR()
        {
            try
            {
                // Both fields start empty, so an empty businessType after the modal dialog closes
                // means nothing was submitted and the method aborts.
                var state = new DialogSelectionState();
                state.businessType = "";
                state.businessInfo = "";

                // Options are the key/value pairs of FieldValueMap["AC_TYP"]; Key is the submitted
                // value and Value is the text shown.
                var fgm = new ComboBoxPanel("就诊类型", "请选择就诊类型")
                {
                    ValuePath = "Key",
                    DisplayPath = "Value",
                    Items = FieldValueMap["AC_TYP"].ToList()
                };

                state.dialog = new FragmentDialogWindow(fgm);
                // The submit handler is attached before ShowDialog because ShowDialog blocks until
                // the window closes.
                fgm.ActionSubmited = state.ApplySelection;
                state.dialog.ShowDialog();
                if(string.IsNullOrEmpty(state.businessType))
                    throw new YBException("操作取消，程序终止！", context);
                // Request fields come from the logged-in session, with mdtrtArea always sent
                // empty.
                var args = new Dictionary<string, dynamic>
                {
                    ["jgId"] = RenneZa.His.Common.His.his.PointOrgCode,
                    ["busType"] = state.businessType,
                    ["busInfo"] = state.businessInfo,
                    ["psnNo"] = RenneZa.His.Common.His.his.UserYbCode,
                    ["mdtrtOpeName"] = RenneZa.His.Common.His.his.UserName,
                    ["curMdtrtOpeID"] = RenneZa.His.Common.His.his.DepartmentId,
                    ["curMdtrtOpeName"] = RenneZa.His.Common.His.his.DepartmentName,
                    ["mdtrtArea"] =""
                };
                // Every request in this class wraps its fields under a single "data" key.
                var dic = new Dictionary<string, dynamic>
                {
                    ["data"] = args
                };
                YBException retval = null;
                string retParm = null;
                string v1 = "0091";
                // CallService reports failure by returning a YBException and delivers the response
                // text through retParm; a returned exception is thrown here.
                retval = CallService(context, v1, "0091", dic, ref retParm);
                if (retval != null)
                    throw retval;
                
                // Missing keys give null values; a missing "data" object leaves obj null, and the
                // NullReferenceException that follows is wrapped by the catch below.
                var jsonObj1 = JsonConvert.DeserializeObject<JObject>(retParm);
                var obj = jsonObj1.Value<JObject>("data");
                var name = obj.Value<string>("insured_person_name");
                var idNo = obj.Value<string>("identification_no");
                var idType = obj.Value<string>("identification_type");
                var serial = obj.Value<string>("serial");
                var authno = obj.Value<string>("authno");
                var ecToken = obj.Value<string>("ec_token");
                var centerCode = obj.Value<string>("center_code");
                var sex = obj.Value<string>("sex");
                var empName = obj.Value<string>("emp_name");
                var nationality = obj.Value<string>("nationality");
                var email = obj.Value<string>("email");
                // Values go both into typed properties and into indexer entries under their raw
                // response names; serial and emp_name are stored only through the indexer.
                return new YBMobileQRPatient
                {
                    AuthNo = authno,
                    EcToken = ecToken,
                    Name = name,
                    IDNo = idNo,
                    IDType = idType,
                    CenterCode = centerCode,
                    Sex = sex,
                    Nationality = nationality,
                    Email = email,
                    ["insured_person_name"] = obj.Value<string>("insured_person_name"),
                    ["identification_no"] = obj.Value<string>("identification_no"),
                    ["identification_type"] = obj.Value<string>("identification_type"),
                    ["serial"] = obj.Value<string>("serial"),
                    ["center_code"] = obj.Value<string>("center_code"),
                    ["authno"] = obj.Value<string>("authno"),
                    ["ec_token"] = obj.Value<string>("ec_token"),
                    ["sex"] = obj.Value<string>("sex"),
                    ["emp_name"] = obj.Value<string>("emp_name"),
                    ["nationality"] = obj.Value<string>("nationality"),
                    ["email"] = obj.Value<string>("email")
                };
            }
            catch (YBException)
            {
                // YBException passes through unchanged so an error already carrying its context is
                // not wrapped twice.
                throw;
            }
            catch (Exception exception)
            {
                // Other exceptions are stored on the shared context before wrapping, so callers
                // only need to catch YBException.
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Query3513(IDictionary<string, object> data, string insuplc_admdvs)
        {
            // Runs before the try, so errors here are not wrapped; the caller's dictionary is
            // changed in place, e.g. a 35-character value keeps its first 30 characters.
            if (data["mdtrt_cert_no"] != null && data["mdtrt_cert_no"].ToString().Length > 30)
            {
                data["mdtrt_cert_no"] = (data["mdtrt_cert_no"].ToString()).Substring(0, 30);
            }

            // 判断当前行政编码是否是当前登录所在2级统筹区
            if (!string.IsNullOrEmpty(insuplc_admdvs) &&
                !object.Equals(AreaCode.Substring(0, 4), insuplc_admdvs.Substring(0, 4)))
            {
                // Only the first four characters are compared, e.g. AreaCode "230102" and "230600"
                // give "2301" against "2306", so "230100" is sent instead; a matching prefix
                // passes the value unchanged.
                insuplc_admdvs = AreaCode.Substring(0, 4) + "00";
            }

            try
            {
                var dic = new Dictionary<string, dynamic>
                {
                    ["data"] = data
                };
                YBException retval = null;
                string retParm = null;
                string v1 = "3513";
                // The area code goes to CallService as an extra argument, unlike in MobileScanQR.
                retval = CallService(context, v1, "0091", dic, ref retParm, insuplc_admdvs);
                if (retval != null)
                    throw retval;
                // An empty response is not an error: the user is told nothing was found and null
                // is returned.
                if (string.IsNullOrEmpty(retParm))
                {
                    WdWinUtils.Alert("费用明细未找到", "操作提示");
                    return null;
                }

                // The response must be a JSON array of objects, since each row is cast to JObject.
                var rows = JsonConvert.DeserializeObject<JArray>(retParm);
                List<List<YBProperty>> propertyList = new List<List<YBProperty>>();
                for (var i = 0; i < rows.Count; i++)
                {
                    var d2 = (JObject) rows[i];
                    var d2Group = new YBPropertyGroup<YBProperty>();
                    d2Group.Id = "0";
                    d2Group.Name = "医疗费用明细";
                    // fsi_code is added first so it leads each row, and the loop skips it to avoid
                    // a second entry.
                    AddGroupProperty(d2Group, "fsi_code", d2.Value<string>("fsi_code"));
                    foreach (var item in d2)
                    {
                        if (object.Equals(item.Key, "fsi_code"))
                            continue;
                        AddGroupProperty(d2Group, item.Key, item.Value.Value<string>());
                    }
                    // Only the property list is kept; the dialog's group title is passed
                    // separately below.
                    propertyList.Add(d2Group.Properties);
                }

                var notifyYbModel = new YBInfoShowFgm2();
                notifyYbModel.Model.Title = "医保接口返回信息";
                var group = notifyYbModel.Model.BuildPropertiesGroupShowInfo("医疗费用明细", propertyList);
                notifyYbModel.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo> {group};
                var dialog = new FragmentDialogWindow(notifyYbModel);
                dialog.ShowDialog();
                
                // A new GUID serves as a non-null result after the dialog closes; null means
                // nothing was found.
                return Guid.NewGuid().ToString();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Query3511Data(IDictionary<string, object> data, string insuplc_admdvs)
        {
            // 判断当前行政编码是否是当前登录所在2级统筹区
            if (!string.IsNullOrEmpty(insuplc_admdvs) &&
                !object.Equals(AreaCode.Substring(0, 4), insuplc_admdvs.Substring(0, 4)))
            {
                insuplc_admdvs = AreaCode.Substring(0, 4) + "00";
            }

            var dic = new Dictionary<string, dynamic>
            {
                ["data"] = data
            };

            YBException retval = null;
            string retParm = null;
            string v1 = "3511";
            // Only this first attempt passes insuplc_admdvs; the retries below call CallService
            // without it.
            retval = CallService(context, v1, "费用明细", dic, ref retParm, insuplc_admdvs);
            if (retval != null)
                throw retval;
            if (string.IsNullOrEmpty(retParm))
            {
                // 清单号 未知
                data["mdtrt_cert_no"] = data["ipt_otp_no"]?.ToString() + data["medfee_sumamt"]?.ToString();
                if (data["mdtrt_cert_no"] != null && data["mdtrt_cert_no"].ToString().Length > 30)
                {
                    data["mdtrt_cert_no"] = (data["mdtrt_cert_no"].ToString()).Substring(0, 30);
                }
                retval = CallService(context, v1, "费用明细", dic, ref retParm);
                if (retval != null)
                    throw retval;
            }

            if (string.IsNullOrEmpty(retParm))
            {
                // Appends medfee_sumamt again to the current value, e.g. "MZ00112.50" becomes
                // "MZ00112.5012.50", then cuts it to 30 characters.
                data["mdtrt_cert_no"] = data["mdtrt_cert_no"]?.ToString() + data["medfee_sumamt"]?.ToString();
                if (data["mdtrt_cert_no"] != null && data["mdtrt_cert_no"].ToString().Length > 30)
                {
                    data["mdtrt_cert_no"] = (data["mdtrt_cert_no"].ToString()).Substring(0, 30);
                }
                retval = CallService(context, v1, "费用明细", dic, ref retParm);
                if (retval != null)
                    throw retval;
            }

            if (string.IsNullOrEmpty(retParm))
            {
                // 清单号 使用就诊号
                data["mdtrt_cert_no"] = data["ipt_otp_no"];
                retval = CallService(context, v1, "费用明细", dic, ref retParm);
                if (retval != null)
                    throw retval;
            }

            // May still be empty after all four attempts; a YBException from any attempt ends the
            // retries at once.
            return retParm;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Query3511(IDictionary<string, object> data, string insuplc_admdvs)
        {
            try
            {
                // Called inside the try, so failures other than YBException from the retry chain
                // are wrapped here, unlike in the direct caller of Query3511Data.
                var retParm = Query3511Data(data, insuplc_admdvs);
                if (string.IsNullOrEmpty(retParm))
                {
                    WdWinUtils.Alert("费用明细未找到", "操作提示");
                    return null;
                }

                var rows = JsonConvert.DeserializeObject<JArray>(retParm);
                List<List<YBProperty>> propertyList = new List<List<YBProperty>>();
                for (var i = 0; i < rows.Count; i++)
                {
                    // Row handling matches Query3513, with "费用明细" as the group name.
                    var d2 = (JObject) rows[i];
                    var d2Group = new YBPropertyGroup<YBProperty>();
                    d2Group.Id = "0";
                    d2Group.Name = "费用明细";
                    AddGroupProperty(d2Group, "fsi_code", d2.Value<string>("fsi_code"));
                    foreach (var item in d2)
                    {
                        if (object.Equals(item.Key, "fsi_code"))
                            continue;
                        AddGroupProperty(d2Group, item.Key, item.Value.Value<string>());
                    }
                    propertyList.Add(d2Group.Properties);
                }

                var notifyYbModel = new YBInfoShowFgm2();
                notifyYbModel.Model.Title = "费用明细";
                var group = notifyYbModel.Model.BuildPropertiesGroupShowInfo("费用明细", propertyList);
                notifyYbModel.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo> {group};
                var dialog = new FragmentDialogWindow(notifyYbModel);
                dialog.ShowDialog();
                return Guid.NewGuid().ToString();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbHistoryMedication> HistoryMedicationQuery(IDictionary<string, object> dictParm)
        {
           // Only these three keys are forwarded; this method has no try, so errors such as a
           // missing key are not wrapped in YBException.
           var data = new Dictionary<string, dynamic>
           {
               ["psn_no"] = dictParm["psn_no"],
               ["data_days"] =dictParm["data_days"],
               ["mdtrt_type"] = dictParm["mdtrt_type"],
           };
           
           var dic = new Dictionary<string, dynamic>
           {
               ["data"] = data
           };
           
           YBException retVal = null;
           string retStr = null;
           retVal = CallService(context, "0915","购药费用比对",dic,ref retStr);
           if (retVal != null)
               throw retVal;

           // If the response has no "list" field, null is returned rather than an empty list.
           return JsonConvert.DeserializeObject<JObject>(retStr)["list"]?.ToObject<List<YbHistoryMedication>>();
        }
    }
}
