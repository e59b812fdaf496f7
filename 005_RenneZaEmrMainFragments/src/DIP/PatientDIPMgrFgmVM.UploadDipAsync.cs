/*
 * Uploads DIP settlement data for each selected patient, or for the current Patient when none is
 * selected, one at a time. For each one, it initialises the "ApiDipWork" work driver and runs it
 * to get a submission dictionary. Its disease, operation, item, prepay and fee lists are then
 * flattened into fixed numbered fields of the current_hosp_info map. That map is sent as a JObject
 * through DefaultWdDIPClient, and the DipPatient row is then marked with Status "1" and the
 * returned qdlsh. Failure text collects in failMsg, and the method ends with a summary and a
 * reload of the current page.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;




using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using System.Threading.Tasks;
using BribeFen.TDataDriver;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using RenneZa.ThirdParty.Api.Busi.DIP;

namespace RenneZa.Emr.Main.Fragments.DIP
{
	public partial class PatientDIPMgrFgmVM : ListViewModel<object>
	{
		public async Task UploadDipAsync()
		{
			// Checked rows take priority; the single Patient is only a fallback when nothing is
			// checked or PatientList is null.
			var datas= PatientList?.FindAll(s => s.IsSelect);
			if(datas == null || datas.Count == 0)
			{
				if (this.Patient != null)
				{
					datas = new List<DipPatientModel>() { Patient };
				}
			}
			if(datas == null || datas.Count == 0)
			{
				ShowErrorMsg(LanguageExtension.GetValue(I18NKeys.Main_Fragments_DIP_PatientDIPMgrFgmVM_UploadDipAsync_1), IconType.Error);
				return;
			}
			int count = 0;
			string failMsg = "";
			int index = 0;
			for (; index < datas.Count; index++)
			{
				try
				{
					// count holds uploads that have succeeded so far, so the first message reads 1
					// of N with 0 uploaded.
					Loading?.Show($"当前第{index +1}个/总{datas.Count}个/成功上传{count}人");
					var data = datas[index];
					// Status "1" is the value written on success further down. Declining the
					// prompt skips the patient, and because count is not raised, it appears in the
					// final failure tally with no reason in failMsg.
					if ("1".Equals(data.Status) && WdWinUtils.AskYesNo("该病人已经上传，是否确认继续上传？")!=MessageBoxResult.Yes)
					{
						continue;
					}
					// A work instance is fetched for every patient, and each one gets its own
					// OnSubmitEvent handler.
					var work = WorkDriverManager.GetWork("ApiDipWork");
					object? initErr = null;
					// An init error fails this patient, and the loop moves on to the next one.
					await InitDipWorkAsync(work, data.Id,e => initErr = e);
					if(initErr != null)
					{
						failMsg += $"{data.Xm}:{initErr}</br>";
						continue;
					}
					IDictionary<string, object>? data2 = null;
					// data2 is read straight after ExcuteWork, so the handler must fire during
					// that call; otherwise indexing null throws and the outer catch reports it.
					work.OnSubmitEvent = data => data2 = data;
					work.ExcuteWork(true);

					var worksituation = (IDictionary<string, object>)data2["current_hosp_info"];
					var diseaseinfo = (List<IDictionary<string, object>>)data2["diseaseinfo"];
					// There are exactly six disease slots. With two diseases, slots 1–2 get their
					// codes and names and slots 3–6 get "", and any entries past six are dropped.
					for(int i =0;i< 6; i++)
					{
						IDictionary<string, object> info = null;
						// If diseaseinfo is null, the lifted comparison is false, so every slot is
						// blank.
						if (i < diseaseinfo?.Count)
						{
							info = diseaseinfo[i];
						}
						worksituation["diseaseinfo"+ (i+1)] = info == null ? "": info["diseasecode"];
						worksituation["diseasedesc" + (i + 1)] = info == null ? "" : info["diseasename"];
						worksituation["wm_diseasecode" + (i + 1)] = info == null ? "" : info["wm_diseasecode"];
						worksituation["wm_diseasedesc" + (i + 1)] = info == null ? "" : info["wm_diseasedesc"];
					}
					var operinfos = (List<IDictionary<string, object>>)data2["operinfo"];
					int operinfoNum = 0;
					// Only the first optype "1" operation is used for the _1 fields; later ones
					// are ignored.
					var data1 = operinfos?.Find(p => p["optype"] != null && p["optype"].ToString() == "1");
					worksituation["ssrq_1"] = data1 == null ? "" : data1["opdate"];
					worksituation["ssdj_1"] = data1 == null ? "" : data1["opcode"];
					worksituation["ssmc_1"] = data1 == null ? "" : data1["opdesc"];
					if (data1 != null)
					{
						operinfoNum++;
					}
					// Up to 15 optype "2" operations fill ssrq_2_1..15, and operinfoNum counts
					// only the slots actually filled.
					var ss2List = operinfos?.FindAll(p => p["optype"] != null && p["optype"].ToString() == "2");
					for (int i = 0; i < 15; i++)
					{
						IDictionary<string, object> ss2 = null;
						if (i < ss2List?.Count)
						{
							ss2 = ss2List[i];
							operinfoNum++;
						}
						worksituation["ssrq_2_" + (i + 1)] = ss2 == null ? "" : ss2["opdate"];
						worksituation["ssdj_2_" + (i + 1)] = ss2 == null ? "" : ss2["opcode"];
						worksituation["ssmc_2_" + (i + 1)] = ss2 == null ? "" : ss2["opdesc"];
					}
					var data3 = operinfos?.Find(p => p["optype"] != null && p["optype"].ToString() == "3");
					worksituation["ssrq_3"] = data3 == null ? "" : data3["opdate"];
					worksituation["ssdj_3"] = data3 == null ? "" : data3["opcode"];
					worksituation["ssmc_3"] = data3 == null ? "" : data3["opdesc"];
					if (data3 != null)
					{
						operinfoNum++;
					}
					// Because && binds tighter than ||, this selects entries whose optype is null
					// or is not 1, 2 or 3; at most eight are kept.
					var ss4List = operinfos?.FindAll(p => p["optype"] == null || p["optype"].ToString() != "3" && p["optype"].ToString() != "2" && p["optype"].ToString() != "1");
					for (int i = 0; i < 8; i++)
					{
						IDictionary<string, object> ss4 = null;
						if (i < ss4List?.Count)
						{
							ss4 = ss4List[i];
							operinfoNum++;
						}
						worksituation["ssrq_4_" + (i + 1)] = ss4 == null ? "" : ss4["opdate"];
						worksituation["ssdj_4_" + (i + 1)] = ss4 == null ? "" : ss4["opcode"];
						worksituation["ssmc_4_" + (i + 1)] = ss4 == null ? "" : ss4["opdesc"];
					}
					// ssgk is the number of operations placed, at most 1+15+1+8 = 25. With two
					// type-1 and three type-2 entries it is 4, since only one type-1 is used.
					worksituation["ssgk"] = operinfoNum;

					var itemlist = (List<IDictionary<string, object>>)data2["itemlist"];
					int itemNum = 0;
					IDictionary<string, object> drugAllergy = null;
					// Only the first item_type "0" entry fills the unnumbered fields. Later "0"
					// entries are excluded from i2Ds as well, so they are dropped.
					drugAllergy = itemlist?.Find(p => p["item_type"] != null && p["item_type"].ToString() == "0");
					worksituation["is_drugallergy"] =drugAllergy == null ? "":drugAllergy["itemcode"];
					worksituation["drugallergy_name"]= drugAllergy == null ? "" : drugAllergy["itemname"];
					worksituation["drugallergy_time"]= drugAllergy == null ? "" : drugAllergy["itemtime"];
					if (drugAllergy != null)
					{
						itemNum++;
					}

					// Suffixes run from 2 to 10, after the unnumbered type-"0" fields, and are
					// read from i2Ds[0] onward. ypgm counts only the slots filled.
					var i2Ds = itemlist?.FindAll(p => p["item_type"] == null ||p["item_type"].ToString()!="0");
					for(int i=1;i<10; i++)
					{
						IDictionary<string, object> i2D = null;
						if (i - 1 < i2Ds?.Count)
						{
							i2D = i2Ds[i - 1];
							itemNum++;
						}
						worksituation["is_drugallergy"+(i+1)] = i2D == null ? "" : i2D["itemcode"];
						worksituation["drugallergy_name" + (i + 1)] = i2D == null ? "" : i2D["itemname"];
						worksituation["drugallergy_time" + (i + 1)] = i2D == null ? "" : i2D["itemtime"];
						worksituation["is_vac" + (i + 1)] = i2D == null ? "" : i2D["is_vac"];
						worksituation["drugallergy_name_s" + (i + 1)] = i2D == null ? "" : i2D["drugallergy_name_s"];
						worksituation["drugallergy_time_s" + (i + 1)] = i2D == null ? "" : i2D["drugallergy_time_s"];
						worksituation["itemlist_year_qtypects" + (i + 1)] = i2D == null ? "" : i2D["itemlist_year_qtypects"];
						worksituation["itemlist_year_allpects" + (i + 1)] = i2D == null ? "" : i2D["itemlist_year_allpects"];
						worksituation["itemlist_year_selfpects" + (i + 1)] = i2D == null ? "" : i2D["itemlist_year_selfpects"];
						worksituation["itemlist_year_fundpects" + (i + 1)] = i2D == null ? "" : i2D["itemlist_year_fundpects"];
						worksituation["itemlist_year_cost" + (i + 1)] = i2D == null ? "" : i2D["itemlist_year_cost"];
					}
					worksituation["ypgm"] = itemNum;
					var prepayinfos = (List<IDictionary<string, object>>)data2["prepayinfo"];
					// There are three prepay slots; extra prepayments are dropped and missing ones
					// leave the slot's fields as "".
					for(int i=0; i < 3; i++)
					{
						IDictionary<string, object> p1 = null;
						if (i < prepayinfos?.Count)
						{
							p1 = prepayinfos[i];
						}
						// When there is no prepayment for a slot, its prepay value
						// is sent as "".
						worksituation["prepay_" + (i + 1)] = p1 != null?p1["prepay"] :"";
						worksituation["prepay_time_" + (i + 1)] = p1 == null ? "" : p1["prepay_time"];
						worksituation["prepay_paytype_" + (i + 1)] = p1 == null ? "" : p1["prepay_paytype"];
						worksituation["prepay_paytype_desc_" + (i + 1)] = p1 == null ? "" : p1["prepay_paytype_desc"];
						worksituation["prepay_sn_" + (i + 1)] = p1 == null ? "" : p1["prepay_sn"];
					}

					var feeInfosORg = (List<IDictionary<string, object>>)data2["feeinfo"];
					decimal totalAmount = default, payAmount = default , selfpayTotalAmount = default, selfpayAmount = default;
					HashSet<string> feetypes = new HashSet<string>();
					foreach(var feeInfo in feeInfosORg)
					{
						// Each fee row writes five fields named after its feetype. The _pects
						// field takes feetype_selfpects, while selfpayAmount below sums
						// feetype_gicpects and payAmount sums feetype_fundpects.
						worksituation[feeInfo["feetype"]?.ToString() + "_pects"] = feeInfo["feetype_selfpects"];
						worksituation[feeInfo["feetype"]?.ToString() + "_qtypects"] = feeInfo["feetype_qtypects"];
						worksituation[feeInfo["feetype"]?.ToString() + "_gicpects"] = feeInfo["feetype_gicpects"];
						worksituation[feeInfo["feetype"]?.ToString() + "_fundpects"] = feeInfo["feetype_fundpects"];
						worksituation[feeInfo["feetype"]?.ToString() + "_hocpects"] = feeInfo["feetype_hocpects"];

						// Each amount is rounded to two places away from zero before it is added.
						// For example, 10.005 and 3.125 become 10.01 and 3.13, for a total of
						// 13.14. A non-numeric amount makes decimal.Parse throw, which ends this
						// patient in the outer catch.
						totalAmount += Math.Round(decimal.Parse(feeInfo["feetype_allpects"].ToString()), 2, MidpointRounding.AwayFromZero);
						selfpayTotalAmount += Math.Round(decimal.Parse(feeInfo["feetype_selfpects"].ToString()), 2, MidpointRounding.AwayFromZero);
						selfpayAmount += Math.Round(decimal.Parse(feeInfo["feetype_gicpects"].ToString()), 2, MidpointRounding.AwayFromZero);
						payAmount += Math.Round(decimal.Parse(feeInfo["feetype_fundpects"].ToString()), 2, MidpointRounding.AwayFromZero);
						feetypes.Add(feeInfo["feetype"].ToString());
					}
					//计算总金额 费用类型
					worksituation["totalAmount"] = totalAmount;
					worksituation["selfpayTotalAmount"] = selfpayTotalAmount;
					worksituation["selfpayAmount"] = selfpayAmount;
					worksituation["payAmount"] = payAmount;
					//默认为0
					foreach(var kv in work.DataDriver.DictMap["feetype"])
					{
						// Fee types in the "feetype" dictionary map that had no fee row get 0 in
						// all five fields, so every mapped type is present in the upload. Types
						// that had a row keep their values.
						if (feetypes.Contains(kv.Key))
						{
							continue;
						}
						worksituation[kv.Key + "_qtypects"] = 0;
						worksituation[kv.Key + "_pects"] = 0;
						worksituation[kv.Key + "_gicpects"] = 0;
						worksituation[kv.Key + "_fundpects"] = 0;
						worksituation[kv.Key + "_hocpects"] = 0;
					}

					string qdlsh = "";
					// HospitalDipInfo is reloaded for each patient before its request address,
					// AppId and Code are read.
					await GetHospitalDipInfo();
					DefaultWdDIPClient client = new DefaultWdDIPClient(HospitalDipInfo.ReqAddr);
					var request = new BelviVexDIPMedicalSettleInfoUploadRequest();
					request.AppId = HospitalDipInfo.AppId;
					request.OrgCode = HospitalDipInfo.Code;

					JObject settleInfo = new JObject();
					// Every key of the map becomes a property. Null values stay null, and all
					// other values are sent as their string form, so numbers such as ssgk and
					// totalAmount go as text.
					foreach (var key in worksituation.Keys)
					{
						object fieldValue = worksituation[key];
						if (worksituation[key] != null)
						{
							// The value is wrapped in commas and looked up in the list, so only a
							// whole entry matches. For example, "1" becomes ",1," and is found,
							// giving "", while "11" gives ",11," and is kept.
							if ("in,1,2,3,12,ss_blood_deptis,".Contains(string.Format(",{0},", worksituation[key])))
							{
								fieldValue = "";
							}
							else
							{
								fieldValue = worksituation[key].ToString();
							}
						}
						settleInfo.Add(key, fieldValue == null ? null : JToken.FromObject(fieldValue));
					}
					request.MebSettleInfo = settleInfo;
					var response = client.Execute(request);

					// On a server error the database is not touched, and the patient is counted as
					// failed both in failMsg and in an immediate message.
					if (response.IsError)
					{
						var error = $"{LanguageExtension.GetValue(I18NKeys.Main_Fragments_DIP_PatientDIPMgrFgmVM_Upload_18)}{data.Xm}</br>服务端返回错误:{response.Message}</br>详细：{response.ResBody}";
						failMsg += error + "</br>";
						ShowErrorMsg(error, IconType.Error);
						continue;
					}
					else
					{
						qdlsh = response.QDLSH;
					}

					// Status "1" is the flag tested before a re-upload. UpdateId carries the qdlsh
					// returned by the server.
					var entity = new DipPatient
					{
						Id = data.Id,
						HospCode = RenneZa.His.Common.His.his.HospitalCode,
						
						Code = data.Code,
						UpdateDate = DateTime.Now,
						UpdateId = qdlsh,
						OpDate = DateTime.Now,
						Status = "1",
						OpUserId = RenneZa.His.Common.His.his.UserId.ToString()
					};
					try
					{
						await DipPatientAutoApi.Update(entity);  //修改成已点DIP
					}
					catch (Exception updateEx)
					{
						// If the row can't be saved, DipBack is given the same qdlsh and the
						// patient is counted as failed.
						try
						{
							DipBack(qdlsh);
							failMsg += $"{data.Xm}:{updateEx.Message}</br>";
							continue;
						}
						catch (Exception backEx)
						{
							// When DipBack also throws, the code alerts and logs in the
							// background, then goes on to count++, so this patient is counted as
							// uploaded.
							var err = $"DIP入组后的请求医疗机构入组信息数据库保存失败，取消发送失败<请手动取消>!!!qdlsh={qdlsh}:{updateEx.Message}:{backEx.Message}";

							WdWinUtils.Alert(err, "");
							Task.Run(() =>
							{
								LogUtil.GetErrorLogger(GetType()).Error(err);
							});
						}
					}
					count++;
				}
				catch (Exception ex)
				{
					// This catch adds nothing to failMsg and does not raise count, so such a
					// patient shows only in the failure total.
					ShowErrorMsg($"DIP上传失败：{ex.Message}</br>{ex.StackTrace}", IconType.Error);
				}
			}
			// Loading is hidden only after the loop, since every exception inside it is caught per
			// patient.
			Loading?.Hide();

			
			// Any skipped, rejected or thrown patient makes count smaller than datas.Count, and
			// the alert lists failMsg.
			if(count != datas.Count)
			{
				WdWinUtils.Alert($"本次上传{datas.Count}，失败{datas.Count-count},</br>失败原因:</br>{failMsg}");
			}
			else
			{
				ShowErrorMsg($"本次上传成功{datas.Count}人", IconType.Success);
			}
			// The current page is reloaded so that new statuses appear, whether the upload fully
			// succeeded or not.
			LoadData(PageIndex);
		}
	}
}
