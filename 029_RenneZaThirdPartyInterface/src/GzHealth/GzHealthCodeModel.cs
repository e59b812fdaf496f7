/*
 * Holds the fields and commands for a screen that registers a patient's health code, looks the
 * registration up again, edits it, cancels it and prints it. InitDatas must run first: it builds
 * the nation and sex lists with their key-to-name maps, turns on automatic birthday and sex
 * filling from the ID number, and creates the five commands. Registration and verification both
 * send their responses through SetViewData, which overwrites the bound fields and stores the
 * registration id that update and cancel require. Registration alone stores the health code and
 * patient name that printing needs, and renders the code as a QR image.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Request;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using Renneza.Common.Util;

namespace RenneZa.ThirdParty.Interface.GzHealth
{
    /// <summary>
    /// GzHealthModel 患者健康码登记
    /// </summary>
    public class GzHealthCodeModel : ModalViewModel
    {

        /// <summary>
        /// Static table of 57 nation entries with keys "01" to "57", each stored as a dictionary
        /// holding "key" and "Name". Nations() reads exactly these two entries, and InitDatas needs
        /// the keys to be unique.
        /// </summary>
        private static readonly List<Dictionary<string, object>> NationDatas = new List<Dictionary<string, object>>()
        {
            new Dictionary<string,object>(){
                {"key","01" },
                 {"Name","汉族" }
            },
            new Dictionary<string,object>(){
                {"key","02" },
                 {"Name","蒙古族" }
            },
            new Dictionary<string,object>(){
                {"key","03" },
                 {"Name","回族" }
            },new Dictionary<string,object>(){
                {"key","04" },
                 {"Name","藏族" }
            },
              new Dictionary<string,object>(){
                {"key","05" },
                 {"Name","维吾尔族" }
            },
               new Dictionary<string,object>(){
                {"key","06" },
                 {"Name","苗族" }
            },
                new Dictionary<string,object>(){
                {"key","07" },
                 {"Name","彝族" }
            },
                 new Dictionary<string,object>(){
                {"key","08" },
                 {"Name","壮族" }
            },
                 new Dictionary<string,object>(){
                {"key","09" },
                 {"Name","布依族" }
            },
                 new Dictionary<string,object>(){
                {"key","10" },
                 {"Name","朝鲜族" }
            },
                 new Dictionary<string,object>(){
                {"key","11" },
                 {"Name","满族" }
                },
                 new Dictionary<string,object>(){
                {"key","12" },
                 {"Name","侗族" }
            },
                 new Dictionary<string,object>(){
                {"key","13" },
                 {"Name","瑶族" }
            },
                 new Dictionary<string,object>(){
                {"key","14" },
                 {"Name","白族" }
            },
                 new Dictionary<string,object>(){
                {"key","15" },
                 {"Name","土家族" }
            },
                 new Dictionary<string,object>(){
                {"key","16" },
                 {"Name","哈尼族" }
            },
                 new Dictionary<string,object>(){
                {"key","17" },
                 {"Name","哈萨克族" }
            },
                 new Dictionary<string,object>(){
                {"key","18" },
                 {"Name","傣族" }
            },
                 new Dictionary<string,object>(){
                {"key","19" },
                 {"Name","黎族" }
            },
                 new Dictionary<string,object>(){
                {"key","20" },
                 {"Name","傈傈族" }
            },
                 new Dictionary<string,object>(){
                {"key","21" },
                 {"Name","佤族" }
            },
                 new Dictionary<string,object>(){
                {"key","22" },
                 {"Name","畲族" }
            },
                 new Dictionary<string,object>(){
                {"key","23" },
                 {"Name","高山族" }
            },
                 new Dictionary<string,object>(){
                {"key","24" },
                 {"Name","拉祜族" }
            },
                 new Dictionary<string,object>(){
                {"key","25" },
                 {"Name","水族" }
            },
                 new Dictionary<string,object>(){
                {"key","26" },
                 {"Name","东乡族" }
            },
                 new Dictionary<string,object>(){
                {"key","27" },
                 {"Name","纳西族" }
            },
                  new Dictionary<string,object>(){
                {"key","28" },
                 {"Name","景颇族" }
            },
                 new Dictionary<string,object>(){
                {"key","29" },
                 {"Name","柯尔克孜族" }
            },
                 new Dictionary<string,object>(){
                {"key","30" },
                 {"Name","土族" }
            },
                 new Dictionary<string,object>(){
                {"key","31" },
                 {"Name","达斡尔族" }
            },
                 new Dictionary<string,object>(){
                {"key","32" },
                 {"Name","仫佬族" }
            },
                 new Dictionary<string,object>(){
                {"key","33" },
                 {"Name","羌族" }
            },
                 new Dictionary<string,object>(){
                {"key","34" },
                 {"Name","布朗族" }
            },
                 new Dictionary<string,object>(){
                {"key","35" },
                 {"Name","撒拉族" }
            },
                 new Dictionary<string,object>(){
                {"key","36" },
                 {"Name","毛难族" }
            },
                 new Dictionary<string,object>(){
                {"key","37" },
                 {"Name","仡佬族" }
            },
                 new Dictionary<string,object>(){
                {"key","38" },
                 {"Name","锡伯族" }
            },
                 new Dictionary<string,object>(){
                {"key","39" },
                 {"Name","阿昌族" }
            },
                 new Dictionary<string,object>(){
                {"key","40" },
                 {"Name","普米族" }
            },
                 new Dictionary<string,object>(){
                {"key","41" },
                 {"Name","塔吉克族" }
            },
                 new Dictionary<string,object>(){
                {"key","42" },
                 {"Name","怒族" }
            },
                 new Dictionary<string,object>(){
                {"key","43" },
                 {"Name","乌孜别克族" }
            },
                 new Dictionary<string,object>(){
                {"key","44" },
                 {"Name","俄罗斯族" }
            },
                 new Dictionary<string,object>(){
                {"key","45" },
                 {"Name","鄂温克族" }
            },
                 new Dictionary<string,object>(){
                {"key","46" },
                 {"Name","德昂族" }
            },
                 new Dictionary<string,object>(){
                {"key","47" },
                 {"Name","保安族" }
            },
                 new Dictionary<string,object>(){
                {"key","48" },
                 {"Name","裕固族" }
            },
                 new Dictionary<string,object>(){
                {"key","49" },
                 {"Name","京族" }
            },
                 new Dictionary<string,object>(){
                {"key","50" },
                 {"Name","塔塔尔族" }
            },
                 new Dictionary<string,object>(){
                {"key","51" },
                 {"Name","独龙族" }
            },
                 new Dictionary<string,object>(){
                {"key","52" },
                 {"Name","鄂伦春族" }
            },
                 new Dictionary<string,object>(){
                {"key","53" },
                 {"Name","赫哲族" }
            },
                 new Dictionary<string,object>(){
                {"key","54" },
                 {"Name","门巴族" }
            },
                 new Dictionary<string,object>(){
                {"key","55" },
                 {"Name","珞巴族" }
            },
                 new Dictionary<string,object>(){
                {"key","56" },
                 {"Name","基诺族" }
            },
                 new Dictionary<string,object>(){
                {"key","57" },
                 {"Name","其它" }
            },
            
        };

        /// <summary>
		/// Nations 获取民族数据源
		/// </summary>
		/// <returns></returns>
		public static List<object> Nations()
        {
            // Builds new objects on every call, keeping table order, so changes made by a caller
            // to the returned list or its items never reach NationDatas.
            List<object> datas = new List<object>();
            foreach (var item in NationDatas)
            {
                // ExpandoObject lets bindings and the dynamic lambdas in InitDatas read the
                // members Name and key (note the lower-case k) as ordinary properties.
                dynamic dynamic = new ExpandoObject();
                dynamic.Name = item["Name"].ToString();
                dynamic.key = item["key"].ToString();
                datas.Add(dynamic);
            }
            return datas;
        }

        /// <summary>
        /// NationDataSource 民族数据源
        /// </summary>
        public List<object> NationDataSource
        {
            // Filled by InitDatas from Nations(). Before that it holds whatever GetValue returns
            // for a name that was never set.
            get { return (List<object>)GetValue(nameof(NationDataSource)); }
            set { SetValue(value, nameof(NationDataSource)); }
        }

        /// <summary>
        /// NationMap 民族字典
        /// </summary>
        public Dictionary<object, object> NationMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(NationMap)); }
            set { SetValue(value, nameof(NationMap)); }
        }
        /// <summary>
        /// UserOpt 用户操作
        /// </summary>
        private bool UserOpt = false;

        /// <summary>
        /// HealthCode 健康码内容
        /// </summary>
        private string HealthCode;

        /// <summary>
        /// PatientName 患者姓名
        /// </summary>
        private string PatientName;

        /// <summary>
        /// gzHealthCodeId 健康码登记ID
        /// </summary>
        private string gzHealthCodeId;

        /// <summary>
        /// IdNumber 身份证
        /// </summary>
        public string IdNumber
        {
            // Stored and read through the base class's named-value store, like the other bound
            // properties.
            get { return GetString(nameof(IdNumber)); }
            set
            {
                // The value is stored before the ID check, so the field is updated even when the
                // number fails validation.
                SetValue(value, nameof(IdNumber));
                // UserOpt is true only after InitDatas. SetViewData turns it off, and no shown
                // code turns it back on, so after a register or verify response later edits to
                // IdNumber no longer fill Birthday and Sex.
                if (UserOpt)
                {
                    ValidateIdNumberResult dynamic = HisUtils.CheckIdentityCardNumber(value);
                    if (dynamic.IsSuccess)
                    {
                        // The dashes are removed from the birth date, so a value such as
                        // "1990-05-01" is stored as "19900501". Sex receives the code the check
                        // returns, which the sex list matches against keys "1" and "2".
                        this.Birthday = dynamic.BirthDate.Replace("-", "");
                        this.Sex = dynamic.SexCode;
                    }
                }
            }
        }
        /// <summary>
        /// IdTypeText 证件类型
        /// </summary>
        public string IdTypeText
        {
            // An unset value reads as "身份证". SetViewData replaces it after every register or
            // verify response.
            get { return (string)GetValue(nameof(IdTypeText)) ?? "身份证"; }
            set { SetValue(value, nameof(IdTypeText)); }
        }
        /// <summary>
        /// Name 姓名
        /// </summary>
        public string Name
        {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        /// <summary>
        ///  Sex 性别
        /// </summary>
        public string Sex 
        {
            get { return GetString(nameof(Sex)); }
            set { SetValue(value, nameof(Sex)); }
        }
        /// <summary>
        /// SexDatas 性别数据源
        /// </summary>
        public List<object> SexDatas
        {
            get { return (List<object>)GetValue(nameof(SexDatas)); }
            set { SetValue(value, nameof(SexDatas)); }
        }
        /// <summary>
        /// SexMap 性别数据元
        /// </summary>
        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(SexMap)); }
            set { SetValue(value, nameof(SexMap)); }
        }
        /// <summary>
        /// Mobilephone 手机号
        /// </summary>
        public string Mobilephone
        {
            get { return GetString(nameof(Mobilephone)); }
            set { SetValue(value, nameof(Mobilephone)); }
        }
        /// <summary>
        /// Birthday 生日
        /// </summary>
        public string Birthday
        {
            get { return GetString(nameof(Birthday)); }
            set { SetValue(value, nameof(Birthday)); }
        }
        /// <summary>
        /// Nation 民族
        /// </summary>
        public string Nation
        {
            get { return GetString(nameof(Nation)); }
            set { SetValue(value, nameof(Nation)); }
        }
        /// <summary>
        /// Address 地址
        /// </summary>
        public string Address 
        {
            get { return GetString(nameof(Address)); }
            set { SetValue(value, nameof(Address)); }
        }
        /// <summary>
        ///  WorkUnit 工作单位
        /// </summary>
        public string WorkUnit 
        {
            get { return GetString(nameof(WorkUnit)); }
            set { SetValue(value, nameof(WorkUnit)); }
        }
        /// <summary>
        /// GzHealthCode 健康码
        /// </summary>
        public Image GzHealthCode { get; internal set; }
        /// <summary>
        /// 注册
        /// </summary>
        public ICommand CommandRegister
        {
            get { return (ICommand)GetValue(nameof(CommandRegister)); }
            set { SetValue(value, nameof(CommandRegister)); }
        }

        /// <summary>
        /// verify 核验
        /// </summary>
        public ICommand CommandVerify
        {
            get { return (ICommand)GetValue(nameof(CommandVerify)); }
            set { SetValue(value, nameof(CommandVerify)); }
        }

        /// <summary>
        /// update 更新
        /// </summary>
        public ICommand CommandUpdate
        {
            get { return (ICommand)GetValue(nameof(CommandUpdate)); }
            set { SetValue(value, nameof(CommandUpdate)); }
        }

        /// <summary>
        /// CommandCancle 注销
        /// </summary>
        public ICommand CommandCancle
        {
            get { return (ICommand)GetValue(nameof(CommandCancle)); }
            set { SetValue(value, nameof(CommandCancle)); }
        }

        /// <summary>
        /// CommandPrint 打印
        /// </summary>
        public ICommand CommandPrint
        {
            get { return (ICommand)GetValue(nameof(CommandPrint)); }
            set { SetValue(value, nameof(CommandPrint)); }
        }

        /// <summary>
        /// Must run before the screen is used: the commands, the data sources and the ID auto-fill
        /// exist only after this method has run.
        /// </summary>
        internal void InitDatas()
        {
            // Turned on before anything else, so from here on typing an ID number fills Birthday
            // and Sex.
            this.UserOpt = true;

            this.NationDataSource = Nations();
            // Builds a map from each nation key to its name, for example "01" to "汉族".
            // ToDictionary throws on a repeated key, which is why the keys in NationDatas must
            // stay unique.
            this.NationMap = this.NationDataSource.ToDictionary(k => ((dynamic)k).key, v => ((dynamic)v).Name);

            dynamic dynamic;
            dynamic = new ExpandoObject();
            dynamic.Name = "男";
            dynamic.key = "1";
            List<object> sexs = new List<object>();
            sexs.Add(dynamic);

            dynamic = new ExpandoObject();
            dynamic.Name = "女";
            dynamic.key = "2";
            sexs.Add(dynamic);

            this.SexDatas = sexs;
            // Sex key "1" maps to 男 and "2" to 女, the same codes that the IdNumber setter writes
            // into Sex.
            this.SexMap = this.SexDatas.ToDictionary(k => ((dynamic)k).key, v => ((dynamic)v).Name);

            //初始化命令
            this.CommandRegister = new ActionCommand(RegisterHealth, 500);
            // Each command is tied to one of the private handlers below. All five receive the same
            // second argument.
            this.CommandVerify = new ActionCommand(VerifyHealth, 500);
            this.CommandUpdate = new ActionCommand(UpdateHealth, 500);
            this.CommandCancle = new ActionCommand(CancleHealth, 500);
            this.CommandPrint = new ActionCommand(PrintHealthCode, 500);
        }


        /// <summary>
        /// Registration requires IdNumber, Name, Sex and Mobilephone. Nation, Address and WorkUnit
        /// are sent even when empty.
        /// </summary>
        private async void RegisterHealth(object obj)
        {
            // Clears the stored code first, so a failed or rejected registration leaves
            // PrintHealthCode unable to print until a later registration succeeds. PatientName
            // keeps its old value.
            this.HealthCode = "";
            // Checked in a fixed order and stops at the first blank field, before Loading is
            // shown, so an early return needs no Hide.
            if (string.IsNullOrWhiteSpace(this.IdNumber))
            {
                Messager?.Info("请填写身份证！");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                Messager?.Info("请填写姓名！");
                return;
            }

            if (string.IsNullOrWhiteSpace(this.Sex))
            {
                Messager?.Info("请填写性别！");
                return;
            }

            if (string.IsNullOrWhiteSpace(this.Mobilephone))
            {
                Messager?.Info("请输入手机号！");
                return;
            }

            // Shown only after validation passes. The finally block below hides it whether the
            // call succeeds or throws.
            Loading?.Show();
            RegisterRequest dynamic;
            {
                dynamic = new RegisterRequest();
                dynamic.IdNumber = this.IdNumber;
                dynamic.Name = this.Name;
                dynamic.Sex = this.Sex;
                dynamic.Mobilephone = this.Mobilephone;
                dynamic.Nation = this.Nation;
                dynamic.Address = this.Address;
                dynamic.WorkUnit = this.WorkUnit;
                // Telephone has no field of its own here, so the mobile number is sent in both
                // places.
                dynamic.Telephone = this.Mobilephone;
            }

            try
            {
                // Any exception from the call, from SetViewData or from rendering the QR code is
                // caught below and shown as a warning. Because the handler is async void, that
                // catch is the only place errors are reported.
                RegisterResponse dynamic1 = await GzHealthCodeUtils.PatientRegiest(dynamic);
                // Runs before HealthCode and PatientName are stored, so the form shows the data
                // the service returned rather than what was typed. It also stores the registration
                // id used by UpdateHealth and CancleHealth.
                SetViewData(dynamic1);
                // These two fields are the only inputs PrintHealthCode uses.
                HealthCode = dynamic1.HealthCode;
                PatientName = dynamic1.Name;
                // Renders the returned code as a QR image using the size strings "350" and "350",
                // then places it into the GzHealthCode image control, which is supplied from
                // outside through its internal setter.
                var q = ImageUtil.CreateQrCode(dynamic1.HealthCode, "350", "350");
                ImageUtil.SetImageSource(GzHealthCode, q);
                Messager?.Info(dynamic1.Message);
            }
            catch (Exception exception)
            {
                Messager?.Warning(exception.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Does nothing when either value is empty, that is, before any successful registration or
        /// after one that failed. Verification never sets these fields, so printing after a verify
        /// uses the values from the last registration.
        /// </summary>
        private async void PrintHealthCode(object obj)
        {
            // 确保两个字段都有值
            if (!string.IsNullOrEmpty(this.PatientName) && !string.IsNullOrEmpty(this.HealthCode))
            {
                // Fixed identifier passed as the first argument to ReportHelper.PrintAsync. The
                // dictionary keys HealthCode and PatientName are the names the print call receives
                // the values under.
                var id = "1698284206255980545";
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("HealthCode", this.HealthCode);
                dict.Add("PatientName", this.PatientName);
                await ReportHelper.PrintAsync(id, dict);
            }
        }
        
        /// <summary>
        /// Clearing gzHealthCodeId means UpdateHealth and CancleHealth reject further calls until
        /// another verify or register response sets it again.
        /// </summary>
        private void CleanViewData()
        {
            // If UserOpt is still true, this assignment also runs the ID check on an empty string.
            this.IdNumber = "";
            this.Name = "";
            this.Sex = "";
            this.Mobilephone = "";
            this.Birthday = "";
            this.Nation = "";
            this.Address = "";
            this.WorkUnit = "";
            this.gzHealthCodeId = "";
        }

        /// <summary>
        /// The parameter is dynamic because both RegisterResponse and HealthCodeVerifyResponse are
        /// passed in. Members are looked up at runtime, so each response type must expose IdNumber,
        /// Name, Sex, Mobilephone, Birthday, Nation, Address, WorkUnit, IsCheck and Id, or the call
        /// throws inside the caller's try block.
        /// </summary>
        private void SetViewData(dynamic dynamic)
        {
            // Everything is cleared first, so any field missing from the response stays empty
            // rather than keeping the previous value.
            CleanViewData();

            // Turned off before IdNumber is assigned, so the server's Birthday and Sex are not
            // replaced by values derived from the ID number.
            this.UserOpt = false;
            this.IdNumber = dynamic.IdNumber;

            this.UserOpt = false;
            this.Name = dynamic.Name;
            this.Sex = dynamic.Sex;
            this.Mobilephone = dynamic.Mobilephone;
            this.Birthday = dynamic.Birthday;
            this.Nation = dynamic.Nation;
            this.Address = dynamic.Address;
            this.WorkUnit = dynamic.WorkUnit;
            // Only an IsCheck value equal to "01" gives 身份证. Any other value, including null,
            // shows 护照.
            IdTypeText = "01".Equals(dynamic.IsCheck) ? "身份证" : "护照";
            this.gzHealthCodeId = dynamic.Id;
        }

        /// <summary>
        /// 健康核验事件
        /// </summary>
        /// <param name="obj"></param>
        private async void VerifyHealth(object obj)
        {
            // Sends whatever IdNumber holds, even blank, with no field checks and no loading
            // indicator. Failures only show a warning and leave the form unchanged.
            try
            {
                // Uses HealthCodeUtil, not GzHealthCodeUtils like the other handlers. On success,
                // SetViewData stores the id that update and cancel depend on.
                HealthCodeVerifyResponse response = await HealthCodeUtil.HealthCodeVerify(this.IdNumber);
                SetViewData(response);
            }
            catch (Exception exception)
            {
                Messager?.Warning(exception.Message);
            }
        }

        /// <summary>
		/// UpdateHealth 健康码更新
		/// </summary>
		/// <param name="obj"></param>
		private async void UpdateHealth(object obj)
        {
            // An id exists only after a register or verify response, and CleanViewData clears it
            // after a successful cancel.
            if (string.IsNullOrWhiteSpace(this.gzHealthCodeId))
            {
                Messager?.Warning("请先进行核验！");
                return;
            }

            // Rejects the update only when all five editable fields are blank. One filled field,
            // such as Address, is enough. Birthday is sent but is not part of this check.
            if (string.IsNullOrWhiteSpace(this.Sex) &&
                string.IsNullOrWhiteSpace(this.Mobilephone) &&
                string.IsNullOrWhiteSpace(this.Nation) &&
                string.IsNullOrWhiteSpace(this.Address) &&
                string.IsNullOrWhiteSpace(this.WorkUnit))
            {
                Messager?.Warning("请填写修改内容！");
                return;
            }

            Loading?.Show();
            UpdateRegisterRequest request;
            {
                // Only the registration id and the editable fields are sent; Name and IdNumber
                // cannot be changed through this request.
                request = new UpdateRegisterRequest();
                request.GzCodeID = this.gzHealthCodeId;
                request.Sex = this.Sex;
                request.Birthday = this.Birthday;
                request.Mobilephone = this.Mobilephone;
                request.Nation = this.Nation;
                request.Address = this.Address;
                request.WorkUnit = this.WorkUnit;
            }
            try
            {
                var resp = await GzHealthCodeUtils.UpdatePatientHealthInfo(request);
                // The service returns a plain success flag. Exceptions are reported separately in
                // the catch block.
                if (resp)
                {
                    Messager?.Success("更新成功！");
                }
                else
                {
                    Messager?.Error("更新失败！");
                }
            }
            catch (Exception exception)
            {
                Messager?.Warning(exception.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Runs synchronously and, unlike the other handlers, has no catch block. The finally block
        /// still hides Loading on every exit, including the early return below.
        /// </summary>
        private void CancleHealth(object obj)
        {
            try
            {
                // Shown before the id check, so the warning path depends on finally to hide it
                // again.
                Loading?.Show();
                if (string.IsNullOrWhiteSpace(this.gzHealthCodeId))
                {
                    Messager?.Warning("请先进行核验！");
                    return;
                }
                CancleRegisterRequest dynamic;
                {
                    dynamic = new CancleRegisterRequest();
                    dynamic.GzCodeID = this.gzHealthCodeId;
                }
                var b = GzHealthCodeUtils.CanclePatientRegister(dynamic);
                if (b)
                {
                    Messager?.Success("注销成功！");
                    // After a successful cancel the form and the stored id are cleared, so another
                    // verify or register is needed before update or cancel can run again.
                    // HealthCode and PatientName are left as they were.
                    this.CleanViewData();
                }
                else
                {
                    Messager?.Error("注销失败！");
                }
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
