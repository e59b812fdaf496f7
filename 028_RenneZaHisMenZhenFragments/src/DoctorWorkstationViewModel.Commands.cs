using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Fragments.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
	/// <summary>
	/// 医生工作站界面视图模型
	/// </summary>
	public partial class DoctorWorkstationViewModel : ListViewModel<object>
	{
		#region Properties

		public DoctorWorkstationFragment Fragment
		{
			get { return asx; }
			internal set { asx = value; }
		}

		/// <summary>
		/// 查看所有人
		/// </summary>
		public bool IsViewAllDoctor
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// 显示查看所有人
		/// </summary>
		public bool IsShowViewAllDoctor
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// 隐藏加
		/// </summary>
		public bool IsHideAdd
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// 是否显示互认单
		/// </summary>
		public bool IsShowTabHGuid
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// 是否显示处方流转单
		/// </summary>
		public bool IsShowTabPFlow
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// 是否显示冻结
		/// </summary>
		public bool IsShowFreez
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		public bool IsShowJWReport
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// 是否启用CRB
		/// </summary>
		public bool IsEnableCRB
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}

        /// <summary>
        /// 是否新增住院申请button按钮
        /// </summary>
        public bool IsHasZhuYuanShenQing
        {
            get { return this.GetBool(); }
            set { this.SetValue(value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// 查询病人命令
        /// </summary>
        public ActionCommand CommandQueryPatient
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 新增病人命令
		/// </summary>
		public ActionCommand CommandAddPatient
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 接诊命令
		/// </summary>
		public ActionCommand CommandJieZhen
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 保存病人命令
		/// </summary>
		public ActionCommand CommandSavePaitent
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 查询病人详情命令
		/// </summary>
		public ActionCommand CommandPatientDetail
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 删除病人命令
		/// </summary>
		public ActionCommand CommandDelPatient
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 取消接诊命令
		/// </summary>
		public ActionCommand CommandQuXiaoJieZhen
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 结束就诊命令
		/// </summary>
		public ActionCommand CommandJieSuJiuZhen
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 个人健康命令
		/// </summary>
		public ICommand CommandHealthInfo
		{
			get { return (ICommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 恢复诊疗命令
		/// </summary>
		public ActionCommand CommandHuiFuJiuZhen
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 复诊就诊命令
		/// </summary>
		public ActionCommand CommandFuZhen
		{
			get { return (ActionCommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 广州分码验证
		/// </summary>
		public ICommand CommandGzHealthCodeVerify
		{
			get { return (ICommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 新增门诊病历
		/// </summary>
		public ICommand CommandAddMzCase
		{
			get { return (ICommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 删除门诊病历
		/// </summary>
		public ICommand CommandDeleteMzCase
		{
			get { return (ICommand) GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 门诊病历重新生成
		/// </summary>
		public ICommand CommandReloadMzCase
		{
			get { return (ICommand) GetValue(); }
			set { SetValue(value); }
		}

		#endregion

        #region 方法

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static JObject CallService(string infno, string infoName, IDictionary<string, object> input,string insuplc_admdvs = "")
        {
            // Branch on the first entry of sysParam100272Arr: one path goes through the HuaXin
            // plugin, the other through the HTTP platform. The array must hold at least one entry,
            // or this indexing throws.
            if (string.Equals(sysParam100272Arr[0], "希"))
            {
                YBService ser = YBService.New(HuaXinYbPlug.ID, true);
                // Envelope fields are moved out of the caller's dictionary and into the top level.
                // Whatever keys remain travel under "data". The caller's input is changed in place
                // and loses these keys.
                var inputNew = new Dictionary<string, object>();
                //参保地
                if (input.ContainsKey("insuplc_admdvs"))
                {
                    inputNew["insuplc_admdvs"] = input["insuplc_admdvs"];
                    input.Remove("insuplc_admdvs");
                }
                //就诊凭证类型
                if (input.ContainsKey("mdtrt_cert_type"))
                {
                    inputNew["mdtrt_cert_type"] = input["mdtrt_cert_type"];
                    input.Remove("mdtrt_cert_type");
                }
                //人员证件号
                if (input.ContainsKey("mdtrt_cert_no"))
                {
                    inputNew["mdtrt_cert_no"] = input["mdtrt_cert_no"];
                    input.Remove("mdtrt_cert_no");
                }
                inputNew["data"] = input;

                string output = "";
                YBException ex = HuaXinYbPlug.CallService(ser.Context, infno, infoName, inputNew, ref output, insuplc_admdvs, false, "");
                // The plugin reports failure by returning an exception, not by throwing one. It is
                // rethrown here so callers see the failure.
                if (ex != null) { throw ex; }

                // For 1101 the reply's "data" is an array and only its first element is returned.
                // An empty array makes this indexing throw.
                if (string.Equals(infno, "1101"))
                    return JObject.Parse(output).Value<JArray>("data")[0].ToObject<JObject>();
                else
                    return JObject.Parse(output).Value<JObject>("data");
            }
            else
            {
                // These start empty so the finally block can log whatever stage was reached. A
                // failure before the request is built logs empty text.
                var pLogInput = "";
                var pLogOutPut = "";
                try
                {
                    var source = JsonConvert.SerializeObject(input);
                    var requestEncData = new PreFlowRequest();
                    // This must run before the envelope is serialized, because requestJson has to
                    // carry EncData and SignData.
                    doEncAndSign(requestEncData, source);
                    var url = epc_url + "/api/" + infno;
                    var requestJson = JsonConvert.SerializeObject(requestEncData);
                    pLogInput = "调用西药上传接口url=" + url + "||明文=" + source + "||密文" + requestJson;
                    byte[] ss_data = Encoding.UTF8.GetBytes(requestJson);
                    HttpContent content = new ByteArrayContent(ss_data);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    // The header is sent only when an API key is configured.
                    if (!string.IsNullOrWhiteSpace(API_KEY))
                        content.Headers.Add("API_KEY", API_KEY);
                    using (var client = new HttpClient())
                    {
                        client.Timeout = TimeSpan.FromSeconds(120);
                        // This blocks the calling thread for up to the 120-second timeout. Only
                        // the body is read. The retcode check in doDecAndVerify decides whether
                        // the call succeeded.
                        var result = client.PostAsync(new Uri(url), content).Result.Content.ReadAsStringAsync().Result;
                        pLogOutPut = "接口返回结果密文：" + result;
                        var resultJObject = doDecAndVerify(result);
                        // The output log is built in two steps, so a failed decrypt or verify
                        // still leaves the ciphertext in the log.
                        pLogOutPut = pLogOutPut + "||接口返回结果明文：" + JsonConvert.SerializeObject(resultJObject);
                        return resultJObject;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    //写入医保日志
                    YBLogger.Log(9999, "调用西药接口" + infno + infoName, pLogInput, pLogOutPut);
                }
            } 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void doEncAndSign(PreFlowRequest request, string inputJson)
        {
            // Envelope fields are set before signing because the signature covers them. The
            // timestamp is local time as 17 digits, down to milliseconds.
            request.AppId = appId;
            request.Version = "2.0";
            request.EncType = "SM4";
            request.SignType = "SM2";
            request.Timestamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            string encData;
            try
            {
                encData = PreFlowSMUtil.Encrypt(inputJson, appId, appSecret);
                request.EncData = encData;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // The signed object is the envelope as serialized now, with EncData set and SignData
            // not yet assigned. The plaintext is added under "data". Moving EncData after this
            // line would leave it out of the signature.
            var grpStd0601Prop = JObject.Parse(JsonConvert.SerializeObject(request));
            string signature;
            try
            {
                grpStd0601Prop.Add("data", JObject.Parse(inputJson));
                signature = PreFlowSMUtil.Sign(grpStd0601Prop, appSecret, privateKey);
                request.SignData = signature;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static JObject doDecAndVerify(string result)
        {
            // A nonzero retcode is raised with the platform's retmsg before any decryption is
            // attempted.
            var json = JObject.Parse(result);
            if (json.Value<int>("retcode") != 0)
            {
                throw new Exception(json.Value<string>("retmsg"));
            }
            // signData and encData are removed, and the plaintext is then added as "data". This
            // rebuilds the same shape that doEncAndSign signs: envelope fields plus plaintext.
            var signature = json.Value<string>("signData");
            json.Remove("signData");

            var encResult = json.Value<string>("encData");
            json.Remove("encData");

            JObject data = null;
            try
            {
                // Decryption must come before verification because the signature is checked over
                // the plaintext.
                data = JObject.Parse(PreFlowSMUtil.Decrypt(encResult, appId, appSecret));
                json.Add("data", data);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            try
            {
                if (!PreFlowSMUtil.Verify(json, appSecret, publicKey, signature))
                {
                    throw new Exception("验签失败");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Only the decrypted payload is returned, not the envelope.
            return data;
        }
        #endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string FindDeptYBCodeById(string id)
		{
			// With no department list or an empty id, the current user's id is returned instead of
			// a department code.
			if (_allDeptList == null || string.IsNullOrEmpty(id))
			{
				return RenneZa.His.Common.His.his.UserId.ToString();
			}
			var cachedDepartment = _allDeptList.Find(d => string.Equals(d.Id, id));
			if (cachedDepartment != null)
			{
                // The code field follows the same branch as CallService: SysCode on one path,
                // NhCode on the other. A department without that code yields null.
                if (string.Equals(sysParam100272Arr[0], "希"))
                return cachedDepartment.SysCode != null ? cachedDepartment.SysCode.ToString() : null;
                else
                return cachedDepartment.NhCode != null ? cachedDepartment.NhCode.ToString() : null;
            }
			// An id not in the list is returned unchanged.
			return id;
		}

		public DoctorWorkstationViewModel()
		{
            FileName = "DoctorWorkstationViewModel";

            //上传病历接口[医保]
            uploadChk = "0101";
            //医保处方签到
            rxFixmedinsSign = "1318";
            //医保处方上传
            rxFileUpld = "1314";
            //医保处方撤销
            rxUndo = "1319";
            //门特病人处方信息
            rxChkInfoQuery = "MzClmBscItemQuery";
            //根据医保处方编号查询门特处方
            rxSetlInfoQuery = "1315";
            showTips = true;
            _CanReloadCaseDoc = true;
            PreMainTabIndex = -1;
        }

        #region Toogle按钮事件
#if false // another version's CommandRuYuanShenQing: nothing calls it; it names OnRuYuanShenQing, which no part has
        /// <summary>
        /// 入院申请
        /// </summary>
        public ICommand CommandRuYuanShenQing
        {
            get
            {
                // Each read of this property builds a new ActionCommand. Unlike the stored
                // commands above, no instance is kept between bindings.
                return new ActionCommand(OnRuYuanShenQing, 500, null);
            }
        }
#endif

#if false // another version's CommandRuYuanCancel: nothing calls it; it names OnRuYuanCancel, which no part has
        /// <summary>
        /// 入院申请撤销
        /// </summary>
        public ICommand CommandRuYuanCancel
        {
            get
            {
                return new ActionCommand(OnRuYuanCancel, 500, null);
            }
        }
#endif

#if false // another version's CommandLiShiJiuZhenRec: nothing calls it; it names OnLiShiJiuZhenRec, which no part has
        /// <summary>
        /// 历史就诊
        /// </summary>
        public ICommand CommandLiShiJiuZhenRec
        {
            get
            {
                return new ActionCommand(OnLiShiJiuZhenRec, 500, null);
            }
        }
#endif
#if false // another version's CommandResetHouZhenStatus: nothing calls it; it names OnResetHouZhenStatus, which no part has
        /// <summary>
        /// 重置候诊状态
        /// </summary>
        public ICommand CommandResetHouZhenStatus
        {
            get
            {
                return new ActionCommand(OnResetHouZhenStatus, 500, null);
            }
        }
#endif
#if false // another version's CommandGoZYGZSK: nothing calls it; it names OnGoZYGZSK, which no part has
        /// <summary>
        /// Like the other commands in this region, a new command is created on every read.
        /// </summary>
        public ICommand CommandGoZYGZSK
        {
            get
            {
                return new ActionCommand(OnGoZYGZSK, 500, null);
            }
        }
#endif
#if false // another version's CommandHistoryMedicationQuery: nothing calls it; it names OnHistoryMedicationQuery, which no part has
        /// <summary>
        /// 历史用药查询
        /// </summary>
        public ICommand CommandHistoryMedicationQuery
        {
            get
            {
                return new ActionCommand(OnHistoryMedicationQuery, 500, null);
            }
        }
#endif

        /// <summary>
        /// 转诊
        /// </summary>
        public ICommand CommandZhuanZhen
        {
            get
            {
                return new ActionCommand(evtZhuanZhenShenQingCmd_excute, 500, null);
            }
        }

        /// <summary>
        /// 健康档案
        /// </summary>
        public ICommand CommandJianKangDangAn
        {
            get
            {
                return new ActionCommand(evtLiShiSqdCmd_excute, 500, null);
            }
        }
        #endregion
    }
}
