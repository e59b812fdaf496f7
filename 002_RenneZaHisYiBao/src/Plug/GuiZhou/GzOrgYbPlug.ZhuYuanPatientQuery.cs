/*
 * Pages through an inpatient query on the Guiyang medical insurance centre service and turns each
 * returned row into a patient record, along with a map of the columns to show. Each request sends
 * the time window, the query type and the page number. The loop ends once the response's pageCount
 * is reached. Each row is copied field by field using the basInfo keys into a dynamic dictionary,
 * and FieldValueMap translates coded values into companion "_Text" entries. The records, the
 * column captions and obj.FilterPatients are returned together, and any failure surfaces as a
 * YBException.
 */
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public partial class GzOrgYbPlug
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override YBZhuYuanPatientQueryResult ZhuYuanPatientQuery(YBZhuYuanPatientQueryParams query)
		{
			try
			{
				#region Main

				// obj collects every patient across all pages, and its FilterPatients method is
				// handed back as the result's filter event.
				var obj = new PatientListFilter();
				var hasPage = true;
				var page = 1;
				// Each request asks for 100 rows, and pages are numbered from 1.
				var pageSize = 100;
                // Keys are the field names read from each response row and become the keys of
                // ResultData. Values are the captions placed in showFieldDic. BKA100 and BKA209
                // share the same caption.
                Dictionary<string, string> basInfo = new Dictionary<string, string>()
                {
	                { "CARD_NO", "YiBaoId" },
	                { "AAE170", "YiBaoPatientId" },
	                { "AAE135", "PatientName" },
	                { "AKC264", "MdtrtId" },
	                { "AKC190", "ClinicNo" },
	                { "AAA027", "OrgName"},
	                { "AAE140", "InsureType" },
	                { "AKA120", "FirstDiseaseId" },
	                { "AKA121", "FirstDiseaseName" },
	                { "AKC200", "DiseaseID" },
	                { "AKC201", "DiseaseName" },
	                { "AKC193", "AdmissiontTime" },
	                { "AKC194", "DischargeDate" },
	                { "BKC195", "PredischargeDate" },
	                { "AKC263", "RecipeSerialNo" },
	                { "AKC217", "ChronicDiseasesHistoryMark" },
	                { "AKA060", "PersonalAccountPayment" },
	                { "BKA410", "BasicMedInsurPay" },
	                { "BKC267", "CivicSubsidyForBasicMedInsur" },
	                { "BKC265", "RetireSubsidyForBasicMedInsure" },
	                { "BKA415", "SeriousDiseasesPayment" },
	                { "BKC269", "CivicSubsidyForSeriousDiseases" },
	                { "BKA530", "SeriousDiseasesHospitalCost" },
	                { "BKA413", "BigPaymentProjectPay" },
	                { "BKC268", "CivicSubsidyForBigPaymentProject" },
	                { "BKC266", "RetireSubsidyForBigPaymentProject" },
	                { "BKA035", "AllExpense" },
	                { "AKC305", "CivilServantSubsidy" },
	                { "AKB031", "RegisterNo" },
	                { "AKA070", "FundExpense" },
	                { "BKA100", "MajorSeriousInsopsInsurAmt" },
	                { "BKA801", "EnterpriseCompenFundAmt" },
	                { "BKA429", "MedicalAssistanceAmt" },
	                { "BKA461", "YoungChildrenMedCareAmt" },
	                { "BKA411", "SupporArmyAmt" },
	                { "BKA209", "MajorSeriousInsopsInsurAmt" },
	                { "BKA470", "TargetedPoorPersonMedicalAssistanceRate" },
	                { "AKA062", "InjuryJustPay" },
	                { "BKA510", "LeaderSubsidy" },
	                { "AKC220", "DoctorID" },
	                { "AKC221", "DoctorName" },
	                { "AKC275", "DoctorCrtfctnTypeCode" },
	                { "AKC157", "DoctorCertificateNo" },
	                { "AKC214", "NurseId" },
	                { "NURNAME", "NurseName" },
	                { "AKC273", "NurseCreditCardTypeCode" },
	                { "AKC285", "NurseCertificateNo" },
	                { "AKC210", "BedNo" },
	                { "AKC218", "BedTypeCode" },
	                { "AKC225", "SpecialDeptCode" },
	                { "AAB302", "DivCode" },
	                { "AAE030", "BegnDate" },
	                { "AAE031", "EndDate" },
	                { "BAA001_2", "HospitalId" },
	                { "AKB051", "DivName" },
	                { "ERQGRW", "AllSelfPayAmount" },
	                { "BAE024", "FundPaySum" },
	                { "AAZ220", "PuralBase" },
	                { "ALD024", "PlanBirthNo" },
	                { "COM_TEXT", "IsTreatmentVideo" },
	                { "BAA170", "OperatorId" },
	                { "AGE166", "OperatorName" },
	                { "DATE", "Time" },
	                { "AAC069", "Islegworker" },
	                { "PAT_EDU_CODE", "EducationName" },
	                { "PAT_EDU_CODE2", "EducationId" },
	                { "AAC158", "OccupationType" },
	                { "AAC008", "IdCardType" },
	                { "INSURANCE_CHOOSE", "IsInsureType2" },
	                { "HRP_START_TIME", "SettlementTime" },
	                { "AKA130", "ReimbursementTypeID" },
	                { "AKA063", "GlobalPoolingAmount" },
	                { "AKE002", "CoveragePersonnelTypeID" },
	                { "COLLEGE_CATEG", "CollegeCategID" },
	                { "PAY_CODE2", "YiLiaoTypeId" },
	                { "PAY_CODE", "YiLiaoType" },
	                { "PAY_CODE03", "PayCode3" },
				};
				// Maps a result key, or its "_Text" twin, to a caption. It is rewritten
				// identically for every row, so it ends with one entry per basInfo key whatever
				// the row count, and it stays empty when no rows come back.
				var showFieldDic = new Dictionary<string, string>();
				obj.patients = new List<YBZhuYuanPatientQueryPatient>();

                // Only an IsTest value whose text is exactly "1" runs InitBuss(1), and it runs
                // before the first request. A missing key, null or any other value skips it.
                if (context.ContainsKey("IsTest") && "1".Equals(context["IsTest"]?.ToString()))
				{
					InitBuss(1);
				}
				
				while (hasPage)
				{
					var data = new Dictionary<string, object>();
					// TimeType "AAE030", the begin-date field, selects queryType "1". Any other
					// value, including null, selects "2", because the static string.Equals does
					// not throw on null.
					data["queryType"] = string.Equals(query.TimeType, "AAE030") ? "1" : "2";
					data["beginTime"] = query.Begin.ToString("yyyy-MM-dd HH:mm:ss");
					data["endTime"] = query.End.ToString("yyyy-MM-dd HH:mm:ss");
					data["AKA130"] = "2";
					data["pageIndex"] = page;
					data["pageSize"] = pageSize;

					var param = new Dictionary<string, object>();
					// The service expects the query fields wrapped under a single "params" object.
					param["params"] = data;

					YBException err = null;
					string jsonResult = null;
					var base_url = "p/bizinfo/SingleDiseaseLogoutService/QueryHospInfo";
								
					// CallService fills jsonResult through the ref argument and returns an error
					// or null. An error is thrown at once and ends the whole query, so rows
					// gathered from earlier pages are dropped.
					err = CallService(context, base_url, "贵阳市医保中心－医院信息_住院病人查询", param, ref jsonResult);
					
									
					if (err != null) throw err;

					var json_obj = (JObject)JsonConvert.DeserializeObject(jsonResult);//转换成JSON格式
					// The paging counts sit inside the "Output" object, while the rows sit at the
					// top level under "hospInfoOutput".
					var Output = json_obj.Value<JObject>("Output");
					var total = Output.Value<int>("totlecount");
					var pageCount = Output.Value<int>("pageCount");
					
					// The loop stops when pageCount is zero or when the page just fetched is the
					// last one. The page number is advanced after this check. The rows of the
					// current response are still added below.
					if (page >= pageCount || pageCount == 0)
					{
						hasPage = false;
					}
					// For example, with pageCount 3, pages 1, 2 and 3 are fetched, and hasPage
					// turns false while page 3 is being handled.
					page++;
					
					var patients = json_obj.Value<JArray>("hospInfoOutput");
					for (int i = 0; i < patients.Count; i++)
					{
						var patient = (JObject)patients[i];
						IDictionary<string, object> resultDic = new ExpandoObject();
						foreach (var res in basInfo)
						{
							// Value<string> yields null for a missing field, so ResultData holds
							// null for that key rather than omitting it.
							var original = patient.Value<string>(res.Key) as object;
							var tmpKey = res.Key;
							resultDic[tmpKey] = original;
							// For a field with a value map, the "_Text" entry gets the mapped text
							// when the raw string is a map key. Otherwise it gets the raw string,
							// or null if the field is absent. In that case the caption is keyed to
							// the "_Text" column instead of the raw one.
							if (FieldValueMap.ContainsKey(tmpKey))
							{
								if (original != null && FieldValueMap[tmpKey].ContainsKey(original.ToString()))
								{
									original = FieldValueMap[tmpKey][original.ToString()];
								}
								else
								{
									original = original?.ToString();
								}
								resultDic[tmpKey + "_Text"] = original;
								showFieldDic[tmpKey+"_Text"] = res.Value;
							}
							else {
								showFieldDic[tmpKey] = res.Value;
							}
						}

						// AAE170, CARD_NO, AAE140, AKA130 and AAE135 are dereferenced with
						// ToString. A row lacking any of them therefore falls into the general
						// catch and becomes a YBException. MzOrZy is "1" when IsMenZhen accepts
						// the AKA130 value, and "2" otherwise.
						var yiBaoPatient = new YBZhuYuanPatientQueryPatient
						{
							ResultData = resultDic,
							YiBaoPatientId = resultDic["AAE170"].ToString(),
							YiBaoId = resultDic["CARD_NO"].ToString(),
							PatientCostType = Id().ToString(),
							InsureType = resultDic["AAE140"].ToString(),
							YiLiaoType = resultDic["AKA130"].ToString(),
							PatientName = resultDic["AAE135"].ToString(),
							IsJieSuaned = false,
							MzOrZy = IsMenZhen(resultDic["AKA130"]?.ToString()) ? "1" : "2"
						};

						// Every entry is also set through the record's indexer, including the
						// "_Text" entries.
						foreach (var res in resultDic)
						{
							yiBaoPatient[res.Key] = res.Value;
						}

						obj.patients.Add(yiBaoPatient);
					}
				}

				return new YBZhuYuanPatientQueryResult()
				{
					PatientList = obj.patients,
					ShowFields = showFieldDic,
					OnQueryResultFilterEvent = obj.FilterPatients
				};

				#endregion
			}
			catch (YBException)
			{
				// A YBException is rethrown unchanged so that the error built by CallService
				// reaches the caller as is.
				throw;
			}
			catch (Exception e)
			{
				// Any other exception is recorded on the context and rethrown as a YBException
				// with the same message.
				context.Exception = e;
				throw new YBException(e.Message, this.context);
			}
		}
	}
}
