/*
 * Builds the medical-insurance cost upload model for one bill. The patient argument is read two
 * ways. A cast to BillRecHeader supplies the bill date and code. Dynamic access supplies the
 * configuration lists, fee lists, doctor and diagnosis fields, so the passed object must carry all
 * of them. A settlement mode read from the hospital picks the inpatient or outpatient branch. Each
 * branch turns fee items and drug items into one settlement part and maps surgery records, with
 * per-item lookups through HospitalProvider. A failure inside the try block is logged and shown in
 * a message box, and the partly filled model is still returned.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using Newtonsoft;
using Newtonsoft.Json;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
	public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
	{
		/// <summary>
		/// Mode values other than 1 and 2 leave only MedicalInfos filled and Result empty.
		/// </summary>
		public async Task<YBUploadCostDetail> constructUploadModel(object patient)
		{
			// These two reads run before the try block, so a patient object lacking AccountConfigs
			// or raldaVioConfigs throws to the caller instead of reaching the handler below.
			Dictionary<string, string> AccountConfigs = ((dynamic)patient).AccountConfigs;
			List<HospitalH028> raldaVioConfigs = ((dynamic)patient).raldaVioConfigs;
			YBUploadCostDetail uploadModel = new YBUploadCostDetail();
			try
			{
				// Set first so that Result is non-null even when a later step fails inside the try
				// block.
				uploadModel.Result = new List<YBSettlementPart>();

				// medicalInfos
				List<YBMedical> medicalInfos = new List<YBMedical>();
				YBMedical medical = new YBMedical();
				OutpatientIntegralRegistrationStatsReportRecExtend patientIntegralStatsModel = await ProxyFeeDetailStats.GetOutpatientIntegralRegistrationStatsReportRecExtendByIdAndYPCLLX((string)((dynamic)patient).IntegralId);
				// The mode comes from the hospital, not from the patient. The patient object must
				// therefore carry the lists for whichever branch runs: SJHYFeeItems and
				// YYFYFeeItems for 1, MzxxbYFeeItems and YYFYMzxxbYFeeItems for 2, and
				// TreatmentOperations for both.
				int settlementMode = await HospitalProvider.queryHospitalSettlementMode();
				// The direct cast requires patient to be a BillRecHeader. Any other type throws
				// InvalidCastException, which the outer handler turns into a message box.
				medical.BlDate = ((BillRecHeader)patient).BizDate;
				medical.Receipt = ((BillRecHeader)patient).BillCode;
				medical.InvoiceId = ((BillRecHeader)patient).BillCode;
				medicalInfos.Add(medical);
				uploadModel.MedicalInfos = medicalInfos;

				if (settlementMode == 1) // 医保入院
				{
					// 医保入院情况下，手术检查化验项目费用不区分门诊和住院
					List<YbZyJsxx02> uploadedItems = new List<YbZyJsxx02>();
					// Fee items and drug items both go into uploadedItems and are sent together as
					// a single settlement part.
					List<YBFeeItem> sjhyFeeItems = ((dynamic)patient).SJHYFeeItems;
					if (sjhyFeeItems != null && sjhyFeeItems.Count > 0)
					{
						foreach (YBFeeItem item in sjhyFeeItems)
						{
							if (item.Num - item.returnedNum == 0) // 过滤掉完全退费的项目
							{
								continue;
							}

							YBYBXXB ybxxb = await HospitalProvider.queryYbxxbInfo(item.Code);
							// In inpatient mode only items whose insurance info has UPExclusives
							// "1" are uploaded; the rest are dropped without a message.
							if (ybxxb.UPExclusives == "1")
							{
								ExtendYbZyJsxx02 ybItem = new ExtendYbZyJsxx02();
								ybItem.Id = item.Id;
								ybItem.HosName = GlobalCache.fromCache(GlobalCache.CommonCacheNotIncludingOpenId).HospitalModel.Name;
								ybItem.BasCaseNumber = (string)((dynamic)patient).HosNo;
								ybItem.BasBillArea = await HospitalProvider.QueryYbRegCode();
								int aaz159 = await HospitalProvider.QueryDrAaz159Code((string)((dynamic)patient).DrCode);
								// A result of -1 is sent as null rather than as the text "-1".
								ybItem.Aaz159 = aaz159 == -1 ? null : aaz159.ToString();
								ybItem.BasBillNumber = item.BillNo;
								ybItem.BasBillType = item.YfsjBillType;
								ybItem.BasBilletcDate = item.BillDate;
								ybItem.BasInhosDate = (DateTime)((dynamic)patient).InHosDate;
								ybItem.BasDiseaseCode = (string)((dynamic)patient).MainDiagnose;
								ybItem.BasDiseaseName = (string)((dynamic)patient).DisName;
								// A zero insurance cost marks the item "2"; any other value marks
								// it "1".
								ybItem.BasIsjzqx = item.YBCost == 0.00 ? "2" : "1";

								// The default 2 covers a null ProjType. The prefix tests run in
								// order, so the "07" test must stay ahead of the broader "0" test.
								// For example, "0701" gives 1, "03" gives 2, and "11" or an empty
								// string gives 5.
								decimal enpassType = 2;
								if (item.ProjType != null)
								{
									if (item.ProjType.StartsWith("07")) // 药品戳记为1
									{
										enpassType = 1;
									}
									else if (item.ProjType.StartsWith("0"))
									{
										enpassType = 2;
									}
									else
									{
										enpassType = 5;
									}
								}

								ybItem.BasEnpassType = enpassType;
								ybItem.BasDoctorName = (string)((dynamic)patient).DrName;

								// This is an indexer lookup, so a missing ybJobNumFlag key throws
								// KeyNotFoundException, which the outer handler catches. Only the
								// value "0" sends the doctor code; any other value sends an empty
								// string.
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasDoctorNo = (string)((dynamic)patient).DrCode;
								}
								else
								{
									ybItem.BasDoctorNo = "";
								}
								ybItem.BasCostClassCode = item.YBCostClassCode;

								// Own expense uses the count left after refunds. For example, Zfbl
								// 0.1, YPJG 20, Num 5 and returnedNum 2 give 0.1 × 20 × 3 = 6,
								// while BasBounded takes TotlAmt as given.
								ybItem.BasOwnExp = item.Zfbl * item.YPJG * (item.Num - item.returnedNum);
								ybItem.BasBounded = item.TotlAmt;
								ybItem.BasYpCount = item.Num - item.returnedNum;
								ybItem.BasYpDose = item.Dose;
								ybItem.BasYpUnit = item.Unit;
								ybItem.BasYpReclmFlag = item.YpReclmFlag;
								ybItem.BasYpPrctValue = item.SelfPayProp;
								ybItem.BasYpPkg = item.Spec;
								ybItem.BasYpPrice = item.YPJG;
								ybItem.BasYpSkin = item.SkintestNmpa;
								ybItem.VstNum = item.VstNum;
								ybItem.VstSeq = item.VstSeq;
								ybItem.UPExclusives = item.UPExclusives; // 独家标志
								ybItem.BasIsmy = item.YBTreatType;
								ybItem.BasOralCode = item.YBOralCode; // 小药房编码
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasApprDoctorNo = (string)((dynamic)patient).DrCode;
								}
								else
								{
									ybItem.BasApprDoctorNo = "";
								}
								ybItem.BasApprDoctorName = (string)((dynamic)patient).DrName;
								ybItem.BasApprTotlAmt = item.TotlAmt;

								uploadedItems.Add(ybItem);
							}
						}
					}

					// 用药项目上传数据计算上传
					List<IpDrugStatOutExt> listIpDrugStatOutExt = ((dynamic)patient).YYFYFeeItems;
					// Parameter 3 is read once for all drug items; a value of 1 turns negative
					// drug totals positive further down.
					int ypsfjgwz = await HospitalProvider.queryParamValue(3);
					if (listIpDrugStatOutExt != null)
					{
						foreach (IpDrugStatOutExt item in listIpDrugStatOutExt)
						{
							// Only zero totals are skipped; negative totals are kept and handled
							// by the sign rule below.
							if (item.TotlAmt == 0)
							{
								continue;
							}

							YBYBXXB ybxxb = await HospitalProvider.queryYbxxbInfo(item.DrugCode, true);
							if (ybxxb.UPExclusives == "1")
							{
								ExtendYbZyJsxx02 ybItem = new ExtendYbZyJsxx02();
								ybItem.HosName = GlobalCache.fromCache(GlobalCache.CommonCacheNotIncludingOpenId).HospitalModel.Name;
								ybItem.BasCaseNumber = (string)((dynamic)patient).HosNo;
								ybItem.BasBillArea = await HospitalProvider.QueryYbRegCode();
								ybItem.BasBillNumber = item.BillCode;
								ybItem.BasBillType = "20";
								// Drug items carry the time of building as their bill date, not a
								// date taken from the item.
								ybItem.BasBilletcDate = DateTime.Now;
								ybItem.BasInhosDate = (DateTime)((dynamic)patient).InHosDate;
								ybItem.BasDiseaseCode = (string)((dynamic)patient).MainDiagnose;
								ybItem.BasDiseaseName = (string)((dynamic)patient).DisName;
								ybItem.BasIsjzqx = item.Zfbl == 0 ? "2" : "1";
								ybItem.BasEnpassType = 1;
								ybItem.BasDoctorName = (string)((dynamic)patient).DrName;

								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasDoctorNo = (string)((dynamic)patient).DrCode;
								}
								else
								{
									ybItem.BasDoctorNo = "";
								}

								int aaz159 = await HospitalProvider.QueryDrAaz159Code((string)((dynamic)patient).DrCode);
								ybItem.Aaz159 = aaz159 == -1 ? null : aaz159.ToString();

								string regulationStatus = "0";
								string itemClass = "1";
								string[] priceRange = new string[2] { "", "" };
								// Outside Zhejiang the defaults above are sent: RegulationStatus
								// "0", ItemClass "1" and empty price limits.
								if (currentProvince == GlobalConstant.PROV_ZHEJIANG)
								{
									// Only the first config whose DataPath is CbsfGlzx triggers
									// the query; without one, RegulationStatus stays "0". A null
									// raldaVioConfigs throws here and ends the build through the
									// outer handler.
									foreach (var raldaVioConfig in raldaVioConfigs)
									{
										if (raldaVioConfig.DataPath == "CbsfGlzx")
										{
											regulationStatus = await FeeDetailExtensionHelper.queryYbSettlementData(item.DrugCode, "CbsfGlzx", "01", (string)((dynamic)patient).Area, false);
											break;
										}
									}
									itemClass = await FeeDetailExtensionHelper.GetYbSettlementFixmedinsHisItemBaseInfo(
										(bool)((dynamic)patient).isIpReg, PatientType.Zy.ToString(), item.DrugCode, item.DrugName, (DateTime)((dynamic)patient).InHosDate);
									// A failure while reading the price range is logged and leaves
									// both limits empty, and the item is still uploaded.
									try
									{
										priceRange = CommonTreatmentMethod.getPriceRangeAndItemNo(itemClass);
									}
									catch (Exception ex)
									{
										log.ErrorFormat("itemClass = {0},发生异常：{1}", itemClass, ex.ToString());
									}
								}
								// Here own expense uses the full Num with no refund subtraction,
								// unlike the fee items above.
								ybItem.BasOwnExp = item.Zfbl * item.YPJG * item.Num;
								ybItem.BasBounded = (double)item.TotlAmt;
								// When parameter 3 is 1, a negative total flips both amounts. For
								// example, TotlAmt -30 with own expense -3 becomes 30 and 3. The
								// own expense is negated whatever its sign.
								if (ypsfjgwz == 1 && ybItem.BasBounded < 0)
								{
									ybItem.BasBounded = -ybItem.BasBounded;
									ybItem.BasOwnExp = -ybItem.BasOwnExp;
								}

								ybItem.BasYpCount = item.Num;
								ybItem.BasYpDose = null;
								ybItem.BasYpUnit = item.Unit;
								ybItem.BasYpReclmFlag = item.YpReclmFlag;
								ybItem.BasYpPrctValue = item.SelfPayProp;
								ybItem.BasYpPkg = item.Spec;
								ybItem.BasYpPrice = item.YPJG;
								ybItem.BasYpSkin = item.SkintestNmpa;
								ybItem.VstNum = "1";
								ybItem.VstSeq = "1";
								ybItem.BasIsmy = item.YBTreatType;
								ybItem.BasOralCode = item.YBOralCode; // 小药房编码
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasApprDoctorNo = (string)((dynamic)patient).DrCode;
								}
								else
								{
									ybItem.BasApprDoctorNo = "";
								}
								ybItem.BasApprDoctorName = (string)((dynamic)patient).DrName;
								ybItem.BasCostClassCode = item.YBCostClassCode;
								ybItem.BasApprTotlAmt = item.TotlAmt;
								ybItem.Id = item.IdString;
								ybItem.RegulationStatus = regulationStatus;
								ybItem.ItemClass = itemClass;
								ybItem.CeilingPrice = priceRange[1]; // 对应上传项目最高限价
								ybItem.FloatPrice = priceRange[0]; // 对应上传项目最低限价
								ybItem.LengthOfStayFlag = item.idDueToResthosp ? "1" : "0"; // 是否属于计算住院日期的非药品收费项目
								ybItem.UPExclusives = ybxxb.UPExclusives; // 独家标志
								uploadedItems.Add(ybItem);
							}
						}
					}

					// No part is added when nothing passed the filters, so Result can stay empty.
					if (uploadedItems.Count > 0)
					{
						uploadModel.Result.Add(new YBSettlementPart()
						{
							Params = uploadedItems
						});
					}

					// surgeries
					List<YBSurgery> surgeries = new List<YBSurgery>();
					List<PatientSurgeryRecModel> list = ((dynamic)patient).TreatmentOperations;
					if (list != null && list.Count > 0)
					{
						List<CachedDoctor> hospDoctorList = GlobalCache.fromCache(GlobalCache.CommonCacheNotIncludingOpenId).CachedDoctorList;
						// The delegate captures this flag. The first record in list order is typed
						// 220 and every later one 121, so the order of TreatmentOperations decides
						// which surgery is the main one.
						bool isMainSurgery = true;
						list.ForEach(delegate(PatientSurgeryRecModel s)
						{
							YBSurgery surgery = new YBSurgery();
							surgery.Id = s.Id.ToString();
							// The insurance code and name win when non-empty; otherwise the
							// hospital's own values are used.
							surgery.Code = ((!string.IsNullOrEmpty(s.YbCode)) ? s.YbCode : s.Code);
							surgery.Name = ((!string.IsNullOrEmpty(s.YbName)) ? s.YbName : s.Name);
							surgery.Date = s.SurgeryDate;
							surgery.Type = (isMainSurgery ?
								PatientSurgeryRec.ZD_SGCX_220.ToString() : PatientSurgeryRec.ZD_SGCX_121.ToString());
							surgery.DoctorName = s.Doctor;
							// Doctors are matched by exact name against the cached list. With no
							// match or no cached list, DoctorId is left unset; the anaesthetist
							// lookup below works the same way.
							CachedDoctor doctor = hospDoctorList?.Find((CachedDoctor d) => d.Name.Equals(s.Doctor));
							if ((object)doctor != null)
							{
								surgery.DoctorId = doctor.JobCode;
							}
							surgery.AnesthesiaType = s.AnesthesiaType;
							surgery.AnesthesiaDoctorName = s.AnesthesiaDoctor;
							doctor = hospDoctorList?.Find((CachedDoctor d) => d.Name.Equals(s.AnesthesiaDoctor));
							if ((object)doctor != null)
							{
								surgery.AnesthesiaDoctorId = doctor.JobCode;
							}
							surgery.Begin = s.SgrBegin;
							surgery.End = s.SgrEnd;
							surgery.AnesthesiaBegin = s.AnesthesiaBegin;
							surgery.AnesthesiaEnd = s.AnesthesiaEnd;

							surgeries.Add(surgery);
							isMainSurgery = false;
						});
					}
					uploadModel.Surgeries = surgeries;
				}
				else if (settlementMode == 2) // 医保门诊
				{
					// 门诊模式下适用
					List<YbMzJsxx02> uploadedItems = new List<YbMzJsxx02>();
					List<YBFeeItem> mzxxbYFeeItems = ((dynamic)patient).MzxxbYFeeItems;
					if (mzxxbYFeeItems != null && mzxxbYFeeItems.Count > 0)
					{
						foreach (YBFeeItem item in mzxxbYFeeItems)
						{
							if (item.Num - item.returnedNum == 0) // 过滤掉完全退费的项目
							{
								continue;
							}

							// The flag is true unless the config holds exactly "0". A missing key
							// keeps it true, so by default every outpatient item is uploaded
							// whatever its UPExclusives value.
							bool ybJiexiFlag = true;
							AccountConfigs.TryGetValue("ybJiexiFlag", out string value);
							if (value == "0")
							{
								ybJiexiFlag = false;
							}

							YBYBXXB ybxxb = await HospitalProvider.queryYbxxbInfo(item.Code);
							if (ybJiexiFlag || ybxxb.UPExclusives == "1")
							{
								ExtendYbMzJsxx02 ybItem = new ExtendYbMzJsxx02();
								ybItem.HosName = GlobalCache.fromCache(GlobalCache.CommonCacheNotIncludingOpenId).HospitalModel.Name;
								// Outpatient items take Mzid as the case number and the DocterCode
								// and DocterName fields for the doctor; no admission date is set.
								ybItem.BasCaseNumber = (string)((dynamic)patient).Mzid;
								ybItem.BasBillArea = await HospitalProvider.QueryYbRegCode();

								int aaz159 = await HospitalProvider.QueryDrAaz159Code((string)((dynamic)patient).DocterCode);
								ybItem.Aaz159 = aaz159 == -1 ? null : aaz159.ToString();
								ybItem.BasBillNumber = item.BillNo;
								ybItem.BasBillType = item.YfsjBillType;
								ybItem.BasBilletcDate = item.BillDate;
								ybItem.BasDiseaseCode = (string)((dynamic)patient).ClinicDiag.Code;
								ybItem.BasDiseaseName = (string)((dynamic)patient).ClinicDiag.Name;
								ybItem.BasIsjzqx = item.YBCost == 0.00 ? "2" : "1";

								decimal enpassType = 2;
								if (item.ProjType != null)
								{
									if (item.ProjType.StartsWith("07")) // 药品戳记为1
									{
										enpassType = 1;
									}
									else if (item.ProjType.StartsWith("0"))
									{
										enpassType = 2;
									}
									else
									{
										enpassType = 5;
									}
								}

								ybItem.BasEnpassType = enpassType;
								ybItem.BasDoctorName = (string)((dynamic)patient).DocterName;
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasDoctorNo = (string)((dynamic)patient).DocterCode;
								}
								else
								{
									ybItem.BasDoctorNo = "";
								}
								ybItem.BasCostClassCode = item.YBCostClassCode;

								ybItem.BasOwnExp = item.Zfbl * item.YPJG * (item.Num - item.returnedNum);
								ybItem.BasBounded = item.TotlAmt;
								ybItem.BasYpCount = item.Num - item.returnedNum;
								ybItem.BasYpDose = item.Dose;
								ybItem.BasYpUnit = item.Unit;
								ybItem.BasYpReclmFlag = item.YpReclmFlag;
								ybItem.BasYpPrctValue = item.SelfPayProp;
								ybItem.BasYpPkg = item.Spec;
								ybItem.BasYpPrice = item.YPJG;
								ybItem.BasYpSkin = item.SkintestNmpa;
								ybItem.VstNum = item.VstNum;
								ybItem.VstSeq = item.VstSeq;
								ybItem.UPExclusives = item.UPExclusives; // 独家标志
								ybItem.BasIsmy = item.YBTreatType;
								ybItem.BasOralCode = item.YBOralCode; // 小药房编码
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasApprDoctorNo = (string)((dynamic)patient).DocterCode;
								}
								else
								{
									ybItem.BasApprDoctorNo = "";
								}
								ybItem.BasApprDoctorName = (string)((dynamic)patient).DocterName;
								ybItem.BasApprTotlAmt = item.TotlAmt;

								uploadedItems.Add(ybItem);
							}
						}
					}

					// 用药项目上传数据计算上传
					List<OutpatientChargesStatsReportRecExtend> listClinicFee = ((dynamic)patient).YYFYMzxxbYFeeItems;
					int ypsfjgwz = await HospitalProvider.queryParamValue(3);
					// The outpatient settlement part and surgeries are built inside this null
					// check. When YYFYMzxxbYFeeItems is null, neither Result nor Surgeries is
					// filled, including the fee items collected above.
					if (listClinicFee != null)
					{
						foreach (OutpatientChargesStatsReportRecExtend item in listClinicFee)
						{
							if (item.TotlAmt == 0)
							{
								continue;
							}

							bool ybJiexiFlag = true;
							AccountConfigs.TryGetValue("ybJiexiFlag", out string value);
							if (value == "0")
							{
								ybJiexiFlag = false;
							}

							YBYBXXB ybxxb = await HospitalProvider.queryYbxxbInfo(item.DrugCode);
							if (ybJiexiFlag || ybxxb.UPExclusives == "1")
							{
								ExtendYbMzJsxx02 ybItem = new ExtendYbMzJsxx02();
								ybItem.HosName = GlobalCache.fromCache(GlobalCache.CommonCacheNotIncludingOpenId).HospitalModel.Name;
								ybItem.BasCaseNumber = (string)((dynamic)patient).Mzid;
								ybItem.BasBillArea = await HospitalProvider.QueryYbRegCode();
								ybItem.BasBillNumber = item.BillCode;
								ybItem.BasBillType = "20";
								ybItem.BasBilletcDate = DateTime.Now;
								ybItem.BasIsjzqx = item.Zfbl == 0 ? "2" : "1";
								ybItem.BasEnpassType = 1;
								ybItem.BasDoctorName = (string)((dynamic)patient).DocterName;
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasDoctorNo = (string)((dynamic)patient).DocterCode;
								}
								else
								{
									ybItem.BasDoctorNo = "";
								}

								int aaz159 = await HospitalProvider.QueryDrAaz159Code((string)((dynamic)patient).DocterCode);
								ybItem.Aaz159 = aaz159 == -1 ? null : aaz159.ToString();
								// As in the inpatient drug path, own expense uses the full Num.
								// For example, Zfbl 0.2, YPJG 10 and Num 4 give 8.
								ybItem.BasOwnExp = item.Zfbl * item.YPJG * item.Num;
								ybItem.BasBounded = (double)item.TotlAmt;
								if (ypsfjgwz == 1 && ybItem.BasBounded < 0)
								{
									ybItem.BasBounded = -ybItem.BasBounded;
									ybItem.BasOwnExp = -ybItem.BasOwnExp;
								}

								ybItem.BasYpCount = item.Num;
								ybItem.BasYpDose = null;
								ybItem.BasYpUnit = item.Unit;
								ybItem.BasYpReclmFlag = item.YpReclmFlag;
								ybItem.BasYpPrctValue = item.SelfPayProp;
								ybItem.BasYpPkg = item.Spec;
								ybItem.BasYpPrice = item.YPJG;
								ybItem.BasYpSkin = item.SkintestNmpa;
								ybItem.VstNum = "1";
								ybItem.VstSeq = "1";
								ybItem.BasIsmy = item.YBTreatType;
								ybItem.BasOralCode = item.YBOralCode; // 小药房编码
								if (AccountConfigs["ybJobNumFlag"] == "0")
								{
									ybItem.BasApprDoctorNo = (string)((dynamic)patient).DocterCode;
								}
								else
								{
									ybItem.BasApprDoctorNo = "";
								}
								ybItem.BasApprDoctorName = (string)((dynamic)patient).DocterName;
								ybItem.BasCostClassCode = item.YBCostClassCode;
								ybItem.BasApprTotlAmt = item.TotlAmt;
								ybItem.BasDiseaseCode = (string)((dynamic)patient).ClinicDiag.Code;
								ybItem.BasDiseaseName = (string)((dynamic)patient).ClinicDiag.Name;

								ybItem.BasCostClassCode = item.YBCostClassCode;
								ybItem.Id = item.IdString;
								// Outpatient drug items send no regulation status, item class or
								// price limits, whatever the province.
								ybItem.RegulationStatus = "";
								ybItem.ItemClass = "";
								ybItem.CeilingPrice = ""; // 对应上传项目最高限价
								ybItem.FloatPrice = ""; // 对应上传项目最低限价
								ybItem.LengthOfStayFlag = "0"; // 是否属于计算住院日期的非药品收费项目
								ybItem.UPExclusives = ybxxb.UPExclusives; // 独家标志
								uploadedItems.Add(ybItem);
							}
						}

						if (uploadedItems.Count > 0)
						{
							uploadModel.Result.Add(new YBSettlementPart()
							{
								Params = uploadedItems
							});
						}

						// surgeries
						List<YBSurgery> surgeries = new List<YBSurgery>();
						List<PatientSurgeryRecModel> list2 = ((dynamic)patient).TreatmentOperations;
						if (list2 != null && list2.Count > 0)
						{
							bool isMainSurgery = true;
							List<CachedDoctor> hospDoctorList = GlobalCache.fromCache(GlobalCache.CommonCacheNotIncludingOpenId).CachedDoctorList;
							list2.ForEach(delegate(PatientSurgeryRecModel s)
							{
								YBSurgery surgery = new YBSurgery();
								surgery.Id = s.Id.ToString();
								surgery.Code = ((!string.IsNullOrEmpty(s.YbCode)) ? s.YbCode : s.Code);
								surgery.Name = ((!string.IsNullOrEmpty(s.YbName)) ? s.YbName : s.Name);
								surgery.Date = s.SurgeryDate;
								surgery.Type = (isMainSurgery ?
									PatientSurgeryRec.ZD_SGCX_220.ToString() : PatientSurgeryRec.ZD_SGCX_121.ToString());
								surgery.DoctorName = s.Doctor;
								CachedDoctor doctor = hospDoctorList?.Find((CachedDoctor d) => d.Name.Equals(s.Doctor));
								if ((object)doctor != null)
								{
									surgery.DoctorId = doctor.JobCode;
								}
								surgery.AnesthesiaType = s.AnesthesiaType;
								surgery.AnesthesiaDoctorName = s.AnesthesiaDoctor;
								doctor = hospDoctorList?.Find((CachedDoctor d) => d.Name.Equals(s.AnesthesiaDoctor));
								if ((object)doctor != null)
								{
									surgery.AnesthesiaDoctorId = doctor.JobCode;
								}
								surgery.Begin = s.SgrBegin;
								surgery.End = s.SgrEnd;
								surgery.AnesthesiaBegin = s.AnesthesiaBegin;
								surgery.AnesthesiaEnd = s.AnesthesiaEnd;

								surgeries.Add(surgery);
								isMainSurgery = false;
							});
						}
						uploadModel.Surgeries = surgeries;
					}
				}
			}
			catch (Exception e1)
			{
				// After the error is logged and shown, execution falls through to return the
				// partly built model.
				log.ErrorFormat("构建东软医保模型出现异常：{0}", e1);
				MessageBox.Show("构建东软医保模型异常：" + e1.Message);
			}

			return uploadModel;
		}
	}
}
