using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// Builds the insurance cost upload for a patient and prints the cost detail. Inpatient and
    /// outpatient stays take separate paths.
    /// </summary>
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        public static Dictionary<string, object> DefaultValues = new Dictionary<string, object>();

        public Dictionary<object, object> UserMap { get; set; }

        public RaldaVioYbCostUpload()
        {
            // DefaultValues is static, so each new instance replaces the dictionary seen by all
            // instances. A null result from the settings becomes an empty dictionary, never null.
            DefaultValues = UploadCostSettingsFgmVM.GetDefaultValues() ?? new Dictionary<string, object>();
        }

        public async Task<YBUploadCostDetail> GetUploadCostDetail(YBContext context, object patient)
        {
            // Hospital numbers containing this two-character marker get no upload detail. Callers
            // receive null.
            if ((((dynamic)patient).HospitalCode + "").Contains(string.Join("", "高", "查")))
            {
                return null;
            }

            // The outpatient path (.9) takes the visit's diagnoses as they are and no surgeries; the
            // inpatient path (.7) checks the case record's diagnoses and adds its surgeries.
            if (UploadCostDetailToYBMgrFgmVM.IsOutPatient(((dynamic)patient).PatientType))
            {
                return await SendChargeToCompanyObject(patient);
            }

            return await BuildInfo(patient);
        }

        /// <summary>
        /// Always returns null, so a query for an existing upload yields nothing.
        /// </summary>
        public async Task<YBUploadCostDetail> GetUploadQueryCostDetail(YBContext context, object patient)
        {
            return null;
        }

