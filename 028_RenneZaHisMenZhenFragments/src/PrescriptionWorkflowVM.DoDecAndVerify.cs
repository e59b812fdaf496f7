/*
 * Prepares and unpacks encrypted prescription-flow messages. doEncAndSign fills a request's header
 * fields, encrypts the JSON payload into EncData and signs the header together with the plaintext
 * payload. doDecAndVerify reverses this for a response: it checks the result code, decrypts
 * encData, rebuilds the same header-plus-data shape and verifies signData before returning the
 * decrypted payload.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Fragments.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 处方流转
    /// </summary>
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        private static void doEncAndSign(PreFlowRequest request, string inputJson)
        {
            request.AppId = appId;
            request.Version = "1.0.0";
            request.EncType = "AES";
            request.SignType = "SM2";
            // Local time formatted as 14 digits with no separators.
            request.Timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            string encData;
            try
            {
                encData = PreFlowSMUtil.Encrypt(inputJson, appId, appSecret);
                request.EncData = encData;
            }
            catch (Exception e)
            {
                throw e;
            }

            // EncData must already be set here, because the signature covers the serialized
            // request fields plus the plaintext payload added under "data".
            JObject jObj = JObject.Parse(JsonConvert.SerializeObject(request));
            try
            {
                jObj.Add("data", JObject.Parse(inputJson));
                string signData = PreFlowSMUtil.Sign(jObj, appSecret, privateKey);
                request.SignData = signData;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private static JObject doDecAndVerify(string result)
        {
            JObject jObj = JObject.Parse(result);
            // A nonzero code throws with the response's message before any decryption is
            // attempted.
            if (jObj.Value<int>("code") != 0)
            {
                throw new Exception(jObj.Value<string>("message"));
            }
            string signData = jObj.Value<string>("signData");
            // signData and encData are taken out so that the verified object has the signed shape,
            // header fields plus plaintext under "data".
            jObj.Remove("signData");
            string encData = jObj.Value<string>("encData");
            jObj.Remove("encData");

            JObject json_data = null;
            try
            {
                json_data = JObject.Parse(PreFlowSMUtil.Decrypt(encData, appId, appSecret));
                jObj.Add("data", json_data);
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                // A failed check throws a signature-failure exception.
                if (!PreFlowSMUtil.Verify(jObj, appSecret, publicKey, signData))
                {
                    throw new Exception("验签不通过");
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return json_data;
        }

        /// <summary>
        /// 查询处方详情
        /// </summary>
        /// <param name="mdtrtInfo">当前就诊id</param>
        private async void LoadDrugDetails(PwMdtrtInfo mdtrtInfo)
        {
            // Detail loading is handed entirely to LoadRetailDetailInfos.
            LoadRetailDetailInfos(mdtrtInfo);
        }
    }
}
