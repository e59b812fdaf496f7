/*
 * Fills a report template with one patient's case-front-page data and prints a preview through the
 * supplied ReportHelper. It first picks and loads a template, then loads case, department-transfer
 * and cost data through the API classes. Scalar values are collected in paramMap and pushed with
 * SetReportParam. Diagnosis and surgery rows are then pushed as DataTables through FillData. The
 * template must be loaded before any parameter or table is set, which is why template selection
 * comes first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        //生成预览
        private async Task ReportPrintAll(RenneZa.His.Common.Helper.ReportHelper report, long patientId, string patientCode)
        {
            // Default template code; the branches below always replace it. If system parameter
            // SYS_PA_100003 is non-empty, it becomes a prefix and one of four suffixes is
            // appended, chosen by UseChinaTemplate and PrintPaperSize16K. For example, prefix "P"
            // with both flags true gives "P20502". If the parameter is empty, the same four codes
            // go through HisModule.HisReport instead.
            var templateId = HisModule.HisReport(ModuleId, "20132");
            if (!string.IsNullOrEmpty(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100003, "", false)))
            {
                templateId = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100003, "", false);
                if (UseChinaTemplate)
                {
                    if (PrintPaperSize16K)
                    {
                        templateId += "20502";
                    }
                    else
                    {
                        templateId += "20521";
                    }
                }
                else
                {
                    if (PrintPaperSize16K)
                    {
                        templateId += "20217";
                    }
                    else
                    {
                        templateId += "20132";
                    }
                }
            }
            else if (UseChinaTemplate)
            {
                if (PrintPaperSize16K)
                {
                    templateId = HisModule.HisReport(ModuleId, "20502");
                }
                else
                {
                    templateId = HisModule.HisReport(ModuleId, "20521");
                }
            }
            else if (PrintPaperSize16K)
            {
                templateId = HisModule.HisReport(ModuleId, "20217");
            }
            else
            {
                templateId = HisModule.HisReport(ModuleId, "20132");
            }
            // TemplateId has to be assigned before LoadTemplate, and loading has to finish before
            // the SetReportParam and FillData calls further down.
            report.TemplateId = templateId;
            report.LoadTemplate();

            // The case record feeds both HomeDocumentInfo here and HomePatientInfo later, as well
            // as ZhuYuanInfo fields read directly.
            var patientCase = await PatientCaseInfoApi.GetCase(patientId);
            var homeDoc = new HomeDocumentInfo();
            homeDoc.SetData(patientCase);
            // Doctor ids are turned into display names through HospDoctorList with FindMapValue;
            // the same lookup is reused for the other doctor fields below.
            homeDoc.ZhuYuanDoctor = FindMapValue(HospDoctorList, homeDoc.ZhuYuanDoctorId);
            var ruKeBie = FindMapValue(RuYuanKeBieList, homeDoc.RuYuanKeBie);
            // The discharge department starts from the case; a department-operation record can
            // fill it only when the case value is empty.
            var homeDept = patientCase.CaseInfo.ChuYuanDept;
            var hasBianGeng = false;
            // A null record list leaves hasBianGeng false and homeDept as taken from the case.
            // Type 1 records are skipped. Any Type 2 record marks a department transfer. The first
            // Type 4 record with an empty homeDept supplies the department name; later ones are
            // ignored because homeDept is then non-empty.
            var deptOpRecords = await PatientDeptOpRecApi.List(patientId);
            if (deptOpRecords != null)
            {
                foreach (var deptOpRecord in deptOpRecords)
                {
                    if (deptOpRecord.Type == 1)
                    {
                        continue;
                    }
                    else if (deptOpRecord.Type == 2)
                    {
                        hasBianGeng = true;
                    }
                    else if (deptOpRecord.Type == 4)
                    {
                        if (string.IsNullOrEmpty(homeDept))
                        {
                            homeDept = deptOpRecord.DeptName;
                        }
                    }
                }
            }
            var financialCategoryList = await BaseFinancialCategoryApi.ListAll();
            // Maps financial category Code to Name so cost items can be shown by name.
            // ToDictionary throws if two categories share a Code.
            var financialCategoryMap = financialCategoryList.ToDictionary(p => p.Code, p => p.Name);
            var patientCostMap = await ZyPrescriptionDetailApi.FindPatientCostMap(His.his.HospitalCode, patientCode);
            // Cost entries are dynamic objects carrying Code, Value and Price. The first non-null
            // entry is merged: if an entry with Code "N" exists, the first entry's Price is added
            // to it and the first entry is removed. Otherwise the first entry's Value is
            // relabelled as the bed fee.
            dynamic patientCost = patientCostMap.Find(p => p != null);
            if (patientCost != null)
            {
                dynamic costInfo = patientCostMap.Find(p => (p as dynamic).Code == "N");
                if (costInfo != null)
                {
                    costInfo.Price += patientCost.Price;
                    patientCostMap.Remove(patientCost);
                }
                else
                {
                    patientCost.Value = "床位费";
                }
            }

            var totalCost = 0M;
            var bingLiCost = "";
            var hongYaoCost = 0M;
            var xiYaoCost = 0M;
            var nCost = 0M;
            // One pass over the remaining cost entries builds the HTML cost rows and sets
            // per-category report parameters. Example: entries A 10.00 and C 5.50 produce C20152
            // "10.00", then "15.50", because both add to hongYaoCost and report the running sum.
            for (var i = 0; i < patientCostMap.Count; i++)
            {
                dynamic costMap = patientCostMap[i];

                var price = (decimal)costMap.Price;
                var money = price.ToString("F2");
                // The category name is used only for the display row. The switch below reads
                // costMap.Value again, so it matches on the raw code, not the translated name.
                var tmpCost = (string)costMap.Value;
                if (financialCategoryMap.ContainsKey(tmpCost))
                {
                    tmpCost = financialCategoryMap[tmpCost];
                }
                totalCost = totalCost + price;
                // Rows are numbered from 1 in list order. The total row is prepended after the
                // loop, so it appears above these rows.
                bingLiCost = bingLiCost + String.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>", i + 1, tmpCost, money);
                var reportKey = "";
                var placeCode = costMap.Value as string;
                switch (placeCode)
                {
                    case "1":
                        reportKey = "C20132";
                        break;
                    case "2":
                        reportKey = "C20177";
                        break;
                    case "3":
                        reportKey = "C20199";
                        break;
                    case "A":
                        reportKey = "C20152";
                        // A and C share report key C20152 and report the running hongYaoCost, not
                        // the single item price.
                        hongYaoCost = hongYaoCost + price;
                        money = hongYaoCost.ToString("F2");
                        break;
                    case "B":
                        reportKey = "C58525";
                        break;
                    case "C":
                        reportKey = "C20152";
                        hongYaoCost = hongYaoCost + price;
                        money = hongYaoCost.ToString("F2");
                        break;
                    case "D":
                        reportKey = "C20216";
                        break;
                    case "E":
                        reportKey = "C20030";
                        break;
                    case "F":
                        reportKey = "C20228";
                        break;
                    case "G":
                        reportKey = "C20191";
                        // G and N both add to nCost, which is reported once after the loop as
                        // C20035. For example, G 3.00 plus N 2.00 gives "5.00".
                        nCost += price;
                        break;
                    case "H":
                        reportKey = "C20092";
                        break;
                    case "I":
                        xiYaoCost = xiYaoCost + price;
                        break;
                    case "J":
                        reportKey = "C20208";
                        break;
                    case "K":
                        xiYaoCost = xiYaoCost + price;
                        break;
                    case "N":
                        reportKey = "C20249";
                        nCost += price;
                        break;
                    case "Z":
                        reportKey = "C20019";
                        break;
                }
                if (!string.IsNullOrEmpty(reportKey))
                {
                    report.SetReportParam(reportKey, money);
                }
            }
            report.SetReportParam("C20035", nCost.ToString("F2"));
            var paramMap = new Dictionary<string, object>();
            // The total row shows ZhuYuanInfo.Money from the case, not the sum accumulated in this
            // loop.
            bingLiCost = $"<tr><td>合计</td><td></td><td>{patientCase.ZhuYuanInfo.Money}</td></tr>" + bingLiCost;
            paramMap.Add("费用", patientCase.ZhuYuanInfo.Money);
            paramMap.Add("病历费用", bingLiCost);
            // paramMap is applied after the cost loop, so this C20152 value is passed to the
            // report later than the hongYaoCost values set in the loop.
            paramMap.Add("C20152", xiYaoCost.ToString("F2"));
            var uploadParam = new Dictionary<string, object>();
            // The helper fills uploadParam with monthly costs for the China template and with
            // daily costs otherwise. Its entries are merged with Dictionary.Add, which throws if a
            // key is already in paramMap.
            if (UseChinaTemplate)
            {
                await GetPatientMonthCostRP(patientCode, uploadParam);
            }
            else
            {
                await GetPatientDayCostRP(patientCode, uploadParam);
            }

            foreach (var param in uploadParam)
            {
                paramMap.Add(param.Key, param.Value);
            }

            // Autopsy is looked up only when LeaveHospitalType is "4.2" and Autopsy has a value;
            // every other case yields "未填".
            var autopsy = "4.2".Equals(homeDoc.LeaveHospitalType) ? (homeDoc.Autopsy == null ? "未填" : AutopsyMap[(int)homeDoc.Autopsy]) : "未填";
            paramMap.Add("C20067", His.his.HospitalName);
            paramMap.Add("C20340", His.his.OrganizationCode);//机构代码
            paramMap.Add("C20413", homeDoc.PayCode);//医疗付款方式代码
            // Coded fields follow one pattern: a missing or unknown code gives an empty string
            // instead of a failed dictionary lookup.
            paramMap.Add("C20414", string.IsNullOrEmpty(homeDoc.PayCode) || !PayCodeList.ContainsKey(homeDoc.PayCode) ? "" : PayCodeList[homeDoc.PayCode]);//医疗付款方式名
            paramMap.Add("C20341", homeDoc.HealthCardId);//主要证件ID
            paramMap.Add("C20002", homeDoc.ZhuYuanCount);//住院次数
            paramMap.Add("病案号", homeDoc.ZhuYuanCode);//病案号
            paramMap.Add("C20016", patientCase.ZhuYuanInfo.ZyCode);//住院号
            //患者信息

            var patientInfo = new HomePatientInfo();
            patientInfo.SetData(patientCase);
            paramMap.Add("患者姓名", patientInfo.Name);//患者姓名
            paramMap.Add("C20075", !SexList.ContainsKey(patientInfo.Sex) ? "" : SexList[patientInfo.Sex]);//性别
            // A null BirthTime gives null here. Null and empty values are replaced by
            // EmptyValueDefault when parameters are pushed.
            paramMap.Add("1257", patientInfo.BirthTime?.ToString("yyyyMMdd"));//出生日期
            paramMap.Add("217", patientInfo.BirthTime?.ToString("yyyy"));//出生日期
            paramMap.Add("235", patientInfo.BirthTime?.ToString("MM"));//出生日期
            // Ages of zero or less are left blank rather than printed.
            paramMap.Add("C20268", patientInfo.Age <= 0 ? "" : patientInfo.Age.ToString());//年龄
            paramMap.Add("C20041", !NationalityList.ContainsKey(patientInfo.Nationality) ? "" : NationalityList[patientInfo.Nationality]);//国籍
            paramMap.Add("C20072", patientInfo.BabyAge);//新生儿年龄
            paramMap.Add("C20371", patientInfo.BabyBornWeight == null || patientInfo.BabyBornWeight <= 0 ? "" : patientInfo.BabyBornWeight.ToString());//新生儿出生体重
            paramMap.Add("C20260", patientInfo.BabyInWeight == null || patientInfo.BabyInWeight <= 0 ? "" : patientInfo.BabyInWeight.ToString());//新生儿入院体重
            // Address-like fields have all spaces removed; a null value stays null.
            paramMap.Add("C20350", patientInfo.BirthPlace?.Replace(" ", ""));//出生地
            paramMap.Add("C20360", patientInfo.NativePlace);//籍贯
            paramMap.Add("C20044", !EthnicGroupCodeList.ContainsKey(patientInfo.EthnicGroupCode) ? "" : EthnicGroupCodeList[patientInfo.EthnicGroupCode]);//民族
            paramMap.Add("C20317", patientInfo.ID);//身份证号
            paramMap.Add("C20012", !OccupationList.ContainsKey(patientInfo.Occupation) ? "" : OccupationList[patientInfo.Occupation]);//职业
            paramMap.Add("C20030", !MaritalStatusCodeList.ContainsKey(patientInfo.MaritalStatus) ? "" : MaritalStatusCodeList[patientInfo.MaritalStatus]);//婚姻状况
            paramMap.Add("C20331", patientInfo.Address?.Replace(" ", ""));//家庭住址
            paramMap.Add("C20351", patientInfo.Telecom);//联系电话
            paramMap.Add("C20363", patientInfo.PostalCode);//邮政编码
            paramMap.Add("C20364", patientInfo.NativePlaceAddress?.Replace(" ", ""));//户口地址
            paramMap.Add("C20374", patientInfo.NativePostalCode);//户口地址邮政编码
            paramMap.Add("C20316", patientInfo.EmployerOrganizationAddress);//工作单位及地址
            paramMap.Add("C20370", patientInfo.WorkTelecom);//单位联系电话
            paramMap.Add("C20325", patientInfo.EmployerOrganizationPostalCode);//单位邮政编码
            paramMap.Add("C20306", patientInfo.ParticipantName);//联系人姓名
            paramMap.Add("C20308", string.IsNullOrEmpty(patientInfo.ParticipantCode) || !ParticipantCodeList.ContainsKey(patientInfo.ParticipantCode) ? "" : ParticipantCodeList[patientInfo.ParticipantCode]);//联系人关系
            paramMap.Add("C20315", patientInfo.ParticipantAddress?.Replace(" ", ""));//联系人地址
            paramMap.Add("C20312", patientInfo.ParticipantTelecom);//联系人电话
            paramMap.Add("C20013", homeDoc.RuYuanType);//入院方式
            paramMap.Add("C20007", homeDoc.EffectiveTimeLow?.ToString("yyyyMMdd"));//入院时间
            paramMap.Add("C20220", homeDoc.EffectiveTimeLow?.ToString("yyyy"));//入院时间
            paramMap.Add("C20362", homeDoc.EffectiveTimeLow?.ToString("MM"));//入院时间
            paramMap.Add("C20373", homeDoc.EffectiveTimeLow?.ToString("dd"));//入院时间
            paramMap.Add("C20375", homeDoc.EffectiveTimeLow?.ToString("HH"));//入院时间
            paramMap.Add("C20354", ruKeBie);//入院科别
            paramMap.Add("C20034", string.IsNullOrEmpty(homeDoc.RuYuanBingFang) || !SickroomMap.ContainsKey(homeDoc.RuYuanBingFang) ? "" : SickroomMap[homeDoc.RuYuanBingFang]);//入院病房
            paramMap.Add("C20107", hasBianGeng ? " 是" : "否");//转科
            paramMap.Add("C20122", homeDoc.EffectiveTimeHigh?.ToString("yyyyMMdd"));//出院时间
            paramMap.Add("C20028", homeDoc.EffectiveTimeHigh?.ToString("yyyy"));//出院时间
            paramMap.Add("C20355", homeDoc.EffectiveTimeHigh?.ToString("MM"));//出院时间
            paramMap.Add("C20367", homeDoc.EffectiveTimeHigh?.ToString("dd"));//出院时间
            paramMap.Add("C20376", homeDoc.EffectiveTimeHigh?.ToString("HH"));//出院时间
            paramMap.Add("C20346", homeDept);//出院科别
            paramMap.Add("C20033", string.IsNullOrEmpty(homeDoc.ChuYuanBingFang) || !SickroomMap.ContainsKey(homeDoc.ChuYuanBingFang) ? "" : SickroomMap[homeDoc.ChuYuanBingFang]);//出院病房
            paramMap.Add("C20356", homeDoc.ZhuYuanDays);//实际住院天数
            // Keys that may already exist are added only when absent, because Dictionary.Add
            // throws on a duplicate key. The earlier entry is kept.
            if (!paramMap.ContainsKey("C20346")) paramMap.Add("C20346", string.IsNullOrEmpty(homeDoc.ZhiLiaoType) || !ZhiLiaoTypeList.ContainsKey(homeDoc.ZhiLiaoType) ? "" : ZhiLiaoTypeList[homeDoc.ZhiLiaoType]);//治疗类别
            paramMap.Add("C20184", homeDoc.MenJiZhenZhenDuan);//门（急）诊诊断
            paramMap.Add("C20048", homeDoc.MenJiZhenZhenDuanCode);//门（急）诊诊断编码
            paramMap.Add("C20357", homeDoc.TraumaOrPoisoning);//损伤、中毒的外部原因
            if (!paramMap.ContainsKey("C20260")) paramMap.Add("C20260", homeDoc.TraumaOrPoisoningCode);//损伤、中毒的外部原因编码
            paramMap.Add("C20051", homeDoc.BingLiZhenDuan);//病理诊断
            paramMap.Add("C20336", homeDoc.BingLiZhenDuanCode);//病理诊断编码
            paramMap.Add("C20024", homeDoc.BingLiZhenDuanNumber);//病理诊断号
            paramMap.Add("C20327", homeDoc.IsAllergy ? "是" : "否");//是否药物过敏
            paramMap.Add("222", homeDoc.AllergyMedicine);//药物过敏
            paramMap.Add("C20068", autopsy);//死亡病人是否进行尸检
            // Unlike the other lookups, a missing or unknown blood group falls back to "不祥"
            // instead of an empty string.
            paramMap.Add("C20293", homeDoc.BloodGroup == null || !BloodGroupList.ContainsKey(homeDoc.BloodGroup) ? "不祥" : BloodGroupList[homeDoc.BloodGroup]);//血型
            paramMap.Add("C20176", homeDoc.RH);//Rh
            if (!paramMap.ContainsKey("C20360")) paramMap.Add("C20360", homeDoc.MenJiZhenZhenDuanCh);//门（急）诊诊断（中医）
            paramMap.Add("C20186", homeDoc.MenJiZhenZhenDuanChCode);//门（急）诊诊断（中医）编码
            // A value of -1 or lower means nothing is selected and gives an empty string; any
            // higher value indexes ShiShiLinChuangLuJingMap.
            paramMap.Add("C20329", homeDoc.ShiShiLinChuangLuJing > -1 ? ShiShiLinChuangLuJingMap[homeDoc.ShiShiLinChuangLuJing] : "");//实施临床路径
            paramMap.Add("C20321", homeDoc.UseYiLiaoJiGouZhiJiCh ? "是" : "否");//采用医疗机构中药制剂
            paramMap.Add("C20322", homeDoc.UseYiLiaoSheBeiCh ? "是" : "否");//采用医疗设备
            paramMap.Add("C20320", homeDoc.UseZhenLiaoJiShuCh ? "是" : "否");//采用诊疗技术
            paramMap.Add("C20077", homeDoc.IsBianZhengShiHu ? "是" : "否");//辨证施护
            paramMap.Add("C20326", patientCase.ZhuYuanInfo.EnterDiagName);//入院诊断
            paramMap.Add("C20181", patientCase.ZhuYuanInfo.EnterDiagCode);//入院诊断编码
            // KeyValueConverter splits ZeRenNurse on commas and maps the parts through
            // KeShiNurseMap. It is called directly, not through a binding.
            var keshiNurseConverter = new KeyValueConverter();
            keshiNurseConverter.KeyValues = KeShiNurseMap;
            keshiNurseConverter.SplitChar = ",";
            var zeRenNurse = keshiNurseConverter.Convert(homeDoc.ZeRenNurse, typeof(string), null, System.Globalization.CultureInfo.DefaultThreadCurrentCulture);
            paramMap.Add("C20195", FindMapValue(HospDoctorList, homeDoc.KeZhuRen));//科主任
            paramMap.Add("C20003", FindMapValue(HospDoctorList, homeDoc.ZhuRen));//主任
            paramMap.Add("C20253", FindMapValue(HospDoctorList, homeDoc.ZhuZiDoctor));//主治医师
            paramMap.Add("C20231", FindMapValue(HospDoctorList, homeDoc.ZhuYuanDoctorId));//住院医师
            paramMap.Add("C20333", zeRenNurse);//责任护士
            paramMap.Add("C20196", homeDoc.AdvancedStudyDoctor);//进修医师
            paramMap.Add("C20255", FindMapValue(HospDoctorList, homeDoc.TraineeDoctor));//实习生
            paramMap.Add("C20202", homeDoc.Coder);//编码员
            paramMap.Add("C20210", homeDoc.DocQuality == null || !DocQualityList.ContainsKey(homeDoc.DocQuality) ? "" : DocQualityList[homeDoc.DocQuality]);//病历质量
            paramMap.Add("C20205", FindMapValue(HospDoctorList, homeDoc.DocQualityControlDoctor));//病历质控医师
            paramMap.Add("C20209", homeDoc.DocQualityControlNurse);//病历质控护师
            paramMap.Add("C20206", homeDoc.DocQualityDate?.ToString("yyyy-MM-dd"));//质控日期
            paramMap.Add("C20108", homeDoc.LeaveHospitalType == null || !LeaveHospitalTypeList.ContainsKey(homeDoc.LeaveHospitalType) ? "" : LeaveHospitalTypeList[homeDoc.LeaveHospitalType]);//离院方式
            paramMap.Add("C20319", homeDoc.ReceiveHospital);//接收机构
            if (!paramMap.ContainsKey("C20350")) paramMap.Add("C20350", homeDoc.IsComeBack ? "是" : "否");//计划重返
            if (!paramMap.ContainsKey("C20033")) paramMap.Add("C20033", homeDoc.ComeBackFor);//重返目的
            if (!paramMap.ContainsKey("222")) paramMap.Add("222", homeDoc.UnconsciousTimeOfBeforeIn);//入院前昏迷
            paramMap.Add("334", homeDoc.UnconsciousTimeOfAfterIn);//入院后昏迷
            paramMap.Add("日", homeDoc.LeaveHospitalType);
            // Both keys are added with empty values first, so the branches below can assign
            // through the indexer. A second Add would throw. ReceiveHospital goes into the
            // department key for type "1.5" and into the organization key for type "1.11".
            paramMap.Add("URFirstDepartmentOutHospital", "");
            paramMap.Add("URFirstOrganizationOutHospital", "");
            if ("1.5".Equals(homeDoc.LeaveHospitalType))
            {
                paramMap["URFirstDepartmentOutHospital"] = homeDoc.ReceiveHospital;
            }
            else if ("1.11".Equals(homeDoc.LeaveHospitalType))
            {
                paramMap["URFirstOrganizationOutHospital"] = homeDoc.ReceiveHospital;
            }
            paramMap.Add("C20017", patientCase.ZhuYuanInfo.BedNo);//床号
            // Only hospital codes starting with this prefix load the insurance cost properties.
            if (His.his.HospitalCode.StartsWith("362205"))
            {
                var dic = await ZyRegisterInfoApi.ListZyPatientYbCostProps(His.his.HospitalCode, patientCode);

                // Each amount stays 0 when its key is missing, its value is empty, or TryParse
                // fails. C20115 is "操作员" minus the sum of the two out amounts. For example, 1000,
                // 200 and 50 give "750.00".
                decimal d = 0, d2 = 0, yb = 0;
                if (dic.ContainsKey("outZfje"))
                {
                    if (!string.IsNullOrEmpty(dic["outZfje"]?.ToString()))
                    {
                        decimal.TryParse(dic["outZfje"].ToString(), out d);
                    }
                }
                if (dic.ContainsKey("outCxzfe"))
                {
                    if (!string.IsNullOrEmpty(dic["outCxzfe"]?.ToString()))
                    {
                        decimal.TryParse(dic["outCxzfe"].ToString(), out d2);
                    }
                }
                if (dic.ContainsKey("操作员"))
                {
                    if (!string.IsNullOrEmpty(dic["操作员"]?.ToString()))
                    {
                        decimal.TryParse(dic["操作员"].ToString(), out yb);
                    }
                }
                paramMap.Add("C20115", (yb - (d + d2)).ToString("F2"));//费用
            }
            var dates = "489473538KCPF";
            // When IsIgnoreEmptyValue is set, keys found in dates wrapped in commas are skipped.
            // Every other entry is pushed, with null or empty-string values replaced by
            // EmptyValueDefault.
            foreach (var data in paramMap)
            {
                if (IsIgnoreEmptyValue && dates.Contains($",{data.Key},"))
                {
                    continue;
                }
                report.SetReportParam(data.Key, data.Value == null || string.IsNullOrEmpty(data.Value.ToString()) ? EmptyValueDefault : data.Value);
            }
            // An empty table is filled first. The named tables below are then filled with their
            // own data.
            report.FillData(new DataTable());
            // GetZDList is called twice, with true and with false, for the two diagnosis tables.
            // The same flag is passed as FillData's third argument.
            var zhenDuanDt = await GetZDList(patientId, true);
            report.FillData(ZhenDuanTable, zhenDuanDt, true);
            zhenDuanDt = await GetZDList(patientId, false);
            report.FillData(ZhenDuanTable2, zhenDuanDt, false);
            // Column names here must match the assignments in the loop below and the fields the
            // report's SurgeryTable expects.
            var surgeryDt = new DataTable();
            surgeryDt.Columns.Add("SSJB");//手术级别
            surgeryDt.Columns.Add("SSMC");//手术名称
            surgeryDt.Columns.Add("SSDM");
            surgeryDt.Columns.Add("SSZD");
            surgeryDt.Columns.Add("MZFS");//麻醉方式
            surgeryDt.Columns.Add("QKBM");//切口编码
            surgeryDt.Columns.Add("SSZD2");
            surgeryDt.Columns.Add("SSZD3");
            surgeryDt.Columns.Add("SYZY");
            surgeryDt.Columns.Add("SSRQ");//手術日期

            // A separate PatientSurgeryMgrFgmVM is initialised only to read the patient's
            // surgeries and its level, anesthesia, incision and healing code maps.
            var vm = new PatientSurgeryMgrFgmVM();
            await vm.Init(patientId);
            foreach (var surgeryModel in vm.SurgeryList)
            {
                var dr = surgeryDt.NewRow();
                // An unknown or empty surgery level gives an empty string. The anesthesia type on
                // the next lines is looked up without a containment check.
                dr["SSJB"] = !string.IsNullOrEmpty(surgeryModel.SurgeryLevel) && vm.SurgeryLevelMap.ContainsKey(surgeryModel.SurgeryLevel) ? vm.SurgeryLevelMap[surgeryModel.SurgeryLevel] : "";
                dr["SSMC"] = surgeryModel.Name;
                dr["SSDM"] = surgeryModel.Code;
                dr["SSZD"] = surgeryModel.Doctor;
                dr["SSZD2"] = surgeryModel.Doctor1;
                dr["SSZD3"] = surgeryModel.Doctor2;
                dr["MZFS"] = !string.IsNullOrEmpty(surgeryModel.AnesthesiaType) ? vm.AnesthesiaTypeMap[surgeryModel.AnesthesiaType] : "";
                dr["SYZY"] = surgeryModel.AnesthesiaDoctor;
                // The incision/healing column is blank when either level is missing or equals "1".
                // Otherwise it joins the two mapped names with "/", for example "<incision
                // name>/<healing name>".
                if ("1".Equals(surgeryModel.HealingLevel) || "1".Equals(surgeryModel.IncisionLevel) || string.IsNullOrEmpty(surgeryModel.IncisionLevel) || string.IsNullOrEmpty(surgeryModel.HealingLevel))
                {
                    dr["QKBM"] = "";
                }
                else
                {
                    dr["QKBM"] = vm.IncisionLevelMap[surgeryModel.IncisionLevel] + "/" + vm.HealingLevelMap[surgeryModel.HealingLevel];
                }
                dr["SSRQ"] = surgeryModel.SurgeryDate.ToString("yyyy-MM-dd");
                surgeryDt.Rows.Add(dr);
            }
            // Surgery rows go in last, after all scalar parameters and both diagnosis tables have
            // been set.
            report.FillData(SurgeryTable, surgeryDt, false);
        }
    }
}