#if false // another version of the inpatient builder (BuildInfo2): a settings/extension layer on the patient (GetSetting, GetCurrentDoctorName, GetOpMaterialDataSource, MakeApiInBaseParameter2), Httprequest, BllNyPatientySxxx, DbHelperSQL with YbZyJsxx02.CreateSqlBuilder, Growl, YBCostInfo and a YBUploadCostDetail/YBSurgery of another model (OptionName, ApiInParameter, Properties, CostDetail, OPERATOR, RANK) that the HeiLongJiang plug-in does not read; GetUploadCostDetail runs .7's BuildInfo on the program's APIs
        private async Task<YBUploadCostDetail> BuildInfo2(object patient)
        {
            Dictionary<string, string> ybCostProperties = await Httprequest.GetYbCostProperties(patient);

            //门诊标记
            ybCostProperties[YbZyJsxx02Pros.MISO] = BllNyPatientySxxx.CheckIsYbmd(patient) ? YbZdTypes.COST_2 : YbZdTypes.COST_1;

            List<YBDiagnosis> diagnoses = await GetDiagnoses(patient);//诊断
            // With no diagnoses there is nothing to upload, so the result is null and no message
            // is shown.
            if (diagnoses.IsEmpty())
            {
                return null;
            }

            // Distinct keeps a diagnosis listed twice from being named twice. Any unmapped
            // diagnosis blocks the whole upload.
            string zdError = string.Join(",", (from zd in diagnoses where !zd.IsYbRecord() select zd.Name).Distinct().ToList());
            if (zdError.IsValid())
            {
                Growl.Error($"“{string.Join("、", zdError)}”未对应医保诊断，不能上传!");
                return null;
            }
            bool isMainSurgery = false;
            // Fetched once and shared by operator and anesthesia lookups for every surgery.
            List<RenneZa.His.Common.HisCache.CachedDoctor> hospDoctorList = Httprequest.GetOtherDoctor();
            //手术
            List<YBSurgery> surgeries = await GetSurgeries(patient);
            foreach (YBSurgery surgery in surgeries)
            {
                // Resolution below runs only for a named operator. The name is looked up in the doctor
                // cache, first as given, then as the current doctor. The first match by name wins,
                // and OPERATOR becomes that doctor's ExtendInfo. When neither name is cached,
                // OPERATOR is left as it was.
                if (surgery.OPERATOR.IsValid())
                {
                    var docName = surgery.OPERATOR;
                    // The configured name is a placeholder for the inpatient attending doctor, so
                    // it is swapped for the current doctor's name before lookup.
                    if (docName == patient.GetSetting().ATT_MZDOC_NAME) //设置为住院经治
                    {
                        docName = patient.GetCurrentDoctorName();
                    }
                    var op = (from o in hospDoctorList where o.Name == docName select o).FirstOrDefault();
                    if (op.IsInvalid())
                    {
                        op = (from o in hospDoctorList where o.Name == patient.GetCurrentDoctorName() select o).FirstOrDefault();
                    }
                    if (op.IsValid())
                    {
                        surgery.OPERATOR = op.ExtendInfo;
                    }
                }
                // Filled only when empty and both anesthesia settings are on. A value already
                // present is never overwritten.
                if (surgery.ANESTHESIA_DOCTOR.IsInvalid() && patient.GetSetting().CMD_ANESTHESIA && patient.GetSetting().INPUT_FRED_OPERATION_ANESTHESIA)
                {
                    // The name from the anesthesia record takes priority over the anesthesia user
                    // lookup.
                    var docName = patient.GetOpMaterialDataSource().AnesIllnessOpCMadeByMap.Gmv<IDictionary>("DOCTOR$NAME").String();
                    if (docName.IsInvalid())
                    {
                        YBUserInfo ybUserInfo = await Httprequest.GetAnesUser(patient);
                        if (ybUserInfo.IsValid())
                        {
                            surgery.ANESTHESIA_DOCTOR = ybUserInfo.ACCOUNT;
                        }
                        else
                        {
                            // This fallback stores a doctor name, not an insurance account, so the
                            // field can hold either form.
                            surgery.ANESTHESIA_DOCTOR = patient.GetCurrentDoctorName();
                        }
                    }
                    else
                    {
                        var op = (from o in hospDoctorList where o.Name == docName select o).FirstOrDefault();
                        if (op.IsValid())
                        {
                            surgery.ANESTHESIA_DOCTOR = op.ExtendInfo;
                        }
                        else
                        {
                            // An anesthesia name that is not in the doctor cache also falls back
                            // to the current doctor's name.
                            surgery.ANESTHESIA_DOCTOR = patient.GetCurrentDoctorName();
                        }
                    }

                }
            }

            // Guarantees a main-rank surgery: when none has RANK_1, the first in list order is
            // promoted. With an empty list nothing changes and isMainSurgery stays false.
            if (surgeries.Where(p => p.RANK == YBSurgery.RANK_1).Count() == 0 && surgeries.Count > 0)
            {
                surgeries[0].RANK = YBSurgery.RANK_1;
                isMainSurgery = true;
            }
            if (surgeries.Where(p => p.RANK == YBSurgery.RANK_1).Count() > 0) { isMainSurgery = true; }

            // Paging (10 rows, page 1) is applied in SQL before the IsDefaultVal filter. Only
            // default rows among the first ten of group 3 are used. For example, with 15 rows in
            // the group and a default at row 12, that default is never applied.
            List<YbZyJsxx02> ybInfos = (from d in DbHelperSQL.QueryList<YbZyJsxx02>(YbZyJsxx02.CreateSqlBuilder().AddWhereEqual(YbZyJsxx02.GROUP_ID, 3).SetPaging(10, 1)).ResultList where d.IsDefaultVal select d).ToList();
            if (ybInfos.IsValid())
            {
                ybInfos.ForEach(p =>
                {
                    // Defaults overwrite values fetched above, including the MISO flag if a row's
                    // Code equals that key. The last row with a given Code wins.
                    ybCostProperties[p.Code] = p.ValueCode;
                });
            }

            // Builds a new dictionary without keys containing any of the six fragments. The
            // dictionary returned by GetYbCostProperties is not changed after this point.
            ybCostProperties = ybCostProperties.Where(p => !p.Key.Contains(StringTable.StringLookup.Lookup(239724) + StringTable.StringLookup.Lookup(239732)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239736) + StringTable.StringLookup.Lookup(239744)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239748) + StringTable.StringLookup.Lookup(239756)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239760)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239772)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239776))).ToDictionary(
                                                                    p => p.Key,
                                                                    p => p.Value);
            // This copy must stay after the filter above: the target key is written back even if
            // it matches an excluded fragment. The source key must still exist here, or the
            // dictionary indexer throws KeyNotFoundException.
            ybCostProperties[StringTable.StringLookup.Lookup(45042)] = ybCostProperties[StringTable.StringLookup.Lookup(239780)];
            YBUploadCostDetail data = new()
            {
                OptionName = StringTable.StringLookup.Lookup(239784),
                ApiInParameter = patient.MakeApiInBaseParameter2(
                    StringTable.StringLookup.Lookup(239804),
                    new string[][]{
                        new[] { StringTable.StringLookup.Lookup(239828), StringTable.StringLookup.Lookup(45042) },
                        new[] { StringTable.StringLookup.Lookup(239876), StringTable.StringLookup.Lookup(212560) }
                    }
                ),
                ColumnOriginNames = YBCostInfo.GetCostColumnOriginNames(),
                ColumnChineseNames = YBCostInfo.GetCostColumnChineseNames(),
                Properties = ybCostProperties,
                Diagnoses = diagnoses,
                Surgeries = surgeries,
                CostDetail = await YBCostInfo.GetCost(patient, CostMap, false)
            };

            // Runs after the detail is built because it reads data.Properties, the same dictionary
            // with defaults and the copied key. Its result replaces the raw cost rows.
            data.CostDetail = await YBCostInfo.GetCostSummary(patient, data.CostDetail, data.Properties);

            return data;
        }

