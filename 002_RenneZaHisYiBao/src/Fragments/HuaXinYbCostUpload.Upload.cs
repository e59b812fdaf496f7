namespace RenneZa.His.YiBao.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Dynamic;
    using System.Linq;
    using System.Threading.Tasks;
    using RenneZa.Common;
    using RenneZa.His.Common;
    using RenneZa.His.Common.Helper;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Service;
    using Strings = StringTable.StringLookup;

    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        public async Task Upload(bool isPreview, dynamic patient, YBContext context, dynamic orders, dynamic applyItems)
        {
            try
            {
                CostRowBuilder rowBuilder = new CostRowBuilder();
                YBUploadCostDetail detail = await GetUploadData(patient);
                // The flag is set before BuildCaseCostDetail receives this detail.
                detail.NeedConvertDict = true;
                // InsuranceType is read through dynamic, so a missing or non-numeric member fails
                // at run time and is reported by the catch below.
                YBService.NewStatic((int)patient.InsuranceType).BuildCaseCostDetail(detail);
                IDictionary<string, object> caseInfo = detail.CaseInfo;

                Dictionary<string, object> data = new Dictionary<string, object>();
                // This is written before caseInfo is copied, so a case key that lowercases to the
                // same name replaces it. Keys differing only by case collapse into one entry, and
                // the one enumerated last wins.
                data[Strings.Lookup(438730)] = context[Strings.Lookup(386052)];
                foreach (KeyValuePair<string, object> pair in caseInfo)
                {
                    data[pair.Key.ToLower()] = pair.Value;
                }
                // These assignments come after the copy so they replace any copied value. The key
                // read on the next line keeps its original case, and if it is absent the indexer
                // throws, which ends in the alert below.
                data[Strings.Lookup(203504)] = null;
                data[Strings.Lookup(197798)] = caseInfo[Strings.Lookup(434232)];
                UploadCostDetailToYBMgrFgmVM.FormatAddress(data, Strings.Lookup(203236));
                UploadCostDetailToYBMgrFgmVM.FormatAddress(data, Strings.Lookup(203314));

                // These tables live on rowBuilder because the method-group callbacks passed to
                // ForEach write their rows into them. Each table must exist before its ForEach
                // runs.
                rowBuilder.mzDiagnosis = new DataTable();
                rowBuilder.mzDiagnosis.Columns.Add(Strings.Lookup(196534));
                rowBuilder.mzDiagnosis.Columns.Add(Strings.Lookup(196512));
                rowBuilder.mzDiagnosis.Columns.Add(Strings.Lookup(194356));
                rowBuilder.mzDiagnosis.Columns.Add(Strings.Lookup(194324));
                detail.OpspDiseInfo.ForEach(rowBuilder.AddOutpatientDiagnosisRow);

                // Main and other diagnoses use the same three columns, so the rows built below fit
                // either table.
                DataTable otherDiagnoses = new DataTable();
                otherDiagnoses.Columns.Add(Strings.Lookup(280608));
                otherDiagnoses.Columns.Add(Strings.Lookup(406806));
                otherDiagnoses.Columns.Add(Strings.Lookup(436968));
                DataTable mainDiagnoses = new DataTable();
                mainDiagnoses.Columns.Add(Strings.Lookup(280608));
                mainDiagnoses.Columns.Add(Strings.Lookup(406806));
                mainDiagnoses.Columns.Add(Strings.Lookup(436968));

                int mainIndex = 0;
                int otherIndex = 0;
                // OrderBy is a stable sort, so diagnoses of equal type keep their original order.
                // This sorted order decides which diagnosis becomes the first main row and the
                // first other row.
                List<YBDiagnosis> diagnoses = detail.Diagnoses.OrderBy(DelegateCache.Instance.GetDiagnosisType).ToList();
                foreach (YBDiagnosis diagnosis in diagnoses)
                {
                    if (Strings.Lookup(125652).Equals(diagnosis.Type) || Strings.Lookup(125668).Equals(diagnosis.Type))
                    {
                        string mainName = diagnosis.Name;
                        // Only the first main row gets this prefix, and only if its type is
                        // 125652. The second main row is prefixed only if its type is 125668.
                        // Every other main row keeps the plain name.
                        if (mainIndex == 0 && Strings.Lookup(125652).Equals(diagnosis.Type))
                        {
                            mainName = Strings.Lookup(436988) + diagnosis.Name;
                        }
                        else if (mainIndex == 1 && Strings.Lookup(125668).Equals(diagnosis.Type))
                        {
                            mainName = Strings.Lookup(436998) + diagnosis.Name;
                        }
                        DataRow mainRow = mainDiagnoses.NewRow();
                        mainRow[Strings.Lookup(280608)] = mainName;
                        mainRow[Strings.Lookup(406806)] = diagnosis.ICDCode;
                        mainRow[Strings.Lookup(436968)] = diagnosis.InStatus;
                        mainDiagnoses.Rows.Add(mainRow);
                        mainIndex++;
                    }
                    else
                    {
                        string otherName;
                        // The first other row gets a special prefix only when its type is 804. All
                        // remaining other rows get the Strings.Lookup(437022) prefix.
                        if (otherIndex == 0 && Strings.Lookup(804).Equals(diagnosis.Type))
                        {
                            otherName = Strings.Lookup(437008) + diagnosis.Name;
                        }
                        else
                        {
                            otherName = Strings.Lookup(437022) + diagnosis.Name;
                        }
                        DataRow otherRow = otherDiagnoses.NewRow();
                        otherRow[Strings.Lookup(280608)] = otherName;
                        otherRow[Strings.Lookup(406806)] = diagnosis.ICDCode;
                        otherRow[Strings.Lookup(436968)] = diagnosis.InStatus;
                        otherDiagnoses.Rows.Add(otherRow);
                        otherIndex++;
                    }
                }
                // This count covers both main and other diagnoses.
                data[Strings.Lookup(243306)] = diagnoses.Count;

                rowBuilder.surgeries = new DataTable();
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(171368));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(194356));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(194324));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(423094));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(403008));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(423126));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(403028));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(230376));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(403056));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(438200));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(438268));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(438336));
                rowBuilder.surgeries.Columns.Add(Strings.Lookup(438368));
                rowBuilder.SurgeryIndex = 0;
                detail.Surgeries.ForEach(rowBuilder.AddSurgeryRow);
                // The count is taken before the placeholder row is added, so with no surgeries it
                // is 0 even though the table then holds one row.
                data[Strings.Lookup(243336)] = detail.Surgeries.Count;
                // The index is reset after the surgery rows are built, so the placeholder row
                // below is labelled with index 0.
                rowBuilder.SurgeryIndex = 0;
                // With no surgeries, a single blank row is added so the surgery table is never
                // empty.
                if (detail.Surgeries.Count == 0)
                {
                    DataRow surgeryRow = rowBuilder.surgeries.NewRow();
                    surgeryRow[Strings.Lookup(438200)] = rowBuilder.SurgeryIndex == 0 ? Strings.Lookup(438246) : Strings.Lookup(438224) + rowBuilder.SurgeryIndex.ToString();
                    surgeryRow[Strings.Lookup(438268)] = rowBuilder.SurgeryIndex == 0 ? Strings.Lookup(438314) : Strings.Lookup(438292) + rowBuilder.SurgeryIndex.ToString();
                    surgeryRow[Strings.Lookup(438336)] = "";
                    surgeryRow[Strings.Lookup(438368)] = "";
                    rowBuilder.surgeries.Rows.Add(surgeryRow);
                }

                rowBuilder.cost = new DataTable();
                rowBuilder.cost.Columns.Add(Strings.Lookup(422994));
                rowBuilder.cost.Columns.Add(Strings.Lookup(434380));
                rowBuilder.cost.Columns.Add(Strings.Lookup(423020));
                rowBuilder.cost.Columns.Add(Strings.Lookup(423030));
                rowBuilder.cost.Columns.Add(Strings.Lookup(423056));
                rowBuilder.cost.Columns.Add(Strings.Lookup(196806));
                rowBuilder.cost.Columns.Add(Strings.Lookup(423076));
                List<object> costs = new List<object>();
                // Every category in CostMap gets exactly one row, in map order. A category with no
                // matching cost gets a placeholder row holding its key, with every amount set to
                // the Strings.Lookup(798) value.
                foreach (KeyValuePair<string, string> entry in CostMap)
                {
                    CostMapEntryFilter filter = new CostMapEntryFilter();
                    filter.Condition = entry;
                    dynamic item = detail.CostList.Find(filter.Matches);
                    if (item == null)
                    {
                        IDictionary<string, object> placeholder = new ExpandoObject();
                        placeholder[Strings.Lookup(399286)] = filter.Condition.Key;
                        placeholder[Strings.Lookup(399336)] = Strings.Lookup(798);
                        placeholder[Strings.Lookup(399372)] = Strings.Lookup(798);
                        placeholder[Strings.Lookup(399424)] = Strings.Lookup(798);
                        placeholder[Strings.Lookup(243580)] = Strings.Lookup(798);
                        placeholder[Strings.Lookup(399500)] = Strings.Lookup(798);
                        item = placeholder;
                    }
                    costs.Add(item);
                    // A matched item is taken out of CostList so the AddRange below does not add
                    // it twice. For a placeholder, Remove finds nothing and leaves the list
                    // unchanged. If one category has several matching costs, only the first is
                    // placed here and the rest follow the mapped rows.
                    detail.CostList.Remove(item);
                }
                // Costs whose category is not in CostMap come after all mapped rows, in their
                // original list order.
                costs.AddRange(detail.CostList);
                costs.ForEach(rowBuilder.FillRow);

                Console.WriteLine(Strings.Lookup(438752) + otherDiagnoses.Rows.Count.ToString());
                Dictionary<string, object> tables = new Dictionary<string, object>
                {
                    { Strings.Lookup(438768), rowBuilder.mzDiagnosis },
                    { Strings.Lookup(437048), otherDiagnoses },
                    { Strings.Lookup(437076), mainDiagnoses },
                    { Strings.Lookup(437104), rowBuilder.surgeries },
                    { Strings.Lookup(437126), rowBuilder.cost }
                };

                HashSet<string> blankKeys = new HashSet<string>
                {
                    Strings.Lookup(203868),
                    Strings.Lookup(203908),
                    Strings.Lookup(203946),
                    Strings.Lookup(203984)
                };
                foreach (string key in blankKeys)
                {
                    // A value equal to the Strings.Lookup(798) marker is cleared for these keys
                    // only. Keys that are absent are skipped. A null value gives null from
                    // ToString, fails Equals, and stays as it is.
                    if (data.ContainsKey(key) && Strings.Lookup(798).Equals(data[key]?.ToString()))
                    {
                        data[key] = "";
                    }
                }

                // Any context value other than Strings.Lookup(804), including null, replaces the
                // null set earlier with the settlement time and blanks the listed fields.
                if (!object.Equals(context[Strings.Lookup(282418)], Strings.Lookup(804)))
                {
                    data[Strings.Lookup(203504)] = patient.SettlementTime;
                    data[Strings.Lookup(149732)] = "";
                    data[Strings.Lookup(149694)] = "";
                    data[Strings.Lookup(149760)] = "";
                    data[Strings.Lookup(203538)] = null;
                    data[Strings.Lookup(203558)] = "";
                    data[Strings.Lookup(203588)] = null;
                    data[Strings.Lookup(203610)] = "";
                    data[Strings.Lookup(243278)] = "";
                    data[Strings.Lookup(203632)] = "";
                    data[Strings.Lookup(203658)] = "";
                }
                // The tables are passed under the names the report binds to, and data supplies the
                // single-value fields.
                ReportHelper.Print(Strings.Lookup(437154), data, isPreview, null, null, tables, 1);
            }
            catch (Exception ex)
            {
                // Every failure, from loading through printing, ends here as an alert and is not
                // rethrown, so the returned task still completes normally.
                WdWinUtils.Alert(Strings.Lookup(437194) + ex.Message, Strings.Lookup(121846));
            }
        }

