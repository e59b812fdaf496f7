using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 门诊退号
    /// </summary>
    public class MenZhenTuiHaoViewModel : ListViewModel<object> {


        public List<object> RegTypeList;
        #region 属性字段

        /// <summary>
        /// 病人列表
        /// </summary>
        public List<MzSettPatientInfoViewModel> RegisterList {
            get { return (List<MzSettPatientInfoViewModel>) GetValue(); }
            set { SetValue(value); }
        }

        #region 费用查询条件

        /// <summary>
        /// Gets or sets a value indicating whether this instance is nonlocal yb.
        /// </summary>
        /// <value><c>true</c> if this instance is nonlocal yb; otherwise, <c>false</c>.</value>
        public bool IsNonlocalYb {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 是否显示异地医保
        /// </summary>
        /// <value><c>true</c> if this instance is show nonlocal yb; otherwise, <c>false</c>.</value>
        public bool IsShowNonlocalYb {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The start time  .
        /// </summary>
        public DateTime StartTime {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The end time .
        /// </summary>
        public DateTime EndTime {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 病人类型列表
        /// </summary>
        public Dictionary<dynamic, dynamic> PatientCostTypeDcit {
            get { return (Dictionary<dynamic,dynamic>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// Gets or sets the index of the sel brlx.
        /// </summary>
        /// <value>The index of the sel brlx.</value>
        public int SelBrlxIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the sel brlx value.
        /// </summary>
        /// <value>The sel brlx value.</value>
        public string SelBrlxValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 划价员
        /// </summary>
        public string OperatorParams {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 划价员
        /// </summary>
        public string Operator {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the operator identifier.
        /// </summary>
        /// <value>The operator identifier.</value>
        public string OperatorId {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the doctor add where.
        /// </summary>
        /// <value>The doctor add where.</value>
        public string DoctorAddWhere {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the doctor text.
        /// </summary>
        /// <value>The doctor text.</value>
        public string DoctorText {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the doctor value.
        /// </summary>
        /// <value>The doctor value.</value>
        public string DoctorValue {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the jgid.
        /// </summary>
        /// <value>The jgid.</value>
        public string Jgid {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the dept.
        /// </summary>
        /// <value>The dept Value.</value>
        public string DeptValue {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the dept.
        /// </summary>
        /// <value>The dept Text.</value>
        public string DeptText {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 费用状态
        /// </summary>
        public Dictionary<dynamic, dynamic> FeiYongStatusDcit {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the index of the sel fei yong status.
        /// </summary>
        /// <value>The index of the sel fei yong status.</value>
        public int SelFeiYongStatusIndex {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the sel fei yong status value.
        /// </summary>
        /// <value>The sel fei yong status value.</value>
        public string SelFeiYongStatusValue {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 支付类型
        /// </summary>
        public Dictionary<dynamic, dynamic> ZhiFuTypeDcit {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the index of the SEL zhi fu type.
        /// </summary>
        /// <value>The index of the SEL zhi fu type.</value>
        public int SelZhiFuTypeIndex {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the SEL zhi fu type value.
        /// </summary>
        /// <value>The SEL zhi fu type value.</value>
        public string SelZhiFuTypeValue {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 保险类型
        /// </summary>
        public Dictionary<string, string> InsuTypeMap {
            get { return (Dictionary<string,string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 保险类型
        /// </summary>
        public string InsuType {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 关键字
        /// </summary>
        public string QueryKey {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion


        #region 页面数据


        /// <summary>
        /// 结算列表
        /// </summary>
        public List<MzSettPatientInfoViewModel> JieSuanList {
            get { return (List<MzSettPatientInfoViewModel>) GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The sel jie suan item
        /// </summary>
        public MzSettPatientInfoViewModel SelJieSuanItem {
            get { return (MzSettPatientInfoViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 费用列表
        /// </summary>
        public List<MzSettlementDetail> FareList {
            get { return (List<MzSettlementDetail>) GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The sel fare item
        /// </summary>
        public MzSettlementDetail SelFareItem {
            get { return (MzSettlementDetail)GetValue(); }
            set { SetValue(value); }
        }
        #endregion


        #region CacheData

        /// <summary>
        /// 病人性别
        /// </summary>
        public Dictionary<dynamic, dynamic> SexDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 病人类型
        /// </summary>
        public Dictionary<dynamic, dynamic> BiaoShiDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位管理
        /// </summary>
        public Dictionary<dynamic, dynamic> DwDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 费用项目名称
        /// </summary>
        public Dictionary<dynamic, dynamic> FylbDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剂型
        /// </summary>
        public Dictionary<dynamic, dynamic> JxDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The ks dict
        /// </summary>
        public Dictionary<dynamic, dynamic> KsDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The send dept dict
        /// </summary>
        public Dictionary<dynamic, dynamic> SendDeptDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The doctor dict.
        /// </summary>
        public Dictionary<dynamic, dynamic> DoctorDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The operator dict
        /// </summary>
        public Dictionary<dynamic, dynamic> OperatorDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 结算退号 状态
        /// </summary>
        public Dictionary<dynamic, dynamic> JieSuanStatusDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The yes no dict
        /// </summary>
        public Dictionary<dynamic, dynamic> YesNoDict {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 参数MZ001 是否显示传统电子票据
        /// </summary>
        public bool IsShowElectronicInvoiceNo {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is show weihu.
        /// </summary>
        /// <value><c>true</c> if this instance is show weihu; otherwise, <c>false</c>.</value>
        public bool IsShowToZiFei {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        
        /// <summary>
        /// The doctor list.
        /// </summary>
        public List<dynamic> DoctorList {
            get { return (List<dynamic>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the dept list.
        /// </summary>
        /// <value>The dept list.</value>
        public List<object> RegDeptList {
            get { return (List<object> )GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// The area type map.
        /// </summary>
        public Dictionary<string, string> AreaTypeMap {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the type of the area.
        /// </summary>
        /// <value>The type of the area.</value>
        public string AreaType {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion





        /// <summary>
        /// 查询
        /// </summary>
        public ActionCommand CommandQuery {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 退号
        /// </summary>
        public ActionCommand CommandTuiHao {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        #endregion


        #region 方法


        /// <summary>
        /// Runs once to fill every filter list and lookup dictionary. It is async void, so a caller
        /// cannot await it. Until it finishes, the dictionaries below are null and the date range
        /// is unset. It waits for the local cache first because most of these lists are read from
        /// that cache.
        /// </summary>
        public async void InitData() {
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);

            // The nonlocal-insurance option is shown only when the system parameter is exactly
            // "1". A missing value hides it.
            IsShowNonlocalYb = string.Equals("1", HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, "", false));
            // The electronic invoice number is hidden only for "0". Any other value, including
            // null, shows it.
            IsShowElectronicInvoiceNo = !string.Equals("0", HisUtils.GetElectronicInvoiceParam());

            // The default range runs from three days before the start value that DateTimeToStart
            // gives for today, up to the end of today. For a query on the 10th, that is the 7th
            // through the 10th.
            StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now).AddDays(-3);
            EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);

            //病人类型
            var tmp = new List<dynamic>();
            
            // The "-全部-" entry is added first with an empty value, so index 0 means "no
            // patient-type filter". LoadJieSuanData skips the filter when SelBrlxIndex is 0.
            dynamic obj = new ExpandoObject();
            obj.value = "";
            obj.text = "-全部-";
            tmp.Add(obj);

            foreach (dynamic dic in CommDataCache.BingRenType) {
                obj = new ExpandoObject();
                // Appending "" turns each cached value into a string, so keys compare as strings.
                obj.value = dic.value + "";
                obj.text = dic.text;
                tmp.Add(obj);
            }
            // ToDictionary throws on a duplicate key. A cached type whose value is empty would
            // collide with the "-全部-" entry.
            PatientCostTypeDcit = tmp.ToDictionary(k => k.value, v => v.text);
            SelBrlxIndex = 0;
            //医生
            DoctorList = Common.HisCache.HisLocalCacheUtil.DoctorDatas(true);
            Jgid = Common.His.his.HospitalCode;

            //费用状态
            FeiYongStatusDcit = new Dictionary<object, object>() {
                {"0", "-全部-"},
                {"1", "未结算"},
                {"2", "已结算"}
            };
            // Index 0 is "-全部-". LoadJieSuanData maps index 1 to "1" and index 2 to "3".
            SelFeiYongStatusIndex = 0;
            //支付类型
            List<BasePayType> payList = await BasePayTypeApi.List(Common.His.his.HospitalCode,SysConstant.MZ);
            // An empty-coded "-全部-" pay type is placed at index 0, so SelZhiFuTypeIndex 0 sends no
            // pay-type filter.
            BasePayType basePayType = new BasePayType();
            basePayType.PayCode = ""; 
            basePayType.PayName = "-全部-"; 
            payList.Insert(0, basePayType); 
            // This throws if the service returns a duplicate pay code or another empty code.
            ZhiFuTypeDcit = payList.ToDictionary<BasePayType, dynamic, dynamic>(a => a.PayCode, a => a.PayName);


            // 性别
            SexDict = HisLocalCacheUtil.LoadBaseDict("性别").ToDictionary<CachedBaseDict, dynamic, dynamic>(t => t.Id, t => t.Name);
            
            //病人表示
            BiaoShiDict = new Dictionary<object, object>();
            BiaoShiDict.Add("0", "外部病人");
            BiaoShiDict.Add("1", "内部病人");
            //单位
            DwDict = CommDataCache.ProjectUnit?.ToDictionary(a => a.value.ToString(), a => a.text);
            //费用项目分类
            FylbDict = CommDataCache.FyLx?.ToDictionary(a => a.value.ToString(), a => a.text);
            //剂型
            JxDict = CommDataCache.JiXing?.ToDictionary(a => a.value.ToString(), a => a.text);

            RegDeptList = HisLocalCacheUtil.HospitalDeptsByAttr("挂号部门");
            // KsDict keeps the department value's own type as key, while SendDeptDict converts it
            // to a string. A lookup must use the matching key type, or it finds nothing.
            KsDict = CommDataCache.AllDeptList?.ToDictionary(a => a.value, a => a.text);
            SendDeptDict = CommDataCache.AllDeptList?.ToDictionary(a => a.value.ToString(), a => a.text);

            List<dynamic> users = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Hospital_User);
            // ToDictionary throws if two users share an id. The same applies to doctors below.
            OperatorDict = users.ToDictionary(a => a.id, a => a.text);

            List<dynamic> doctors = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info);
            DoctorDict = doctors.ToDictionary(a => a.value, a => a.text);

            //结算退号 状态
            JieSuanStatusDict = new Dictionary<dynamic, dynamic>() {
                {"1","未结算"},
                {"2","已退号"},
                {"3","已结算"}
            };        
            // "0" is 是 and "1" is 否.
            YesNoDict = new Dictionary<dynamic, dynamic>() {
                {"0","是"},
                {"1","否"}
            };
            //重点人群
            RegTypeList = Common.HisCache.HisLocalCacheUtil.LoadTableData(Common.HisCache.HisLocalCacheUtil.Register_Type);
            // This decides whether the switch-to-self-pay option is shown.
            IsShowToZiFei = Common.His.IsWeiHuOrg;

            //保险类型
            InsuTypeMap = new Dictionary<string, string>() {
                {"", "-全部-"},
                {"1309", "居民"},
                {"1302", "大病"},
                {"1311", "离休"},
                {"1305", "生育"},
                {"1301", "职工"}
            };
            // The empty value matches the "-全部-" entry. Unlike the other filters, InsuType is sent
            // to the service exactly as selected, without an index check.
            InsuType = "";
            //地区类型
            AreaTypeMap = new Dictionary<string, string>() {
                {"", "-全部-"},
                {"0", "本地"},
                {"1", "异地"},
                {"2", "外省"},
                {"3", "外地"}
            };
            // The empty value matches the "-全部-" entry. It is sent to the service as is.
            AreaType = "";
        }


        /// <summary>
        /// 加载收费记录
        /// </summary>
        /// <returns></returns>
        private async Task LoadJieSuanData() {
            // The range may span at most 182 days, about half a year. When the check fails,
            // nothing is queried and the current list stays on screen.
            if (!HisUtils.PDLimitDate(StartTime, EndTime, 182, "查询结算记录限制范围"))
                return;
            dynamic queryData=new ServiceSql();
            string patientCostType = "";//病人类型;
            string operatorId ="";
            string doctorId = "";
            string deptId = "";
            string feiYongStatus = "";
            string payType = "";
            string qureyKey = "";
            //为了跨院查询 病人缴费记录列表
            //病人类型
            if (SelBrlxIndex > 0) {
                patientCostType = SelBrlxValue;
            }
            //划价员
            if (!string.IsNullOrWhiteSpace(Operator) && !string.IsNullOrWhiteSpace(OperatorId)) {
                operatorId = OperatorId;
            }
            //医生
            if (!string.IsNullOrWhiteSpace(DoctorText) && !string.IsNullOrWhiteSpace(DoctorValue)) {
                doctorId = DoctorValue;
            }
            //科室
            if (!string.IsNullOrWhiteSpace(DeptText) && !string.IsNullOrWhiteSpace(DeptValue)) {
                deptId = DeptValue;
            }
            //费用状态
            if (SelFeiYongStatusIndex > 0) {
                // The status combo and the stored status use different codes. Index 1 (未结算) is
                // sent as "1" and index 2 (已结算) as "3", matching JieSuanStatusDict. The combo's
                // own key "2" is never sent.
                if (SelFeiYongStatusIndex == 1) {
                    //1
                    feiYongStatus = "1";
                }
                else if (SelFeiYongStatusIndex == 2) {
                    //3
                    feiYongStatus = "3";
                }
            }
            //支付类型
            if (SelZhiFuTypeIndex > 0) {
                payType = SelZhiFuTypeValue;
            }
            //按关键字匹配 
            qureyKey = "";
            // A whitespace-only keyword counts as empty.
            if (!string.IsNullOrWhiteSpace(QueryKey)) {
                // The keyword is wrapped in % so it can match anywhere in the field. For example,
                // 张 becomes %张%.
                qureyKey = "%" + QueryKey + "%";
            }
            try {
                // Filters that are not in use are sent as empty strings rather than left out.
                var res = await Renneza.Service.Client.ServiceRequestV2.Get("Business.Outpatient.Mz.MzSettlement")
                .Arg("select_type", patientCostType)
                .Arg("operator_id", operatorId)
                .Arg("doctor_id", doctorId)
                .Arg("dept_id", deptId)
                .Arg("charge_status", feiYongStatus)
                .Arg("type", payType)
                .Arg("insurance_type", InsuType)

                .Arg("query_key", qureyKey)
                .Arg("start", StartTime)
                .Arg("end", EndTime)
                .Arg("jgid", Common.His.his.HospitalCode)
                .Arg("areaType", AreaType)
                .RequestList<Dictionary<string, object>>("获取结算记录失败!");

                // A null or empty result clears both the settlement list and the fee list.
                if (res != null && res.Count > 0) {
                    // Row keys are split on '_' to fill the view-model properties.
                    JieSuanList = DbDataConvert.ParseCameCaseList<MzSettPatientInfoViewModel>(res, '_');
                    foreach (var item in JieSuanList) {

                        // Only records with a nonzero MedicalTypeCode get area, insurance and
                        // registration-type labels. Other records keep these names unset.
                        if (item.MedicalTypeCode != 0) {
                            // An area value outside 0–3 leaves AreaTypeName unset.
                            if(item.AreaType == 0)
                                item.AreaTypeName = "本地";
                            else if (item.AreaType == 1)
                                item.AreaTypeName = "异地";
                            else if (item.AreaType == 2)
                                item.AreaTypeName = "外省";
                            else if (item.AreaType == 3)
                                item.AreaTypeName = "外地";

                            // Both short codes 1–5 and four-digit codes are labelled. The short
                            // codes do not follow the four-digit order: "2" is 离休 and "3" is 大病.
                            // Unlisted codes, such as "1301", fall to default and show the raw
                            // code.
                            switch (item.YbInsuranceType) {
                                case "1":
                                    item.InsuTypeName = "居民";
                                    break;
                                case "2":
                                    item.InsuTypeName = "离休";
                                    break;
                                case "3":
                                    item.InsuTypeName = "大病";
                                    break;
                                case "4":
                                    item.InsuTypeName = "生育";
                                    break;
                                case "5":
                                    item.InsuTypeName = "职工";
                                    break;
                                case "1305":
                                    item.InsuTypeName = "生育";
                                    break;
                                case "1309":
                                    item.InsuTypeName = "居民";
                                    break;
                                case "1302":
                                    item.InsuTypeName = "大病";
                                    break;
                                case "1311":
                                    item.InsuTypeName = "离休";
                                    break;
                                default:
                                    item.InsuTypeName = item.YbInsuranceType;
                                    break;
                            }

                            // Both codes are compared as strings, so a numeric and a string
                            // representation of the same code match. The register type must match
                            // on both medical type and register type. When nothing matches, or
                            // RegTypeList is null, RegTypeName stays null.
                            dynamic type = RegTypeList?.FirstOrDefault((dynamic t) => string.Equals(item.MedicalTypeCode + "", t.medicalTypeCode + "") && string.Equals(item.RegisterType + "", t.value + ""));
                            item.RegTypeName = type?.text;
                        }
                    }

                    // The first row is selected so that a cancel target exists as soon as a query
                    // returns rows.
                    SelJieSuanItem = JieSuanList[0];
                }
                else {
                    JieSuanList = null;
                    FareList = null;
                }


            } catch (Exception ex) {
                Messager.Error(ex.Message);
            }
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandQuery(Object obj) {
            // This call is not awaited. Service failures are reported inside LoadJieSuanData
            // through Messager.
            LoadJieSuanData();
        }


        /// <summary>
        /// Called when [command tui hao].
        /// </summary>
        /// <param name="obj">The object.</param>
        internal async void OnCommandTuiHao(Object obj) {
            try {
                // Cancelling works on the selected settlement row only.
                if (SelJieSuanItem == null) {
                    Messager.Warning("请选择需要退号的数据!");
                    return;
                }

                // patient_id is taken from the row's Id property. jgid is always the current
                // hospital's code.
                var dic = new Dictionary<string, string> {
                    {"register_id", SelJieSuanItem.RegisterId},
                    {"patient_id", SelJieSuanItem.Id},
                    {"jgid",Common.His.his.HospitalCode}
                };
                // The list is not reloaded after a successful cancel. The cancelled row stays as
                // it was until the next query.
                await ServiceRequestV2.Post("Business.Outpatient.Mz.MzTyfy.AddTuiHaoV1.sql.json")
                    .Json()
                    .AddDataValues(dic)
                    .RequestAsync();
                Messager.Success("退号成功!");
            }
            catch (Exception ex) {
                Messager.Error("退号失败:"+ex.Message);
            }finally {
                // This runs on success, failure and the early return, so no wait message is left
                // on screen.
                WaitMessage = null;
            }
        }



        #endregion
    }
}