#endif

#if false // repeat: another version of BuildInfo (.7's BuildInfo is built), on the same layer as BuildInfo2 above
        /// <summary>
        /// Stricter variant: each operator must resolve through GetOpUser. One unmapped operator
        /// aborts the whole upload with an error. Anesthesia gets no fallback when the lookup
        /// fails.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildInfo(object patient)
        {
            Dictionary<string, string> ybCostProperties = await Httprequest.GetYbCostProperties(patient);

            //门诊标记
            ybCostProperties[YbZyJsxx02Pros.MISO] = BllNyPatientySxxx.CheckIsYbmd(patient) ? YbZdTypes.COST_2 : YbZdTypes.COST_1;

            List<YBDiagnosis> diagnoses = await GetDiagnoses(patient);//诊断
            if (diagnoses.IsEmpty())
            {
                return null;
            }

            string zdError = string.Join(",", (from zd in diagnoses where !zd.IsYbRecord() select zd.Name).Distinct().ToList());
            if (zdError.IsValid())
            {
                Growl.Error($"“{string.Join("、", zdError)}”未对应医保诊断，不能上传!");
                return null;
            }

            //手术
            List<YBSurgery> surgeries = await GetSurgeries(patient);
            foreach (YBSurgery surgery in surgeries)
            {
                if (surgery.ANESTHESIA_DOCTOR.IsInvalid() && patient.GetSetting().CMD_ANESTHESIA && patient.GetSetting().INPUT_FRED_OPERATION_ANESTHESIA)
                {
                    YBUserInfo ybUserInfo = await Httprequest.GetAnesUser(patient);
                    if (ybUserInfo.IsValid())
                    {
                        surgery.ANESTHESIA_DOCTOR = ybUserInfo.ACCOUNT;
                    }
                }
                if (surgery.OPERATOR.IsValid())
                {
                    YBUserInfo ybUserInfo = await Httprequest.GetOpUser(surgery.OPERATOR);
                    if (ybUserInfo.IsValid())
                    {
                        surgery.OPERATOR = ybUserInfo.ACCOUNT;
                    }
                    else
                    {
                        // Returning here leaves operators of earlier surgeries already replaced by
                        // accounts in the list.
                        Growl.Error($"“{surgery.OPERATOR}”未对应医保医师，不能上传!");
                        return null;
                    }
                }
            }

            if (surgeries.Where(p => p.RANK == YBSurgery.RANK_1).Count() == 0 && surgeries.Count > 0)
            {
                surgeries[0].RANK = YBSurgery.RANK_1;
            }

            List<YbZyJsxx02> ybInfos = (from d in DbHelperSQL.QueryList<YbZyJsxx02>(YbZyJsxx02.CreateSqlBuilder().AddWhereEqual(YbZyJsxx02.GROUP_ID, 3).SetPaging(10, 1)).ResultList where d.IsDefaultVal select d).ToList();
            if (ybInfos.IsValid())
            {
                ybInfos.ForEach(p =>
                {
                    ybCostProperties[p.Code] = p.ValueCode;
                });
            }

            ybCostProperties = ybCostProperties.Where(p => !p.Key.Contains(StringTable.StringLookup.Lookup(239724) + StringTable.StringLookup.Lookup(239732)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239736) + StringTable.StringLookup.Lookup(239744)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239748) + StringTable.StringLookup.Lookup(239756)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239760)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239772)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239776))).ToDictionary(
                                                                    p => p.Key,
                                                                    p => p.Value);
            ybCostProperties[StringTable.StringLookup.Lookup(45042)] = ybCostProperties[StringTable.StringLookup.Lookup(239780)];
            YBUploadCostDetail data = new()
            {
                OptionName = StringTable.StringLookup.Lookup(239784),
                ApiInParameter = patient.MakeApiInBaseParameter2(
                    StringTable.StringLookup.Lookup(239804),
                    new string[][]{
                        new[] { StringTable.StringLookup.Lookup(239828), StringTable.StringLookup.Lookup(45042) },
                        new[] { StringTable.StringLookup.Lookup(239876), StringTable.StringLookup.Lookup(212560) }
                    }
                ),
                ColumnOriginNames = YBCostInfo.GetCostColumnOriginNames(),
                ColumnChineseNames = YBCostInfo.GetCostColumnChineseNames(),
                Properties = ybCostProperties,
                Diagnoses = diagnoses,
                Surgeries = surgeries,
                CostDetail = await YBCostInfo.GetCost(patient, CostMap, false)
            };

            data.CostDetail = await YBCostInfo.GetCostSummary(patient, data.CostDetail, data.Properties);

            return data;
        }
