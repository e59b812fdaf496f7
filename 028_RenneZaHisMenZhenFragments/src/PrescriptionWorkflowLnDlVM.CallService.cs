/*
 * Sends prescription-workflow requests by one of two routes and returns the response payload as a
 * JObject. When the first element of sysParam100272Arr is "0", the input dictionary is reshaped
 * and passed to HuaXinYbPlug.CallService. Otherwise the input is serialized, encrypted and signed
 * by doEncAndSign, then posted over HTTP to epc_url. The reply is checked, decrypted and verified
 * by doDecAndVerify. The same parameter also decides which department code FindDeptYBCodeById
 * returns. The remaining members load a chosen registration row into the patient view on
 * double-click and filter registration rows by a query key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Fragments.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        #region 东软电子处方工作流 new
        /// <summary>
        /// 调用东软电子处方工作流 new
        /// </summary>
        /// <param name="infno"></param>
        /// <param name="infoName"></param>
        /// <param name="input"></param>
        /// <param name="insuplc_admdvs"></param>
        /// <returns></returns>
        static JObject CallService(string infno, string infoName, IDictionary<string, object> input, string insuplc_admdvs = "")
        {
            // The first element of the shared sysParam100272Arr picks the route. "0" uses the
            // plug; any other value falls through to the HTTP route below.
            if (string.Equals(sysParam100272Arr[0], "0"))
            {
                YBService service = YBService.New(HuaXinYbPlug.ID, true);
                Dictionary<string, object> input1 = new Dictionary<string, object>();
                // Each of these three keys is moved rather than copied, so the caller's dictionary
                // loses them. For example, input {psn_info, a} becomes the wrapper {psn_info,
                // input:{a}}.
                if (input.ContainsKey("psn_info"))
                {
                    input1["psn_info"] = input["psn_info"];
                    input.Remove("psn_info");
                }
                if (input.ContainsKey("insu_info"))
                {
                    input1["insu_info"] = input["insu_info"];
                    input.Remove("insu_info");
                }
                if (input.ContainsKey("mdtrt_info"))
                {
                    input1["mdtrt_info"] = input["mdtrt_info"];
                    input.Remove("mdtrt_info");
                }
                // Everything left in the caller's dictionary is nested under "input". It is the
                // same dictionary object, not a copy.
                input1["input"] = input;
                string output = "";

                //调用东软平台
                YBException ex = HuaXinYbPlug.CallService(service.Context, infno, infoName, input1, ref output, insuplc_admdvs, false, "");

                // The plug returns its error instead of throwing it, so it is thrown here for the
                // caller.
                if (ex != null)
                    throw ex;
                // For the infno "ARRAY_OUTPUT_INFNO", the "input" node is read as an array and
                // only its first element is returned. Any other infno reads it as an object.
                if (string.Equals(infno, "ARRAY_OUTPUT_INFNO"))
                    return JObject.Parse(output).Value<JArray>("input")[0].ToObject<JObject>();
                else
                    return JObject.Parse(output).Value<JObject>("input");
            }
            // These are declared outside the try so the finally block can log whatever was
            // collected. If the POST throws, reqJson is filled and respJson is still empty.
            string reqJson = "";
            string respJson = "";

            try
            {
                string inputJson = JsonConvert.SerializeObject(input);
                PreFlowRequest request = new PreFlowRequest();
                // The plain input JSON is sent only in encrypted form inside the envelope that
                // doEncAndSign fills.
                doEncAndSign(request, inputJson);

                // The endpoint is epc_url followed by "inf" and the interface number. An infno of
                // "5" gives epc_url + "inf5".
                string url = epc_url + "inf" + infno;
                string preFlowRequestJson = JsonConvert.SerializeObject(request);
                reqJson = "请求平台:{" + url + "}--平台报文:[" + inputJson + "]--请求报文:[" + preFlowRequestJson + "]";

                HttpContent content = new ByteArrayContent(Encoding.UTF8.GetBytes(preFlowRequestJson));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(120);//设置超时时间为2分钟
                    // The API_KEY is sent, as the User-Agent header, only when it is not blank.
                    if (!string.IsNullOrWhiteSpace(API_KEY))
                    {
                        client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", API_KEY);
                    }
                    // .Result blocks the calling thread until the reply arrives. Success is judged
                    // from the body's status field in doDecAndVerify, not from the HTTP status
                    // code.
                    var response = client.PostAsync(new Uri(url), content).Result;
                    string result = response.Content.ReadAsStringAsync().Result;
                    respJson = "返回:{" + result + "}";

                    JObject JObject2 = doDecAndVerify(result);
                    respJson = respJson + "解密后结果:{" + JsonConvert.SerializeObject(JObject2) + "}";
                    return JObject2;

                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success and on failure, logging under code 9999 with the request and
                // response text gathered so far.
                YBLogger.Log(9999, "调用东软平台医保接口ID(" + infno + ")，接口名称(" + infoName + ")，东软平台接口返回:", reqJson, respJson);
            }
        }

        /// <summary>
        /// 加密签名
        /// </summary>
        /// <param name="request"></param>
        /// <param name="inputJson"></param>
        static void doEncAndSign(PreFlowRequest request, string inputJson)
        {
            // Header fields are set before signing because the signed object is built from the
            // serialized request. The timestamp uses local time.
            request.AppId = appId;
            request.Version = "3.0.1.1";    //接口版本号  参见接口文档
            request.EncType = "1";   //    1  国密   2 AES
            request.SignType = "1";  //    1  国密   2 RSA
            request.Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            try
            {
                string encData = PreFlowSMUtil.Encrypt(inputJson, appId, appSecret);
                request.EncData = encData;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // At this point EncData is set but SignData is not, so the signature is computed over
            // the request as it stood before SignData.
            string requestJson = JsonConvert.SerializeObject(request);

            JObject requestObj = JObject.Parse(requestJson);
            try
            {
                // The plaintext input is added as "input" only to the copy being signed. The
                // signature therefore covers the plaintext, while the posted request carries only
                // the ciphertext.
                requestObj.Add("input", JObject.Parse(inputJson));
                string sign = PreFlowSMUtil.Sign(requestObj, appSecret, privateKey); //国密sm3withsm2验签
                request.SignData = sign;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Throws with the server's message on a nonzero status, then decrypts encData, verifies
        /// signData and returns only the decrypted payload, without the envelope fields.
        /// </summary>
        static JObject doDecAndVerify(string result)
        {
            JObject resultObj = JObject.Parse(result);

            if (resultObj.Value<int>("status") != 0)
            {
                throw new Exception(resultObj.Value<string>("message"));
            }
            // signData and encData are removed, and the decrypted data is added as "input". This
            // rebuilds the same shape that doEncAndSign signs, which the verification needs.
            string signData = resultObj.Value<string>("signData");
            resultObj.Remove("signData");
            string encData = resultObj.Value<string>("encData");
            resultObj.Remove("encData");
            JObject dataObj = null;

            try
            {
                dataObj = JObject.Parse(PreFlowSMUtil.Decrypt(encData, appId, appSecret));  //国密sm4解密
                resultObj.Add("input", dataObj);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            try
            {
                // Verification runs after decryption because the signature covers the plaintext
                // "input".
                if (false == PreFlowSMUtil.Verify(resultObj, appSecret, publicKey, signData))//验签
                {
                    throw new Exception("验签失败");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataObj;
        }
        #endregion

        #region 查找科室医保编码
        /// <summary>
        /// Returns the current user id when the list is null or the id is empty, and the id itself
        /// when no department matches. A match returns NhCode when the parameter is not "0" and
        /// SysCode when it is "0"; either can be null.
        /// </summary>
        string FindDeptYBCodeById(string id)
        {

            if (_allDeptList == null || string.IsNullOrEmpty(id))
            {
                return Common.His.his.UserId.ToString();
            }

            // Matches by converting each Id to a string and comparing it with the given id.
            var findIndex = _allDeptList.Find(t => t.Id + "" == id);
            if (findIndex != null)
            {
                if (!string.Equals(sysParam100272Arr[0], "0"))
                {
                    return findIndex.NhCode?.ToString();
                }
                return findIndex.SysCode?.ToString();
            }
            return id;
        }
        #endregion

        #region DataGrid的双击事件
        internal void DataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (SelRegisterItem == null)
                    return;
                // currYbGrxx is assigned before the confirmation prompt, so it stays changed even
                // if the user declines.
                currYbGrxx = SelRegisterItem;
                //确认当前病人信息导入
                if (MessageBox.Show(string.Format("已选择【{0}】，请点【确认】按钮！", currYbGrxx.PsnName), "当前病人", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    return;
                //清空界面
                this.ClearPatientView();
                //赋值病人基本信息
                PatientName = currYbGrxx.PsnName;
                SelSexValue = currYbGrxx.Sex;
                ShenFenZhengCode = currYbGrxx.Certno;
                BingRenAge = currYbGrxx.Age;
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Warning);
            }
        }
        #endregion

        #region 条件搜索
        /// <summary>
        /// Name and Certno are matched against QueryKey case-sensitively. The code from
        /// PyWbCode.getPyCode is lowercased on both sides, so that match ignores case.
        /// </summary>
        bool FilterRegisterItem(YbTyGrxx01 t)
        {
            return t.PsnName.Contains(QueryKey) || t.Certno.Contains(QueryKey) || PyWbCode.getPyCode(t.PsnName).ToLower().Contains(QueryKey.ToLower());
        }
        #endregion
    }
}
