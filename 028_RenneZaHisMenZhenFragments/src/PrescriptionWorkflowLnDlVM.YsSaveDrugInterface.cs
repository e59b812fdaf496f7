/*
 * Validates the outpatient prescription form, registers the visit with the medical-insurance
 * service, and then sends the visit, prescription, drug lines and diagnosis to the server in one
 * request. Patient identity comes from ybPatientInfo when it is set, and otherwise from
 * currYbGrxx. The same register_id and timestamp tie every record together. Any failed check or
 * thrown error ends the run with a message, and the loading overlay is hidden in every case.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using Renneza.Service.Client;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Service;
using Microsoft.Win32;
using Ookii.Dialogs.Wpf;
using RenneZa.Admin;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments
{
	/// <summary>
	/// 开方
	/// </summary>
	public partial class PrescriptionWorkflowLnDlVM : ListViewModel<Object>
	{
		/// <summary>
		/// Being async void, nothing is returned to the caller and nothing can be awaited; every
		/// outcome is reported to the user through Messager.
		/// </summary>
		public async void YsSaveDrugInterface()
		{
			try
			{
				// The overlay is shown before any check, and each early return below still passes
				// through the finally block, which hides it again.
				Loading?.Show("正在挂号...");
				// Either insurance source is enough here, and later fields choose between the two
				// in the same order, so at least one of them must be non-null.
				if (ybPatientInfo == null && currYbGrxx == null)
				{
					Messager.Warning("医保信息为空，不能挂号");
					return;
				}
				// Only patients whose insurance type counts as cancelled must have a typed name
				// and a chosen sex.
				if (YBCommUtil.IsYbCancel(BingRenTypeItem.Value))
				{
					if (string.IsNullOrEmpty(PatientName))
					{
						NameFocus = true;
						Messager.Warning("医保取消的病人请手动输入姓名");
						return;
					}
					// Any exception while reading the selected sex is treated the same as an empty
					// selection.
					try
					{
						if (string.IsNullOrEmpty(XingBieItem.Value))
						{
							SexFocus = true;
							Messager.Warning("医保取消的病人请选择性别");
							return;
						}
					}
					catch (Exception)
					{
						SexFocus = true;
						Messager.Warning("医保取消的病人请选择性别");
						return;
					}
				}
				// Each check sets the focus flag of the field at fault, shows a warning and stops,
				// so the order of the checks decides which field the user is sent to first.
				if (string.IsNullOrEmpty(KaiDanDoctorValue))
				{
					OpenDoctFocus = true;
					Messager.Warning("请选择开单医师");
					return;
				}
				if (string.IsNullOrEmpty(KaiDanDoctorValue))
				{
					RecDoctFocus = true;
					Messager.Warning("请选择处方医师");
					return;
				}
				if (string.IsNullOrEmpty(ZhenDuanCode))
				{
					ZhenDuanFocus = true;
					Messager.Warning("请选择诊断");
					return;
				}
				if (string.IsNullOrWhiteSpace(PharProfttlValue))
				{
					PharProfttlFocus = true;
					Messager.Warning("请选择药剂师");
					return;
				}
				// The pharmacist id must resolve to a doctor record with a JobCode, because that
				// code is sent as PharCode.
				var doctInfo = HisUtils.FindDoctorById(PharProfttlValue);
				if (doctInfo == null)//药剂师是否存在
				{
					PharProfttlFocus = true;
					Messager.Warning("请选择药剂师");
					return;
				}
				if (string.IsNullOrWhiteSpace(doctInfo.JobCode))
				{
					PharProfttlFocus = true;
					Messager.Warning("请维护药剂师的职业资格证号");
					return;
				}
				// The department is matched on its Id against the pharmacist's department. Its Id and
				// Name then go on the prescription.
				var dept = _allDeptList.FirstOrDefault(item => item.Id == doctInfo.DeptCode);
				if (dept == null)//药剂师科室是否存在
				{
					PharProfttlFocus = true;
					Messager.Warning("药剂师的科室不存在");
					return;
				}
				// A null drug list counts as empty.
				if ((DrugDetailList?.Count ?? 0) == 0)
				{
					Messager.Warning("请添加药品后再开医嘱");
					return;
				}
				// register_id links the diagnosis, the prescription, the visit record and the
				// insurance registration (as MenZhenNo), while rx_no numbers only the
				// prescription.
				var register_id = SnowflakeTool.NextId().ToString();
				var rx_no = SnowflakeTool.NextId().ToString();
				// One timestamp is reused for the prescription, diagnosis, visit and registration
				// times, so all of them match.
				var now = DateTime.Now;

				var diag = new List<PwDiseInfo>();

				// A single diagnosis is sent, marked as main with sort number 1.
				var diag_1 = new PwDiseInfo();
				diag_1.RegisterId = register_id;
				diag_1.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
				diag_1.DiagType = "1";
				diag_1.MaindiagFlag = "1";
				diag_1.DiagSrtNo = 1;
				diag_1.DiagCode = ZhenDuanCode;
				diag_1.DiagName = TextZhenDuan;
				diag_1.DiagDept = KaiDanKeShiCode;
				diag_1.DiagDrNo = KaiDanDoctorYbCode;
				diag_1.DiagDrName = KaiDanDoctorText;
				diag_1.DiagTime = now;
				diag.Add(diag_1);

				var prescription = new PwPrescription();
				prescription.RegisterId = register_id;
				prescription.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
				prescription.RxNo = rx_no;
				prescription.MdtrtCertType = ybPatientInfo == null ? currYbGrxx.Rc6 : ybPatientInfo.RCArray[5].ToString(); //证件类型
				prescription.MdtrtCertNo = ybPatientInfo == null ? currYbGrxx.Rc7 : ybPatientInfo.RCArray[6].ToString(); //证件号码 ,非必填项
				// CardSn is filled only when the certificate type is "02", and EcToken copies the
				// certificate number only when it is "01"; in any other case both are empty
				// strings.
				prescription.CardSn = string.Equals(prescription.MdtrtCertType, "02") ? (ybPatientInfo == null ? currYbGrxx.Rc8 : ybPatientInfo.RCArray[7]) : ""; //卡识别码 ,非必填项
				prescription.EcToken = string.Equals(prescription.MdtrtCertType, "01") ? prescription.MdtrtCertNo : "";//医保电子凭证授权码，非必填项
				prescription.BizTypeCode = "01";
				prescription.InsuPlcNo = ybPatientInfo == null ? currYbGrxx.InsuplcAdmdvs : ybPatientInfo.CenterCode;
				prescription.RxTypeCode = RxTypeValue;
				prescription.PrscTime = now;
				prescription.RxDrugCnt = DrugDetailList.Count;
				// The end time is the prescription time plus the parsed day count; for example,
				// ValiDays "3" gives an end time three days after now.
				prescription.ValiDays = NumberUtil.ToInt(ValiDays);
				prescription.ValiEndTime = prescription.PrscTime.AddDays(prescription.ValiDays);
				prescription.ReptFlag = "0";
				prescription.RxCotnFlag = "0";
				prescription.LongRxFlag = "0";
				prescription.PharDeptName = dept.Name;
				prescription.PharDeptCode = dept.Id.ToString();
				prescription.PharCode = doctInfo.JobCode;
				// The pharmacist certificate type is "01" only when an ID number exists, and empty
				// otherwise.
				prescription.PharCertType = String.IsNullOrWhiteSpace(doctInfo.IdNo) ? "" : "01";
				prescription.PharCertno = doctInfo.IdNo;
				prescription.PharName = doctInfo.Name;
				prescription.PharPracCertNo = doctInfo.CertificateCode;
				// The check time is always set five minutes after the prescription time.
				prescription.PharChkTime = prescription.PrscTime.AddMinutes(5);

				var mdtrtInfo = new PwMdtrtInfo();
				mdtrtInfo.RegisterId = register_id;

				mdtrtInfo.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
				mdtrtInfo.FixmedinsName = RenneZa.His.Common.His.his.PointOrgName;
				mdtrtInfo.FixmedinsCode = RenneZa.His.Common.His.his.PointOrgCode;
				mdtrtInfo.MedType = MenZhenValue;//医疗类别
				mdtrtInfo.OtpIptFlag = "1";
				mdtrtInfo.PsnNo = ybPatientInfo == null ? currYbGrxx.PsnNo : ybPatientInfo.Id;
				mdtrtInfo.PatnName = PatientName;
				mdtrtInfo.PsnCertType = ybPatientInfo == null ? currYbGrxx.PsnCertType : ybPatientInfo.IDType;
				mdtrtInfo.Certno = ybPatientInfo == null ? currYbGrxx.Certno : ybPatientInfo.IDNo;
				mdtrtInfo.PatnAge = NumberUtil.ToDecimal((ybPatientInfo == null ? currYbGrxx.Age : ybPatientInfo.Age));
				mdtrtInfo.Gend = SelSexValue;
				mdtrtInfo.PrscDeptName = KaiDanKeShiName;
				mdtrtInfo.PrscDeptCode = KaiDanKeShiCode;
				mdtrtInfo.DrCode = KaiDanDoctorYbCode;
				mdtrtInfo.PrscDrName = KaiDanDoctorText;
				mdtrtInfo.PrscDrCertType = "01";
				// The prescribing doctor's certificate number is looked up from the doctor id, not
				// taken from the form.
				mdtrtInfo.PrscDrCertNo = HisUtils.FindDoctorCardNoById(KaiDanDoctorValue);
				mdtrtInfo.DrProfttlCodg = "1";//医师人员级别
				mdtrtInfo.DrProfttlName = "中级";//医师人员级别
				mdtrtInfo.DrDeptCode = KaiDanKeShiCode;
				mdtrtInfo.DrDeptName = KaiDanKeShiName;
				mdtrtInfo.Caty = KaiDanKeShiCode;
				mdtrtInfo.MdtrtTime = now;
				mdtrtInfo.DiseCodg = ybPatientInfo == null ? "" : ybPatientInfo.ChronicDiseaseCode;//病种编码
				mdtrtInfo.DiseName = ybPatientInfo == null ? "" : ybPatientInfo.ChronicDiseaseName;//病种名称
				mdtrtInfo.SpDiseFlag = "0";
				mdtrtInfo.MaindiagCode = ZhenDuanCode;
				mdtrtInfo.MaindiagName = TextZhenDuan;

				// This object is what the insurance registration receives; its fields mirror the
				// visit record, with the same register_id as MenZhenNo.
				var ybPatient = new YBMenZhenPatient();
				ybPatient.MenZhenNo = register_id;
				ybPatient.ZhenDuanCode = ZhenDuanCode;
				ybPatient.ZhenDuanName = TextZhenDuan;
				ybPatient.YBPayType = MenZhenValue;
				ybPatient.Name = PatientName;
				ybPatient.ZhenJianHaoMa = ShenFenZhengCode;
				ybPatient.ChronicDiseaseCode = ybPatientInfo == null ? "" : ybPatientInfo.ChronicDiseaseCode;
				ybPatient.ChronicDiseaseName = ybPatientInfo == null ? "" : ybPatientInfo.ChronicDiseaseName;
				ybPatient.YBCenterCode = ybPatientInfo == null ? currYbGrxx.InsuplcAdmdvs : ybPatientInfo.CenterCode;
				ybPatient.AreaType = ybPatientInfo == null ? NumberUtil.ToInt(currYbGrxx.AreaType) : ybPatientInfo.AreaType;
				ybPatient.BeginDate = now;
				ybPatient.GeRenCode = ybPatientInfo == null ? currYbGrxx.PsnNo : ybPatientInfo.Id;
				ybPatient.InsureType = ybPatientInfo == null ? currYbGrxx.Insuretype : ybPatientInfo.InsureType;
				ybPatient.DoctorYBCode = KaiDanDoctorYbCode;
				ybPatient.DoctorName = KaiDanDoctorText;
				ybPatient.DeptCode = KaiDanKeShiCode;
				ybPatient.DeptYBCode = HisUtils.FindDeptYBCodeById(KaiDanKeShiCode);
				ybPatient.DeptName = KaiDanKeShiName;
				// The indexer stores Rc6 and Rc7; without ybPatientInfo they are copied from
				// currYbGrxx.
				ybPatient["Rc6"] = ybPatientInfo == null ? currYbGrxx.Rc6 : ybPatientInfo["Rc6"].ToString();
				ybPatient["Rc7"] = ybPatientInfo == null ? currYbGrxx.Rc7 : ybPatientInfo.IDNo;
				var diagList = new List<object>();
				// A dynamic copy of diag_1 is built for the insurance call, with the time
				// formatted as "yyyy-MM-dd HH:mm:ss" text.
				dynamic HospitalDiag = new ExpandoObject();
				HospitalDiag.MaindiagFlag = "1";
				HospitalDiag.DiagType = diag_1.DiagType;
				HospitalDiag.DiagCode = ZhenDuanCode;
				HospitalDiag.DiagName = TextZhenDuan;
				HospitalDiag.DiagDeptCode = KaiDanKeShiCode;
				HospitalDiag.DrCode = KaiDanDoctorYbCode;
				HospitalDiag.DrName = KaiDanDoctorText;
				HospitalDiag.DiagTime = now.ToString("yyyy-MM-dd HH:mm:ss");
				diagList.Add(HospitalDiag);
				ybPatient.DiagList = diagList;
				// The selected patient type key must parse as an int, because it chooses the
				// insurance service; a key that is not numeric throws and is reported by the catch
				// below.
				int currBingRenType = int.Parse(BingRenTypeItem.Key);
				ybService = YBService.New(currBingRenType, true);
				// Registration runs before the server save, and the returned registration id
				// becomes the visit's MdtrtId, so the post is only made after the registration has
				// succeeded.
				YBMenZhenJieSuan result = ybService.MenZhenDengJi(ybPatient);
				mdtrtInfo.MdtrtId = result.YiBaoDengJiId;
				prescription.Status = 1;
				
				// All four parts and the hospital code are sent as one JSON request, with the drug
				// list copied by ToList at send time.
				ResponseEntityV2 response = await ServiceRequestV2
					   .Post("/his/pharmacy/saveDrugInfoByInterfaceBackCodeAndDt")
					   .Json()
					   .Add("mdtrtInfo", mdtrtInfo, true)
					   .Add("prescription", prescription, true)
					   .Add("prescriptionDetails", DrugDetailList.ToList(), true)
					   .Add("diseInfos", diag, true)
						.Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode, false)
					   .RequestAsync("", true);

				// A failed status is rethrown so that its message reaches the user through the
				// same catch as every other error.
				if (!response.Status)
				{
					throw new Exception(response.Message);
				}
				Messager.Success("开单写入成功");
				// The patient form is cleared only after a successful save.
				ClearPatientView();
			}
			catch (Exception ex)
			{
				// Validation, insurance and server failures all end here as a single error
				// message.
				Messager.Error(ex.Message);
			}
			finally
			{
				// The overlay is hidden whether the run succeeded, returned early or threw.
				Loading?.Hide();
			}
		}
	}
}
