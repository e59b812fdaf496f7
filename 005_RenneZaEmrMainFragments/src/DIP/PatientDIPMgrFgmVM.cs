using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataDriver;
using System.Windows.Input;
using System.Data;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.BribeFen;
using RenneZa.Common.Util;
using RenneZa.His.Models.Model;
using RenneZa.Api.V2;
using System.Windows.Controls;
using RenneZa.His.Models.Db;
using RenneZa.His.Dip;
using System.Collections.Concurrent;
using RenneZa.Emr.Models;
using RenneZa.Common.Converter;
using System.Data.Common;
using MessageBox = System.Windows.MessageBox;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Only the county-level name and its suffix (groups 5 and 6) are required. The levels
        /// before and after them are optional. [^号room] is a character class that excludes the
        /// single characters 号, r, o and m. Adding or removing a capturing group renumbers every
        /// group after it.
        /// </summary>
        public static readonly string AddressRegex = @"(?:([^\s-，]+市|(?:北京|天津|上海|重庆))|([^\s-，]+)自治州|([^\s-，]+)地区|([^\s-，]+)盟)?([^\s-，]+)(县|区|市|旗|群|岛)(?:((?:(?!\d+|甲|乙|丙|丁|戊|己|庚|辛|壬|癸)[^\s-，县区市旗群岛])+)(?:街道|镇|乡|办事处|管理处|农场|街区)?)?((?:(?!弄堂|里弄|村委会|托儿所|幼儿园|小学|初级中学|高级中学|弄|小区|中学|村|[弄里路道巷场街]).)+[^故]{0,3}(?:弄堂|里弄|村委会|托儿所|幼儿园|小学|初级中学|高级中学|弄|小区|中学|村|[弄里路道巷场街]))?(?:组|号|工段|工区)?([^号room]+室?)?[\s-]*(\d+(幢|[^\s-]*栋|[^-\s]*单元|室))?\s*-?\s*(\d+室?)?(\d+户?)?(房间)?";

        /// <summary>
        /// Keys are strings, so a numeric code must be turned into its string form before lookup.
        /// Several codes share one target. Codes outside "1" to "24" have no entry.
        /// </summary>
        private static readonly Dictionary<string, string> DIP_MZFS_MAP = new Dictionary<string, string>()
        {
            {"1","YD" },
            {"2","MZ" },
            {"3","PT" },
            {"4","PT" },
            {"5","PT" },
            {"6","QT" },
            {"7","QT" },
            {"8","JD" },
            {"9","QT" },
            {"10","QT" },
            {"11","QT" },
            {"12","QT" },
            {"13","QT" },
            {"14","QT" },
            {"15","YD" },
            {"16","QT" },
            {"17","JD" },
            {"18","JD" },
            {"19","QT" },
            {"20","PT" },
            {"21","QT" },
            {"22","QT" },
            {"23","YD" },
            {"24","QT" },
        };

        public PatientDIPMgrFgmVM()
        {
            // Each entry's position is the index SelectedQuarter uses, so the four labels must
            // stay in calendar order.
            QuarterList = new List<string> { "一季度", "二季度", "三季度", "四季度" };
            int cMonth = DateTime.Now.Month;
            // Picks the current quarter as a zero-based index. Months 1 to 3 give 0, 4 to 6 give
            // 1, 7 to 9 give 2 and 10 to 12 give 3. For example, May gives (5 - 1) / 3 = 1.
            // Because this goes through the property setter, Begin and End are filled before the
            // constructor finishes.
            SelectedQuarter = (cMonth <= 1 ? 1 : cMonth - 1) / 3;

            PageSize = 100;

            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            CommandPage = new ActionCommand(OnCommandPage, 500);
            ImportCommand = new ActionCommand(OnImportCommand, 500);
            EditCommand = new ActionCommand(o => DivergeManulImport(), 500);
            DeleteCommand = new ActionCommand(o => DeletePatientCmd(), 500);

            DipUploadCommand = new ActionCommand(async o => await UploadDipAsync(), 500);
            DipDeleteCommand = new ActionCommand(o => DipBack(), 500);
            DipUploadQueryCommand = new ActionCommand(OnDipUploadQueryCommand, 500);
            DipExportCommand = new ActionCommand(OnDipExportCommand, 500);
            SellectAllCommand = new ActionCommand((o) =>
            {

                // Only each item's IsSelect changes and the list instance stays the same, so
                // PatientList change is raised by hand to make the view read the list again.
                if (PatientList != null && PatientList.Count > 0)
                {
                    for (int i = 0; i < PatientList.Count; i++)
                    {
                        PatientList[i].IsSelect = true;
                    }
                    Refresh(() =>
                    {
                        OnPropertyChanged("PatientList");
                    });
                }

            }, 500);
            CleanCommand = new ActionCommand((o) =>
            {

                // This mirrors select-all: every item is cleared and PatientList change is raised
                // by hand.
                if (PatientList != null && PatientList.Count > 0)
                {
                    for (int i = 0; i < PatientList.Count; i++)
                    {
                        PatientList[i].IsSelect = false;
                    }
                    Refresh(() =>
                    {
                        OnPropertyChanged("PatientList");
                    });

                }
            }, 500);
            // Nothing on the page acts until InitLocalCache's licence check (DipAuthCode) has passed.
            SetCommandsExecutable(false);
        }

        #region Property

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ExportCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ImportCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandPage
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand EditCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<string, object> KeShiMap
        {
            get { return (Dictionary<string, object>)GetValue(); }
            set { SetValue(value); }
        }

        public string KeShiId
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 上传DIP医师
        /// </summary>
        public string DoctorId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 病区病人列表
        /// </summary>
        public List<DipPatientModel> PatientList
        {
            get { return (List<DipPatientModel>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中病人
        /// </summary>
        public DipPatientModel Patient
        {
            get { return (DipPatientModel)GetValue(); }
            set
            {
                // The value is stored before ShowPatient runs, so anything reading Patient during
                // ShowPatient sees the new selection.
                SetValue(value);
                ShowPatient(value);
            }
        }


        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public Fragment Fragment { get; set; }

        public List<string> QuarterList
        {
            get { return (List<string>)GetValue(); }
            set { SetValue(value); }
        }

        public int SelectedQuarter
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                // Negative indexes are stored but leave Begin and End unchanged.
                if (value >= 0)
                {
                    var y = DateTime.Now.Year;
                    // Begin is the first day of the quarter and End is its last day, always in the
                    // current year. For index 1, Begin is April 1, and End is June 1 plus one
                    // month minus one day, which is June 30. An index above 3 would ask for month
                    // 13 or later and throw.
                    Begin = new DateTime(y, value * 3 + 1, 1);
                    End = new DateTime(y, value * 3 + 3, 1).AddMonths(1).AddDays(-1);
                };
            }
        }


        public Dictionary<object, object> CostTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> DoctorMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> NurseMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public KeyValueConverter NurseConverter { get; set; }
        public ICommand DipUploadCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DipDeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 上传查询
        /// </summary>
        public ICommand DipUploadQueryCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DipExportCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> UserMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public GyHospitalDipInfo HospitalDipInfo { get; set; }

        #endregion

        #region method

        public Dictionary<object, object> DipUploadStatusMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// DIP上传状态
        /// </summary>
        public string DipUploadStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> DipStatusMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 审核状态
        /// </summary>
        public string DipStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public ICommand SellectAllCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CleanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 院内病案号
        /// </summary>
        public string PKey
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询日期类型
        /// </summary>
        public string DateType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public JArray DipRules
        {
            get { return (JArray)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<string, string> DateMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public WorkDriverManager WorkDriverManager { get; set; }

        /// <summary>
        /// 登录医师
        /// </summary>
        public string DoctorName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询开始日期
        /// </summary>
        public DateTime? QueryBegin
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 查询结束日期
        /// </summary>
        public DateTime? QueryEnd
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region init
#if false // written against a WCF-style client the program lacks (HttpClient, Session, WorkDriverManager.Request); the program's copy, InitLocalCache in PatientDIPMgrFgmVM.InitLocalCache.cs, is built
        public async void Init()
        {
            // Stops a second Init from running while one is still waiting on its requests.
            if (BusyIndicator) return;
            BusyIndicator = true;
            DisplayBusyIndicator(null, null, "", "Gray", 0);
            //得到科室
            var obj = await HttpClient.Get("DepartmentDefinitionServiceV2.svc/department_kehuduan", new Dictionary<string, string>(){
                             {"runKey",Session.RunKey},
                         },HttpClient.RequestResultType.content_Object);
            var cost_Count = await HttpClient.Get("His/GettCostCount", new Dictionary<string, string>(){
                    {"runKey",Session.RunKey},
                }, HttpClient.RequestResultType.content_Object);
            var count_Count = await HttpClient.Get("His/GetPatCount", new Dictionary<string, string>(){
                    {"runKey",Session.RunKey},
                }, HttpClient.RequestResultType.content_Object);
            var userList = await HttpClient.Get("UseridentityV2.svc/user_UseridList", new Dictionary<string, string>(){
                    {"runkey",Session.RunKey},
                },true,HttpClient.RequestResultType.content_Array);
            UserMap = new Dictionary<object, object>();
            if (userList != null && userList.Count > 0)
            {
                foreach (var item in userList)
                {
                    var userId = item["Userid"].ToString();
                    var userName = item["UserName"].ToString();
                    // UserMap uses Add without checking for the key first, so a repeated Userid in
                    // the response throws ArgumentException.
                    UserMap.Add(userId, userName);
                }
            }
            if (cost_Count != null && cost_Count.Count > 0)
            {
                //费用类型
                CostTypeMap = new Dictionary<object, object>();
                // The map is built only when the response has rows. Otherwise CostTypeMap keeps
                // its earlier value.
                foreach (var dataDic in cost_Count)
                {
                    var code = dataDic["F_hide"].ToString();
                    var name = dataDic["F_memo"].ToString();
                    CostTypeMap.Add(code, name);
                }
            }
            if (count_Count != null && count_Count.Count > 0)
            {
                //性别
                SexMap = new Dictionary<object, object>();
                // Rows from His/GetPatCount fill SexMap. If nothing comes back, SexMap keeps its
                // earlier value.
                foreach (var dataDic in count_Count)
                {
                    var code = dataDic["F_hide"].ToString();
                    var name = dataDic["F_memo"].ToString();
                    SexMap.Add(code, name);
                }
            }


            // This check runs only after the user, cost and count lists are loaded. With no
            // departments, Init returns before the department list, the current user, the doctor
            // and nurse lists, the token, the hospital settings, the rules and DateMap are set.
            if (obj == null || obj.Count == 0)
            {
                MessageBox.Show("该账号没有权限");
                BusyIndicator = false;
                return;
            }
            KeShiMap = new Dictionary<string, object>();

            // The entry with an empty key is added first, so the all-departments option comes
            // before every real department.
            KeShiMap.Add("", "全部科室");
            foreach (var dept in obj)
            {
                var id = dept["id"].ToString();
                var name = dept["name"].ToString();
                KeShiMap.Add(id, name);
            };
            await HttpClient.Get("KeShis/SaveKeshiCache", new Dictionary<string, string>()
            {
                { "runKey", Session.RunKey}
            });
            //获得当前用户信息
            var users = await HttpClient.Get("UseridentityV2.svc/user", new Dictionary<string, string>()
            {
                { "runKey", Session.RunKey},
            }, true, HttpClient.RequestResultType.resp_Array);
            if (users != null && users.Count > 0)
            {
                var userObj = users.FirstOrDefault();
                // Only the first returned user is used for the session account, the department and
                // the doctor.
                if (userObj != null)
                {
                    var userid = userObj["Userid"].ToString();
                    // Session.UserAccount must be set here, before the DIP token request below
                    // reads it.
                    Session.UserAccount = userid;
                    var deptId = userObj["departmentid"].ToString();
                    KeShiId = deptId;
                    DoctorId = userid;
                    DoctorName = userObj["UserName"].ToString();
                }
            }


            DoctorMap = new Dictionary<object, object>();
            NurseMap = new Dictionary<object, object>();
            var userItems = await HttpClient.Get("UseridentityV2.svc/user_getUseridIden", new Dictionary<string, string>()
            {
                {"runkey",Session.RunKey }
            }, true, HttpClient.RequestResultType.content_Array);

            if (userItems != null && userItems.Count > 0)
            {
                foreach (var item in userItems)
                {
                    var identity = item["identity"]?.ToString();
                    var userid = item["Userid"]?.ToString();
                    var name = item["UserName"]?.ToString();
                    // Entries missing an identity, a Userid or a name are skipped, not added with
                    // partial data.
                    if (string.IsNullOrEmpty(identity) || string.IsNullOrEmpty(userid) || string.IsNullOrEmpty(name)) continue;

                    // Only an exact "doLong" identity, in any case, counts as a doctor. Any other
                    // identity containing "Nurse" counts as a nurse. Everything else is ignored.
                    // If a Userid repeats, the first name seen is kept.
                    if (identity.Equals("doLong", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!DoctorMap.ContainsKey(userid))
                            DoctorMap.Add(userid, name);
                    }
                    else if (identity.IndexOf("Nurse", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        if (!NurseMap.ContainsKey(userid))
                            NurseMap.Add(userid, name);
                    }
                }
            }
            var tokenObj = await HttpClient.GetEmr("DipApi/GetDipToken", new Dictionary<string, string>()
            {
                { "hospCode", Session.HospCode},
                { "userCode", Session.UserAccount}
            }, true, HttpClient.RequestResultType.resp_Object);
            // A null response, or one without result.token, leaves Session.DipToken null.
            Session.DipToken = tokenObj?["result"]?["token"]?.ToString();
            // The query is parameterised on Session.HospCode. Only the first matching row becomes
            // HospitalDipInfo. If there is no row, HospitalDipInfo is left as it was.
            var exeSql = "select * from GY_HOSPITAL_DIP where F_HideID=@F_HideID";
            var cmd = WorkDriverManager.Request.CreateCommand(CommandType.Text, exeSql);
            cmd.CommandTimeout = 30;
            cmd.InsertParameter("@F_HideID", ParameterType.Hide, DataType.Text, Session.HospCode);
            var ds = WorkDriverManager.Request.ExecuteDataSet(cmd, false);
            DataRow dataRow = null;
            if (ds.Count > 0)
            {
                var dt = ds[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    dataRow = dt.Rows[0];
                    HospitalDipInfo = new GyHospitalDipInfo
                    {
                        F_HideID = dataRow["F_HideID"].ToString(),
                        F_BMYY = dataRow["F_BMYY"].ToString(),
                        F_title = dataRow["F_title"].ToString(),
                        F_YLXH = dataRow["F_YLXH"].ToString(),
                        F_jgdm = dataRow["F_jgdm"].ToString(),
                        F_jgmc = dataRow["F_jgmc"].ToString(),
                        F_jjlx = dataRow["F_jjlx"].ToString(),
                        F_memo = dataRow["F_memo"].ToString()
                    };
                }
            }
            var sql = "select * from GY_DIP_RULE where F_Hide= 'HOSPITAL-VALIDATION-RULE' and  F_disable is not null ";
            var cmd_1 = WorkDriverManager.Request.CreateCommand(CommandType.Text, sql);
            cmd_1.CommandTimeout = 30;
            var ds_1 = WorkDriverManager.Request.ExecuteDataSet(cmd_1, false);
            if (ds_1.Count > 0)
            {
                var dt = ds_1[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    // F_disable holds the rule list as JSON text. JArray.Parse throws if the text
                    // is not a JSON array. If no row matches, DipRules keeps its earlier value.
                    var x = dt.Rows[0]["F_disable"].ToString();
                    DipRules = JArray.Parse(x);
                }
            }
            // Keys are string codes, not numbers. Codes 1 to 3 name the date field to query by,
            // and the others carry the labels shown as they stand.
            DateMap = new Dictionary<string, string>()
            {
                { "1","入院日期"},
                { "2","就诊日期"},
                { "3","出院日期"},
                { "4","改善诊疗流程(医保基金不纳入支付范围)－拖欠医保自付费用"},
                { "5","改善诊疗流程(医保基金不纳入支付范围)－出院小结和病历文书不完整或缺失"},
                { "6","改善诊疗流程(医保基金不纳入支付范围)－欠费"},
                { "7","改善诊疗流程(医保基金不纳入支付范围)－对医保相关政策执行不规范"},
                { "8","改善诊疗流程(医保基金不纳入支付范围)－重复住院"},
                { "9","医保基金不纳入支付范围（租用病房）－包床（间）"},
                { "10","医保基金不纳入支付范围（租用病房）－自身管理不当"},
                { "11","医保基金不纳入支付范围（租用病房）－未按医保结算路径"},
                { "12","医保基金不纳入支付范围（租用病房）－生活用品"},
                { "13","死亡个案(CMI=0或大于3.5时)"},
                { "14","欠费或出院取药"},
            };
            BusyIndicator = false;
        }
#endif
        #endregion


    }
}
