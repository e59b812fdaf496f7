/*
 * Prepares the order-entry screen for one inpatient and then narrows the selectable items to match
 * the chosen row's item type. Init stops early if the user lacks the order-entry right. Otherwise
 * it reads module parameters and cached lookup lists into properties, and reads the saved item
 * history from a settings file. It then waits for the cache and fills YiZhuDatas with the orders
 * that apply to this patient. ItemTypeChanged runs when FareInfoRow changes and draws
 * FareItemDatas from that YiZhuDatas list, so its filtering depends on Init having filled it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Dip;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Lis.Agreement;

// ReSharper disable SpecifyACultureInStringConversionExplicitly
/// <summary>
/// yizhuaddfare-3(医嘱录入)控制逻辑
/// </summary>
namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    using His = RenneZa.His.Common.His;

    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        ///<summary>
        ///初始化数据
        ///</summary>
        public async void Init(RenneZa.His.Models.View.ZhuYuanRegisterInfo patientInfo, int stationType)
        {
            try
            {
                Loading?.Show();
                FragmentInitFocus = true;
                PatientInfo = patientInfo;
                
                BabyYzDatas = ZhuYuanUtils.BabyYzDatas;
                // Returning here skips all loading, so haveInited stays false; the finally block
                // still hides the Loading indicator.
                if (!His.HaveRight(HisSysRight.SYS_Right_5000000015))
                {
                    WdWinUtils.Alert("当前登录用户没有[5000000015：医嘱录入]权限！");
                    return;
                }
				//非本科室病人需确认已转入本科室
				if (stationType < 3 && !patientInfo.EnterDeptId.Equals(His.his.DepartmentId))
				{ 
					var inDept=await ServiceRequestV2.Get("13h51").Arg("91",patientInfo.RegisterId).Arg("101", His.his.DepartmentId).RequestOne<bool>("0021");
					// A false result only shows a notice and initialization carries on, so the
					// patient can still be viewed.
					if (!inDept) 
                    { 
                        WdWinUtils.Alert("该病人未转入本科室，不能开医嘱，仅供查看！");
                    }
                }

                // IsPriceEdit is true only when the parameter reads "0"; the default "1" makes it
                // false.
                IsPriceEdit="0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100179, "1", false));
                
                // Each item maps to itself, so the same objects serve as both keys and values for
                // lookup.
                YaoFangDatas = HisLocalCacheUtil.YaoFangDatas(true).ToDictionary(x=>x,x=>x);
                ReceiveDeptDatas = HisLocalCacheUtil.DepartmentDatas(false).ToDictionary(x => x, y => y);
                AutoSendMed = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100086, "1", false);
                IsCheckYpInfo = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100344, "0", "1", false);
                YaoPinDatas = HisLocalCacheUtil.YaoPinDatas();
                FareInfoDatas = new ObservableCollection<ZyPrescriptionDetailExt>();
                // These keys are the ItemType codes that ItemTypeChanged compares against.
                ItemTypeDatas = new Dictionary<object,object>{{"2","中药"},{"1","西药"},{"0","成药"},{"3","治疗项目"},{"4","饮片"}};
                InitCommand();

				//读取历史开药记录方便下次搜索
				var filePath = SysConstant.SettingPath + FileName;
				// Creating an empty file first means ReadAllLines below returns zero lines on
				// first use.
				if (!File.Exists(filePath))
				{
					File.Create(filePath)?.Close();
				}

				string[] rStr = File.ReadAllLines(filePath);
				FareHistoryDatas = new ObservableCollection<FareRecordModel>();
				// Each line holds one JSON record; lines that deserialize to null, such as blank
				// lines, are skipped.
				foreach (string row in rStr)
				{
					var model = JsonConvert.DeserializeObject<FareRecordModel>(row);
					if (model!=null)
					{
						FareHistoryDatas.Add(model);
					}
				}

                ServiceDate = HisUtils.GetDate(); //年月日
                CreateDate = DateTime.Now;//年月日时分秒
                
	            // The order and doctor lists read below come from the cache, so they are read only
	            // after it has loaded.
	            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
	            var isShowCountryInfo = His.his.IsShowCountryInfo;
	            dynamic nameColumnItemDict = new ExpandoObject();
	            SearchBoxColumnStyleUtils.YzNameItemStyle(nameColumnItemDict, "中药", isShowCountryInfo, ModuleId);
	            this.ProjectMaxShowColumn=(int)nameColumnItemDict.ItemTypeNum;
	            this.NameItemStyle=nameColumnItemDict.ItemNameStyle;
	            // FindAll with an always-true predicate yields a new List, so later filtering does
	            // not touch the cached list.
	            YiZhuDatas = HisLocalCacheUtil.YiZhuDatasForPatient("3", patientInfo.AgeYear+"",patientInfo.Sex)?.FindAll(x=>true);
	            
	            OpenDoctorDataList=HisLocalCacheUtil.DoctorDatas(true,true);
	            OpenDoctorDatas=OpenDoctorDataList.ToDictionary(x=>x,y=>y);
	            var patient = await PatientInfoApi.GetPatientByCode(His.his.HospitalCode, PatientInfo.RegisterId);
	            // If the lookup finds no patient, OpenDoctorID becomes null.
	            OpenDoctorID = patient?.ZyDoctorId.ToString();
	            // This is set only when every step above finished without an exception.
	            haveInited = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

		/// <summary>
		/// 修改医嘱类型变更不同规格数据联动
		/// </summary>
		/// <param name="obj"></param>
		[NotifyPropertyChanged("FareInfoRow", 0)]
		public async void ItemTypeChanged(object obj)
		{
		
			var row = FareInfoRow;
			if (row == null || string.IsNullOrEmpty(row.ItemType)) 
			{
				return;
			}
			// A null argument clears the row, but the item list below is still refiltered for its
			// type.
			if (obj == null)
			{
				this.ClearRowData(row);
			}
			// ItemType maps to is_ZhongJi as "1"→"1", "0"→"2", "3"→"3" and "4"→"4". For example,
			// "0" keeps only items whose is_ZhongJi is "2".
			if ("1".Equals(row.ItemType))
			{
				FareItemDatas = YiZhuDatas?.FindAll(x=>x.is_ZhongJi=="1");
			}
			else if ("0".Equals(row.ItemType))
			{
					FareItemDatas = YiZhuDatas?.FindAll(x=>x.is_ZhongJi=="2");
			}
			else if ("3".Equals(row.ItemType))
			{
				FareItemDatas = YiZhuDatas?.FindAll(x=>x.is_ZhongJi=="3");
			}
			else if ("4".Equals(row.ItemType))
			{
				FareItemDatas = YiZhuDatas?.FindAll(x=>x.is_ZhongJi=="4");
			}
			else
			{
				// Any other type, such as "2", waits for a cache refresh and then offers the full
				// YiZhuDatas list.
				await HisLocalCacheUtil.WaitRefreshed();
				FareItemDatas = YiZhuDatas;
			}
			// Sign is 0 for types "1" and "3", and 1 for every other type.
			if ("1".Equals(row.ItemType) || "3".Equals(row.ItemType))
			{
				row.Sign = 0;
			}
			else
			{
				row.Sign=1;
			}
		}
    }
}
