/*
 * Adds to HuaXinYbPlug a set of calls to the insurance service that all follow one pattern: build
 * an input dictionary, pass it to CallService with a config key and a code name, throw any
 * returned YBException, then turn the reply into a result. Query3512 and Query3513 parse the reply
 * as a JSON array of flat objects and show each object as one row in a YBInfoShowFgm2 dialog. The
 * upload methods ignore the reply and return a freshly generated identifier. MobileScanQR first
 * asks the user for a type from FieldValueMap["JSLX"], sends it as businessType and maps fields of
 * the reply into a YBMobileQRPatient. Every method lets a YBException pass unchanged, and stores
 * any other exception in context.Exception before wrapping it in a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Interface;

using Formatting = Newtonsoft.Json.Formatting;
using JObject = Newtonsoft.Json.Linq.JObject;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Sends data under the ZYRYJN key with config Sp1. If the reply is non-empty, each JSON
        /// object in the array becomes one row, built by adding each property name and its string
        /// value to a YBPropertyGroup whose Properties list is kept. Returns a new GUID string
        /// after the modal dialog closes, or null after an alert when the reply is null or empty;
        /// an empty array still opens the dialog with no rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object Query3512(IDictionary<string, Object> data)
        {
            try
            {
                var inData = new Dictionary<String, Object>();
                inData["ZYRYJN"] = data;

                YBException ex = null;
                String inStr = null;

                var config = "Sp1";
                var codeName = "Query3512";

                // CallService fills inStr through ref with the raw reply text; a non-null return
                // is the service error, which is thrown here and then passed through by the
                // YBException catch.
                ex = CallService(this.context, config, codeName, inData, ref inStr);
                if (ex != null)
                {
                    throw ex;
                }
                if (!string.IsNullOrEmpty(inStr))
                {
                    var jArray = JsonConvert.DeserializeObject<JArray>(inStr);
                    var listRow = new List<List<YBProperty>>();
                    for (var i = 0; i < jArray.Count; i++)
                    {
                        // The cast fails with InvalidCastException if an element is not a JSON
                        // object; that exception is wrapped by the general catch below.
                        var item = (JObject)jArray[i];
                        // A fresh group per element keeps rows separate; Id and Name are fixed
                        // values because only Properties is used afterwards.
                        var data1 = new YBPropertyGroup<YBProperty> { Id = "0", Name = "" };
                        foreach (var pair in item)
                        {
                            AddGroupProperty<YBProperty>(data1, pair.Key, pair.Value.Value<string>());
                        }
                        listRow.Add(data1.Properties);
                    }
                    var info = new YBInfoShowFgm2();
                    info.Model.Title = codeName;
                    var showInfo = info.Model.BuildPropertiesGroupShowInfo(codeName, listRow);
                    info.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo> { showInfo };
                    // ShowDialog blocks until the user closes the window, so the GUID is returned
                    // only after that.
                    new FragmentDialogWindow(info).ShowDialog();
                    return Guid.NewGuid().ToString();
          
                }
                else
                {
                    // Reached when inStr is null or empty; after the alert the method falls
                    // through to return null.
                    WdWinUtils.Alert("网络连接超市", YBSWName);
                }
                return null;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {

                // The original exception is kept on the shared context, since the new YBException
                // carries only its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 医保上传商品取消
        /// </summary>
        /// <param name="data">基本数据参数</param>
        /// <returns>单据号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String UploadShangPinCancel(IDictionary<String, Object> data)
        {
            try
            {
                var inData = new Dictionary<String, Object>();
                // The single record is wrapped in a one-element list under SPXXS, so the service
                // receives an array even for one item.
                inData["SPXXS"] = new List<Object> { data };

                YBException ex = null;
                String inStr = null;

                var config = "ShangPin";
                var codeName = "UploadShangPinCancel";

                ex = CallService(this.context, config, codeName, inData, ref inStr);
                if (ex != null)
                    throw ex;

                // The reply in inStr is not read; the returned document number is generated
                // locally by SnowflakeTool on each call, not taken from the service.
                return RenneZa.Common.Util.SnowflakeTool.NextId().ToString();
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
        /// 医保上传医嘱信息
        /// </summary>
        /// <param name="data">基本数据参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object UploadYiZhuInfo(List<IDictionary<String, Object>> data)
        {
            try
            {
                var inData = new Dictionary<String, Object>();
                // The whole list goes under ZYRYJN as given with config Sp0; an empty list is
                // still sent.
                inData["ZYRYJN"] = data;

                YBException ex = null;
                String inStr = null;

                var config = "Sp0";
                var codeName = "UploadYiZhuInfo";

                ex = CallService(this.context, config, codeName, inData, ref inStr);
                if (ex != null)
                    throw ex;

                // The reply is ignored and a new GUID is returned as the result.
                return Guid.NewGuid().ToString();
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
        /// 医保系统上传检查单信息
        /// </summary>
        /// <param name="data">项目检查信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object UploadJianChaInfo(IDictionary<String, Object> data)
        {
            try
            {
                YBException ex = null;
                String inStr = null;

                var config = "Sp2";
                var codeName = "UploadJianChaInfo";

                // Unlike the other calls, data is passed directly to CallService without being
                // wrapped under a key, here with config Sp2.
                ex = CallService(this.context, config, codeName, data, ref inStr);
                if (ex != null)
                    throw ex;

                return Guid.NewGuid().ToString();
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
        /// 医保系统上传检验单信息
        /// </summary>
        /// <param name="data">项目检验信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object UploadJianYanInfo(IDictionary<String, Object> data)
        {
            try
            {
                YBException ex = null;
                String inStr = null;

                var config = "Sp6";
                var codeName = "UploadJianYanInfo";

                // Same flow as UploadJianChaInfo but with config Sp6; data is sent unwrapped and
                // the reply is ignored.
                ex = CallService(this.context, config, codeName, data, ref inStr);
                if (ex != null)
                    throw ex;

                return Guid.NewGuid().ToString();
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
        /// Asks the user for a settlement type, then calls Query3515 with that type as businessType
        /// and maps the returned patient record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMobileQRPatient MobileScanQR()
        {
            try
            {
                String businessType = "";
                String businessInfo = "";

                var lbl = "类型";
                // Items come from FieldValueMap["JSLX"]; with ValuePath set to Key, the submitted
                // value is the entry's key while its Value is what the user sees.
                var cbpVer = new ComboBoxPanel(lbl, "类型：")
                {
                    ValuePath = "Key",
                    DisplayPath = "Value",
                    Items = FieldValueMap["JSLX"].ToList()
                };

                var dlg = new FragmentDialogWindow(cbpVer);
                // The callback runs only on submit; closing the dialog without submitting leaves
                // businessType empty.
                cbpVer.ActionSubmited = delegate (object value)
                {
                    // A value that is not a string becomes null through as, which the check below
                    // also treats as abandoned.
                    businessType = value as String;
                    businessInfo = "";
                };
                dlg.ShowDialog();

                if (String.IsNullOrEmpty(businessType))
                {
                    // This YBException is caught by the YBException clause and rethrown unchanged,
                    // so context.Exception is not set on this path.
                    throw new YBException("操作放弃", context);
                }

                var inData = new Dictionary<String, Object>();
                inData["ZYRYJN"] = new Dictionary<String, Object> { ["businessType"] = businessType };

                YBException ex = null;
                String inStr = null;

                var config = "Sp1";
                var codeName = "Query3515";

                ex = CallService(context, config, codeName, inData, ref inStr);
                if (ex != null)
                {
                    throw ex;
                }

                // A null reply makes DeserializeObject throw, and a missing ZYRYJBXX leaves
                // rspData null so the next line throws; both end up wrapped by the general catch.
                // Keys missing inside ZYRYJBXX just yield null strings.
                var rspData = JsonConvert.DeserializeObject<JObject>(inStr).Value<JObject>("ZYRYJBXX");

                var name = rspData.Value<string>("B03");
                var idno = rspData.Value<string>("AAA131");
                var idtyp = rspData.Value<string>("B02");
                var h1_5 = rspData.Value<string>("H1_5");
                var authno = rspData.Value<string>("H1_6");
                var token = rspData.Value<string>("B32");
                var sex = rspData.Value<string>("A3");
                var nation = rspData.Value<string>("AAD001");
                var email = rspData.Value<string>("B221");

                // Besides the typed properties, the raw values are also stored through the indexer
                // under their reply keys, including B04, which has no typed counterpart.
                return
                  new YBMobileQRPatient
                  {
                      AuthNo = authno,
                      EcToken = token,
                      Name = name,
                      IDNo = idno,
                      IDType = idtyp,
                      CenterCode = h1_5,
                      Sex = sex,
                      Nationality = nation,
                      Email = email,
                      ["B03"] = rspData.Value<string>("B03"),
                      ["AAA131"] = rspData.Value<string>("AAA131"),
                      ["B02"] = rspData.Value<string>("B02"),
                      ["B04"] = rspData.Value<string>("B04"),
                      ["H1_5"] = rspData.Value<string>("H1_5"),
                      ["H1_6"] = rspData.Value<string>("H1_6"),
                      ["B32"] = rspData.Value<string>("B32"),
                      ["A3"] = rspData.Value<string>("A3"),
                      ["AAD001"] = rspData.Value<string>("AAD001"),
                      ["B221"] = rspData.Value<string>("B221")
                  };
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
        /// Same flow as Query3512 with code name Query3513: sends data under ZYRYJN through Sp1,
        /// shows the reply array as rows and returns a GUID after the dialog, or null after an
        /// alert when the reply is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object Query3513(IDictionary<string, Object> data)
        {
            try
            {
                var inData = new Dictionary<String, Object>();
                inData["ZYRYJN"] = data;

                YBException ex = null;
                String inStr = null;

                var config = "Sp1";
                var codeName = "Query3513";

                ex = CallService(this.context, config, codeName, inData, ref inStr);
                if (ex != null)
                {
                    throw ex;
                }
                if (!string.IsNullOrEmpty(inStr))
                {
                    var jArray = JsonConvert.DeserializeObject<JArray>(inStr);
                    var listRow = new List<List<YBProperty>>();
                    // The JObject loop variable casts each element implicitly, so a non-object
                    // element throws InvalidCastException just like the explicit cast in
                    // Query3512.
                    foreach (JObject item in jArray)
                    {
                       
                        var data1 = new YBPropertyGroup<YBProperty> { Id = "0", Name = "" };
                        foreach (var pair in item)
                        {
                            AddGroupProperty<YBProperty>(data1, pair.Key, pair.Value.Value<string>());
                        }
                        listRow.Add(data1.Properties);
                    }
                    var info = new YBInfoShowFgm2();
                    info.Model.Title = codeName;
                    var showInfo = info.Model.BuildPropertiesGroupShowInfo(codeName, listRow);
                    info.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo> { showInfo };
                    new FragmentDialogWindow(info).ShowDialog();
                    return Guid.NewGuid().ToString();

                }
                else
                {
                    // Reached when inStr is null or empty; the method then falls through to return
                    // null.
                    WdWinUtils.Alert("网络连接超市", YBSWName);
                }
                return null;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {

                // As in the other methods, the original exception stays on context while only its
                // message travels in the wrapping YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
