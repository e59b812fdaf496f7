/*
 * Assembles a YBUploadCostDetail for one patient visit from several awaited API lookups keyed by
 * His.his.HospitalCode and the patient's register values. Settlement rows are gathered into cost
 * properties, and institution and operator values from His.his are stamped onto the case record.
 * Dates and codes are then converted to strings, required fields are checked, and the remaining
 * lookups and empty lists are attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments {
	using His = RenneZa.His.Common.His;

	public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage {
		private async Task<YBUploadCostDetail> Build4101Mz(dynamic patient) {
			var collector = new CostPropertyCollector();
			// RecipeSequence is cast to int before the call, while RegisterDate and
			// RegisterSequence are passed as they are.
			dynamic OpspDiseInfo = await FenlaZoApi.OpspData(His.his.HospitalCode, patient.RegisterDate, patient.RegisterSequence, (int)patient.RecipeSequence);

			Dictionary<string, string> ybProps = new Dictionary<string, string>();
			ybProps["YbYwh"] = OpspDiseInfo.YbYwh;
			List<YbMzJsxx02> MzYbJieSuanInfo = await YbMzJsxx02Api.Select(His.his.HospitalCode, patient.RegisterSequence, patient.RegisterDate.ToString());
			collector.ybCostProperties = new Dictionary<string, string>();
			// The null-conditional means a null settlement result adds nothing, leaving
			// collector.ybCostProperties as the empty dictionary created on the line above.
			MzYbJieSuanInfo?.ForEach(collector.AddCostProperty);
			dynamic SelectZyRegisterInfo = await ZyRegisterInfoApi.Select(His.his.HospitalCode, OpspDiseInfo.MdtrtId);
			YBUploadCostDetail ybCostDetail = new YBUploadCostDetail() {
				CaseInfo = OpspDiseInfo,
				YBProperties = ybProps,
				YBCostProperties = collector.ybCostProperties,
				MzYBJieSuanProperties = MzYbJieSuanInfo,
				YbCostList = SelectZyRegisterInfo
			};

			OpspDiseInfo.PointOrgName = His.his.PointOrgName;
			OpspDiseInfo.PointOrgCode = His.his.PointOrgCode;
			OpspDiseInfo.UploadDate = DateTime.Now;
			OpspDiseInfo.CountryOrgName = His.his.CountryOrgName;
			OpspDiseInfo.CountryOrgCode = His.his.CountryOrgCode;
			OpspDiseInfo.DepartmentName = His.his.DepartmentName;
			OpspDiseInfo.UserName = His.his.UserName;
			OpspDiseInfo.YBLevel = His.his.YBLevel;
			// Falls back to the user when no operator is set: an empty YBOperator yields UserName,
			// and an empty UserYbCode yields UserId as a string.
			OpspDiseInfo.YBOperator = !string.IsNullOrEmpty(His.his.YBOperator) ? His.his.YBOperator : His.his.UserName;
			OpspDiseInfo.YBOperatorCode = !string.IsNullOrEmpty(His.his.UserYbCode) ? His.his.UserYbCode : His.his.UserId.ToString();
			OpspDiseInfo.SetlListType = "1";
			OpspDiseInfo.BillType = "0";
			// The day count is computed while InDate and OutDate still hold their fetched values,
			// because the lines below overwrite them with formatted strings.
			OpspDiseInfo.InDays = DaySpanUtils.GetDays(OpspDiseInfo.InDate, OpspDiseInfo.OutDate);
			// The ?. leaves a null date as null rather than failing, so an unset date passes
			// through unformatted.
			OpspDiseInfo.SetlBegnDate = OpspDiseInfo.SetlBegnDate?.ToString("yyyy-MM-dd");
			OpspDiseInfo.SetlEndDate = OpspDiseInfo.SetlEndDate?.ToString("yyyy-MM-dd");
			OpspDiseInfo.BillDate = OpspDiseInfo.BillDate?.ToString("yyyy-MM-dd");
			OpspDiseInfo.InDate = OpspDiseInfo.InDate?.ToString("yyyy-MM-dd HH:mm:ss");
			OpspDiseInfo.OutDate = OpspDiseInfo.OutDate?.ToString("yyyy-MM-dd HH:mm:ss");
			OpspDiseInfo.BirthDate = OpspDiseInfo.BirthDate?.ToString("yyyy-MM-dd");
			// Sex, CertType and Nation are replaced by their ToYbCode results, so the CertType
			// check below tests the converted value.
			OpspDiseInfo.Sex = HisUtils.ToYbCode(OpspDiseInfo.Sex);
			OpspDiseInfo.CertType = HisUtils.ToYbCode(OpspDiseInfo.CertType);
			OpspDiseInfo.Nation = HisUtils.ToYbCode(OpspDiseInfo.Nation);
			// These checks run after the fields are filled, and the first empty one throws,
			// stopping the build.
			if (string.IsNullOrEmpty(OpspDiseInfo.PointOrgName)) {
				throw new Exception("定点医药机构名称不能为空。");
			}
			if (string.IsNullOrEmpty(OpspDiseInfo.PointOrgCode)) {
				throw new Exception("定点医药机构编号不能为空。");
			}
			if (string.IsNullOrEmpty(OpspDiseInfo.CertType)) {
				throw new Exception("证件类型不能为空。");
			}
			if (string.IsNullOrEmpty(OpspDiseInfo.CertNo)) {
				throw new Exception("证件号码不能为空。");
			}
			// These fields are sent as empty strings rather than keeping whatever the lookup
			// returned.
			OpspDiseInfo.AllocatType = "";
			OpspDiseInfo.AllocateType = "";
			OpspDiseInfo.AllocatDept = "";
			OpspDiseInfo.AllocateDate = "";
			OpspDiseInfo.InFrom = "";
			OpspDiseInfo.WorkPersonType = "";
			OpspDiseInfo.Opspdislevel = "";
			OpspDiseInfo.AdmWay = "";
			OpspDiseInfo.DscgWay = "";
			OpspDiseInfo.VentUsedDura = "";
			OpspDiseInfo.ComaDura = "";
			OpspDiseInfo.SpgaNurscareDays = "";
			OpspDiseInfo.LvSpgaNurscareDays = "";
			// This second case lookup is keyed by PatientId and assigned to OpspDiseInfo, a
			// separate property from CaseInfo.
			ybCostDetail.OpspDiseInfo = await ZyRegisterInfoApi.GetOpspDiseInfo(His.his.HospitalCode, patient.PatientId);
			ybCostDetail.Diagnoses = new List<YBDiagnosis>();
			ybCostDetail.Surgeries = new List<YBSurgery>();
			// The cost list is fetched by RegisterSequence alone, while diagnoses, surgeries and
			// ZhongZhengJianHu are left as empty lists.
			ybCostDetail.CostList = await ZyRegisterInfoApi.GetUploadToYbCostInformation(His.his.HospitalCode, patient.RegisterSequence);
			ybCostDetail.ZhongZhengJianHu = new List<dynamic>();
			return ybCostDetail;
		}
	}
}