#if false // another version of CostMap: its 48 keys are YbConstant fee categories that stand in no file; the map of VelsaToYbCostUpload.cs is built
        /// <summary>
        /// A new dictionary is built on every read, so changes made to the returned map never carry
        /// over to the next call. Upload walks it in enumeration order, so its entries set the
        /// order of the leading cost rows.
        /// </summary>
        public static Dictionary<string, string> CostMap =>
            new Dictionary<string, string>
            {
                { 
                    YbConstant.MEDICAL_REQUISITON,
                    "0001060"
                },
                { 
                    YbConstant.OPER_STORPANT_CHARGE,
                    "0001070"
                },
                { 
                    YbConstant.PSYCHOTHERAPY_CHARGE,
                    "0001080"
                },
                { 
                    YbConstant.PRIMARY_COPY_CHARGE,
                    "0001090"
                },
                { 
                    YbConstant.TREAT_CHARGE,
                    "0001100"
                },
                { 
                    YbConstant.PRIMARY_CHARGE,
                    "0001110"
                },
                { 
                    YbConstant.MEDICAL_SUPPLY_SIMPLE,
                    "0002010"
                },
                { 
                    YbConstant.MEDICAL_SUPPLY_SPECIAL,
                    "0002020"
                },
                { 
                    YbConstant.MEDICAL_SUPPLY_OTHER,
                    "0002030"
                },
                { 
                    YbConstant.TREAT_FORMATION,
                    "0002040"
                },
                { 
                    YbConstant.MATERIAL_SIMPLE,
                    "0002050"
                },
                { 
                    YbConstant.MATERIAL_SPECIAL,
                    "0002060"
                },
                { 
                    YbConstant.MATERIAL_OTHER,
                    "0002070"
                },
                { 
                    YbConstant.INSPECTION_CHARGE,
                    "0002080"
                },
                { 
                    YbConstant.RADIATE_EXAMINE_CHARGE,
                    "0002090"
                },
                { 
                    YbConstant.EXAMINE_FIX_LAB_TEST,
                    "0002100"
                },
                { 
                    YbConstant.EXAMINE_IMPORT_LAB_TEST,
                    "0002110"
                },
                { 
                    YbConstant.MEDICATION_SIMPLE,
                    "0002120"
                },
                { 
                    YbConstant.MEDICATION_SPECIAL,
                    "0002130"
                },
                { 
                    YbConstant.MEDICATION_OTHER,
                    "0002140"
                },
                { 
                    YbConstant.WESTERM_HERBAL_MEDICINE,
                    "0002150"
                },
                { 
                    YbConstant.CHINA_HERBAL_MEDICINE,
                    "0002160"
                },
                { 
                    YbConstant.CHINA_HERB_PATENT_MEDICINE,
                    "0002170"
                },
                { 
                    YbConstant.BLOOD_CALSS_HUMAN_BLOOD,
                    "0002180"
                },
                { 
                    YbConstant.BLOOD_CALSS_HUMAN_OTHER,
                    "0002190"
                },
                { 
                    YbConstant.BLOOD_CALSS_ANALOG,
                    "0002200"
                },
                { 
                    YbConstant.BLOODPRODUCT_ALBUMIN,
                    "0002210"
                },
                { 
                    YbConstant.LODPRODUCT_COAGULATION_FACTOR,
                    "0002220"
                },
                { 
                    YbConstant.BLODPRODUCT_IMMUNOGLOBULIN,
                    "0002230"
                },
                { 
                    YbConstant.BLOODPRODUCT_CYTOACME,
                    "0002240"
                },
                { 
                    YbConstant.BLODPRODUCT_GLUCOSE_INJECT,
                    "0002250"
                },
                { 
                    YbConstant.BLOODPRODUCT_INTRAVITAL_NUTRIENT,
                    "0002260"
                },
                { 
                    YbConstant.BLOODPRODUCT_ELECTROLYTE,
                    "0002270"
                },
                { 
                    YbConstant.BLOODPRODUCT_ANXIN_WATER_INSECURE_MEDICINE,
                    "0002280"
                },
                { 
                    YbConstant.BLOODPRODUCT_UNIN_OTHER,
                    "0002290"
                },
                { 
                    YbConstant.OPERATION_CHARGE,
                    "0002300"
                },
                { 
                    YbConstant.ACASESTHESIA_CHARGE,
                    "0002310"
                },
                { 
                    YbConstant.TREATMENT_CHARGE,
                    "0002320"
                },
                { 
                    YbConstant.RADIO_DIAGNOSIS_TREAT_EXAMINEMAT,
                    "0002330"
                },
                { 
                    YbConstant.CASE_ROOM_CHARGE,
                    "0003010"
                },
                { 
                    YbConstant.NURSE_CHARGE,
                    "0003020"
                },
                { 
                    YbConstant.MATERIAL_SERVICE_CHARGE,
                    "0003030"
                },
                { 
                    YbConstant.MONITOR_CHARGE,
                    "0003040"
                },
                { 
                    YbConstant.OXYGEN_CHARGE,
                    "0003050"
                },
                { 
                    YbConstant.BLEED_ABLUTION_CHARGE,
                    "0003060"
                },
                { 
                    YbConstant.OTHER_SERVICE_CHARGE,
                    "0003070"
                },
                { 
                    YbConstant.OTHER_CHARGE,
                    "0004000"
                }
            };
#endif
    }
}