#endif
#if false // another version of the outpatient builder (BuildMzInfo2, and BuildMzInfo repeating it line for line, called only by the left-out .11): Httprequest, DbHelperSQL and a YBUploadCostDetail of another model (OptionName, ApiInParameter, ColumnOriginNames, Properties, CostDetail); GetUploadCostDetail runs .9's SendChargeToCompanyObject on the program's APIs
        /// <summary>
        /// Outpatient variant: no diagnoses or surgeries, a different option name and API code, and
        /// the raw cost rows are returned without a summary.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildMzInfo2(object patient)
        {
            Dictionary<string, string> ybCostProperties = await Httprequest.GetYbCostProperties(patient);
            List<YbZyJsxx02> ybInfos = (from d in DbHelperSQL.QueryList<YbZyJsxx02>(YbZyJsxx02.CreateSqlBuilder().AddWhereEqual(YbZyJsxx02.GROUP_ID, 3).SetPaging(10, 1)).ResultList where d.IsDefaultVal select d).ToList();
            if (ybInfos.IsValid())
            {
                ybInfos.ForEach(p =>
                {
                    ybCostProperties[p.Code] = p.ValueCode;
                });
            }

            ybCostProperties = ybCostProperties.Where(p => !p.Key.Contains(StringTable.StringLookup.Lookup(239724) + StringTable.StringLookup.Lookup(239732)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239736) + StringTable.StringLookup.Lookup(239744)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239748) + StringTable.StringLookup.Lookup(239756)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239760)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239772)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239776))).ToDictionary(
                                                                   p => p.Key,
                                                                   p => p.Value);
            ybCostProperties[StringTable.StringLookup.Lookup(45042)] = ybCostProperties[StringTable.StringLookup.Lookup(239780)];
            return new YBUploadCostDetail()
            {
                OptionName = StringTable.StringLookup.Lookup(239884),
                ApiInParameter = patient.MakeApiInBaseParameter2(
                    StringTable.StringLookup.Lookup(239896),
                    new string[][]{
                        new[] { StringTable.StringLookup.Lookup(239828), StringTable.StringLookup.Lookup(45042) },
                        new[] { StringTable.StringLookup.Lookup(239876), StringTable.StringLookup.Lookup(212560) }
                    }
                ),
                ColumnOriginNames = YBCostInfo.GetCostColumnOriginNames(),
                ColumnChineseNames = YBCostInfo.GetCostColumnChineseNames(),
                Properties = ybCostProperties,
                CostDetail = await YBCostInfo.GetCost(patient, CostMap, false)
            };
        }

        private async Task<YBUploadCostDetail> BuildMzInfo(object patient)
        {

            Dictionary<string, string> ybCostProperties = await Httprequest.GetYbCostProperties(patient);
            List<YbZyJsxx02> ybInfos = (from d in DbHelperSQL.QueryList<YbZyJsxx02>(YbZyJsxx02.CreateSqlBuilder().AddWhereEqual(YbZyJsxx02.GROUP_ID, 3).SetPaging(10, 1)).ResultList where d.IsDefaultVal select d).ToList();
            if (ybInfos.IsValid())
            {
                ybInfos.ForEach(p =>
                {
                    ybCostProperties[p.Code] = p.ValueCode;
                });
            }

            ybCostProperties = ybCostProperties.Where(p => !p.Key.Contains(StringTable.StringLookup.Lookup(239724) + StringTable.StringLookup.Lookup(239732)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239736) + StringTable.StringLookup.Lookup(239744)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239748) + StringTable.StringLookup.Lookup(239756)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239760)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239772)) && !p.Key.Contains(StringTable.StringLookup.Lookup(239776))).ToDictionary(
                                                                   p => p.Key,
                                                                   p => p.Value);
            ybCostProperties[StringTable.StringLookup.Lookup(45042)] = ybCostProperties[StringTable.StringLookup.Lookup(239780)];
            return new YBUploadCostDetail()
            {
                OptionName = StringTable.StringLookup.Lookup(239884),
                ApiInParameter = patient.MakeApiInBaseParameter2(
                    StringTable.StringLookup.Lookup(239896),
                    new string[][]{
                        new[] { StringTable.StringLookup.Lookup(239828), StringTable.StringLookup.Lookup(45042) },
                        new[] { StringTable.StringLookup.Lookup(239876), StringTable.StringLookup.Lookup(212560) }
                    }
                ),
                ColumnOriginNames = YBCostInfo.GetCostColumnOriginNames(),
                ColumnChineseNames = YBCostInfo.GetCostColumnChineseNames(),
                Properties = ybCostProperties,
                CostDetail = await YBCostInfo.GetCost(patient, CostMap, false)
            };
        }

