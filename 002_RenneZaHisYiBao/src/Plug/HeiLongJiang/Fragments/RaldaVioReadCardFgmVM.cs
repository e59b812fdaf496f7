/*
 * Drives a read-card dialog that gets an insured person's credential in one of three ways and then
 * hands the view model to host-supplied callbacks for each query. OnReadCardCommand picks the
 * source from MDTRT_CERT_TYPE (an electronic voucher query, an ID-card reader, or a card reader
 * that needs CARD_PWD). It fills the credential and person fields, then calls OnQueryCommand,
 * which checks the fields and invokes OnQueryPatients. Every other query command first reads a
 * card if BASEINFO is null and checks its own inputs before invoking its callback. Validate lets
 * the dialog close only once SelectedPatient has been set through SelectedINSUINFO.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
	/// <summary>
	/// 读卡
	/// </summary>
	public class RaldaVioReadCardFgmVM : ModalViewModel
	{
		/// <summary>
		/// Static, so every instance shares it; the constructor overwrites it for all instances
		/// whenever the module parameter is non-blank.
		/// </summary>
		public static string REQUEST_URL = "http://localhost:8085/easywin_post/EProvider?";
		private Dictionary<String, String> EcErrDict;
        /// <summary>
        /// Set per read in OnReadCardCommand and passed to RaldaVioReadEc.EcQuery on the "01" path.
        /// </summary>
        bool isFace = false;

		/// <summary>
		/// Native entry point with ANSI strings and stdcall; the result text is written into the
		/// caller-supplied StringBuilder, so that buffer must be sized before the call.
		/// </summary>
		[DllImport("Libs/NationECCode.dll", EntryPoint = "NationEcTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr NationEcTrans(string requestUrl, string inputData, StringBuilder outData);

		/// <summary>
		/// Every command is bound to its handler here, and IsHaErBinCard comes from configuration
		/// (default false) before any card is read.
		/// </summary>
		public RaldaVioReadCardFgmVM()
		{
			Title = "读卡";
			ReadCardCommand = new ActionCommand(OnReadCardCommand, 500);
			QueryCommand = new ActionCommand(OnQueryCommand, 500);
			QueryManTeCommand = new ActionCommand(OnQueryManTeCommand, 500);
			CheckDaiYuCommand = new ActionCommand(OnCheckDaiYuCommand, 500);
			LeiJiSearchCommand = new ActionCommand(OnLeiJiSearchCommand, 500);
			IsHaErBinCard = HisConfiguration.GetBoolConfig("IsHaErBinCard", false);
			SearchCommand5205 = new ActionCommand(OnSearchCommand5205, 500);
			SearchCommand5302 = new ActionCommand(OnSearchCommand5302, 500);
			SearchCommand5303 = new ActionCommand(OnSearchCommand5303, 500);
			SearchCommand5304 = new ActionCommand(OnSearchCommand5304, 500);
			// A blank or whitespace module parameter leaves REQUEST_URL at its current value.
			string url = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100273, "", false);
			if (!string.IsNullOrWhiteSpace(url))
			{
				REQUEST_URL = url;
			}
		}

        #region buqi

        public ICommand ReadCardCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}

		public Dictionary<string, string> MDTRT_CERT_TYPE_MAP
		{
			get { return (Dictionary<string, string>)GetValue(); }
			set { SetValue(value); }
		}

		public string MDTRT_CERT_TYPE
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// Typing a valid identity number switches the dialog to ID-card mode: type "02", person
		/// type "01", and CERTNO copied from the number.
		/// </summary>
		public string MDTRT_CERT_NO
		{
			get { return GetString(); }
			set
			{
				SetValue(value);
				// IsReadingCard stops the card-read paths, which assign this property themselves,
				// from having their credential type overwritten mid-read; empty values, such as
				// those set by NewPatientInfo, never trigger the switch.
				if (!IsReadingCard && !string.IsNullOrEmpty(value) && HisUtils.CheckIdentityCardNumber(value).IsSuccess)
				{
					MDTRT_CERT_TYPE = "02";
					PSN_CERT_TYPE = "01";
					CERTNO = value;
				}
			}
		}

		public string CARD_SN
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		public string CARD_PWD
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		public string EcQrCode
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		public string InsuOrg
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		#endregion


		public Dictionary<string, string> PSN_CERT_TYPE_MAP
		{
			get { return (Dictionary<string, string>)GetValue(); }
			set { SetValue(value); }
		}

		public string PSN_CERT_TYPE
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		public string CERTNO
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		public string PSN_NAME
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// Passed to RaldaVioReadCard.ReadCard on the card-reader path.
		/// </summary>
		public bool IsHaErBinCard
		{
			get { return GetBool(); }
			set { SetValue(value); }
		}

		public DateTime? BEGNTIME
		{
			get { return (DateTime?)GetValue(); }
			set { SetValue(value); }
		}

		public ICommand QueryCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 基本信息
		/// </summary>
		public JObject BASEINFO
		{
			get { return (JObject)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 身份信息
		/// </summary>
		public JArray IDETINFO
		{
			get { return (JArray)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 选中的身份信息
		/// </summary>
		public JObject SelectedIDETINFO
		{
			get { return (JObject)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 参保信息
		/// </summary>
		public JArray INSUINFO
		{
			get { return (JArray)GetValue(); }
			set
			{
				SetValue(value);
			}
		}
		/// <summary>
		/// 选中的参保信息
		/// </summary>
		public JObject SelectedINSUINFO
		{
			get { return (JObject)GetValue(); }
			set
			{
				SetValue(value);
				// Selection is matched by position: INSUINFO and Patients must be parallel lists.
				// Picking the entry at index 1 selects Patients[1]; if INSUINFO is null or the
				// object is not in it, the comparison is false and SelectedPatient is cleared.
				if (INSUINFO?.IndexOf(value) > -1)
				{
					SelectedPatient = Patients[INSUINFO.IndexOf(value)];
				}
				else
				{
					SelectedPatient = null;
				}
			}
		}

		/// <summary>
		/// Kept in a plain field rather than the base class store that the other properties use.
		/// </summary>
		List<YBPatient> patients;

		public List<YBPatient> Patients
		{
			get { return patients; }
			set { patients = value; }
		}

		public YBPatient SelectedPatient
		{
			get { return (YBPatient)GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// Device text passed unchanged to RaldaVioReadCard.ReadCard; nothing in this class assigns
		/// it.
		/// </summary>
		string devInfo;

		public string DevInfo
		{
			get { return devInfo; }
			set { devInfo = value; }
		}

        /// <summary>
        /// Host-supplied handlers, each given this view model; an unset one makes its command do
        /// nothing after validation.
        /// </summary>
        public System.Action<RaldaVioReadCardFgmVM> OnQueryPatients;
		public System.Action<RaldaVioReadCardFgmVM> OnQueryManTe;
		public System.Action<RaldaVioReadCardFgmVM> OnCheckDaiYu;
		public System.Action<RaldaVioReadCardFgmVM> OnQueryLeiJi;
		public System.Action<RaldaVioReadCardFgmVM> OnQuery5205;
		public System.Action<RaldaVioReadCardFgmVM> OnQuery5302;
		public System.Action<RaldaVioReadCardFgmVM> OnQuery5303;
		public System.Action<RaldaVioReadCardFgmVM> OnQuery5304;


		public ICommand QueryManTeCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}


		public JArray FEEDETAIL
		{
			get { return (JArray)GetValue(); }
			set { SetValue(value); }
		}

		public JObject SelectedFEEDETAIL
		{
			get { return (JObject)GetValue(); }
			set { SetValue(value); }
		}

		public List<object> TRTINFO
		{
			get { return (List<object>)GetValue(); }
			set { SetValue(value); }
		}

		public dynamic SelectedTRTINFO
		{
			get { return GetValue(); }
			set { SetValue(value, nameof(SelectedTRTINFO)); }
		}

		public ICommand CheckDaiYuCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}

		public Dictionary<string, string> MED_TYPE_Map
		{
			get { return (Dictionary<string, string>)GetValue(); }
			set { SetValue(value); }
		}

		public string MED_TYPE
		{
			get { return GetString(); }
			set { SetValue(value); }
		}



        #region YanTai

        /// <summary>
        /// True only while OnReadCardCommand runs; it is reset in its finally block even when the
        /// read fails.
        /// </summary>
        public bool IsReadingCard { get; set; }
        public ICommand LeiJiSearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public DateTime? CUM_YM
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public List<object> CUMINFO
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        public dynamic SelectedCUMINFO
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedCUMINFO)); }
        }
        public ICommand SearchCommand5205
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public DateTime? BEGNTIME_5205
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public DateTime? ENDTIME_5205
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public List<object> FEEDETAIL5205
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic Selected5205
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(Selected5205)); }
        }
        public Dictionary<string, string> BIZ_APPY_TYPE_Map
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string BIZ_APPY_TYPE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public ICommand SearchCommand5302
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public List<object> PSNFIXMEDIN
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic SelectedPSNFIXMEDIN
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedPSNFIXMEDIN)); }
        }
        public DateTime? BEGNTIME_5303
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public DateTime? ENDTIME_5303
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand SearchCommand5303
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public List<object> DATA5303
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic Selected5303
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(Selected5303)); }
        }
        public DateTime? BEGNTIME_5304
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public DateTime? ENDTIME_5304
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand SearchCommand5304
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public List<object> REFMEDIN
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic SelectedREFMEDIN
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedREFMEDIN)); }
        }

        public Dictionary<string, string> OPT_TYPE_Map
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string OPT_TYPE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string CARD_PWD_OLD
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string CARD_PWD_NEW
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public ICommand UpdatePasswordCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isMenZhen"></param>
        public void Init(bool isMenZhen = true)
        {
            try
            {
                #region 初始化下拉框

                // Each list comes from RaldaVioYbPlug.GetMapByField by field name; defaults are
                // set after their maps so the selections can be matched.
                MDTRT_CERT_TYPE_MAP = RaldaVioYbPlug.GetMapByField("MDTRT_CERT_TYPE");
                PSN_CERT_TYPE_MAP = RaldaVioYbPlug.GetMapByField("PSN_CERT_TYPE");
                MED_TYPE_Map = RaldaVioYbPlug.GetMapByField("MED_TYPE");
                // The default medical type depends only on the isMenZhen argument: "11" when true,
                // "21" when false.
                MED_TYPE = isMenZhen ? "11" : "21";
                MDTRT_CERT_TYPE = "03";
                CUM_YM = DateTime.Now;
                BIZ_APPY_TYPE_Map = RaldaVioYbPlug.GetMapByField("BIZ_APPY_TYPE");
                OPT_TYPE_Map = RaldaVioYbPlug.GetMapByField("OPT_TYPE");
                OPT_TYPE = "02";

                #endregion

                // Runs after the defaults; it leaves MDTRT_CERT_TYPE and MED_TYPE alone, so the
                // "03" and isMenZhen defaults survive the clear.
                NewPatientInfo();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化加载失败，" + ex.Message);
            }
        }

        /// <summary>
        /// 清除信息
        /// </summary>
        private void NewPatientInfo()
		{
			// Setting an empty credential number does not trigger the identity-number switch in
			// its setter.
			MDTRT_CERT_NO = "";
			CARD_SN = "";
			CARD_PWD = "";
			PSN_CERT_TYPE = "";
			CERTNO = "";
			PSN_NAME = "";
			BEGNTIME = null;
			IDETINFO = null;
			SelectedIDETINFO = null;

			// INSUINFO is cleared first, so clearing the selection afterwards also clears
			// SelectedPatient; BASEINFO, Patients, EcQrCode and InsuOrg are not touched.
			INSUINFO = null;
			SelectedINSUINFO = null;
		}


        /// <summary>
        /// Called directly by the other commands with a null argument; it shows errors instead of
        /// rethrowing, so those callers go on to their own BASEINFO check.
        /// </summary>
        internal void OnReadCardCommand(object obj)
        {
            IsReadingCard = true;
            try
            {
                #region 参数效验


				// Reset on each call so a voucher read started without the "FACE" argument does
				// not reuse an earlier face setting.
				isFace = false;
                //人脸
                if ("FACE".Equals(obj))
                {
                    MDTRT_CERT_TYPE = "01";
                    isFace = true;
				}

                if (string.IsNullOrWhiteSpace(MDTRT_CERT_TYPE))
                {
                    throw new Exception("请选择凭证类型");
                }

                #endregion
                // Each branch ends by calling OnQueryCommand once the person fields are filled, so
                // a successful read leads straight to OnQueryPatients.
                if ("01".Equals(MDTRT_CERT_TYPE))
                {
                    YBEcBaseInfo baseInfo = RaldaVioReadEc.EcQuery(isFace);
                    MDTRT_CERT_NO = baseInfo.EcToken;
                    PSN_NAME = baseInfo.UserName;
                    CERTNO = baseInfo.IdNo;
                    PSN_CERT_TYPE = baseInfo.IdType;
                    CARD_SN = "";
                    EcQrCode = baseInfo.EcQrCode;
                    InsuOrg = baseInfo.InsuOrg;
                    OnQueryCommand(null);
                }
                else if ("02".Equals(MDTRT_CERT_TYPE))
                {
                    // The reader device comes from the "IdCardReaderUsb" setting, with an empty
                    // string as the default.
                    var util = ICCardUtil.New(HisConfiguration.GetConfig("IdCardReaderUsb", ""));
                    // The fields and the query are set inside this handler, so they are only
                    // filled when the reader raises ReadICCardComplete.
                    util.ReadICCardComplete += (cardInfo, port) =>
                    {
                        this.MDTRT_CERT_NO = cardInfo.IDC;
                        this.PSN_NAME = cardInfo.Name;
                        this.CERTNO = cardInfo.IDC;
                        this.PSN_CERT_TYPE = "01";
                        this.CARD_SN = "";
                        OnQueryCommand(null);
                    };
                    // The handler must be attached before this call, or a completed read would go
                    // unhandled.
                    util.ReadICCard(0);
                }
                else
                {
                    #region 参数效验

                    if (string.IsNullOrWhiteSpace(CARD_PWD))
                    {
                        throw new Exception("请输入数据确认码");
                    }

                    #endregion

                    // The card path requires CARD_PWD and stores the card identification code in
                    // CARD_SN, which OnQueryCommand checks for type "03".
                    RaldaVioCardInfo card = RaldaVioReadCard.ReadCard(DevInfo, CARD_PWD, IsHaErBinCard, 3);

                    MDTRT_CERT_NO = card.CardNo;
                    PSN_NAME = card.Name;
                    CERTNO = card.IDCard;
                    PSN_CERT_TYPE = "01";
                    CARD_SN = card.CardIdentificationCode;
                    OnQueryCommand(null);
                }
            }
            catch (Exception ex)
            {
                // The stack trace is appended to the message shown to the user.
                ShowErrorMsg("查询参保信息失败:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                IsReadingCard = false;
            }
		}

		private void OnQueryCommand(object obj)
		{
			#region 效验

			// Each failed check shows a message and returns without throwing, so
			// OnReadCardCommand's catch never sees these cases.
			if (String.IsNullOrEmpty(MDTRT_CERT_TYPE))
			{
				ShowErrorMsg("凭证类型不能为空");
				return;
			}

			if (String.IsNullOrEmpty(MDTRT_CERT_NO))
			{
				ShowErrorMsg("凭证号不能为空");
				return;
			}

			if (String.IsNullOrEmpty(PSN_CERT_TYPE))
			{
				ShowErrorMsg("人员证件类型不能为空");
				return;
			}

            // Rules per credential type: "03" needs the card identification code and CARD_PWD.
            // "01" and "02" need only the common fields above.
            if ("03".Equals(MDTRT_CERT_TYPE) && string.IsNullOrEmpty(CARD_SN))
			{
				ShowErrorMsg("卡识别码不能为空");
				return;
			}

			if ("03".Equals(MDTRT_CERT_TYPE) && string.IsNullOrEmpty(CARD_PWD))
			{
				ShowErrorMsg("读卡时数据认证码不能为空");
				return;
			}
            #endregion

				// Exceptions from this handler are not caught here, but reach OnReadCardCommand's
				// catch when the call came from a card read.
				OnQueryPatients?.Invoke(this);
		}

		/// <summary>
		/// If no base info is held yet, it reads with the current credential type and checks again;
		/// a read that leaves BASEINFO null shows a single message and stops.
		/// </summary>
		private void OnQueryManTeCommand(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			// This check repeats the one above on purpose: the read may have filled BASEINFO
			// through the callbacks it invokes.
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}

			// Unlike the search commands, exceptions from this handler are not caught in this
			// method.
			OnQueryManTe?.Invoke(this);

		}

		private void OnCheckDaiYuCommand(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}

			OnCheckDaiYu?.Invoke(this);
		}

		private void OnLeiJiSearchCommand(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}
			// The accumulation month starts at the current date from Init, so this fails only if
			// it was cleared.
			if (!CUM_YM.HasValue)
			{
				ShowErrorMsg("请选择累计就诊年月");
				return;
			}

			// Handler exceptions are shown with the "查询失败" prefix rather than passed on to the
			// command.
			try
			{

				OnQueryLeiJi?.Invoke(this);
			}
			catch (Exception ex)
			{
				ShowErrorMsg("查询失败：" + ex.Message);
			}
		}

		private void OnSearchCommand5205(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}
			// Both dates are required; their order is not checked here.
			if (!BEGNTIME_5205.HasValue || !ENDTIME_5205.HasValue)
			{
				ShowErrorMsg("请选择开始日期和结束日期");
				return;
			}
			try
			{

				OnQuery5205?.Invoke(this);
			}
			catch (Exception ex)
			{
				ShowErrorMsg("查询失败：" + ex.Message);
			}
		}

		private void OnSearchCommand5302(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}
			if (BIZ_APPY_TYPE == null || BIZ_APPY_TYPE == null)
			{
				ShowErrorMsg("请选择申请单号和申请类型");
				return;
			}
			try
			{

				// Same read-then-check flow as the other searches, with the handler's exceptions
				// shown as messages.
				OnQuery5302?.Invoke(this);
			}
			catch (Exception ex)
			{
				ShowErrorMsg("查询失败：" + ex.Message);
			}
		}


		private void OnSearchCommand5303(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}
			// Both dates are required; as for 5205, their order is not checked here.
			if (!BEGNTIME_5303.HasValue || !ENDTIME_5303.HasValue)
			{
				ShowErrorMsg("请选择开始日期和结束日期");
				return;
			}
			try
			{

				OnQuery5303?.Invoke(this);
			}
			catch (Exception ex)
			{
				ShowErrorMsg("查询失败：" + ex.Message);
			}
		}

		private void OnSearchCommand5304(object obj)
		{
			if (BASEINFO == null)
			{
				OnReadCardCommand(null);
			}
			if (BASEINFO == null)
			{
				ShowErrorMsg("信息获取失败，请核对信息！");
				return;
			}
			// Only the start date is required; ENDTIME_5304 may be left empty.
			if (!BEGNTIME_5304.HasValue)
			{
				ShowErrorMsg("请选择开始日期");
				return;
			}

			try
			{

				OnQuery5304?.Invoke(this);
			}
			catch (Exception ex)
			{
				ShowErrorMsg("查询失败：" + ex.Message);
			}
		}

		/// <summary>
		/// Base validation runs first, and its failure is returned unchanged.
		/// </summary>
		public override bool Validate()
		{
			if (!base.Validate())
			{
				return false;
			}
			// SelectedPatient is set only through SelectedINSUINFO, so an insurance row must have
			// been picked from a list that has a matching Patients entry.
			if (SelectedPatient == null)
			{
				ClearError();
				// Existing errors are cleared so only this message shows, and it is attached to
				// SelectedINSUINFO so it appears on the insurance selection.
				AddError("请选择参保信息", nameof(SelectedINSUINFO));
				return false;
			}

			return true;
		}
	}
}
