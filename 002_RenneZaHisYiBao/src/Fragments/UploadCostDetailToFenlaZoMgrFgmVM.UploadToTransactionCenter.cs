/*
 * Builds the settlement upload payload for one patient. It loads the patient's cost detail, taking
 * the inpatient query when ctype is 1 and the outpatient query otherwise, then derives a few
 * amounts on the case info and reads the payment breakdown from a JSON array. A fixed set of case
 * fields is copied into a flat dictionary, with missing ones set to empty strings. Diagnoses,
 * outpatient special diseases, cost items and surgeries become lists of dictionaries, and
 * everything is returned under fixed section keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 上传结算单据视图模型   //住院
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : global::RenneZa.Common.Fragments.ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// 上传调整明细
        /// </summary>
        public async System.Threading.Tasks.Task<Dictionary<string, object>> UploadToTransactionCenter(YBAttemper attemper, dynamic patient, YbGyPriberixUpload up, string processingId, string nextProcessingId)
        {
            //获取病人所有详细结算信息
            YBUploadCostDetail uploadCostDetail = null;
            // ctype is read through dynamic and cast to int; only the value 1 selects the
            // inpatient cost query, and every other value goes to the outpatient query.
            if ((int)patient.ctype == 1)
            {
                var v = await GetPatientDetailCosts(patient, up);
                uploadCostDetail = (YBUploadCostDetail)v;
            }
            else
            {
                var v = await GetOutPatientDetailCosts(patient, up);
                uploadCostDetail = (YBUploadCostDetail)v;
            }
            // caseInfo is the same CaseInfo object that is later read as a dictionary, so every
            // value assigned to it before that point can reach the uploaded field set.
            var caseInfo = uploadCostDetail.CaseInfo;
            var zycostProperties = uploadCostDetail.YBCostProperties;
            caseInfo.INTIMETOTALAMT = uploadCostDetail.YBProperties["INTIMETOTALAMT"];
            //YBCostProperties	自费
            if (zycostProperties.ContainsKey("YBYLFZE"))
            {
                // ZFHJ is set only when YBYLFZE and QFFWFZE are both present, non-empty and parse
                // as decimals; otherwise it keeps whatever value it already had. For example,
                // YBYLFZE 1200.50 and QFFWFZE 200.50 give ZFHJ 1000.00. Parsing uses the current
                // culture.
                if (!string.IsNullOrEmpty(zycostProperties["YBYLFZE"]?.ToString()))
                {
                    var checkParseYBYLFZE = decimal.TryParse(zycostProperties["YBYLFZE"].ToString(), out decimal YBYLFZE);
                    if (checkParseYBYLFZE && zycostProperties.ContainsKey("QFFWFZE"))
                    {
                        if (!string.IsNullOrEmpty(zycostProperties["QFFWFZE"]?.ToString()))
                        {
                            var checkParseQFFWFZE = decimal.TryParse(zycostProperties["QFFWFZE"].ToString(), out decimal QFFWFZE);
                            if (checkParseQFFWFZE)
                            {
                                caseInfo.ZFHJ = (decimal)YBYLFZE - (decimal)QFFWFZE;
                            }
                        }
                    }
                }
            }

            // The case's Z_TPLQFFWZF_AMT is replaced by the raw Z_TPLQFFWZF_AMT minus YBYLFZE, so
            // 1500 and 1200 give 300. The raw value stays in zycostProperties. The same presence,
            // non-empty and parse checks apply, and a failure leaves the case value untouched.
            if (zycostProperties.ContainsKey("Z_TPLQFFWZF_AMT"))
            {
                if (!string.IsNullOrEmpty(zycostProperties["Z_TPLQFFWZF_AMT"]?.ToString()))
                {
                    var checkParseZ_TPLQFFWZF_AMT = decimal.TryParse(zycostProperties["Z_TPLQFFWZF_AMT"].ToString(), out decimal Z_TPLQFFWZF_AMT);
                    if (checkParseZ_TPLQFFWZF_AMT && zycostProperties.ContainsKey("YBYLFZE"))
                    {
                        if (!string.IsNullOrEmpty(zycostProperties["YBYLFZE"]?.ToString()))
                        {
                            var checkParseYBYLFZE = decimal.TryParse(zycostProperties["YBYLFZE"].ToString(), out decimal YBYLFZE);
                            if (checkParseYBYLFZE)
                            {
                                caseInfo.Z_TPLQFFWZF_AMT = (decimal)Z_TPLQFFWZF_AMT - (decimal)YBYLFZE;
                            }
                        }
                    }
                }
            }

            caseInfo.INSURANCE_SOURCECODE = "";
            // The insurance department code and name are looked up only when DEPTID is non-empty;
            // otherwise both are left unset.
            if (!string.IsNullOrEmpty(caseInfo.DEPTID))
            {
                caseInfo.YB_DEPT_CODE = GetYbDeptCode(caseInfo.DEPTID);
                caseInfo.YB_DEPT_NAME = GetYbDeptName(caseInfo.DEPTID);
            }

            // These fee totals are copied as stored, with no parsing or defaulting.
            caseInfo.CWFZ_AMT = zycostProperties["CWFZE"];
            caseInfo.HLFZ_AMT = zycostProperties["HLFZE"];
            caseInfo.XYFZ_AMT = zycostProperties["XYFZE"];
            caseInfo.CYFZ_AMT = zycostProperties["CYFZE"];
            caseInfo.KFF_AMT = zycostProperties["KFFZE"];
            caseInfo.MZF_AMT = zycostProperties["MZFZE"];
            var payMap = new Dictionary<string, string>();
            //支付方式
            var paySub = uploadCostDetail.ZyYBJieSuanProperties != null ? uploadCostDetail.ZyYBJieSuanProperties.Find(x => x.Key == "PAY_SUB_DATA_ITEM").Value : uploadCostDetail.MzYBJieSuanProperties.Find(x => x.Key == "PAY_SUB_DATA_ITEM").Value;
            if (!string.IsNullOrEmpty(paySub))
            {
                // Each array element carries PAY_TYPE_NAME and TOTAL_AMT. The name is translated
                // by GetFieldValueByKey into the payMap key, so two entries that translate to the
                // same key leave only the later amount.
                JArray array = JsonConvert.DeserializeObject<JArray>(paySub);
                foreach (var item in array)
                {
                    var pm = GzOrgYbPlug.GetFieldValueByKey("PAY_TYPE_NAME", item.Value<string>("PAY_TYPE_NAME"));
                    payMap[pm] = item.Value<string>("TOTAL_AMT");
                    // A matching personal-account payment also fills GRZHZF on the case info. This
                    // happens before the field copy below, so the amount is uploaded in mdtrtinfo.
                    if ("医保个人账户支付".Equals(item.Value<string>("PAY_TYPE_NAME")))
                    {
                        caseInfo.GRZHZF = item.Value<string>("TOTAL_AMT");
                    }
                }
            }
            uploadCostDetail.PayMap = payMap;
            // The names in this set are exactly the fields copied into mdtrtinfo. A HashSet drops
            // repeated names and gives no guaranteed enumeration order.
            HashSet<string> anvVacation = new HashSet<string>();
            anvVacation.Add("NGREALNAME");
            anvVacation.Add("HCDATE");
            anvVacation.Add("INDIAGDOCTORNO");
            anvVacation.Add("BYSOURCE");
            anvVacation.Add("REAL_NAME");
            anvVacation.Add("ENTERED_BY");
            anvVacation.Add("UPPLAN_WARD_FLAG");
            anvVacation.Add("UPPLAN_WARD_CODE");
            anvVacation.Add("VISIT_STAYS");
            anvVacation.Add("CONSULTANT");
            anvVacation.Add("PAY_DIS_NO");
            anvVacation.Add("PLAC_COUNT");


            anvVacation.Add("YZZH");
            anvVacation.Add("REGISTER_NAME");
            anvVacation.Add("ZGCRBZ");
            anvVacation.Add("MZYSDM");
            anvVacation.Add("MZYSXM");
            anvVacation.Add("SGYZ_AMT");
            anvVacation.Add("CJZF_AMT");
            anvVacation.Add("INHOSPNO");
            anvVacation.Add("DIAGNOSISNAME");
            anvVacation.Add("DEPTID");

            anvVacation.Add("PAY_TYPE");
            anvVacation.Add("JKLX");
            anvVacation.Add("GRZHZF");
            anvVacation.Add("CWFZ_AMT");


            anvVacation.Add("HLFZ_AMT");
            anvVacation.Add("XYFZ_AMT");
            anvVacation.Add("CYFZ_AMT");
            anvVacation.Add("KFF_AMT");
            anvVacation.Add("MZF_AMT");
            anvVacation.Add("MZYSDM2");
            anvVacation.Add("MZYSXM2");
            anvVacation.Add("YLLBS");
            anvVacation.Add("CYZZYBS");
            anvVacation.Add("Z_TPLQFFWZF_AMT");
            anvVacation.Add("QFFWFZE");
            anvVacation.Add("YBYLFZE");

            var chuYiBaoYBItemField = new Dictionary<string, object>();
            IDictionary<string, object> data = uploadCostDetail.CaseInfo;
            // A settlement timestamp in DateTimeFormat is written onto the case info at call time.
            data["JSRQ"] = DateTime.Now.ToString(DateTimeFormat);
            foreach (var key in anvVacation)
            {
                // The lookup uses the upper-cased name. A missing key or a null value both become
                // an empty string, so every name in the set ends up present in mdtrtinfo.
                if (data.ContainsKey(key.ToUpper()))
                {
                    chuYiBaoYBItemField[key] = data[key.ToUpper()] ?? "";
                }
                else
                {
                    chuYiBaoYBItemField[key] = "";
                }
            }
            // These seven fields are forced to strings, so a decimal 12.50 becomes "12.50". The
            // other amount fields, such as KFF_AMT and MZF_AMT, keep their original type.
            chuYiBaoYBItemField["YZZH"] = chuYiBaoYBItemField["YZZH"]?.ToString() ?? "";
            chuYiBaoYBItemField["ENTERED_BY"] = chuYiBaoYBItemField["ENTERED_BY"]?.ToString() ?? "";
            chuYiBaoYBItemField["BYSOURCE"] = chuYiBaoYBItemField["BYSOURCE"]?.ToString() ?? "";
            chuYiBaoYBItemField["CYFZ_AMT"] = chuYiBaoYBItemField["CYFZ_AMT"]?.ToString() ?? "";
            chuYiBaoYBItemField["CWFZ_AMT"] = chuYiBaoYBItemField["CWFZ_AMT"]?.ToString() ?? "";
            chuYiBaoYBItemField["HLFZ_AMT"] = chuYiBaoYBItemField["HLFZ_AMT"]?.ToString() ?? "";
            chuYiBaoYBItemField["XYFZ_AMT"] = chuYiBaoYBItemField["XYFZ_AMT"]?.ToString() ?? "";

            List<Dictionary<string, object>> personAccounts = new List<Dictionary<string, object>>();
            // The same JSON is parsed again, this time keeping the raw payment names rather than
            // the translated ones used for payMap.
            paySub = uploadCostDetail.ZyYBJieSuanProperties != null ? uploadCostDetail.ZyYBJieSuanProperties.Find(x => x.Key == "PAY_SUB_DATA_ITEM").Value : uploadCostDetail.MzYBJieSuanProperties.Find(x => x.Key == "PAY_SUB_DATA_ITEM").Value;
            if (!string.IsNullOrEmpty(paySub))
            {
                JArray array = JsonConvert.DeserializeObject<JArray>(paySub);
                foreach (var item in array)
                {
                    var pm = item.Value<string>("PAY_TYPE_NAME");
                    // The match is an exact string comparison, so only entries carrying exactly
                    // this label are left out of personAccounts.
                    if (!"个人账户支付金额(个账)".Equals(pm))
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        dic["PAY_TYPE_NAME"] = pm;
                        dic["TOTAL_AMT"] = item.Value<string>("TOTAL_AMT");
                        personAccounts.Add(dic);
                    }
                }
            }

            List<Dictionary<string, object>> opspdiseinfo = new List<Dictionary<string, object>>();
            // Each outpatient special-disease record is mapped from its OSIP_ properties to OPSP_
            // keys; the doctor and main-diagnosis fields keep their names.
            uploadCostDetail?.OpspDiseInfo.ForEach(f=>
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("OPSP_DISE_CODE", f.OSIP_DISE_CODE);
                dictionary.Add("OPSP_DISE_NAME", f.OSIP_DISE_NAME);
                dictionary.Add("OPSP_DIAG_DATE", f.OSIP_DIAG_DATE);
                dictionary.Add("MAIN_DIAG_FLAG", f.MAIN_DIAG_FLAG);
                dictionary.Add("DIAG_DR_CODE", f.DIAG_DR_CODE);
                dictionary.Add("DIAG_DR_NAME", f.DIAG_DR_NAME);
                opspdiseinfo.Add(dictionary);
            });
            var ydxmsc = uploadCostDetail.Diagnoses;
            List<Dictionary<string, object>> diseinfo = new List<Dictionary<string, object>>();
            // Every diagnosis is sent with VALI_FLAG fixed to "1" and an empty MAIN_DIAG_FLAG.
            ydxmsc.ForEach(f =>
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("DISE_CODE", f.DIAGNOSISICD);
                dictionary.Add("DISE_NAME", f.DIAGNOSISNAME);
                dictionary.Add("VALI_FLAG", "1");
                dictionary.Add("DIAG_DATE", f.DIAGNOSISTIME);
                dictionary.Add("MAIN_DIAG_FLAG", "");
                dictionary.Add("DIAG_DR_CODE", f.REGDOCTORCODE);
                dictionary.Add("DIAG_DR_NAME", f.REGDOCTORNAME);
                diseinfo.Add(dictionary);
            });
            // Counts distinct ICD codes, so diagnoses A, B, A give 2. The count replaces the empty
            // string the copy loop stored and is kept as an int.
            chuYiBaoYBItemField["YLLBS"] = uploadCostDetail.Diagnoses.Select(x => x.DIAGNOSISICD).Distinct().ToList().Count();//就诊时合并症种类数

            List<Dictionary<string, object>> iteminfo = new List<Dictionary<string, object>>();
            // When CostList is null, iteminfo stays an empty list. Otherwise each cost row becomes
            // one dictionary whose keys match the row's property names.
            uploadCostDetail.CostList?.ForEach(f=>
            {
                Dictionary<string, object> ifl = new Dictionary<string, object>();
                ifl.Add("TRDT_CODE", f.TRDT_CODE);
                ifl.Add("TRDT_NAME", f.TRDT_NAME);
                ifl.Add("DETL_TRDT_NAME", f.DETL_TRDT_NAME);
                ifl.Add("TRDT_TYPE", f.TRDT_TYPE);
                ifl.Add("TRDT_MEDSVC_FLAG", f.TRDT_MEDSVC_FLAG);
                ifl.Add("BASIC_PRICE", f.BASIC_PRICE);
                ifl.Add("BASIC_PRICE_DOSE", f.BASIC_PRICE_DOSE);
                ifl.Add("BASIC_PRICE_TYPE", f.BASIC_PRICE_TYPE);
                ifl.Add("BASIC_PRICE_CLAC", f.BASIC_PRICE_CLAC);
                ifl.Add("TRDT_UPRC", f.TRDT_UPRC);
                ifl.Add("TRDT_QNTT", f.TRDT_QNTT);
                ifl.Add("TRDT_AMT", f.TRDT_AMT);
                ifl.Add("OWN_PAY_PROP", f.OWN_PAY_PROP);
                ifl.Add("OWN_PAY_AMT", f.OWN_PAY_AMT);
                ifl.Add("DRUG_TYPE", f.DRUG_TYPE);
                ifl.Add("DOSE_FORM", f.DOSE_FORM);
                ifl.Add("DRUG_OPT_DOSE_MODE", f.DRUG_OPT_DOSE_MODE);
                ifl.Add("DRUG_DOSE", f.DRUG_DOSE);
                ifl.Add("DRUG_DOSE_UPRC", f.DRUG_DOSE_UPRC);
                ifl.Add("DRUG_DOSE_UNIT", f.DRUG_DOSE_UNIT);
                ifl.Add("CNTN", f.CNTN);
                ifl.Add("MED_USE_NUM", f.MED_USE_NUM);
                ifl.Add("MED_TIMES", f.MED_TIMES);
                ifl.Add("STD_SQNO", f.STD_SQNO);
                ifl.Add("PAY_TYPE_FLAG", f.PAY_TYPE_FLAG);
                ifl.Add("ITEM_NAME", f.ITEM_NAME);
                ifl.Add("TRDT_PLAC_CODE", f.TRDT_PLAC_CODE);
                ifl.Add("TRDT_PLAC_NAME", f.TRDT_PLAC_NAME);
                ifl.Add("EXE_DR_CODE", f.EXE_DR_CODE);
                ifl.Add("EXE_DR_NAME", f.EXE_DR_NAME);
                ifl.Add("HOMEWAY_FLAG", f.HOMEWAY_FLAG);
                iteminfo.Add(ifl);
            });
            List<Dictionary<string, object>> oprninfo = new List<Dictionary<string, object>>();
            // Each surgery becomes one operation entry, with its surgery and anaesthesia
            // properties mapped onto the operation keys below.
            uploadCostDetail.Surgeries.ForEach(opm =>
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("OPRN_OPRT_CODE", opm.SURGERYID);
                dictionary.Add("OPRN_OPRT_NAME", opm.SURGERYNAME);
                dictionary.Add("OPRN_OPRT_DATE", opm.ANANAME);
                dictionary.Add("OPRN_DR_CODE", opm.ANADOCID);
                dictionary.Add("OPRN_DR_NAME", opm.ANADOCNAME);
                dictionary.Add("ANAE_TYPE_CODE", opm.ANTTYPECODE);
                dictionary.Add("ANAE_TYPE_NAME", opm.ANTTYPENAME);
                oprninfo.Add(dictionary);
            });
            // Counts distinct surgery IDs in the same way, so IDs 1, 1, 2 give 2, and stores the
            // count as an int.
            chuYiBaoYBItemField["CYZZYBS"] = uploadCostDetail.Surgeries.Select(x => x.SURGERYID).Distinct().ToList().Count();//出院主要手术数

            // Nothing is added to credenceInfo, so it is always returned as an empty list.
            List<Dictionary<string, object>> credenceInfo = new List<Dictionary<string, object>>();

            // mdtrtinfo is the flat field dictionary; every other section is a list of
            // dictionaries, one per record.
            var result = new Dictionary<string, object>
            {
                ["mdtrtinfo"] = chuYiBaoYBItemField,
                ["personAccounts"] = personAccounts,
                ["opspdiseinfo"] = opspdiseinfo,
                ["diseinfo"] = diseinfo,
                ["iteminfo"] = iteminfo,
                ["oprninfo"] = oprninfo,
                ["credenceInfo"] = credenceInfo,
            };
            return result;

        }
    }
}
