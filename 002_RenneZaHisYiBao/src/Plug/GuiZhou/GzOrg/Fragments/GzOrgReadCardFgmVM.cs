/*
 * Backs an identity-verification modal. It reads an electronic credential, an ID card or a
 * social-security card into bound properties, checks that enough identifying data is present, and
 * then passes itself to Action callbacks assigned from outside, which run the actual queries and
 * fill the result collections. Each ICommand built in the constructor wraps a private handler.
 * Most handlers first make sure BASEINFO is loaded, re-running the card read once when it is null,
 * then check their own inputs, invoke the matching callback and turn exceptions into error
 * messages. Several setters carry cross-field rules, so assignment order matters. Init must run
 * first, and Validate fails until SelectedPatient is set.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary> 
    /// 读卡
    /// </summary>
    public partial class GzOrgReadCardFgmVM : ModalViewModel
    {
        /// <summary> 
        /// 读卡
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GzOrgReadCardFgmVM() : base()
        {
            // The title goes to the modal base. Every command below is built once here, each
            // wrapping a private handler of this class, so bindings get a non-null ICommand as
            // soon as the view model exists.
            Title = "请验证身份";

            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            QueryCommand = new ActionCommand(OnQueryCommand);
            QueryManTeCommand = new ActionCommand(OnQueryManTeCommand);
            CheckDaiYuCommand = new ActionCommand(OnCheckDaiYuCommand);
            LeiJiSearchCommand = new ActionCommand(OnLeiJiSearchCommand);
            // Read from configuration only once, with false as the default. The only place it is
            // used is the social-security card branch of OnReadCardCommand, which passes it
            // unchanged to GzOrgReadCard.ReadCard.
            IsHaErBinCard = HisConfiguration.GetBoolConfig("IsHaErBinCard", false);

            // These numbered search commands follow the same guard pattern: ensure BASEINFO, check
            // their own date or type inputs, then invoke the matching OnQuery callback inside a
            // try/catch.
            SearchCommand5205 = new ActionCommand(OnSearchCommand5205);
            SearchCommand5302 = new ActionCommand(OnSearchCommand5302);
            SearchCommand5303 = new ActionCommand(OnSearchCommand5303);
            RuYuanUndoCommand5303 = new ActionCommand(OnRuYuanUndoCommand5303);
            SearchCommand5304 = new ActionCommand(OnSearchCommand5304);
            QueryBingZhongCommand = new ActionCommand(OnQueryBingZhongCommand);

            // Unlike the other commands, these three forward the command parameter as a string to
            // two-argument callbacks and do no BASEINFO check.
            CommandSYMZCQJJ = new ActionCommand(OnCommandSYMZCQJJ);
            CommandCXZJ = new ActionCommand(OnCommandCXZJ);
            CommandGZ7204 = new ActionCommand(OnCommandGZ7204);
        }

        /// <summary> 
        /// 读卡命令
        /// </summary>
        public ICommand ReadCardCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 证件类型
        /// </summary>
        public Dictionary<string, string> MDTRT_CERT_TYPE_MAP
        {
            // Filled by Init from GzOrgYbPlug.GetMapByField with the field name MDTRT_CERT_TYPE.
            // This class only stores it, so its keys matter only to whatever binds to it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<string, string>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 就诊凭证类型
        /// </summary>
        public string MDTRT_CERT_TYPE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 就诊凭证编号
        /// </summary>
        public string MDTRT_CERT_NO
        {
            // Holds the card number, the ID number or the electronic credential token, depending
            // on which read branch filled it. OnQueryCommand refuses to query while it is empty.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The value is stored before the check below runs. The setter always keeps what
                // was typed, even when the later logic changes other fields.
                SetValue(value);

                // The types are switched only for manual entry. OnReadCardCommand raises
                // IsReadingCard before it assigns, so reader output keeps the types the reader
                // chose. Empty input short-circuits before the ID check. A typed number that
                // passes CheckIdentityCardNumber forces both certificate types to their ID-card
                // constants and copies the number into CERTNO. A card number that fails the check
                // leaves the types alone.
                if (!IsReadingCard && !value.IsNullOrEmpty() && HisUtils.CheckIdentityCardNumber(value).IsSuccess)
                {
                    MDTRT_CERT_TYPE = MDTRT_CERT_TYPE_SFZ;
                    PSN_CERT_TYPE = PSN_CERT_TYPE_SFZ;
                    // Assigning CERTNO runs that property's setter, so typing a valid ID number
                    // here also recalculates BEGNTIME from the birth date.
                    CERTNO = value;
                }
            }
        }

        /// <summary> 
        /// 卡识别码
        /// </summary>
        public string CARD_SN
        {
            // The ID-card and electronic-credential branches clear it, and the social-security
            // card branch fills it from the card's identification code. OnQueryCommand requires it
            // only when MDTRT_CERT_TYPE equals MDTRT_CERT_TYPE_YLIC.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 卡密码
        /// </summary>
        public string CARD_PWD
        {
            // Passed as the card password to GzOrgReadCard.ReadCard in the social-security card
            // branch. NewPatientInfo clears it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 医保码
        /// </summary>
        public string EcQrCode
        {
            // Only the electronic-credential branch sets it, from the EcQrCode of the YBEcBaseInfo
            // it received. The other branches leave any earlier value in place.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        public string InsuOrg
        {
            // Set from the electronic credential's InsuOrg or from the social-security card's
            // AreaCode. InsuOrgList supplies the Key/Value choices it can be bound against.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 人员证件类型
        /// </summary>
        public Dictionary<string, string> PSN_CERT_TYPE_MAP
        {
            // Loaded by Init from GzOrgYbPlug.GetMapByField with the field name PSN_CERT_TYPE.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<string, string>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 人员证件类型
        /// </summary>
        public string PSN_CERT_TYPE
        {
            // Part of OnQueryCommand's required fields. The electronic-credential branch fills it
            // from the credential's IdType, while the two card branches force PSN_CERT_TYPE_SFZ.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 证件号码
        /// </summary>
        public string CERTNO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The raw value is stored before validation. A number that fails the check, or any
                // exception below, leaves BEGNTIME as it was.
                SetValue(value);
                try
                {
                    // BEGNTIME is derived only from a valid ID number. Anyone born in an earlier
                    // year gets 1 January of the current year. Someone born earlier this year gets
                    // the day after birth. Someone born today gets null, because birth plus one
                    // day is still in the future.
                    ValidateIdNumberResult vinr = HisUtils.CheckIdentityCardNumber(value);
                    if (vinr.IsSuccess)
                    {
                        // DateTime.Parse uses the current culture, so a BirthDate string it cannot
                        // read throws and lands in the catch below instead of reaching the caller.
                        DateTime birthDate = DateTime.Parse(vinr.BirthDate);
                        if (birthDate.Year >= DateTime.Now.Year)
                        {
                            DateTime time = birthDate.AddDays(1);
                            if (time > DateTime.Now)
                            {
                                BEGNTIME = null;
                            }
                            else
                            {
                                BEGNTIME = time;
                            }
                        }
                        else
                        {
                            BEGNTIME = new DateTime(DateTime.Now.Year, 1, 1);
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is only written to the console, so a setter failure is never
                    // shown to the user and never interrupts the assignment chain.
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary> 
        /// 人员姓名
        /// </summary>
        public string PSN_NAME
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 是否使用的是哈尔滨的卡貌似要求GBK编码
        /// </summary>
        public bool IsHaErBinCard
        {
            // Loaded in the constructor. It is only read when the social-security card branch
            // passes it to GzOrgReadCard.ReadCard.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        #region 异地
        /// <summary> 
        /// 时间
        /// </summary>
        public DateTime? BEGNTIME
        {
            // Set by the CERTNO setter and reset to 1 January of the current year by
            // NewPatientInfo. It can be null when a birth date derived from CERTNO makes the next
            // day lie in the future.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public ICommand QueryCommand
        {
            // Runs OnQueryCommand directly. Each successful read branch also calls OnQueryCommand
            // itself after filling the fields.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 人员基本信息
        /// </summary>
        public JObject BASEINFO
        {
            // Every guarded handler treats null as "no person loaded". It calls OnReadCardCommand
            // once, checks again and shows "请先读卡" if it is still null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 开通人员电子凭证信息
        /// </summary>
        public JArray IDETINFO
        {
            // NewPatientInfo resets it to null together with SelectedIDETINFO.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中的人员电子凭证信息
        /// </summary>
        public JObject SelectedIDETINFO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 人员参保信息
        /// </summary>
        public JArray INSUINFO
        {
            // Rows are matched to Patients by position. The SelectedINSUINFO setter indexes
            // Patients with the row's index, so both collections must have the same length and
            // order.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中人员参保信息
        /// </summary>
        public JObject SelectedINSUINFO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The selection is stored before SelectedPatient is derived from it, so the two
                // stay consistent on every assignment.
                SetValue(value);

                // On a null INSUINFO the null-conditional IndexOf yields a null int?, and null >
                // -1 is false, so SelectedPatient is cleared. For example, choosing the row at
                // index 2 sets SelectedPatient to Patients[2], while a value not in the list gives
                // -1 and clears it.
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
        /// 人员参保信息
        /// </summary>
        public List<YBPatient> Patients { get; set; }
        /// <summary>
        /// 选中人员参保信息
        /// </summary>
        public YBPatient SelectedPatient
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (YBPatient)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // IsYdSymzcqjj follows the patient's AreaType. Values 1 and 2 turn it on, and any
                // other value or a null patient turns it off, so clearing SelectedINSUINFO also
                // resets it.
                SetValue(value);
                if (value != null)
                    IsYdSymzcqjj = (value.AreaType == 1 || value.AreaType == 2);
                else
                    IsYdSymzcqjj = false;
            }
        }

        /// <summary>
        /// 医保设备信息 卡号
        /// </summary>
        public String DevInfo { get; set; }

        /// <summary>
        ///  查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQueryPatients;

        /// <summary> 
        /// 特检
        /// </summary>
        public ICommand QueryManTeCommand
        {
            // Runs OnQueryManTeCommand, which needs BASEINFO and then hands off to the
            // OnQueryManTe callback.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 费用明细
        /// </summary>
        public JArray FEEDETAIL
        {
            // Bound as a result table. No handler here reads it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 选中项目
        /// </summary>
        public JObject SelectedFEEDETAIL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 特检_特检信息
        /// </summary>
        public List<object> TRTINFO
        {
            // Typed as List<object>, so the callback can supply rows of any shape for binding. The
            // same holds for the other List<object> result properties below.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 选中特检_特检信息
        /// </summary>
        public object SelectedTRTINFO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQueryManTe;
        /// <summary> 
        /// 待遇查询
        /// </summary>
        public ICommand CheckDaiYuCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnCheckDaiYu;

        /// <summary> 
        /// 云回传就诊类型
        /// </summary>
        public Dictionary<string, string> MED_TYPE_Map
        {
            // Loaded by Init from GzOrgYbPlug.GetMapByField with the field name MED_TYPE.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<string, string>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 就诊类型
        /// </summary>
        public string MED_TYPE
        {
            // Init sets one of two default codes depending on its isMenZhen argument.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 正在读卡
        /// </summary>
        public bool IsReadingCard { get; set; }

        /// <summary> 
        /// 累计信息查询
        /// </summary>
        public ICommand LeiJiSearchCommand
        {
            // Runs OnLeiJiSearchCommand, which catches callback exceptions, unlike the ManTe and
            // DaiYu handlers.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询截至年月
        /// </summary>
        public DateTime? CUM_YM
        {
            // NewPatientInfo sets it to the current moment. The leiji handler does not check it,
            // so its use is up to the OnQueryLeiJi callback.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 累计信息结果
        /// </summary>
        public List<object> CUMINFO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的
        /// </summary>
        public object SelectedCUMINFO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 统计
        /// </summary>
        public string CUMINFO_Statistics
        {
            // Holds a text summary next to CUMINFO. The shown code never writes to it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQueryLeiJi;

        /// <summary> 
        /// 5205待遇起付线余额查询
        /// </summary>
        public ICommand SearchCommand5205
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 开始时间
        /// </summary>
        public DateTime? BEGNTIME_5205
        {
            // Defaults to 1 January of the current year, and ENDTIME_5205 defaults to now (both
            // set in NewPatientInfo). OnSearchCommand5205 refuses to run while either one is null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 结束时间
        /// </summary>
        public DateTime? ENDTIME_5205
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 5205待遇起付线余额查询结果
        /// </summary>
        public List<object> FEEDETAIL5205
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 选中的
        /// </summary>
        public object Selected5205
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQuery5205;

        /// <summary> 
        /// 业务申请类型
        /// </summary>
        public Dictionary<string, string> BIZ_APPY_TYPE_Map
        {
            // Loaded by Init from GzOrgYbPlug.GetMapByField with the field name BIZ_APPY_TYPE.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<string, string>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 业务申请类型
        /// </summary>
        public string BIZ_APPY_TYPE
        {
            // Init gives it no default, so the 5302 search shows "请选择业务类型" until a value is
            // chosen. Only null is rejected, so an empty string passes.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 慢病转门诊查询
        /// </summary>
        public ICommand SearchCommand5302
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 5302慢病转门诊查询结果
        /// </summary>
        public List<object> PSNFIXMEDIN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 选中的
        /// </summary>
        public object SelectedPSNFIXMEDIN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQuery5302;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BEGNTIME_5303
        {
            // NewPatientInfo defaults the 5303 range the same way as the 5205 range. Both ends
            // must be set before OnSearchCommand5303 invokes its callback.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? ENDTIME_5303
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 5303门诊慢病登记下载
        /// </summary>
        public ICommand SearchCommand5303
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 入院取消
        /// </summary>
        public ICommand RuYuanUndoCommand5303
        {
            // Runs OnRuYuanUndoCommand5303, which works on the selected 5303 row rather than on
            // BASEINFO.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 门诊慢病登记下载结果
        /// </summary>
        public List<object> DATA5303
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 选中的
        /// </summary>
        public object Selected5303
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQuery5303;

        /// <summary> 
        /// 5303 入院取消
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnRuYuanUndoBy5303;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BEGNTIME_5304
        {
            // NewPatientInfo does not default the 5304 dates. The 5304 search therefore reports
            // "请先选择门诊日期" until this is picked, and ENDTIME_5304 is never checked.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? ENDTIME_5304
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 查询按钮
        /// </summary>
        public ICommand SearchCommand5304
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 5304门诊转为慢病特殊病统筹结果
        /// </summary>
        public List<object> REFMEDIN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 选中的
        /// </summary>
        public object SelectedREFMEDIN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQuery5304;

        /// <summary> 
        /// 注册来源 - 用于 4201 注册
        /// </summary>
        public Dictionary<string, string> OPT_TYPE_Map
        {
            // Loaded by Init from GzOrgYbPlug.GetMapByField with the field name OPT_TYPE.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<string, string>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 注册来源 - 用于 4201 注册
        /// </summary>
        public string OPT_TYPE
        {
            // Init assigns the default code "02".
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 原密码
        /// </summary>
        public string CARD_PWD_OLD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 新密码
        /// </summary>
        public string CARD_PWD_NEW
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 修改密码
        /// </summary>
        public ICommand UpdatePasswordCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        #endregion

        #region 病种查询
        /// <summary> 
        /// 查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM> OnQueryBingZhong;

        /// <summary>
        /// 病种关键字
        /// </summary>
        public string BingZhongKey
        {
            // Holds the filter text for the BingZhong list. Each change rebuilds
            // BingZhongShowList.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Filtering runs on every key change. An empty key keeps every item. Otherwise an
                // item stays when its DiseNo or DiseName contains the key, using string.Contains,
                // which is ordinal and case-sensitive. For example, the key "J1" keeps every code
                // containing "J1".
                SetValue(value);
                // FindAll returns a new list, so BingZhongList itself is never narrowed. A null
                // BingZhongList makes BingZhongShowList null.
                BingZhongShowList = BingZhongList?.FindAll(bz => string.IsNullOrEmpty(value)
                || bz.DiseNo.Contains(value) || bz.DiseName.Contains(value));
            }
        }
        /// <summary>
        /// 病种名称
        /// </summary>
        public string BingZhongName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Clearing the text also drops the selection, and the null check avoids a
                // redundant assignment. The loop ends there, because SelectedBingZhong's setter
                // ignores null and does not write back to the name.
                SetValue(value);
                if (string.IsNullOrEmpty(value) && SelectedBingZhong != null)
                {
                    SelectedBingZhong = null;
                }
            }
        }
        /// <summary>
        /// 病种结果
        /// </summary>
        public List<YbDiseaseType> BingZhongShowList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<YbDiseaseType>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 病种结果
        /// </summary>
        public List<YbDiseaseType> BingZhongList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<YbDiseaseType>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The full list is stored first, so the refilter below sees the new items.
                SetValue(value);
                // The self-assignment re-runs BingZhongKey's setter, which rebuilds
                // BingZhongShowList from the new list with the current key.
                BingZhongKey = BingZhongKey;    // 刷新
            }
        }
        /// <summary> 
        /// 选中的
        /// </summary>
        public YbDiseaseType SelectedBingZhong
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (YbDiseaseType)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A selected disease copies its DiseName into BingZhongName. Null leaves the name
                // as it is, which keeps the two setters from calling each other endlessly.
                SetValue(value);
                if (value != null)
                {
                    BingZhongName = value.DiseName;
                }
            }
        }
        /// <summary> 
        /// 病种查询
        /// </summary>
        public ICommand QueryBingZhongCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        #endregion

        #region 下拉数据
        public List<object> InsuOrgList
        {
            // Built by Init from YBInsuplcMap.InsuplcMap as ExpandoObject rows with Key and Value
            // members, in the dictionary's enumeration order.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        #endregion

        #region  异地备案审批结果查询
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BEGNTIME_SYMZCQJJ
        {
            // Not checked by any handler here. The OnSYMZCQJJ callback receives the whole view
            // model and decides how to use this range.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? ENDTIME_SYMZCQJJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary> 
        /// 进度补打
        /// </summary>
        public ICommand CommandSYMZCQJJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 异地备案审批结果查询 的结果， 一行一行的
        /// </summary>
        public JArray SYMZCQJJ_data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中的
        /// </summary>
        public JObject SelectedSYMZCQJJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        ///  是否能异地备案  异地备案时才开始时间才有货用
        /// </summary>
        public bool IsYdSymzcqjj
        {
            // Derived from SelectedPatient.AreaType and cleared whenever SelectedPatient becomes
            // null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 异地备案审批结果查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM, string> OnSYMZCQJJ;

        #endregion

        #region  出县转诊申报
        /// <summary> 
        /// 出县转诊申报 
        /// </summary>
        public ICommand CommandCXZJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 出县转诊申报 的结果， 一行一行的
        /// </summary>
        public JArray CXZJ_data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中的
        /// </summary>
        public JObject SelectedCXZJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 出县转诊结果查询按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM, string> OnCXZJ;

        #endregion

        #region  门诊慢特病证明
        /// <summary>
        /// 默认概要
        /// </summary>
        public bool IsDefFace
        {
            // A flag for the view. No handler here reads it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary> 
        /// 门诊慢特病登记下载 
        /// </summary>
        public ICommand CommandGZ7204
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 门诊慢特病登记下载 的结果， 一行一行的
        /// </summary>
        public JArray GZ7204Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中的
        /// </summary>
        public JObject SelectedGZ7204
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JObject)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }

        /// <summary>
        /// 门诊慢特病登记下载按钮
        /// </summary>
        public Action<GzOrgReadCardFgmVM, string> OnGZ7204;

        #endregion

        #region 代办人
        /// <summary>
        /// 截止日期
        /// </summary>
        public Nullable<DateTime> endDate
        {
            // endDate, EntrustCertType, EntrustCertno and entrustName are plain stored values. No
            // handler here validates them, so callbacks read them straight from the view model.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Nullable<DateTime>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 代办人证件类型
        /// </summary>
        public String EntrustCertType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 代办人证件号码
        /// </summary>
        public String EntrustCertno
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 代办人姓名
        /// </summary>
        public String entrustName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        #endregion

        /// <summary>
        /// Must run before the modal is used. It loads the code maps, sets default types, flattens
        /// the insured-place map, and finally resets patient fields through NewPatientInfo. If any
        /// step throws, a load error is shown and the later steps are skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(bool isMenZhen = true)
        {
            try
            {
                MDTRT_CERT_TYPE_MAP = GzOrgYbPlug.GetMapByField("MDTRT_CERT_TYPE");
                PSN_CERT_TYPE_MAP = GzOrgYbPlug.GetMapByField("PSN_CERT_TYPE");
                MED_TYPE_Map = GzOrgYbPlug.GetMapByField("MED_TYPE");
                // The default medical type depends only on isMenZhen, which is true unless the
                // caller passes false.
                MED_TYPE = isMenZhen ? "12" : "10";
                // The default takes the PSN_CERT_TYPE_SFZ constant, the same value
                // OnReadCardCommand compares against, so a read straight after Init uses the
                // electronic-credential branch.
                MDTRT_CERT_TYPE = PSN_CERT_TYPE_SFZ;
                BIZ_APPY_TYPE_Map = GzOrgYbPlug.GetMapByField("BIZ_APPY_TYPE");
                OPT_TYPE_Map = GzOrgYbPlug.GetMapByField("OPT_TYPE");
                OPT_TYPE = "02";

                // Each dictionary entry becomes a dynamic object with Key and Value members. The
                // resulting list of objects can then be bound by property path just like the other
                // List<object> sources.
                Dictionary<string, string> instu = YBInsuplcMap.InsuplcMap;
                List<object> list = new List<object>();
                foreach (var item in instu)
                {
                    dynamic gz = new ExpandoObject();
                    gz.Key = item.Key;
                    gz.Value = item.Value;
                    list.Add(gz);
                }
                InsuOrgList = list;

                // Reset runs last, after the maps and defaults above, so that clearing
                // MDTRT_CERT_NO and CERTNO cannot interfere with them.
                NewPatientInfo();
            }
            catch (Exception e)
            {
                ShowErrorMsg("窗体加载失败，原因：" + e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NewPatientInfo()
        {
            // Assigning "" skips the ID-number check in MDTRT_CERT_NO's setter, so the certificate
            // type set by Init is kept.
            MDTRT_CERT_NO = "";
            CARD_SN = "";
            CARD_PWD = "";

            PSN_CERT_TYPE = "";
            CERTNO = "";
            PSN_NAME = "";
            // CERTNO is cleared first, so this explicit default wins over anything its setter
            // might have derived. The 5205 and 5303 ranges get the same start-of-year-to-now
            // default.
            BEGNTIME = new DateTime(DateTime.Now.Year, 1, 1);
            CUM_YM = DateTime.Now;
            BEGNTIME_5205 = new DateTime(DateTime.Now.Year, 1, 1);
            ENDTIME_5205 = DateTime.Now;
            BEGNTIME_5303 = new DateTime(DateTime.Now.Year, 1, 1);
            ENDTIME_5303 = DateTime.Now;

            // SelectedINSUINFO is cleared after INSUINFO, which routes through its setter to clear
            // SelectedPatient and therefore IsYdSymzcqjj.
            IDETINFO = null;
            SelectedIDETINFO = null;
            INSUINFO = null;
            SelectedINSUINFO = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnReadCardCommand(object obj)
        {
            // Raised before any field is written, so the MDTRT_CERT_NO setter does not override
            // the reader's types. The finally block lowers it again even when a read throws.
            IsReadingCard = true;
            try
            {
                bool IsJiEY = false;
                // The command parameter equal to that literal forces the electronic-credential
                // branch and sets the flag that is passed to GzOrgReadEc.EcQuery.
                if ("绝缘卡".Equals(obj))
                {
                    MDTRT_CERT_TYPE = PSN_CERT_TYPE_SFZ;
                    IsJiEY = true;
                }
                // A missing type throws rather than returning, so the catch below reports it with
                // the other read failures.
                if (string.IsNullOrWhiteSpace(MDTRT_CERT_TYPE))
                {
                    throw new Exception("请选择证件类型");
                }
                // Three paths are chosen by MDTRT_CERT_TYPE. A value equal to PSN_CERT_TYPE_SFZ
                // reads an electronic credential, one equal to MDTRT_CERT_TYPE_SFZ reads an ID
                // card through ICCardUtil, and any other value reads a social-security card
                // through GzOrgReadCard.
                if (PSN_CERT_TYPE_SFZ.Equals(MDTRT_CERT_TYPE))
                {
                    YBEcBaseInfo yBEcBaseInfo = GzOrgReadEc.EcQuery(IsJiEY);
                    // The credential token becomes MDTRT_CERT_NO. Assigning CERTNO next also
                    // refreshes BEGNTIME from the ID number.
                    MDTRT_CERT_NO = yBEcBaseInfo.EcToken;
                    PSN_NAME = yBEcBaseInfo.UserName;
                    CERTNO = yBEcBaseInfo.IdNo;
                    PSN_CERT_TYPE = yBEcBaseInfo.IdType;
                    CARD_SN = "";
                    EcQrCode = yBEcBaseInfo.EcQrCode;
                    InsuOrg = yBEcBaseInfo.InsuOrg;
                    // The query runs only after every field is filled, so OnQueryCommand's checks
                    // see the new values. An exception from OnQueryPatients is caught below as a
                    // read failure.
                    OnQueryCommand(null);
                }
                else if (MDTRT_CERT_TYPE_SFZ.Equals(MDTRT_CERT_TYPE))
                {
                    // The reader port comes from the IcCardPort setting and defaults to empty. The
                    // social-security card branch uses the same setting.
                    String port = HisConfiguration.GetConfig("IcCardPort", "");
                    ICCardUtil iCCardUtil = ICCardUtil.New(port);

                    // The handler is attached before ReadICCard is called, so the completion event
                    // is not missed. The ID number fills both MDTRT_CERT_NO and CERTNO, and the
                    // query then follows.
                    iCCardUtil.ReadICCardComplete += delegate (IdCardInfo cardInfo, int cardPort)
                    {
                        MDTRT_CERT_NO = cardInfo.IDC;
                        PSN_NAME = cardInfo.Name;
                        CERTNO = cardInfo.IDC;
                        PSN_CERT_TYPE = PSN_CERT_TYPE_SFZ;
                        CARD_SN = "";
                        OnQueryCommand(null);
                    };
                    iCCardUtil.ReadICCard(0);
                }
                else
                {
                    String pn = HisConfiguration.GetConfig("IcCardPort", "");
                    // Besides the stored device info, password and card flag, the call passes the
                    // constants 3 and null and the configured port.
                    SIReadCardInfo siInfo = GzOrgReadCard.ReadCard(DevInfo, CARD_PWD, IsHaErBinCard, 3, pn, null);
                    MDTRT_CERT_NO = siInfo.CardNo;
                    PSN_NAME = siInfo.Name;
                    CERTNO = siInfo.IDCard;
                    PSN_CERT_TYPE = PSN_CERT_TYPE_SFZ;
                    // The card's identification code fills CARD_SN, which OnQueryCommand requires
                    // when the type equals MDTRT_CERT_TYPE_YLIC.
                    CARD_SN = siInfo.CardIdentificationCode;
                    InsuOrg = siInfo.AreaCode;
                    OnQueryCommand(null);
                }
            }
            catch (Exception e)
            {
                // The message includes the stack trace as well as the exception text.
                ShowErrorMsg("读卡失败，原因：" + e.Message + "\r\n" + e.StackTrace);
            }
            finally
            {
                IsReadingCard = false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first problem with a specific message. Only
        /// then is the view model handed to OnQueryPatients, and nothing happens if no callback is
        /// assigned. There is no try/catch here, so callback exceptions reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnQueryCommand(object obj)
        {
            #region 验证是否读卡
            if (string.IsNullOrEmpty(MDTRT_CERT_TYPE))
            {
                ShowErrorMsg("请选择证件类型，或者直接读卡");
                return;
            }
            if (string.IsNullOrEmpty(MDTRT_CERT_NO))
            {
                ShowErrorMsg("请提供卡号/身份证号，或者直接读卡");
                return;
            }
            if (string.IsNullOrEmpty(PSN_CERT_TYPE))
            {
                ShowErrorMsg("请选择人员证件类型，或者直接读卡");
                return;
            }
            // CARD_SN is required only for the MDTRT_CERT_TYPE_YLIC type, because the other types
            // clear it while reading.
            if (MDTRT_CERT_TYPE_YLIC.Equals(MDTRT_CERT_TYPE) && string.IsNullOrEmpty(CARD_SN))
            {
                ShowErrorMsg("请接入医疗IC身份证读取器，然后重新点击读医疗IC身份证！");
                return;
            }
            #endregion

            OnQueryPatients?.Invoke(this);
        }

        /// <summary>
        /// 待遇检查
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnQueryManTeCommand(object obj)
        {
            // A missing BASEINFO triggers a full read, which ends with OnQueryPatients. If
            // BASEINFO is still null after that, a second message follows any read error already
            // shown.
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }

            // No try/catch surrounds this callback, so its exceptions reach the command's caller,
            // unlike the search handlers below.
            OnQueryManTe?.Invoke(this);
        }
        /// <summary>
        /// 查询待遇
        /// </summary>
        /// <param name="obj"></param>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckDaiYuCommand(object obj)
        {
            // Uses the same retry-then-check guard as the ManTe handler, and OnCheckDaiYu is also
            // invoked without a try/catch.
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }

            OnCheckDaiYu?.Invoke(this);
        }
        /// <summary>
        /// 查询累计信息
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLeiJiSearchCommand(object obj)
        {
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }
            try
            {
                // Callback exceptions are caught and shown instead of reaching the command's
                // caller.
                OnQueryLeiJi?.Invoke(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口查询5205失败，原因：" + e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand5205(object obj)
        {
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }
            // Only presence is checked, not whether the start comes before the end.
            if (!BEGNTIME_5205.HasValue || !ENDTIME_5205.HasValue)
            {
                ShowErrorMsg("请先选择开始与结束时间");
                return;
            }
            try
            {
                OnQuery5205?.Invoke(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口查询5205失败，原因：" + e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand5302(object obj)
        {
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }
            // Any non-null BIZ_APPY_TYPE passes, including an empty string.
            if (BIZ_APPY_TYPE == null || BIZ_APPY_TYPE == null)
            {
                ShowErrorMsg("请选择业务类型");
                return;
            }
            try
            {
                OnQuery5302?.Invoke(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口查询5205失败，原因：" + e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand5303(object obj)
        {
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }
            // Both ends of the 5303 range must be set. Their order is not checked.
            if (!BEGNTIME_5303.HasValue || !ENDTIME_5303.HasValue)
            {
                ShowErrorMsg("请先选择开始与结束时间");
                return;
            }
            try
            {
                OnQuery5303?.Invoke(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口查询5205失败，原因：" + e.Message);
            }
        }

        /// <summary>
        /// 5303 入院取消
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRuYuanUndoCommand5303(object obj)
        {
            // No card re-read happens here. A selected 5303 row and a selected patient must
            // already exist, and the user must confirm with Yes.
            if (Selected5303 == null)
            {
                ShowErrorMsg("没有选中数据");
                return;
            }
            if (SelectedPatient == null)
            {
                ShowErrorMsg("没有选择人员信息");
                return;
            }
            if (WdWinUtils.AskYesNo("确定取消入院吗?") != MessageBoxResult.Yes) return;

            try
            {
                // If the callback throws, both the success alert and the refresh are skipped, and
                // only the error is shown.
                OnRuYuanUndoBy5303?.Invoke(this);
                WdWinUtils.Alert("办理成功，请在住院业务里重新点60入院办理", "提示");
                // Re-runs the 5303 search, so DATA5303 is refreshed through OnQuery5303 after the
                // cancellation.
                OnSearchCommand5303(null);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口5303取消入院失败，原因：" + e.Message);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand5304(object obj)
        {
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }
            // Only the start date is required for 5304.
            if (!BEGNTIME_5304.HasValue)
            {
                ShowErrorMsg("请先选择门诊日期");
                return;
            }
            try
            {
                OnQuery5304?.Invoke(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口查询5205失败，原因：" + e.Message);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnQueryBingZhongCommand(object obj)
        {
            // BingZhong queries use the same guard as the other searches. The callback is then
            // expected to supply BingZhongList, whose setter refilters by the current key.
            if (BASEINFO == null) OnReadCardCommand(null);

            if (BASEINFO == null)
            {
                ShowErrorMsg("无人员信息，请先读卡");
                return;
            }
            try
            {
                OnQueryBingZhong?.Invoke(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("向人保接口查询病种失败，原因：" + e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validate()
        {
            // The base rules run first. A patient must then be selected, and the error is attached
            // to SelectedINSUINFO after earlier errors are cleared.
            if (!base.Validate()) return false;
            if (SelectedPatient == null)
            {
                ClearError();
                AddError(nameof(SelectedINSUINFO), "请先查询，并选择一个参保人员！");
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandSYMZCQJJ(object obj)
        {
            // A null parameter stays null and anything else is converted with ToString. These
            // three handlers do no BASEINFO or date checks of their own.
            OnSYMZCQJJ?.Invoke(this, obj?.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandCXZJ(object obj)
        {
            // Passes the view model and the parameter string to OnCXZJ, or does nothing when no
            // callback is set.
            OnCXZJ?.Invoke(this, obj?.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandGZ7204(object obj)
        {
            // Passes the view model and the parameter string to OnGZ7204, or does nothing when no
            // callback is set.
            OnGZ7204?.Invoke(this, obj?.ToString());
        }
    }
}
