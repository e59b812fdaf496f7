/*
 * View model for a modal patient-lookup dialog. It gathers a visit credential from one of three
 * sources: a scanned code through HuaXinReadEc, an ID card through ICCardUtil, or an insurance
 * card through HuaXinReadCard. It checks the required fields, then passes itself to Action
 * delegates the host assigns. Nothing here assigns BASEINFO or the result lists; this class only
 * reads them, and resets INSUINFO and IDETINFO. Init must run after construction to load the code
 * maps and defaults. Validate keeps the dialog open until a row picked in SelectedINSUINFO has set
 * SelectedPatient.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using Model;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Input;
    using Util;
    using Common.Util;
    using RenneZa.His.Common;
    using RenneZa.Common.Util;
    using Controls;
    /// <summary>
    /// Each ICommand is bound to a private handler. Each query handler first retries card reading
    /// if BASEINFO is null, checks its own inputs and then calls the matching public delegate. The
    /// handlers do nothing beyond an error message when the needed delegate is unassigned or
    /// BASEINFO stays null.
    /// </summary>
    public class HuaXinReadCardFgmVM : ModalViewModel
    {
        static public string REQUEST_URL = "http://ec-gateway.example/";
        private Dictionary<string, string> EcErrDict;
        /// <summary>
        /// Backing field for Patients. Unlike the other properties it is stored directly rather
        /// than through GetValue/SetValue.
        /// </summary>
        private List<YBPatient> gtb;

        /// <summary>
        /// Called by OnQueryCommand only after every credential check passes. If it is unassigned,
        /// a query that passes validation has no effect.
        /// </summary>
        public Action<HuaXinReadCardFgmVM> OnQueryPatients;

        /// <summary>
        /// P/Invoke into a native library using ANSI strings and the stdcall convention. The native
        /// side writes its output into the caller's StringBuilder, so the caller must give it
        /// enough capacity beforehand.
        /// </summary>
        [DllImport("Libs/NationECCode.dll", EntryPoint = "NationEcTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr NationEcTrans(string requestUrl, string inputData, StringBuilder outData);

        public HuaXinReadCardFgmVM()
        {
            #region ===> Properties
            this.Title = "患者查询";
            this.ReadCardCommand = new RenneZa.Common.Command.ActionCommand(this.OnReadCardCommand, 500);
            this.QueryCommand = new RenneZa.Common.Command.ActionCommand(OnQueryCommand, 500);

            this.QueryManTeCommand = new RenneZa.Common.Command.ActionCommand(OnQueryManTeCommand, 500);
            this.CheckDaiYuCommand = new RenneZa.Common.Command.ActionCommand(OnCheckDaiYuCommand, 500);
            this.LeiJiSearchCommand = new RenneZa.Common.Command.ActionCommand(OnLeiJiSearchCommand, 500);
            this.SearchCommand5205 = new RenneZa.Common.Command.ActionCommand(OnSearchCommand5205, 500);
            this.SearchCommand5302 = new RenneZa.Common.Command.ActionCommand(OnSearchCommand5302, 500);
            this.SearchCommand5303 = new RenneZa.Common.Command.ActionCommand(OnSearchCommand5303, 500);
            this.SearchCommand5304 = new RenneZa.Common.Command.ActionCommand(OnSearchCommand5304, 500);

            #endregion
            // REQUEST_URL is static, so any instance built while the system parameter is non-blank
            // changes the URL for every instance. A blank parameter leaves whatever value is
            // already there, including one set by an earlier instance.
            string RequestUrl = HisModule.HisParam<string>(this.ModuleId, HisSysParam.SYS_PA_100273, "");
            if (!string.IsNullOrWhiteSpace(RequestUrl))
            {
                REQUEST_URL = RequestUrl;
            }
        }

        #region ==> Properties Get/Set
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
        /// The setter auto-detects identity numbers typed by hand. When a non-empty value passes
        /// HisUtils.CheckIdentityCardNumber, the credential type becomes "02", the person
        /// certificate type becomes "01" and the number is copied into CERTNO.
        /// </summary>
        public string MDTRT_CERT_NO
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // The IsReadingCard guard stops card-reading paths from having their type
                // switched. For example, the "EC" path sets MDTRT_CERT_TYPE to "01" and then
                // assigns a token here. Because IsReadingCard is true at that point, the type
                // stays "01" even if the token happens to look like an identity number.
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

        public JObject BASEINFO
        {
            get { return (JObject)GetValue(); }
            set { SetValue(value); }
        }

        public JArray IDETINFO
        {
            get { return (JArray)GetValue(); }
            set { SetValue(value); }
        }

        public JObject SelectedIDETINFO
        {
            get { return (JObject)GetValue(); }
            set { SetValue(value); }
        }

        public JArray INSUINFO
        {
            get { return (JArray)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The selected insurance row maps to a patient by position, so Patients must hold one
        /// entry per INSUINFO row, in the same order. For example, picking the row at index 2
        /// selects Patients[2].
        /// </summary>
        public JObject SelectedINSUINFO
        {
            get { return (JObject)GetValue(); }
            set
            {
                SetValue(value);
                // If INSUINFO is null, the lifted comparison with -1 is false. A value not in the
                // array gives -1. In both cases SelectedPatient is cleared.
                if (INSUINFO?.IndexOf(value) > -1)
                    this.SelectedPatient = Patients[INSUINFO.IndexOf(value)];
                else SelectedPatient = null;
            }
        }

		/// <summary>
		/// Read by SelectedINSUINFO through the index into INSUINFO. It is never filled in this
		/// class.
		/// </summary>
		public List<YBPatient> Patients
        {
            get { return gtb; }
            set { gtb = value; }
        }

        /// <summary>
        /// Validate checks this property, so the dialog cannot be confirmed until a row in INSUINFO
        /// has been chosen.
        /// </summary>
        public YBPatient SelectedPatient
        {
            get { return (YBPatient)GetValue(); }
            set { SetValue(value); }
        }

        public string DevInfo { get; set; }

        public ICommand QueryManTeCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public JArray FEEDETAIL
        {
            get
            {
                return (JArray)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public JObject SelectedFEEDETAIL
        {
            get
            {
                return (JObject)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> TRTINFO
        {
            get
            {
                return (List<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// The value is dynamic, so this SetValue call is bound at runtime. The property passes its
        /// own name explicitly, as the other dynamic Selected* properties do.
        /// </summary>
        public dynamic SelectedTRTINFO
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(SelectedTRTINFO));
            }
        }


        public ICommand CheckDaiYuCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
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

        /// <summary>
        /// A plain flag, not a bound property. It is true only while OnReadCardCommand runs, and it
        /// suspends the identity-number detection in the MDTRT_CERT_NO setter.
        /// </summary>
        public bool IsReadingCard { get; set; }

        public ICommand LeiJiSearchCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? CUM_YM
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> CUMINFO
        {
            get
            {
                return (List<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic SelectedCUMINFO
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(SelectedCUMINFO));
            }
        }

        public ICommand SearchCommand5205
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? BEGNTIME_5205
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? ENDTIME_5205
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> FEEDETAIL5205
        {
            get
            {
                return (List<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic Selected5205
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(Selected5205));
            }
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
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> PSNFIXMEDIN
        {
            get
            {
                return (List<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic SelectedPSNFIXMEDIN
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(SelectedPSNFIXMEDIN));
            }
        }

        public DateTime? BEGNTIME_5303
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? ENDTIME_5303
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand SearchCommand5303
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> DATA5303
        {
            get
            {
                return (List<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic Selected5303
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(Selected5303));
            }
        }

        public DateTime? BEGNTIME_5304
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? ENDTIME_5304
        {
            get
            {
                return (DateTime?)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand SearchCommand5304
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> REFMEDIN
        {
            get
            {
                return (List<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic SelectedREFMEDIN
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(SelectedREFMEDIN));
            }
        }

        public Dictionary<string, string> OPT_TYPE_Map
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string OPT_TYPE
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public string CARD_PWD_OLD
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        public string CARD_PWD_NEW
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand UpdatePasswordCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        /// <summary>
        /// Loads the code-to-label maps from HuaXinYbPlug, sets the default selections and then
        /// clears the patient fields. If any step throws, the rest are skipped and only a message
        /// is shown. For example, if the first map fails to load, MED_TYPE and the other defaults
        /// stay unset.
        /// </summary>
        public void Init(bool isMenZhen = true)
        {
            try
            {
                this.MDTRT_CERT_TYPE_MAP = HuaXinYbPlug.GetMapByField("MDTRT_CERT_TYPE");
                this.PSN_CERT_TYPE_MAP = HuaXinYbPlug.GetMapByField("PSN_CERT_TYPE");
                this.MED_TYPE_Map = HuaXinYbPlug.GetMapByField("MED_TYPE");
                // The visit type follows the caller: "1" for the default isMenZhen true, "2"
                // otherwise.
                this.MED_TYPE = isMenZhen ? "1" : "2";
                // Set before NewPatientInfo runs. That method assigns an empty MDTRT_CERT_NO, and
                // the setter skips detection for empty values, so "02" is kept.
                this.MDTRT_CERT_TYPE = "02";

                this.BIZ_APPY_TYPE_Map = HuaXinYbPlug.GetMapByField("BIZ_APPY_TYPE");
                this.OPT_TYPE_Map = HuaXinYbPlug.GetMapByField("OPT_TYPE");
                this.OPT_TYPE = "02";

                this.NewPatientInfo();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("界面初始化错误："+ex.Message);
            }
        }

        /// <summary>
        /// Clears the entered credential and the identity and insurance results. It leaves
        /// BASEINFO, EcQrCode, InsuOrg, the credential type and the per-query result lists
        /// unchanged.
        /// </summary>
        private void NewPatientInfo()
        {
            this.MDTRT_CERT_NO = "";
            this.CARD_SN = "";
            this.CARD_PWD = "";
            this.PSN_CERT_TYPE = "";
            this.CERTNO = "";
            this.PSN_NAME = "";
            this.BEGNTIME = null;
            this.IDETINFO = null;
            this.SelectedIDETINFO = null;
            this.INSUINFO = null;
            // Going through the SelectedINSUINFO setter also clears SelectedPatient.
            this.SelectedINSUINFO = null;
        }

        /// <summary>
        /// obj chooses the source. "EC" or "EC_ZFB" forces the code-scan path. Any other value,
        /// including the null passed by the query handlers, reads with whatever MDTRT_CERT_TYPE is
        /// currently selected. Each branch fills the credential fields and then runs
        /// OnQueryCommand.
        /// </summary>
        internal void OnReadCardCommand(object obj)
        {
            this.IsReadingCard = true;
            try
            {
                // 判断是医保凭证读卡还是身份证读卡
                string ecType = "";
                // Calling Equals on the string literal keeps this safe when obj is null; the
                // result is simply false.
                if ("EC".Equals(obj)|| "EC_ZFB".Equals(obj))
                {
                    MDTRT_CERT_TYPE = "01";
                    ecType = obj.ToString();
                }
                // Thrown so that the catch below reports it alongside every other read failure.
                if (string.IsNullOrWhiteSpace(MDTRT_CERT_TYPE))
                {
                    throw new Exception("请选择就诊凭证类型");
                }

                if ("01".Equals(MDTRT_CERT_TYPE))
                {
                    #region 医保码获取患者信息
                    // ecType stays empty when "01" was chosen by hand rather than passed in as
                    // "EC" or "EC_ZFB".
                    var pat = HuaXinReadEc.EcQuery(ecType);
                    this.MDTRT_CERT_NO = pat.EcToken;
                    this.PSN_NAME = pat.UserName;
                    this.CERTNO = pat.IdNo;
                    this.PSN_CERT_TYPE = pat.IdType;
                    // Credential types "01" and "02" are exempt from the card-code check in
                    // OnQueryCommand, so an empty CARD_SN does not block the query.
                    this.CARD_SN = "";

                    this.EcQrCode = pat.EcQrCode;
                    this.InsuOrg = pat.InsuOrg;
                    OnQueryCommand(null);
                    #endregion
                }
                else if ("02".Equals(MDTRT_CERT_TYPE))
                {
                    // The reader port comes from the configuration entry "Param:IdReaderPort".
                    ICCardUtil readCardServer = ICCardUtil.New(Common.Util.HisConfiguration.GetConfig("Param:IdReaderPort"));
                    // The handler is subscribed before ReadICCard starts, so the completion is not
                    // missed. It fills the fields from the ID card, with the ID number used both
                    // as the credential and as a type "01" certificate, and then queries.
                    readCardServer.ReadICCardComplete += delegate (IdCardInfo cardInfo, int port)
                    {
                        MDTRT_CERT_NO = cardInfo.IDC;
                        PSN_NAME = cardInfo.Name;
                        CERTNO = cardInfo.IDC;
                        PSN_CERT_TYPE = "01";
                        CARD_SN = "";
                        OnQueryCommand(null);
                    };
                    readCardServer.ReadICCard(0);
                }
                else
                {
                    #region 读医保卡获取患者信息
                    // Insurance-card path for any credential type other than "01" or "02". It
                    // supplies the CARD_SN that OnQueryCommand requires for these types.
                    var card = HuaXinReadCard.ReadCard("");
                    this.MDTRT_CERT_NO = card.CardNo;
                    this.CERTNO = card.Certno;
                    this.PSN_CERT_TYPE = "01";
                    this.CARD_SN = card.CardSn;
                    this.InsuOrg = card.InsuplcAdmdvs;
                    this.PSN_NAME = card.PsnName;
                    OnQueryCommand(null);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The message includes the stack trace as well as the exception message.
                ShowErrorMsg("读卡失败：" + ex.Message + ex.StackTrace);
            }
            finally
            {
                // Reset in finally so that manual entry into MDTRT_CERT_NO resumes identity-number
                // detection even after a failed read.
                this.IsReadingCard = false;
            }

        }

        /// <summary>
        /// Checks run in order, and the first failure shows its message and stops. For example,
        /// type "02" with a filled number but empty PSN_CERT_TYPE stops at the third check, so
        /// OnQueryPatients is not called.
        /// </summary>
        private void OnQueryCommand(dynamic obj)
        {
            if (string.IsNullOrEmpty(MDTRT_CERT_TYPE))
            {
                ShowErrorMsg("请选择就诊凭证类型!");
                return;
            }
            if (string.IsNullOrEmpty(MDTRT_CERT_NO))
            {
                ShowErrorMsg("请填写就诊凭证编号!");
                return;
            }
            if (string.IsNullOrEmpty(PSN_CERT_TYPE))
            {
                ShowErrorMsg("请选择人员证件类型!");
                return;
            }
            // Insurance card credentials (types other than "01" and "02") also require a card
            // identification code.
            if (!"01".Equals(MDTRT_CERT_TYPE) && !"02".Equals(MDTRT_CERT_TYPE) && string.IsNullOrEmpty(CARD_SN))
            {
                ShowErrorMsg("请输入卡识别码!");
                return;
            }

            // With no handler assigned, a query that passes validation does nothing and shows no
            // message.
            if (OnQueryPatients != null) this.OnQueryPatients(this);
        }

        /// <summary>
        /// Tries one card read when BASEINFO is null. The second check is needed because this class
        /// never sets BASEINFO; only the host's OnQueryPatients, reached through the read, can fill
        /// it. This handler has no try/catch, so an exception from OnQueryManTe is not reported
        /// here.
        /// </summary>
        private void OnQueryManTeCommand(object obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }
            if (OnQueryManTe != null) this.OnQueryManTe(this);
        }

        /// <summary>
        /// Follows the same pattern as OnQueryManTeCommand, and likewise leaves exceptions from
        /// OnCheckDaiYu uncaught.
        /// </summary>
        private void OnCheckDaiYuCommand(dynamic obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }
            if (OnCheckDaiYu != null) this.OnCheckDaiYu(this);
        }

        public Action<HuaXinReadCardFgmVM> OnQueryManTe;
        public Action<HuaXinReadCardFgmVM> OnCheckDaiYu;

        /// <summary>
        /// Requires only BASEINFO. Failures inside OnQueryLeiJi are caught and shown as a message.
        /// </summary>
        private void OnLeiJiSearchCommand(dynamic obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }
            
            try
            {
                if (OnQueryLeiJi != null) this.OnQueryLeiJi(this);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("农村120基金查询失败：" + ex.Message);
            }
        }

        private void OnSearchCommand5205(dynamic obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }

            // Both ends of the date range must be set. Their order is not checked, so a start
            // after the end is passed on unchanged.
            if (!BEGNTIME_5205.HasValue || !ENDTIME_5205.HasValue)
            {
                ShowErrorMsg("请选择费用时间段");
                return;
            }
            try
            {
                if (OnQuery5205 != null) this.OnQuery5205(this);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("农村120待遇申请明细查询失败：" + ex.Message);
            }
        }

        private void OnSearchCommand5302(dynamic obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }

            if (BIZ_APPY_TYPE == null || BIZ_APPY_TYPE == null)
            {
                ShowErrorMsg("请选择业务申请类型");
                return;
            }
            try
            {
                if (OnQuery5302 != null) this.OnQuery5302(this);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("农村120基础信息查询失败：" + ex.Message);
            }
        }

        private void OnSearchCommand5303(dynamic obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }
            // Same range requirement as the 5205 query: both dates set, with no check on their
            // order.
            if (!BEGNTIME_5303.HasValue || !ENDTIME_5303.HasValue)
            {
                ShowErrorMsg("请选择费用时间段");
                return;
            }
            try
            {
                if (OnQuery5303 != null) this.OnQuery5303(this);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("农村120结算明细查询失败：" + ex.Message);
            }
        }

        private void OnSearchCommand5304(dynamic obj)
        {
            if (null == BASEINFO)
            {
                OnReadCardCommand(null);
            }
            if (null == BASEINFO)
            {
                ShowErrorMsg("请先选择人员信息");
                return;
            }

            // Only the start date is required. ENDTIME_5304 may still be null when OnQuery5304
            // runs.
            if (!BEGNTIME_5304.HasValue)
            {
                ShowErrorMsg("请选择医院开具时间");
                return;
            }

            try
            {
                if (OnQuery5304 != null) this.OnQuery5304(this);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("农村120基础信息查询失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Host-supplied query delegates. Each receives this instance and reads its inputs from the
        /// view model's properties.
        /// </summary>
        public Action<HuaXinReadCardFgmVM> OnQueryLeiJi;
        public Action<HuaXinReadCardFgmVM> OnQuery5205;
        public Action<HuaXinReadCardFgmVM> OnQuery5302;
        public Action<HuaXinReadCardFgmVM> OnQuery5303;
        public Action<HuaXinReadCardFgmVM> OnQuery5304;

        /// <summary>
        /// Base validation runs first. After that, a missing SelectedPatient clears the existing
        /// errors and records a single message keyed to INSUINFO, so the insurance list is where it
        /// is reported.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate()) return false;

            if (null == SelectedPatient)
            {
                ClearError();
                AddError("请选择人员信息", nameof(INSUINFO));
                return false;
            }

            return true;
        }
    }
}
