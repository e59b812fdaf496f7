/*
 * Checks the selected patient, fee rows and prescriptions for an outpatient charge, then builds
 * both a settlement record and a parameter map describing that charge and hands the map to
 * ToSettlementView. Each failed guard shows an alert and returns before anything is built. When
 * the electronic-invoice parameter is on, the invoice service connection is awaited first, so the
 * later steps run only after it answers. The ticked prescriptions in ChuFangList must match the
 * prescription codes found in FareList exactly. The record and the fee rows are stored in the map
 * under several keys as the same object references.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
	using His = RenneZa.His.Common.His;

	public partial class MenZhenShouFeiViewModel : ListViewModel<object>
	{
        // 结算
        internal async void JieSuanAsync()
        {
            // Hospital administrators are turned away before any patient or fee check runs.
            if (RenneZa.His.Common.His.IsHospitalAdmin)
            {
                WdWinUtils.Alert("管理员无法进行挂号操作！", "提示");
                return;
            }

            if (SelJieSuanPatientItem == null)
            {
                WdWinUtils.Alert("请选择病人！", "提示");
                return;
            }

            if (FareList == null || FareList.Count == 0)
            {
                WdWinUtils.Alert("请检查费用列表是否为空，或者选择处方！", "提示");
                return;
            }

            // VerificationDatas runs only after patient and fee rows exist, and it shows its own
            // messages, so a false result just returns here.
            if (!VerificationDatas())
            {
                return;
            }

            // The first ticked prescription supplies the department, doctors, dates, pharmacy,
            // clinic number and type used below; with none ticked the same alert as for empty fees
            // is shown.
            var chuFang = GetFirstCheckChuFang();
            if (chuFang == null)
            {
                WdWinUtils.Alert("请检查费用列表是否为空，或者选择处方！", "提示");
                return;
            }

            // The connection test runs only when the invoice parameter equals Value1; any
            // exception stops the settlement, and the finally block hides the loading overlay
            // whether the test passes or fails.
            if (string.Equals(HisUtils.GetElectronicInvoiceParam(), AppResource.Value1))
            {
                try
                {
                    Loading.Show("提示：正在检查发票打印连接 , 请稍后....");
                    await RenneZa.ThirdParty.Interface.ElectronicInvoice.InvoiceService.New().IsConnection();
                }
                catch (Exception exception)
                {
                    WdWinUtils.Alert("很抱歉，电子发票不可用，请检查电子发票连接 ： " + exception.Message, "提示");
                    return;
                }
                finally
                {
                    Loading.Hide();
                }
            }
			// Parameter 100079 is parsed with a default of 0; it reaches the map and the record
			// only through the isAntibiotic choice below.
			int isFadrg = NumberUtil.ToInt(
				HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100079, "", false), 0);
			// 结算信息
			var settlementRecord = new MzSettlement
            {
				PatientName = SelJieSuanPatientItem.Name,
				PatientSex = SelJieSuanPatientItem.Sex,
				PatientAge = SelJieSuanPatientItem.Age,// 病人信息
				PrescriptDept = chuFang.SendDeptId,
				PrescribeDoctor = NumberUtil.ToLong(chuFang.SendDoctorId, 0L),
				PrescriptDate = (DateTime)chuFang.RecDate,							// 处方信息
				TotalMoney = GetTotalAmount(),
                ExecMoney = GetRealTotalAmount(),
				IsSettlement = 0,//是否结算：0-否,1-是
				PrescriptStatus = 1,
                Operator = His.his.HospitalCode + His.his.UserAccount,
				RefundSign = 0,//退款标志:0-正常,1-全部退费,2-部分退费
				YbCard = "",
				MedicalTypeCode = NumberUtil.ToInt(SelBrlxValue,  0),//医保相关
                UploadSign = "0",
				DiseaseCode = SelJieSuanPatientItem.DiseCode,
				DiseaseName = SelJieSuanPatientItem.DiseName,//疾病诊断
				PersonCode = "",//身份证号
				YbRegisterCode = "",//医保挂号登记编码
				PharmacyId = chuFang.PharmacyId,//药房ID
				HospitalCode = His.his.HospitalCode,
				RegisterId = SelJieSuanPatientItem.SelfNumber,//挂号记录ID
				RegisterType = SelDjlxValue,//登记类型
				Address = SelJieSuanPatientItem.DetailedAddress,
				CardNo = SelJieSuanPatientItem.CardNo,
				Telephone = SelJieSuanPatientItem.Telephone,
				PrescriptSource = 1,//处方来源：0-数据导入,1-SOAP,2-电子病历
				RegStatus = chuFang.RegStatus, // 挂号管理使用
				OtherDiseaseCode = "", 
				OtherDiseaseName = "",
				Birthday = DateTimeUtil.StringToFormatDate(SelJieSuanPatientItem.Birthday, DateTimeUtil.DateFormatShort),
				MzType = chuFang.MzType,
				ChronicDiseCode= SelJieSuanPatientItem.ChronicDiseaseList,
				ChronicDiseName = SelJieSuanPatientItem.ChronicDiseaseDesc,
			};
            // The pinyin code is derived from the patient name already copied into the record, so
            // it must follow the initializer.
            settlementRecord.PyCode = PyWbCode.getPyCode(settlementRecord.PatientName, 10);
			
            // 结算 版医保判断所需参数
            var mapJieSuanParam = new Dictionary<string, object>
			{
				{ "PatientName", SelJieSuanPatientItem.Name }, // 病人姓名
				{ "Telephone", SelJieSuanPatientItem.Telephone }, // 电话
				{ "CardNo", SelJieSuanPatientItem.CardNo }, // 卡号
				{ "PatientSex", SelJieSuanPatientItem.Sex }, // 性别
				{ "PatientAge", SelJieSuanPatientItem.Age }, // 年龄
				{ "Birthday", SelJieSuanPatientItem.Birthday }, // 出生日期
				{ "DiseaseName", SelJieSuanPatientItem.DiseName }, // 疾病名称
				{ "DiseaseCode", SelJieSuanPatientItem.DiseCode }, // 疾病号
				{ "Address", SelJieSuanPatientItem.DetailedAddress }, // 地址
				{ "JiuZhenId", SelJieSuanPatientItem.SelfNumber }, // 挂号ID
				{ "Nation", SelJieSuanPatientItem.Nation },
				{ "ChronicDiseCode", SelJieSuanPatientItem.ChronicDiseaseList }, // 慢病编码
				{ "ChronicDiseName", SelJieSuanPatientItem.ChronicDiseaseDesc }, // 慢病名称
				{ "RegisterDate", SelJieSuanPatientItem.RegisterDate?.ToString() },
				{ "TotalMoney", GetTotalAmount().ToString("c4") }, // 门诊1
				{ "RealTotalMoney", GetRealTotalAmount().ToString("c4") }, // 门诊2
				{ "BrlxValue", SelBrlxValue }, // 病人类型字典值
				{ "BrlxName", BrlxDict[SelBrlxValue] }, // 病人类型字典名称
				{ "RegisterType", SelDjlxValue }, // 挂号类型
				{ "IsSettlement", 0 }, // 是否结算
				{ "HospitalCode", His.his.HospitalCode }, // HospCode
				{ "PrescriptStatus", 1 }, // 处方状态 1正常/2红冲
				{ "Operator", His.his.HospitalCode + His.his.UserAccount }, // Operator
				{ "OperatorName", His.his.UserName }, // OperatorName
				{ "PrintType", 0 }, // PrintType
				{ "ZhenFu", "" }, // ZhenFu
				{ "ShenFenZheng", "" }, // ShenFenZheng
				{ "VisitDate", "" }, // VisitDate
				{ "OtherDiagnosis", chuFang.OtherDiagnosis }, // 其他诊断名称
				{ "OtherDiagnosisCode", chuFang.OtherDiagnosisCode }, // 其他诊断编码
				{ "SendDeptId", chuFang.SendDeptId }, // SendDeptId
				{ "SendDoctorName", chuFang.SendDoctorName }, // SendDoctorName
				{ "SendDoctorId", SelJieSuanPatientItem.DoctorId },
				{ "SendDeptName", chuFang.SendDeptName }, // SendDeptName
				{ "ReceiveDoctorId", chuFang.ReceiveDoctorId }, // ReceiveDoctorId
				{ "RecDate", DateTimeUtil.GetDateTime(chuFang.RecDate) }, // RecDate
				{ "ReceiveDeptId", chuFang.ReceiveDeptId }, // ReceiveDeptId
				{ "PharmacyId", chuFang.PharmacyId }, // PharmacyId
				{ "MzType", chuFang.MzType }, // 门诊类型 线上线下/门诊体检
				{ "RegStatus", chuFang.RegStatus }, //挂号管理使用
			};

            // These start values are written into the map as ReductionValue and IsAntibiotic and
            // onto the record as DiscountReduction and IsFaDrug.
            var isAntibiotic = false;
            var reductionValue = 0M;

            // 添加 各种判断所需参数
            var settPrescriptionCodeList = new List<string>();
            // Collects the clinic slip code of every ticked prescription, in list order.
            ChuFangList.ToList().ForEach(item =>
            {
                if (item.IsCheck)
                {
                    settPrescriptionCodeList.Add(item.ClinicSlipCode);
                }
            });

            // Distinct prescription codes that actually have fee rows, e.g. rows A, A, B give [A,
            // B].
            var clinicSlipCodeList = FareList.ToList().Select(item => item.ClinicSlipCode).Distinct()
                .ToList();

            // The count test plus the containment loop require both sets to match: ticked A,B with
            // fees A only fails on count, ticked A,B with fees A,C fails in the loop.
            if (settPrescriptionCodeList.Count != clinicSlipCodeList.Count)
            {
                WdWinUtils.Alert("请检查费用列表的临时处方和现行处方是否按操作方式生成临时处方！", "提示");
                return;
            }
            foreach (var code in clinicSlipCodeList)
            {
                if (!settPrescriptionCodeList.Contains(code))
                {
                    WdWinUtils.Alert("请检查费用列表的临时处方和现行处方是否按操作方式生成临时处方！", "提示");
                    return;
                }
            }

            // Fixed placeholder values for the reduction, antibiotic and visit-detail keys that
            // the settlement screens read.
            mapJieSuanParam["ReductionValue"] = reductionValue;
            mapJieSuanParam["IsAntibiotic"] = isAntibiotic ? isFadrg.ToString() : "0";
            mapJieSuanParam["AntibioticInfo"] = "";
            mapJieSuanParam["VisitPaticularsItemId"] = "0";
            mapJieSuanParam["VisitPaticularsItemIdHos"] = "0";
            mapJieSuanParam["VisitPaticularsDoctor"] = "0";
            mapJieSuanParam["VisitPaticularsDoctorHos"] = "0";
            mapJieSuanParam["VisitPaticularsItemIdLink"] = "";

            // nameof keeps the key identical to the variable name, "settPrescriptionCodeList".
            mapJieSuanParam[nameof(settPrescriptionCodeList)] = settPrescriptionCodeList;
			// When parameter 100040 equals Value1 and more than one prescription is checked, the
			// cashier is asked to confirm. AlertConfirm gives true when the cashier declines, which
			// cancels the settlement; agreeing continues.
			if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100040, "", false),
				AppResource.Value1) && settPrescriptionCodeList.Count > 1)
			{
				var result = WdWinUtils.AlertConfirm("发现该病人保存多张处方，请检查处方信息，确认是否正确！", "提示");
				if (result)
				{
					return;
				}
			}
			//判断是否存在中药饮片
			if (HisUtils.PDIsZcy(MenZhenShouFeiFragments.MODULE_ID, FareList[0].ItemName, FareList[0].FinanceCode))
            {
                // FuShu comes from the prescription in both branches; only Kind, ZhenFu and
                // PrintType differ.
                settlementRecord.FuShu = chuFang.FuShu;
                settlementRecord.Kind = 1;
                mapJieSuanParam["ZhenFu"] = FareList[0].FuShu;
                mapJieSuanParam["PrintType"] = 1;
            }
            else
            {
                settlementRecord.FuShu = chuFang.FuShu;
                settlementRecord.Kind = 0;
                mapJieSuanParam["ZhenFu"] = 1;
                mapJieSuanParam["PrintType"] = 0;
            }
            // FeeTypeCode carries the number of fee rows, so three rows give 3.
            mapJieSuanParam["FeeTypeCode"] = FareList.Count;
            // Copied after the herbal branch so the record and the map carry the same reduction
            // and antibiotic values.
            settlementRecord.DiscountReduction = reductionValue;
            settlementRecord.IsFaDrug = isAntibiotic ? isFadrg : 0;
            mapJieSuanParam["SettlementRecord"] = settlementRecord;
            // GetOperateTime is called on every fee row before the rows are copied into the new
            // list stored as MzSettPatientFee.
            FareList.ToList().ForEach(p => p.GetOperateTime());
            mapJieSuanParam["MzSettPatientFee"] = FareList.ToList();
            // The settlement screens read the patient, total, record and fee rows under their own names (ZiFeiFragment's
            // MzRegister/FyRow/MzPrice keys, YiBaoJieSuanViewModel's lower-case ones), as the registration screen hands them over.
            mapJieSuanParam[MzRegister.NAME] = mapJieSuanParam["name"] = settlementRecord.PatientName;
            mapJieSuanParam[MzRegister.SEX] = mapJieSuanParam["sex"] = settlementRecord.PatientSex;
            // The clinic number comes from the prescription, not the patient item, and is stored
            // under three keys.
            mapJieSuanParam[MzRegister.MZHM] = mapJieSuanParam["mzhm"] = mapJieSuanParam[BillFeeModule.MENZHENNO_FIELD] = chuFang.MzNo;
            mapJieSuanParam[MzRegister.NO] = settlementRecord.RegisterId;
            // The amount is the record's TotalMoney as a number, while the earlier TotalMoney key
            // holds a culture-formatted currency string with four decimals.
            mapJieSuanParam[FyRow.JE] = mapJieSuanParam["zongFeiYong"] = settlementRecord.TotalMoney;
            // One settlement object sits under SettlementRecord, the table name and "settMent", so
            // a change through any key is seen through the others.
            mapJieSuanParam[MzSettlement.TABLE_NAME] = mapJieSuanParam["settMent"] = settlementRecord;
            // Both keys point to the same list instance created for MzSettPatientFee two steps
            // earlier.
            mapJieSuanParam[MzPrice.TABLE_NAME] = mapJieSuanParam[BillFeeModule.CHUFANGSETT_FIELD] = mapJieSuanParam["MzSettPatientFee"];
            mapJieSuanParam[FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_QX] = "";
            // The patient-type value is passed again as the insurance type number.
            mapJieSuanParam["insuranceTypeNo"] = SelBrlxValue;
            mapJieSuanParam[MzSetttlementProper._LIN_DIAG_CODE] = settlementRecord.DiseaseCode;
            mapJieSuanParam[MzSetttlementProper._LIN_DIAG_NAME] = settlementRecord.DiseaseName;
            // The registration type is reused as the insurance payment type.
            mapJieSuanParam[KeyConst.KEY_YB_PAYTYPE] = settlementRecord.RegisterType;
            // The insured screen posts these with the settlement diagnosis update and the settlement: the ticked prescriptions.
            mapJieSuanParam[BillFeeModule.HUANGJIAODAIS_FIELD] = ChuFangList.Where(item => item.IsCheck).ToList();
            // The prescription print's main id: the settled (first ticked) prescription.
            mapJieSuanParam["drugUseId"] = chuFang.Code;
            // Called last, after every key is set, so the settlement view receives the complete
            // map.
            ToSettlementView(mapJieSuanParam);
        }
	}
}
