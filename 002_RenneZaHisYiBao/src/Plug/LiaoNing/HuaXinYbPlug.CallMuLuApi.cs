using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ICSharpCode.SharpZipLib.Zip;
using BribeFen.TDataDriver;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// 医保理赔
        /// </summary>
        /// <param name="args"></param>
        public void CallMuLuApi(Fragments.CallMuLuArgs args)
        {
            try
            {
                Dictionary<string, object> input = new Dictionary<string, object>();
                input["med_list_codg"] = args.med_list_codg;
                // A missing fee time is sent as null, not as an empty string.
                input["fee_ocur_time"] = args.fee_ocur_time?.ToString("yyyy-MM-dd HH:mm:ss");
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = input;

                Exception exp = null;
                string resp = null;
                string muluApi = args.MuLuApi;
                // The area code keeps the first four characters of AREA_CODE and ends in "00", so
                // "123456" becomes "123400". If AREA_CODE is shorter than four characters,
                // Substring throws and the error is wrapped into a YBException below.
                string muluAreaCode = AREA_CODE.Substring(0, 4)+ "00";
                exp = CallService(context, muluApi, args.MuLuApiName, postdata, ref resp, muluAreaCode , false, muluAreaCode);
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);
                JArray lmtpric_list = respObj.Value<JArray>("lmtpric_list");
                args.lmtpric_list = DynamicUtil.ParseJsonArray(lmtpric_list);
                args.lmtpric_list?.ForEach(item => Clinic.WriteToLog(item.ToString()));

                var selfpay_array = DynamicUtil.ParseJsonArray(respObj.Value<JArray>("selfpay_array"));
                selfpay_array?.ForEach(item => Clinic.WriteToLog(item.ToString()));
                // Falls back to an empty list so callers never get null here. lmtpric_list above
                // has no such fallback.
                args.selfpay_array = selfpay_array ?? new List<object>();

                var hilist = respObj.Value<JObject>("hilist");
                // Reset first so a result from an earlier call does not remain when this response
                // has no hilist.
                args.hilist_list = new List<object>();
                if (hilist != null)
                {
                    // The single hilist object is wrapped in a one-element array so the array
                    // parser can be reused. The result holds one item.
                    var tmplist = DynamicUtil.ParseJsonArray(new JArray { hilist });
                    tmplist?.ForEach(item => Clinic.WriteToLog(item.ToString()));
                    args.hilist_list = tmplist;
                }

                // Each API code keeps its payload under a different key. An unknown code gives
                // null, which leads to an empty list below.
                JObject lmbase;
                switch (args.MuLuApi)
                {
                    case "HNP00301":
                        lmbase = respObj.Value<JObject>("lxinfo");
                        break;
                    case "HNP00302":
                        lmbase = respObj.Value<JObject>("info_11302");
                        break;
                    case "HNP00303":
                        lmbase = respObj.Value<JObject>("oinfo");
                        break;
                    case "HNP00304":
                        lmbase = respObj.Value<JObject>("sinfo");
                        break;
                    case "HNP00305":
                        lmbase = respObj.Value<JObject>("xsinfo_list");
                        break;
                    case "HNP00306":
                        lmbase = respObj.Value<JObject>("tyinfo_list");
                        break;
                    default:
                        lmbase = null;
                        break;
                }
                // Starts empty, so when the response lacks the key, the matching property gets an
                // empty list, not null.
                var list = new List<object>();
                if (lmbase != null)
                {
                    list = DynamicUtil.ParseJsonArray(new JArray { lmbase });
                    list?.ForEach(item => Clinic.WriteToLog(item.ToString()));
                }

                // This switch must list the same codes as the one above. For an unknown code, none
                // of the list properties on args is assigned, so their earlier values remain.
                switch (args.MuLuApi)
                {
                    case "HNP00301":
                        args.Group11301Items = list;
                        break;
                    case "HNP00302":
                        args.list11302 = list;
                        break;
                    case "HNP00303":
                        args.list11303 = list;
                        break;
                    case "HNP00304":
                        args.list11304 = list;
                        break;
                    case "HNP00305":
                        args.list11305 = list;
                        break;
                    case "HNP00306":
                        args.list11306 = list;
                        break;
                }
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                // Store the original exception on the context before wrapping it. YBExceptions are
                // rethrown unchanged above so they are not wrapped twice.
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }

        }
        /// <summary>
        /// 门诊识别待入院病人睁录人临床路径信息查询
        /// </summary>
        /// <param name="args"></param>
        public void Call13203(Fragments.Call13203Args args)
        {
            try
            {
                Dictionary<string, object> input = new Dictionary<string, object>();
                input["begndate"] = args.begndate; 
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = input;

                Exception exp = null;
                string resp = null;
                string muluApi = "HNP01303";  
                exp = CallService(context, muluApi, "门诊识别待入院病人睁录人临床路径信息查询", postdata, ref resp, "" , false, "");
                if (exp != null) { throw exp; }
                // If "data" is missing, rows is null and the loop throws. The exception is
                // wrapped into a YBException.
                JArray rows = JsonConvert.DeserializeObject<JObject>(resp).Value<JArray>("data");
                foreach (JToken item in rows)
                {
                    // The display names are added to the response tokens themselves, so args.Data
                    // holds each code together with its name.
                    item["category_name"] = JToken.FromObject(GetFieldValueByKey("HNP00433", item.Value<string>("category"))); 
                    item["codg_range_name"] = JToken.FromObject(GetFieldValueByKey("HNP00438", item.Value<string>("codg_range"))); 
                    item["lmp_type_name"] = JToken.FromObject(GetFieldValueByKey("lmp_type", item.Value<string>("lmp_type"))); 
                    item["medins_type_name"] = JToken.FromObject(GetFieldValueByKey("medins_type", item.Value<string>("medins_type"))); 
                }
                args.Data = rows;
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
    }
        #region MyRegion
        private void OnCommand3101(YBCommandParameter parameter)
        {
            EditWork3101Fgm fgmdialog = new EditWork3101Fgm();
            WorkDriverManager mgr = new WorkDriverManager();
            // The name must match the manifest name of the embedded resource. If it is not found,
            // the stream is null and the StreamReader constructor throws.
            string workTemplateName = "Plug.EditWorkDriver.EditWork3101_0.xaml";
            using (var filestream = System.Reflection.Assembly.GetAssembly(typeof(HuaXinYbPlug)).GetManifestResourceStream(workTemplateName))
            {
                using (var reader = new StreamReader(filestream, Encoding.UTF8))
                {
                    mgr.LoadWork(reader.ReadToEnd());
                }
            }
            // "work_1" must be a work id defined in the loaded template.
            WorkDriver driver = mgr.GetWork("work_1");
            driver.InitDataDriver(dataNode =>
            {
            }, null);
            driver.OnViewEvent += ((dataNode, param) =>
            {

            });
            var dialog = new FragmentDialogWindow(fgmdialog, null);
            // A null result counts as false, so the work runs only when the dialog is confirmed.
            bool? excude = dialog.ShowDialog();
            if (excude.GetValueOrDefault())
            {
                driver.ExcuteWork(true);
            }
        }
#if false // another version of the nursing-record upload (an exchange server at a fixed address, His helpers that stand nowhere); the command runs UploadNursingRecordAsync (HuaXinYbPlug.UploadTejianInBatchAsync.cs)
        /// <summary>
        /// This is async void, so any exception thrown here, including the wrapped one at the end,
        /// reaches the dispatcher instead of the command's caller.
        /// </summary>
        private async void OnUploadNursingRecCommand(YBCommandParameter parameter)
        {
            // 请求地址
            string uri = "http://203.0.113.10:8006/ExchangeServer";
            string paramStr = "<input><msgid></msgid><infano></infano><mdtrtareacode></mdtrtareacode>"
                              + "<medinsname></medinsname><fixmedins_code></fixmedins_code></input>";
            string input = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).ConvertXmlToBase64(paramStr);

            // 填入必须信息
            string reqStr =
                $"<reqdata><infno>3301</infno><msgid>{((RenneZa.His.Common.His)RenneZa.His.Common.His.his).GenMessageIDAl太_Num}</msgid><mdtrtareacode>000000</mdtrtareacode><fixmedins_code>H00000000000</fixmedins_code><medinsname>样例医疗机构</medinsname><input>{input}</input></reqdata>";

            // 发布请求 获取结果
            var weekQuery = Models.Models.His.Instance.Database.GetView("SELECT datediff(dd,'2020/1/3',getdate())%7+1");
            // The query counts days from its fixed reference date, takes the remainder mod 7 and
            // adds 1, so a later date gives 1 to 7. For example, 10 days after the reference gives
            // 10 % 7 + 1 = 4. If the value does not parse, the weekday check is skipped and the
            // upload goes ahead. This query runs before the try block, so its errors are not
            // wrapped with the upload-failure prefix.
            if (int.TryParse(weekQuery.Rows[0][0].ToString(),out int week))
            {
                if (week != 1 && week != 2 && week != 3)
                {
                    ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).ShowMessageBox($"当前工作日为周{week}，不符合规定！只允许在周日、周五、六日进行补传载入！", "警告", MessageBoxButton.OK,MessageBoxImage.Warning);
                    // After a rejected day, nothing is uploaded.
                    return;
                }
            }
            try
            {
                // 页面回复
                string resultStr = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UploadStr(uri + "/api/Upload/SetService", reqStr);
                // Strips the <string> wrapper from the reply so the rest can be parsed as reqdata
                // XML.
                string result = resultStr.Replace("<string>", string.Empty).Replace("</string>", string.Empty);
                // Any response containing "Error" anywhere counts as a failure, even if the XML
                // would otherwise parse.
                if (result.Contains("Error"))
                {
                    throw new Exception("上传解析错误！");
                }

                // 解析回复
                var doc = System.Xml.Linq.XDocument.Parse(result);
                var reqdata = doc.Element("reqdata");
                System.Xml.Linq.XElement respinfo, infcode, errmsg;
                // Success requires respinfo/infcode to be present with the value "0". A missing
                // reqdata element throws a NullReferenceException here, which the catch below
                // reports as an upload failure.
                if ((respinfo = reqdata.Element("respinfo")) != null && (infcode = respinfo.Element("infcode")) != null && infcode.Value == "0")
                {
                    ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).ShowMessageBox("上传成功！");
                }
                else
                {
                    throw new Exception("解析错误！");
                }
            }
            catch (Exception exp)
            {
                // Every failure, including the ones thrown above, gets the upload-failure prefix.
                // The original is kept as the inner exception.
                throw new Exception("上传失败！原因：" + exp.Message, exp);
            }
        }

