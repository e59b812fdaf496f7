/*
 * Builds the department's bed board, with display text and summary counts for each bed, from
 * cached dictionaries and remote patient lists. OnLoaded waits for the local cache, takes the
 * department and user from the current session, fills the sex, admission-status and nurse-level
 * colour maps and the bed option entries, sets isInited, and then loads with an empty patient
 * code. MainPage_OnLoaded gets a key from the health-code API and loads with that key as the
 * patient code. LoadData reads SexMap and Domain.PatientCostTypeMap, both filled by OnLoaded. It
 * builds BedList from bedded patients and then, only when BedFilter is -1, from patients without a
 * bed, and then fetches the waiting and settling lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism;
using Prism.Commands;
using Xceed.Wpf.Toolkit;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Commons;
using RenneZa.His.Common.HisCache;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
	{
		private async void MainPage_OnLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// The GzCodeID from the verify response is used to look up the key. A null or
				// empty key only raises a warning and nothing is loaded. Any exception is shown as
				// a warning.
				var healthCodeResponse = await ThirdParty.Api.GzHealthCode.HealthCodeUtil.HealthCodeVerify(DoorCodeConst.ZhuYuanRuChuZhuanKe);
				var info = await ThirdParty.Api.GzHealthCode.HealthCodeUtil.FindGzHealthCodeCaseKey(healthCodeResponse.GzCodeID, HealthCodeOpenType.RUYUANKESHITIXING);
				if (!string.IsNullOrEmpty(info))
				{
					LoadData(info);
				}
				else
				{
					this.Messager?.Warning("未获到民转特参数");
				}
			}
			catch (Exception ex)
			{
				this.Messager?.Warning(ex.Message);
			}
		}
		private	async void OnLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				WaitMessage = "病区初始化中...";
				// This is awaited first so that the LoadBaseDict calls below read a loaded cache.
				await HisLocalCacheUtil.WaitCacheLoaded();
				this.KeShiParams = His.Common.His.his.UserId.ToString();
				this.KeShiId = His.Common.His.his.DepartmentIdInt;
				this.KeShi = RenneZa.His.Common.His.his.DepartmentName;
				this.Doctor = "";
				this.DoctorId = "";
				// Keys are boxed as object, so LoadData can look them up directly with a string
				// sex code. A duplicate code makes ToDictionary throw, and the catch below reports
				// it.
				SexMap = HisLocalCacheUtil.LoadBaseDict(His.Common.BaseDictConstant.Xingbie).ToDictionary(it => (object)it.Code, it => (object)it.Name);
				RuYuanStatusMap = HisLocalCacheUtil.LoadBaseDict(His.Common.SysConstant.RuYuanZhuangTai).ToDictionary(it => (object)it.Code, it => (object)it.Name);
				NurseLevelColorMap = new Dictionary<object, object>();
				NurseLevelColorMap.Add("1","white");
				NurseLevelColorMap.Add("2", "orange");
				NurseLevelColorMap.Add("3", "blue");
				NurseLevelColorMap.Add("4", "red");
				// This fills the map that LoadData uses to turn MedicalTypeCode into YBName.
				Domain.PatientCostTypeMapInit();
				//病床可用选项
				List<int> ids = new List<int>();
				foreach (var item in Domain.PatientCostTypeMap)
				{
					int res;
					if(int.TryParse(item.Key.ToString(),out res))
						ids.Add(res);
				}
				// The loop runs synchronously on the UI thread.
				Application.Current.Dispatcher.Invoke(() =>
				{
					// The bed options are the "病床可用选项" group of the local dictionary cache.
					foreach (var item in HisLocalCacheUtil.LoadBaseDict("病床可用选项"))
					{
						Domain.BedYuYueMap.Add(item.Code, item.Name);
					}
				});
				this.isInited = true;
				// The first load runs only after the maps and isInited are set.
				LoadData("");	//加载病床数据
			}
			catch (Exception ex)
			{
				ShowErrorMsg(string.Concat("获取病区基础数据失败！原因：", ex.Message), IconType.Error);
			}
			finally
			{
				// The wait message is cleared on both success and failure.
				WaitMessage = null;
			}

		}
        /// <summary>
        /// 加载病床数据
        /// </summary>
        /// <param name="patientCode"></param>
        private async void LoadData(string patientCode = "")
		{
			try
			{
				// A fresh summary is created so that every count starts at zero on each load.
				this.Summery = new PatientBedSummery();
				var now = DateTime.Now;
				string dateString = now.ToString(His.Common.DaySpanUtils.DateFormat);

				List<BedPatientModel> bedList = await Api.RuChuZhuanKeApi.ListOnBedPatient(this.BuildQueryData(this.KeShiId, patientCode));
				// Holds the RegisterId of every bedded row, with null stored as "", so the second
				// list skips those patients.
				var hashSet = new HashSet<string>();
				if (bedList != null)
				{
					//病床可用选项筛选
					if (this.BedFilter != -1)
						bedList = bedList.FindAll(o => {
							// With BedFilter 2, only beds whose RecordType is "2" are kept. Beds
							// with an empty RecordType are always dropped.
							if (!string.IsNullOrEmpty(o.RecordType))
								return o.RecordType == this.BedFilter.ToString();
							return false;
						});
					//根据默认筛选条件，过滤符合要求的信息
					foreach (var bed in bedList)
					{
						hashSet.Add(bed.RegisterId ?? "");
						// Every bed starts as empty. Only a bed with both a RegisterId and a
						// PatientId is changed to occupied below.
						bed.IsEmptyBed = true;
						// A bed with Status 0 is counted in EmptyBed. A non-zero bed without
						// patient data keeps neither a title nor text.
						if (bed.Status == 0)
						{ //空床
							bed.Title = bed.BedName;
							bed.TextInfo = $"病区：{bed.SickRoomName}\n床号：{bed.BedName}";
							//床位空床计数+1
							this.Summery.EmptyBed++;
						}
						else
						{
							//准备床 或 占用床
							if (!String.IsNullOrEmpty(bed.RegisterId) && bed.PatientId != null)
							{
								//患者在院天数
								if (bed.Days == 0)
								{
									//住院天数为0，则替换为1
									bed.Days = 1;
									//当天入院计数+1
									this.Summery.TodayRuYuan++;
								}
								BiiLogger.Log(-1, "LoadData", "Sex", bed.Sex);
								//患者性别
								bed.Sex = !string.IsNullOrEmpty(bed.Sex) ? bed.Sex : "M";
								bed.Sex = SexMap.ContainsKey(bed.Sex) ? SexMap[bed.Sex].ToString() : bed.Sex;
								//患者年龄
								bed.AgeString = bed.Age != 0 ? bed.Age + "岁" : bed.AgeMonthDay;
								//患者信息标题栏
								bed.Title = $"{bed.BedName}号 {bed.Name}";
								//患者信息提示栏
								bed.YBName = bed.MedicalTypeCode != null && Domain.PatientCostTypeMap.ContainsKey(bed.MedicalTypeCode?.ToString()) ? Domain.PatientCostTypeMap[bed.MedicalTypeCode.ToString()].ToString() : bed.MedicalTypeCode?.ToString();
								bed.TextInfo = $"住院号: {bed.ZyCode}\n姓名: {bed.Name}\n性别: {bed.Sex}\n年龄: {bed.Age}\n医保: {bed.YBName}\n医生: {bed.ZyDoctorName}\n诊断: {bed.EnterDiagName}" +
										$"\n\n护理级别: {bed.NurseLevel}\n住院天数: {bed.Days}\n病区: {bed.SickRoomName}\n床号: {bed.BedName}\n病情: {bed.BingQing}";
								bed.IsEmptyBed = false;//tag判断病床，有患者信息的床

								//床位开床计数+1
								this.Summery.Total++;
							}
						}
					}
				}
				//大于等于0的病床选项（默认为大于等于0时，不查询数据库已经存在的在院病人）（无病床为-1的情况）
				this.BedList = bedList ?? new List<BedPatientModel>();
				if (this.BedFilter!=-1)
				{
					bedList = null;
				}
				else
				{
					// The patient list is fetched only when no bed filter is set. Otherwise the
					// second loop is skipped.
					bedList = await Api.RuChuZhuanKeApi.ListPatientForBed(this.BuildQueryData(this.KeShiId, patientCode));
				}
				if (bedList != null)
				{
					foreach (var bed in bedList)
					{
						//急危重抢或者手术的病人需要展示为在院病人，但是基础信息中没有绑定床位
						if (!hashSet.Contains(bed.RegisterId))
						{
							//患者性别
							bed.Sex = SexMap.ContainsKey(bed.Sex) ? SexMap[bed.Sex].ToString() : bed.Sex;
							bed.Name = bed.Name ;
							//患者年龄
							bed.AgeString = bed.Age != 0 ? bed.Age + "岁" : bed.AgeMonthDay;
							//计算在院天数
							bed.Days = EmrCommon.BuildRuYuanDays(bed.EnterTime.Value, DateTime.Now);
							//患者信息标题栏
							bed.Title = $"预住院 {bed.Name}";
							//患者信息提示栏
							bed.YBName = bed.MedicalTypeCode != null && Domain.PatientCostTypeMap.ContainsKey(bed.MedicalTypeCode?.ToString()) ? Domain.PatientCostTypeMap[bed.MedicalTypeCode.ToString()].ToString() : bed.MedicalTypeCode?.ToString();
							bed.TextInfo = $"住院号: {bed.ZyCode}\n姓名: {bed.Name}\n性别: {bed.Sex}\n年龄: {bed.Age}\n诊断: {bed.EnterDiagName}" +
										$"\n\n护理级别: {bed.NurseLevel}\n病情: {bed.BingQing}\n余额: {bed.Money}\n押金: {bed.Deposit}\n结余: {bed.Balance}";
							bed.IsEmptyBed = false;
							this.BedList.Add(bed);
							// A patient is counted as admitted today when the date part of
							// EnterTime equals today.
							if (DateTime.Now.Date.Equals(bed.EnterTime?.Date))
							{
								this.Summery.TodayRuYuan++;
							}
							//床位开床计数+1
							this.Summery.Total++;
						}
						
					}
				}
				// BedList is replaced with a new list holding the same items, so the setter gets a
				// different reference from the list that was changed by Add.
				this.BedList = new List<BedPatientModel>(this.BedList);
				this.BedList?.ForEach(it => Domain.AppendSpecialLevel(it));
				//先按照今日入院筛选以下，然后再按照病人住院号筛选
				if (this.IsTodayRuYuan && string.IsNullOrEmpty(patientCode))
				{
					// Applied only without a patient code. It keeps empty beds and patients who
					// entered today.
					this.BedList = this.BedList?.FindAll(it => it.IsEmptyBed || (it.EnterTime != null && it.EnterTime.Value.Date.Equals(DateTime.Now.Date)));
				}
				
				this.WaitingPatientList = await Api.RuChuZhuanKeApi.ListWaitingEnterPatient(RenneZa.His.Common.His.his.HospitalCode,
					this.KeShiId, WaitPatientKey);//待入院病人
				this.ApplyChuYuanPatientList = await Api.RuChuZhuanKeApi.ListWaitingSettlePatient(RenneZa.His.Common.His.his.HospitalCode,
					this.KeShiId);//待出院病人
				if (this.ApplyChuYuanPatientList != null)
				{
					// TodayChuYuan counts the settling patients for which IsLeftToday is true. It
					// stays zero when the list is null.
					this.Summery.TodayChuYuan = this.ApplyChuYuanPatientList.Count(it => IsLeftToday(it));//今日出院时间
				}
			}
			catch (Exception ex)
			{
				ShowErrorMsg("获取病床失败！原因：" + ex.Message,  IconType.Error);
			}
		}
	}
}
