/*
 * Supplies a smart-audit plug, derived from SmartAuditBase, whose outpatient registration step
 * maps an MzPatientInfo into a keyed set of registration fields. Department and operator codes in
 * that set are looked up through HisUtils.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using BribeFen;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.KeDong
{
	public class KeDongSmartAuditPlug : SmartAuditBase
	{
		/// <summary>
		/// Nothing to set up: the plug keeps no connection or sign-in of its own.
		/// </summary>
		public override void Init()
		{
		}

		/// <summary>
		/// Reports success by returning true. patientInfo must not be null, because every field
		/// reads a property from it.
		/// </summary>
		public override bool MzRegister(MzPatientInfo patientInfo)
		{
			// admOrgCodg is resolved from the department id, and admPsnCode from the operator's
			// HIS code with an empty second argument. Nationality, ticket and bill values are
			// fixed constants.
			Dictionary<string, object> registrationInfo = new Dictionary<string, object>
			{
				["mdtrtareaAdmvs"] = patientInfo.MdtrtareaAdmvs,
				["fixmedinsCode"] = patientInfo.FixmedinsCode,
				["fixmedinsName"] = patientInfo.FixmedinsName,
				["admOrgCodg"] = HisUtils.FindDeptYBCodeById(patientInfo.AdmDeptCodg), //科室
				["admDeptCodg"] = patientInfo.AdmDeptCodg,  //科室编码
				["admDeptName"] = patientInfo.AdmDeptName,  //科室名称
				["admPsnCode"] = HisUtils.FindJobNumberById(patientInfo.OperatorHisCode, ""), //经办人编号
				["operatorHisCode"] = patientInfo.OperatorHisCode,
				["admPsnName"] = patientInfo.OperatorName, //经办人名称
				["idcardNo"] = patientInfo.OperatorIdCardNo, //经办人证件号
				["name"] = patientInfo.Name,
				["gender"] = patientInfo.Gender,
				["brdy"] = patientInfo.Birthday.ToString("yyyy-MM-dd"),
				["ntlCode"] = "CHN",
				["certno"] = patientInfo.CertNo,
				["insuplcAdmdvs"] = patientInfo.InsuplcAdmdvs,
				["hospitalizedNumber"] = patientInfo.PatientId,
				["registerCode"] = patientInfo.RegisterCode,
				["admDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
				["ticketCode"] = 0,
				["ticketNo"] = 0,
				["ticketSegmentEnd"] = 2,
				["billType"] = 11,
				["medPsnType"] = patientInfo.MedPsnType,
				["ChronicDiseases"] = patientInfo.ChronicDiseases,
			};
			return true;
		}
	}
}
