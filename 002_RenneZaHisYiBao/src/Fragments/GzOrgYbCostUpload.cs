using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// This is shared by all instances and replaced by every constructor, so the most recently
        /// constructed instance decides the values.
        /// </summary>
        public static Dictionary<string, object> DefaultValues = new Dictionary<string, object>();

        /// <summary>
        /// The keys and values are looked up once, when the type is first used.
        /// </summary>
        private static Dictionary<string, string> CostMap = new Dictionary<string, string>()
        {
            { StringTable.StringLookup.Lookup(127706), StringTable.StringLookup.Lookup(131918) },
            { StringTable.StringLookup.Lookup(127760), StringTable.StringLookup.Lookup(131942) },
            { StringTable.StringLookup.Lookup(127808), StringTable.StringLookup.Lookup(131962) },
            { StringTable.StringLookup.Lookup(127856), StringTable.StringLookup.Lookup(131986) },
            { StringTable.StringLookup.Lookup(127924), StringTable.StringLookup.Lookup(132008) },
            { StringTable.StringLookup.Lookup(127992), StringTable.StringLookup.Lookup(132032) },
            { StringTable.StringLookup.Lookup(128052), StringTable.StringLookup.Lookup(132052) },
            { StringTable.StringLookup.Lookup(128102), StringTable.StringLookup.Lookup(131928) },
            { StringTable.StringLookup.Lookup(128148), StringTable.StringLookup.Lookup(131952) },
            { StringTable.StringLookup.Lookup(127738), StringTable.StringLookup.Lookup(131972) },
            { StringTable.StringLookup.Lookup(126848), StringTable.StringLookup.Lookup(131996) },
            { StringTable.StringLookup.Lookup(127198), StringTable.StringLookup.Lookup(132018) },
            { StringTable.StringLookup.Lookup(126864), StringTable.StringLookup.Lookup(132042) },
            { StringTable.StringLookup.Lookup(128124), StringTable.StringLookup.Lookup(132062) }
        };

        private Dictionary<object, object> userMap;

        public Dictionary<object, object> UserMap
        {
            get { return userMap; }
            set { userMap = value; }
        }

        public GzOrgYbCostUpload()
        {
            // A null from GetDefaultValues becomes an empty dictionary, so readers never see null.
            DefaultValues = UploadCostSettingsFgmVM.GetDefaultValues() ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// BuildInfo runs before the preview, so a failed diagnosis check throws and no preview is
        /// printed.
        /// </summary>
        public async Task<YBUploadCostDetail> GetUploadCostDetail(YBContext context, object patient)
        {
            var detail = await BuildInfo(patient);
            PrintCostDetail(context, patient, true);
            return detail;
        }

        /// <summary>
        /// No preview is printed on this path. Errors from BuildInfo surface when the caller awaits
        /// the task.
        /// </summary>
        public Task<YBUploadCostDetail> GetUploadQueryCostDetail(YBContext context, dynamic patient)
        {
            var detail = BuildInfo(patient);
            return detail;
        }

#if false // another version of BuildInfo: it picks the builder from an e-voucher status read through YbTaskFactory, which the program does not have; .9's UploadYbCostDetail picks the builders and .5's BuildInfo is built
        /// <summary>
        /// The builder is chosen from the e-voucher status. A non-200 result throws with the
        /// response text. When either issuccess or isopen matches the value, BuildInfoYd is used,
        /// otherwise BuildMzInfo.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildInfo(dynamic patient)
        {
            var dzpz = await YbTaskFactory.Instance.LoadData(StringTable.StringLookup.Lookup(0, 2), StringTable.StringLookup.Lookup(265178));
            if (dzpz.Code != 200)
            {
                throw new Exception($"获取电子票状态失败:{dzpz.Response?.ToString()}");
            }

            bool dzpzt = dzpz.Response.issuccess == StringTable.StringLookup.Lookup(265252) || dzpz.Response.isopen == StringTable.StringLookup.Lookup(265252);
            return dzpzt ? await BuildInfoYd(patient) : await BuildMzInfo(patient);
        }
#endif

#if false // another version of BuildMzInfo, on a client the program does not have (MzIcdUtils, Dao, DbService, DictUtils, Config, SurplusItemService); the one on the program's ZyRegisterInfoApi/YbMzJsxx02Api is built from GzOrgYbCostUpload.BuildMzInfo.cs
        private async Task<YBUploadCostDetail> BuildMzInfo(dynamic patient)
        {
            YBUploadCostDetail detail = new YBUploadCostDetail();
            List<YbPatientDiag> allDiagsPatient = await MzIcdUtils.PatientAllClosedDiagList(patient.Id);
            // Diagnoses are built and checked only when the config matches and the patient has at
            // least one closed diagnosis. Otherwise detail.Diagnoses stays null.
            if (Config.YbCost下推诊断信息 == StringTable.StringLookup.Lookup(265188) && allDiagsPatient.Count > 0)
            {
                detail.Diagnoses = new List<YBDiagnosis>();
                allDiagsPatient.ForEach(zd =>
                {
                    YBDiagnosis diagnosis = new YBDiagnosis();
                    detail.Diagnoses.Add(diagnosis);

                    diagnosis.Type = zd.DiagType;
                    diagnosis.Name = zd.DiagName;
                    diagnosis.ICDCode = zd.DiagCode;
                    diagnosis.InStatus = zd.AdmCondType;
                    diagnosis.Date = zd.DiagDate;
                    diagnosis.MaindiagFlag = zd.MaindiagFlag;
                });

                // Messages are appended to a base string, so comparing it with a fresh lookup of
                // the same base shows whether any check failed. Main-diagnosis errors are thrown
                // before the second group, so when both fail only the first message is shown.
                string zdError = StringTable.StringLookup.Lookup(265271);
                string zdError2 = StringTable.StringLookup.Lookup(265011);
                //需要诊断发生时有主诊断及入院情况
                var mzdzd = detail.Diagnoses.FirstOrDefault(zd => zd.Type == StringTable.StringLookup.Lookup(265272));
                var mzdzd2 = patient.DiagnoseICD10;
                // This is a dynamic comparison with the patient's recorded code. A diagnosis that
                // is missing or has a different code adds the patient's code to the message.
                if (mzdzd == null || mzdzd.ICDCode != mzdzd2)
                {
                    zdError += StringTable.StringLookup.Lookup(265283) + mzdzd2;
                }
                // A status that is null, empty or equal to this marker value all count as an
                // unrecorded admission condition.
                if (mzdzd == null || string.IsNullOrEmpty(mzdzd.InStatus) || mzdzd.InStatus == StringTable.StringLookup.Lookup(265285))
                {
                    zdError += StringTable.StringLookup.Lookup(265299);
                }

                // The second group of checks runs only when there is no main diagnosis or the
                // patient has no DiseaseICD10.
                if (mzdzd == null || string.IsNullOrEmpty(patient.DiseaseICD10))
                {
                    var day = detail.Diagnoses.FirstOrDefault(zd => zd.Type == StringTable.StringLookup.Lookup(265011));
                    // A missing diagnosis or status and the marker value give different messages,
                    // and at most one of them is added.
                    if (day == null || string.IsNullOrEmpty(day.InStatus))
                    {
                        zdError2 += StringTable.StringLookup.Lookup(265317);
                    }
                    else if (day.InStatus == StringTable.StringLookup.Lookup(265285))
                    {
                        zdError2 += StringTable.StringLookup.Lookup(265342);
                    }
                    var dayd = patient.DiseaseICD10;
                    // The code is compared even when no diagnosis of this type exists, so a
                    // missing diagnosis adds both a status and a code message.
                    if (day == null || day.ICDCode != dayd)
                    {
                        zdError2 += StringTable.StringLookup.Lookup(265360) + dayd;
                    }
                }

                if (zdError != StringTable.StringLookup.Lookup(265271))
                {
                    throw new RenneZaHisException(zdError);
                }

                if (zdError2 != StringTable.StringLookup.Lookup(265011))
                {
                    throw new RenneZaHisException(zdError2);
                }
            }

            #region 医保基金信息
            // Rows are loaded with the indexer, so a later row with the same Code overwrites an
            // earlier one.
            Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
            var basicDao = Dao.GetInstance(StringTable.StringLookup.Lookup(44523135));
            var fundProps = await basicDao.List<YbMzJsxx02>(StringTable.StringLookup.Lookup(265372), -1);
            fundProps.ForEach(p =>
            {
                ybCostProperties[p.Code] = p.ValueCode;
            });
            YBContext ctx = DbService.Instance.PublicCurrentYBContext;

            #region 其他收入结算外接口加总
            string propCode = StringTable.StringLookup.Lookup(2785);
            // The extra query runs only when this property was loaded. Its value must be a key in
            // the GzOrgDict table, or the lookup throws KeyNotFoundException.
            if (ybCostProperties.ContainsKey(propCode))
            {
                string code = StringTable.StringLookup.Lookup(265393);
                var reqDao = DbService.Instance.GetDaoPlug(StringTable.StringLookup.Lookup(265421), code);

                dynamic dictMap = new ExpandoObject();
                dictMap.Name = StringTable.StringLookup.Lookup(265443);
                dictMap.Value = StringTable.StringLookup.Lookup(265466);

                dynamic reqVo = new ExpandoObject();
                reqVo.zlly_51 = code;
                reqVo.jsfsdm = 1;
                reqVo.xmmc_114 = DictUtils.ConvertYbDictValueToCode(StringTable.StringLookup.Lookup(265485), RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.GzOrgDict.DICT[StringTable.StringLookup.Lookup(265545)][ybCostProperties[propCode]]);

                IEnumerable<dynamic> items = await reqDao.Execute(reqVo, dictMap, 1);
                // A null or empty result leaves the properties untouched. A hit replaces the
                // property value with the code, stores the first item and sets the flag to "1".
                if (items != null && items.Any())
                {
                    ybCostProperties[propCode] = code;
                    ybCostProperties[StringTable.StringLookup.Lookup(265588)] = items.First();
                    ybCostProperties[StringTable.StringLookup.Lookup(265606)] = 1.ToString();
                }
            }
            #endregion

            var hospDoctorList = await CachedDoctor.GetCachedDoctorList();
            // This property must be among the loaded rows, otherwise the indexer throws
            // KeyNotFoundException.
            string sbkh = ybCostProperties[StringTable.StringLookup.Lookup(265619)];
            // Local machine time at the moment of building.
            string sysj = DateTime.Now.ToString(StringTable.StringLookup.Lookup(265550));
            string cxlx;
            if (sbkh.StartsWith(StringTable.StringLookup.Lookup(265630)))
            {
                cxlx = StringTable.StringLookup.Lookup(265645);
                // The doctor is matched by name against patient.LxrGx. No match gives a pair with
                // null number and name rather than an exception.
                var doctor = hospDoctorList.Find(o => o.Name == patient.LxrGx);

                detail.Doctor = new KeyValuePair<string, string>(doctor?.Number, doctor?.Name);
            }
            else
            {
                cxlx = StringTable.StringLookup.Lookup(265645);
                // The doctor is matched by the current operator's user id.
                var doctor = hospDoctorList.Find(o => o.Number == CachedOperator.GetOperator(false).UserId);
                detail.Doctor = new KeyValuePair<string, string>(doctor?.Number, doctor?.Name);
            }

            detail.Code = sbkh;
            detail.Date = sysj;
            detail.CheckType = cxlx;
            #endregion

            detail.AgainstYB = 0;
            detail.EreaCode = StringTable.StringLookup.Lookup(265651);

            #region 医保业务主表(MZJSXX)
            object FUND_USER_MAP = new ExpandoObject();
            // UserMap must be assigned before building. Both key and value are converted through
            // the YB dictionaries.
            foreach (var token in UserMap)
            {
                ((IDictionary<string, object>)FUND_USER_MAP)[DictUtils.ConvertYbDictValueToCode(StringTable.StringLookup.Lookup(265682), token.Key)] = DictUtils.ConvertYbDictValueToCode(StringTable.StringLookup.Lookup(33383), token.Value);
            }
            #endregion

            #region 医保基金信息(YYJJXX)
            List<object> FUND_SBIT = new List<object>();
            //医保基金信息
            ybCostProperties.Keys.ToList().ForEach(propCod =>
            {
                if (ybCostProperties.ContainsKey(propCod) && !string.IsNullOrEmpty(ybCostProperties[propCod]))
                {
                    var item = new ExpandoObject();
                    ((IDictionary<string, object>)item)[StringTable.StringLookup.Lookup(426316)] = RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.GzOrgDict.DICT[StringTable.StringLookup.Lookup(132224)][propCod];
                    ((IDictionary<string, object>)item)[StringTable.StringLookup.Lookup(426416)] = propCod;
                    ((IDictionary<string, object>)item)[StringTable.StringLookup.Lookup(259202)] = ybCostProperties[propCod];
                    FUND_SBIT.Add(item);
                }
            });
            #endregion

            var body = StringTable.StringLookup.Lookup(265711);
            // The item-count check runs only when tb_max is on and the patient is not a
            // consultation.
            if (Config.tb_max)
            {
                body = StringTable.StringLookup.Lookup(265725);
                // 医院的项目不能低于医保省平台项目数量
                if (patient.IsConsultation == false)
                {
                    // 出院患者 才开启个数匹配
                    SurplusItemService.CheckCountOk(patient);
                }
            }

            return detail;
        }

#endif

#if false // another version of BuildInfoYd, on a client the program does not have (Dao, DbService, ZyIcdUtils, YdUtils, YbTaskFactory); GzOrgYbCostUpload.BuildInfoYd.cs's copy is built
        /// <summary>
        /// Builds the inpatient-format record. Diagnoses here is never null, unlike in BuildMzInfo.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildInfoYd(dynamic patient)
        {
            YBUploadCostDetail detail = new YBUploadCostDetail();
            // All diagnoses are loaded here, not only the closed ones used by the outpatient
            // builders.
            List<YbPatientDiag> allDiagsPatient = await ZyIcdUtils.PatientAllDiagList(patient.Id);

            var ybCostProperties_diag = new Dictionary<string, string>();
            var basicDao = Dao.GetInstance(StringTable.StringLookup.Lookup(44523135));
            // The diagnosis gate uses its own query. The fund properties sent are loaded again
            // below with a different query.
            var fundProps_diag = await basicDao.List<YbZyJsxx02>(StringTable.StringLookup.Lookup(265637), -1);
            fundProps_diag.ForEach(p =>
            {
                ybCostProperties_diag[p.Code] = p.ValueCode;
            });

            detail.Diagnoses = new List<YBDiagnosis>();
            // The diagnosis checks run only when this property row exists and has a value. Without
            // it, Diagnoses stays empty and nothing is thrown.
            if (ybCostProperties_diag.ContainsKey(StringTable.StringLookup.Lookup(265686)) && !string.IsNullOrEmpty(ybCostProperties_diag[StringTable.StringLookup.Lookup(265686)]))
            {
                allDiagsPatient.ForEach(zd =>
                {
                    detail.Diagnoses.Add(new YBDiagnosis()
                    {
                        Type = zd.DiagType,
                        Name = zd.DiagName,
                        ICDCode = zd.DiagCode,
                        InStatus = zd.AdmCondType,
                        Date = zd.DiagDate,
                        MaindiagFlag = zd.MaindiagFlag
                    });
                });

                string zdError = StringTable.StringLookup.Lookup(3454);
                string zdError2 = StringTable.StringLookup.Lookup(265011);
                //需要诊断发生时有主诊断及入院情况
                var mzdzd = detail.Diagnoses.FirstOrDefault(zd => zd.Type == StringTable.StringLookup.Lookup(265272));
                var mzdzd2 = patient.DiagnoseICD10;
                if (mzdzd == null || mzdzd.ICDCode != mzdzd2)
                {
                    zdError += StringTable.StringLookup.Lookup(265283) + mzdzd2;
                }
                // Only a null status counts as missing here, so an empty status passes.
                if (mzdzd == null || mzdzd.InStatus == null || mzdzd.InStatus == StringTable.StringLookup.Lookup(265285))
                {
                    zdError += StringTable.StringLookup.Lookup(265299);
                }

                if (mzdzd == null || string.IsNullOrEmpty(patient.DiseaseICD10))
                {
                    var day = detail.Diagnoses.FirstOrDefault(zd => zd.Type == StringTable.StringLookup.Lookup(265011));
                    if (day == null || string.IsNullOrEmpty(day.InStatus))
                    {
                        zdError2 += StringTable.StringLookup.Lookup(265317);
                    }
                    else if (day.InStatus == StringTable.StringLookup.Lookup(265285))
                    {
                        zdError2 += StringTable.StringLookup.Lookup(265342);
                    }

                    var dayd = patient.DiseaseICD10;
                    if (day == null || day.ICDCode != dayd)
                    {
                        zdError2 += StringTable.StringLookup.Lookup(265360) + dayd;
                    }
                }

                if (zdError != StringTable.StringLookup.Lookup(3454))
                {
                    throw new RenneZaHisException(zdError);
                }

                if (zdError2 != StringTable.StringLookup.Lookup(265011))
                {
                    throw new RenneZaHisException(zdError2);
                }
            }

            #region 医保基金信息
            Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
            var fundProps = await basicDao.List<YbZyJsxx02>(StringTable.StringLookup.Lookup(265719), -1);
            fundProps.ForEach(p =>
            {
                ybCostProperties[p.Code] = p.ValueCode;
            });

            YBContext ctx = DbService.Instance.PublicCurrentYBContext;

            //门诊预结算时在此做特殊处理，统一按照住院结算格式进行上传
            #region 梳理门诊结算中涉及到的项目属性

            //2【门诊慢特病标志】 0 否（非门诊慢特病） 1 是（门诊慢特病）
            ybCostProperties[StringTable.StringLookup.Lookup(2809)] = StringTable.StringLookup.Lookup(1529);
            //79【慢特病审核号】 门特登记时反馈的医保门特登记凭证号
            //目前存储于 患者表【医保门特病登记证号】
            ybCostProperties[StringTable.StringLookup.Lookup(265735)] = (patient?.YbMtbDjCode ?? StringTable.StringLookup.Lookup(265753)).ToString().Substring(5);
            //5【定点医疗机构转入标志】 0 否
            ybCostProperties[StringTable.StringLookup.Lookup(265755)] = StringTable.StringLookup.Lookup(265252);
            //7【转院标志】 0 否
            ybCostProperties[StringTable.StringLookup.Lookup(265771)] = StringTable.StringLookup.Lookup(265252);
            //78【生育类别】
            //0 非生育住院【住院必填】
            //1 计划生育手术
            //2 生育出院诊断【住院必填】
            //默认为0
            ybCostProperties[StringTable.StringLookup.Lookup(265786)] = StringTable.StringLookup.Lookup(265252);
            #endregion

            // The root parameters are derived from the patient id through yzid, and the final
            // record comes from YdUtils.BuildZYInfo.
            YbDzpzRootInfo rootinfo = await YdUtils.ProvideRootParam(YbTaskFactory.SBLB_BSH_DJ, YbTaskFactory.JSLX_YJS, YdUtils.yzid(patient.Id), 2);
            return await YdUtils.BuildZYInfo(ctx, patient, ybCostProperties, rootinfo);
            #endregion
        }
#endif

#if false // another version of BuildMzInfoYd, on the same other client as the BuildMzInfo above; GzOrgYbCostUpload.UploadYbCosts.cs's copy is built
        /// <summary>
        /// Like BuildMzInfo, but it loads its fund properties with a different query and gates on a
        /// different config value.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildMzInfoYd(dynamic patient)
        {
            YBUploadCostDetail detail = new YBUploadCostDetail();
            List<YbPatientDiag> allDiagsPatient = await MzIcdUtils.PatientAllClosedDiagList(patient.Id);
            if (Config.YbCost下推诊断信息 == StringTable.StringLookup.Lookup(265806) && allDiagsPatient.Count > 0)
            {
                detail.Diagnoses = new List<YBDiagnosis>();
                allDiagsPatient.ForEach(zd =>
                {
                    YBDiagnosis diagnosis = new YBDiagnosis();
                    detail.Diagnoses.Add(diagnosis);

                    diagnosis.Type = zd.DiagType;
                    diagnosis.Name = zd.DiagName;
                    diagnosis.ICDCode = zd.DiagCode;
                    diagnosis.InStatus = zd.AdmCondType;
                    diagnosis.Date = zd.DiagDate;
                    diagnosis.MaindiagFlag = zd.MaindiagFlag;

                    //需要诊断发生时有主诊断及入院情况
                    if (!zd.DiagCode.StartsWith(StringTable.StringLookup.Lookup(434372)))
                    {

                        var zdd = new YBDiagnosis();
                        zdd.Type = detail.Diagnoses.Count == 0 ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                        zdd.ICDCode = zd.DiagCode;
                        zdd.Name = zd.DiagName;
                        zdd.InStatus = StringTable.StringLookup.Lookup(804);
                        detail.Diagnoses.Add(zdd);
                    }
                });
            }
            #region 医的基金属性信息
            //【保存到对应属性信息】
            Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
            var basicDao = Dao.GetInstance(StringTable.StringLookup.Lookup(44523135));
            var fundProps = await basicDao.List<YbMzJsxx02>(StringTable.StringLookup.Lookup(132324), -1);
            fundProps.ForEach(p =>
            {
                ybCostProperties[p.Code] = p.ValueCode;
            });
            YBContext ctx = DbService.Instance.PublicCurrentYBContext;


            #region 其他收入结算外接口加总
            string propCode = StringTable.StringLookup.Lookup(2785);
            if (ybCostProperties.ContainsKey(propCode))
            {
                string code = StringTable.StringLookup.Lookup(265853);
                var reqDao = DbService.Instance.GetDaoPlug(StringTable.StringLookup.Lookup(265421), code);

                dynamic dictMap = new ExpandoObject();
                dictMap.Name = StringTable.StringLookup.Lookup(265443);
                dictMap.Value = StringTable.StringLookup.Lookup(265885);

                dynamic reqVo = new ExpandoObject();
                reqVo.zlly_51 = code;
                reqVo.jsfsdm = 1;
                reqVo.xmmc_114 = DictUtils.ConvertYbDictValueToCode(StringTable.StringLookup.Lookup(265903), RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.GzOrgDict.DICT[StringTable.StringLookup.Lookup(265545)][ybCostProperties[propCode]]);

                IEnumerable<dynamic> items = await reqDao.Execute(reqVo, dictMap, 1);
                if (items != null && items.Any())
                {
                    ybCostProperties[propCode] = code;
                    ybCostProperties[StringTable.StringLookup.Lookup(265588)] = items.First();
                    ybCostProperties[StringTable.StringLookup.Lookup(265606)] = 1.ToString();
                }
            }
            #endregion
            var hospDoctorList = await CachedDoctor.GetCachedDoctorList();
            // The fund properties must contain this code, or the indexer throws
            // KeyNotFoundException.
            string sbkh = ybCostProperties[StringTable.StringLookup.Lookup(265936)];
            string sysj = DateTime.Now.ToString(StringTable.StringLookup.Lookup(265550));
            string cxlx;
            if (sbkh.StartsWith(StringTable.StringLookup.Lookup(132550)))
            {
                cxlx = StringTable.StringLookup.Lookup(132614);
                var doctor = hospDoctorList.Find(o => o.Name == patient.LxrGx);
                detail.Doctor = new KeyValuePair<string, string>(doctor?.Number, doctor?.Name);
            }
            else
            {
                cxlx = StringTable.StringLookup.Lookup(132614);
                var doctor = hospDoctorList.Find(o => o.Number == CachedOperator.GetOperator(false).UserId);
                detail.Doctor = new KeyValuePair<string, string>(doctor?.Number, doctor?.Name);
            }

            detail.Code = sbkh;
            detail.Date = sysj;
            detail.CheckType = cxlx;

            #endregion

            detail.AgainstYB = 0;
            detail.EreaCode = StringTable.StringLookup.Lookup(265651);

            #region 医保业务主表(MZJSXX)
            object FUND_USER_MAP = new ExpandoObject();
            // UserMap must be assigned before this runs.
            foreach (var token in UserMap)
            {
                ((IDictionary<string, object>)FUND_USER_MAP)[DictUtils.ConvertYbDictValueToCode(StringTable.StringLookup.Lookup(132764), token.Key)] = DictUtils.ConvertYbDictValueToCode(StringTable.StringLookup.Lookup(132784), token.Value);
            }
            #endregion

            #region 医保基金信息(YYJJXX)
            List<object> FUND_SBIT = new List<object>();
            //医保基金信息
            ybCostProperties.Keys.ToList().ForEach(propCod =>
            {
                // Properties with an empty value are skipped, and the rest must have an entry in
                // the GzOrgDict table.
                if (ybCostProperties.ContainsKey(propCod) && !string.IsNullOrEmpty(ybCostProperties[propCod]))
                {
                    var item = new ExpandoObject();
                    ((IDictionary<string, object>)item)[StringTable.StringLookup.Lookup(265955)] = RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.GzOrgDict.DICT[StringTable.StringLookup.Lookup(132970)][propCod];
                    ((IDictionary<string, object>)item)[StringTable.StringLookup.Lookup(265973)] = propCod;
                    ((IDictionary<string, object>)item)[StringTable.StringLookup.Lookup(2785)] = ybCostProperties[propCod];
                    FUND_SBIT.Add(item);
                }
            });
            #endregion

            var body = StringTable.StringLookup.Lookup(265711);
            if (Config.tb_max)
            {
                body = StringTable.StringLookup.Lookup(265725);

                if (patient.IsConsultation == false)
                {
                    SurplusItemService.CheckCountOk(patient);
                }
            }



            return detail;
        }

#endif

        public void PrintCostDetail(YBContext context, dynamic patient, bool isPreview)
        {
        }

        /// <summary>
        /// Returns true when end falls on or after the same month and day one calendar year after
        /// start, and time of day is ignored. For example, with start on month 3 day 15, an end a
        /// year later on month 3 day 14 gives false, and day 15 gives true. An end earlier than
        /// start returns false.
        /// </summary>
        static bool IsOneYearOld(DateTime start, DateTime end)
        {
            int year = end.Year - start.Year;
            if (year < 1) { return false; }

            if (year == 1)
            {
                if (end.Month < start.Month || end.Month == start.Month && end.Day < start.Day)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