#endif
        #endregion

        public string Call2507(Fragments.Call2507Args args)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "获取用户鉴权凭证";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = args.Data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);

                // Returns null when the response has no assgId.
                return respObj.Value<string>("assgId");
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp; throw new YBException(exp.Message, context);
            }
        }

        /// <summary>
        /// 医疗项目收费信息批量查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JArray Call3601(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "医疗项目收费信息批量查询";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);

                // Returns null when the response has no "data" array.
                return respObj.Value<JArray>("data");
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
        }

        /// <summary>
        /// 费用明细上传
        /// </summary>
        /// <param name="data"></param>
        public void Call3602(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "费用明细上传";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);
                string infcode = respObj.Value<string>("infcode");
                // Putting "0" first makes a missing infcode count as a failure instead of throwing
                // a NullReferenceException.
                if (!("0").Equals(infcode))
                {
                    throw new Exception(respObj.Value<string>("err_msg"));
                }
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }

        }

        /// <summary>
        /// 门诊结算服务撤销
        /// </summary>
        /// <param name="data"></param>
        public void Call3603(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "门诊结算服务撤销";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);
                string infcode = respObj.Value<string>("infcode");
                if (!("0").Equals(infcode))
                {
                    throw new Exception(respObj.Value<string>("err_msg"));
                }
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }

        }

        /// <summary>
        /// 门诊结算服务
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JObject Call3604(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "门诊结算服务";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }

                // Returns the whole response without checking infcode, so the caller must check
                // the result.
                return JsonConvert.DeserializeObject<JObject>(resp);
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
        }

        /// <summary>
        /// 结算清单信息查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JArray Call3605(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "结算清单信息查询";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);

                return respObj.Value<JArray>("data");
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
        }

        /// <summary>
        /// 4.1.11   医疗费用分析-医院费用
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JArray Call4104(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "医疗费用分析-医院费用";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }

                // Unlike the other calls, this one deserializes the whole response as an array. An
                // object response throws and is wrapped into a YBException.
                return JsonConvert.DeserializeObject<JArray>(resp);
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
        }

        /// <summary>
        /// 4.3.7   获取医保目录
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JArray Call3607(object data)
        {
            try
            {
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "获取医保目录";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = data;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }
                JObject respObj = JsonConvert.DeserializeObject<JObject>(resp);

                return respObj.Value<JArray>("data");
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
        }

        /// <summary>
        /// 上传单份文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public JObject Call9101(string file)
        {
            try
            {
                // 获取压缩目录
                string zipDir = AppDomain.CurrentDomain.BaseDirectory + "上传汇总表_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip";
                // The zip name has a timestamp down to the second. File.Create truncates an
                // existing file, so two uploads within the same second write to the same archive.
                using (FileStream fileToStream = File.Create(zipDir))
                {
                    // zip创建写入流
                    using (ZipOutputStream zipStream = new ZipOutputStream(fileToStream))
                    {
                        // 'zipStream.SetLevel(6)'可以用来指定压缩质量，范围从0到9
                        zipStream.SetLevel(9);

                        // 开始创建文件入口
                        ZipEntry newEntry = new ZipEntry(Path.GetFileName(file));
                        // The entry stores only the file name, so the archive has no directory
                        // path.
                        zipStream.PutNextEntry(newEntry);

                        // 读取指定的文件并将它写入到压缩文档中
                        byte[] buffer = new byte[4096];
                        using (FileStream streamToZip = File.OpenRead(file))
                        {
                            int sourceBytes;
                            // Read returns 0 at end of file. Only the bytes actually read are
                            // written, so the last short chunk is not padded.
                            while ((sourceBytes = streamToZip.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                zipStream.Write(buffer, 0, sourceBytes);
                            }
                        }
                        zipStream.CloseEntry();
                    }
                }

                // Read the archive only after both using blocks have closed, because disposing the
                // ZipOutputStream writes the end of the archive. Reading earlier gives an
                // incomplete zip.
                byte[] resultFileBytes = File.ReadAllBytes(zipDir);
                Dictionary<string, object> myInput = new Dictionary<string, object>();
                // Base64 grows the payload by about a third: a 3 MB zip becomes a 4 MB string.
                myInput["file"] = Convert.ToBase64String(resultFileBytes);
                // The original file name is sent, not the name of the zip.
                myInput["file_name"] = new FileInfo(file).Name;
                myInput["fixmedins_code"] = Common.His.his.PointOrgCode;
                Exception exp = null;
                string resp = null;
                string interfaceDesc = "上传单份文件";
                Dictionary<string, object> postdata = new Dictionary<string, object>();
                postdata["data"] = myInput;
                exp = CallService(context, "", interfaceDesc, postdata, ref resp, "", false, "");
                if (exp != null) { throw exp; }

                return JsonConvert.DeserializeObject<JObject>(resp);
            }
            catch (YBException) { throw; }
            catch (Exception exp)
            {
                context.Exception = exp;
                throw new YBException(exp.Message, context);
            }
        }
    }
}
