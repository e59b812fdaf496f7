/*
 * Prepares the admission registration view model once the local HIS cache has loaded, and keeps
 * the matched insurance diagnosis in step with self-diagnosis edits. InitData fills the lookup
 * dictionaries from the cache and module parameters, picks defaults, runs Domain's map
 * initialisers, adds the insurance panel on the UI thread, and builds CheckObject from the
 * required-field list. The diagnosis handler looks up the ICD matches for an edited diagnosis and
 * writes the first match into either the admission or the other-diagnosis fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Constant;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using System.Windows.Input;
using RenneZa.Controls;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
		/// <summary>
		/// Any exception ends up as an error message instead of being thrown. The finally block
		/// clears WaitMessage, so the waiting text goes away whether the method succeeds or fails.
		/// </summary>
		private async System.Threading.Tasks.Task InitData()
		{
			try
			{
				WaitMessage = "初始化数据中。。。";

				// Every lookup below reads from the local cache, so the method must wait for the
				// cache to finish loading first.
				await HisLocalCacheUtil.WaitCacheLoaded(Loading);

				MenZhenDoctorParams = RenneZa.His.Common.His.his.HospitalCode + "doctor";

				// ToDictionary throws on a duplicate key. The catch then shows that as an
				// initialisation error.
				PatientCostTypeList = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary<dynamic, int, string>(item => item.PatientCostType, item => item.Name);
				SexList = HisLocalCacheUtil.LoadBaseDict("GB/T 2261.1-2003").ToDictionary(item => item.Code, item => item.Name);
				RuYuanKeShiList = HisLocalCacheUtil.DeptDatasByAttr("是否入院科室").ToDictionary<dynamic, string, string>(item => item.Code, item => item.Name);
				RuYuanStatusList = HisLocalCacheUtil.LoadBaseDict("AdmisStatus").ToDictionary(item => item.Code, item => item.Name);

				_RuYuanTypeList = await BaseDjlxApi.List(2);

				// YuJiaoJinFaPiaoEnable is true only when the parameter value is exactly "0". The
				// empty default makes it false.
				YuJiaoJinFaPiaoEnable = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100113, "", false));

				string defaultDeptName = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100329, "", false);
				// The default department is matched by display name. If the name is empty or is
				// not one of the admission departments, DefaultDeptId stays as it was. If two
				// departments share the name, Find takes the first.
				if (!String.IsNullOrEmpty(defaultDeptName) && RuYuanKeShiList.ContainsValue(defaultDeptName))
				{
					KeyValuePair<string, string> defaultDept = RuYuanKeShiList.ToList().Find(p => p.Value.Equals(defaultDeptName));
					DefaultDeptId = defaultDept.Key;
				}

				// This runs only when the value is unset. It takes the first cost type, in
				// dictionary order, that YBCommUtil.IsYbPatient accepts. If no cost type is
				// accepted, the value stays empty.
				if (String.IsNullOrEmpty(AutoOpenPatientCostType))
				{
					foreach (var kv in PatientCostTypeList)
					{
						if (YBCommUtil.IsYbPatient(kv.Key))
						{
							AutoOpenPatientCostType = kv.Key.ToString();
							break;
						}
					}
				}

				// The "" to "" entry gives an empty selection its own entry.
				ShengYuMap = new Dictionary<string, string>() {
					{"", ""},
					{"0", "其它死亡"},
					{"218", "自动出院"},
					{"232", "自动死亡"},
					{"246", "Ⅰ级手术死亡"},
					{"394", "Ⅰ级手术出院"},
					{"204", "Ⅰ手术后死亡"},
					{"422", "Ⅰ手术后出院"},
					{"458", "Ⅱ级手术死亡"},
					{"442", "Ⅱ级手术出院"},
					{"470", "Ⅱ手术后死亡"},
					{"488", "Ⅱ手术后出院"}
				};
				ShengYuSurgeryTypeMap = new Dictionary<string, string>(){
					{"", ""},
					{"0", "无手术"},
					{"218", "I手术"},
					{"232", "II手术"},
					{"246", "III手术"},
					{"394", "I危重手术"},
					{"204", "II危重手术"}
				};
				NewInfo();
				Domain.SexMapInit();
				Domain.OccupationMapInit();
				await Domain.KeShiMapInit();
				await Domain.DoctorMapInit();
				await Domain.UserMapInit();
				Domain.PatientCostTypeMapInit();
				Domain.DoctorNurseMapInit();
				Domain.IdNoTypeMapInit();

				List<int> ids = new List<int>(PatientCostTypeList.Keys);
				// The panel has to be created and attached on the UI thread, and Invoke blocks
				// until that is done. If Fragment is null, YBPanelVM is still set but the panel is
				// not added.
				Application.Current.Dispatcher.Invoke(() =>
				{
					var panel = RenneZa.His.YiBao.Service.YBService.CreateYbContextPanel(ids);
					YBPanelVM = panel.Model;
					Fragment?.ybPanel.Children.Add(panel);
				});

				String notNullFields = "PatientName,SEX,BIRTHDAY,AGE,RuYuanStatus,RuYuanType,RuYuanKeShiId,TiWen,OtherZhenDuan,YongYao,RuYuanZhuangKuang,IdNoType,PreTreatment,IdNo,BedNo,Height,Weight,Phone,ResidenceTypeCode,ResidencePlace,AddressInfo,PatientCostType,Mobile,Occupation,EmergencyContact,ContactPhone,Nationality,FolkCode,Remarks";
				// For hospital codes that start with this prefix, the base required set holds only
				// PatientName.
				if (RenneZa.His.Common.His.his.HospitalCode.StartsWith("430123"))
				{
					notNullFields = "PatientName";
				}
				// Parameter items are split on ';'. Empty items are skipped, and duplicates merge
				// into one entry in the set.
				ISet<string> set = new HashSet<string>(notNullFields.Split(','));
				string otherRequireItems = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100315, "", false);
				if (!String.IsNullOrEmpty(otherRequireItems))
				{
					foreach (string item in otherRequireItems.Split(';').Where(p => !String.IsNullOrEmpty(p)))
					{
						set.Add(item);
					}
				}

				IDictionary<string, object> CheckObject = new System.Dynamic.ExpandoObject();
				// Fields missing from FieldMap are dropped. Each remaining field adds a check
				// object under its mapped name.
				foreach (string field in set)
				{
					if (FieldMap.ContainsKey(field))
					{
						string mapField = FieldMap[field];
						// This is a substring test on the comma-joined text, not a list lookup. A
						// field goes into _NotNullFieldSet only if its name appears nowhere in
						// that text.
						if (!notNullFields.Contains(field))
						{
							_NotNullFieldSet.Add(field);
						}

						dynamic fieldCheck = new System.Dynamic.ExpandoObject();
						fieldCheck.IsNotNull = true;
						fieldCheck.Field = field;
						CheckObject[mapField] = fieldCheck;
					}
				}
				this.CheckObject = CheckObject;
				if (ZhenDuanVM != null)
				{
					ZhenDuanVM.IsNotNull = set.Contains("YiBaoZhenDuanBianMa");
				}
				IdNoType = "0";
				// IsJieZhuan starts with the same value as IsZhuYuanHaoOnlyOnce.
				IsZhuYuanHaoOnlyOnce = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100035, "", false));
				IsJieZhuan = IsZhuYuanHaoOnlyOnce;
			}
			catch (Exception ex)
			{
				ShowErrorMsg($"初始化发生错误:{ex.Message}", IconType.Error);
			}
			finally
			{
				WaitMessage = null;
			}
		}
		/// <summary>
		/// Because the method is async void, the empty catch swallows any lookup failure. Only the
		/// first match is used.
		/// </summary>
		internal async void Domain_OnSelfDiagnosisAddHandle(object sender, PatientDiagnosisRec zd, NotifyCollectionChangedAction action)
		{
			try
			{
				List<YbIcdDiagMatch> list = await YbIcdDiagMatchApi.FindByIcd(zd.Code);
				if (list != null && list.Count > 0)
				{
					bool needChange = false;

					String ruYuanZhenDuanCode = "0".Equals(zd.Type) ? RuYuanZhenDuanCode : OtherZhenDuanId;
					String ruYuanZhenDuan = "";
					// Add fills the target only when its code is empty, Replace always overwrites
					// it, and Remove clears it only when it still holds the first match's code.
					// Any other action leaves the fields unchanged.
					if (action == NotifyCollectionChangedAction.Add && String.IsNullOrEmpty(ruYuanZhenDuanCode))
					{
						ruYuanZhenDuanCode = list[0].DiagnosisCode;
						ruYuanZhenDuan = list[0].DiagnosisName;
						needChange = true;
					}
					else if (action == NotifyCollectionChangedAction.Replace)
					{
						ruYuanZhenDuanCode = list[0].DiagnosisCode;
						ruYuanZhenDuan = list[0].DiagnosisName;
						needChange = true;
					}
					else if (action == NotifyCollectionChangedAction.Remove && String.Equals(ruYuanZhenDuanCode, list[0].DiagnosisCode))
					{
						ruYuanZhenDuanCode = "";
						ruYuanZhenDuan = "";
						needChange = true;
					}

					if (needChange)
					{
						// A diagnosis of type "0" targets the admission diagnosis. Any other type
						// targets OtherZhenDuanId and OtherZhenDuan.
						if ("0".Equals(zd.Type))
						{
							RuYuanZhenDuanCode = ruYuanZhenDuanCode;
							RuYuanZhenDuan  = ruYuanZhenDuan;
						}
						else
						{
							OtherZhenDuanId = ruYuanZhenDuanCode;
							OtherZhenDuan = ruYuanZhenDuan;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