#endif

        /// <summary>
        /// Built with collection-initializer Add calls, so a duplicate key throws while the type
        /// initializes. That makes every use of this class fail, so keep keys distinct when adding
        /// entries.
        /// </summary>
        private static Dictionary<string, string> CostMap = new()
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
            { StringTable.StringLookup.Lookup(127012), StringTable.StringLookup.Lookup(132062) }
        };

        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. Each failed precondition
        /// returns early with an alert and does not call the report.
        /// </summary>
        public async void PrintCostDetail(YBContext context, object patient, bool isPreview)
        {

            // The patient's insurance info with its costs, diagnoses and surgeries is the builder's own detail.
            YBUploadCostDetail ybcost = await GetUploadCostDetail(context, patient);

            if (ybcost.Diagnoses == null || ybcost.Diagnoses.Count == 0)
            {
                WdWinUtils.Alert("请先取得诊断信息");
                return;
            }

            if (ybcost.Surgeries == null || ybcost.Surgeries.Count == 0)
            {
                WdWinUtils.Alert("请先取得手术信息");
                return;
            }
            
            if (ybcost == null)
            {
                WdWinUtils.Alert("请先取得费用信息");
                return;
            }
            if (ybcost.CostList == null || ybcost.CostList.Count == 0)
            {
                WdWinUtils.Alert("请先取得费用信息");
                return;
            }
            // Applies only to outpatients. There, fee items of one type with a positive total
            // block printing.
            if (UploadCostDetailToYBMgrFgmVM.IsOutPatient(((dynamic)patient).PatientType))
            {
                IEnumerable<object> gjjCost = ybcost.CostList.Where((dynamic p) => p.编码 == StringTable.StringLookup.Lookup(132100));
                if (gjjCost.Any() && gjjCost.Sum(p => Convert.ToDecimal((object)((dynamic)p).总金额)) > 0)
                {
                    WdWinUtils.Alert(StringTable.StringLookup.Lookup(132120));
                    return;
                }
            }
            
            // isPreview is passed through unchanged to the report, which decides between
            // preview and print.
            ReportHelper.Print(StringTable.StringLookup.Lookup(239916), new Dictionary<string, object>
            {
                { "gmcy", ybcost.CostList },
                { "zd", ybcost.Diagnoses },
                { "ss", ybcost.Surgeries },
                { "ybfb", ybcost.YbCostList },
                { "mac", true },
                { "Character", DefaultValues },
                { "zyh", ybcost.CaseInfo?.PATIENT_ID },
                { "dellist", new List<string>() { StringTable.StringLookup.Lookup(132316) } },
                { "Property", ybcost.YBProperties },
                { "isPreview", isPreview }
            }, isPreview);
        }
    }
}
