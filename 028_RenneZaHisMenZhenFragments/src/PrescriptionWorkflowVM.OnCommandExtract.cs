/*
 * Handles patient-type changes, insurance patient extraction and view reset for the prescription
 * workflow view model. When the patient type changes, its key drives cache lookups that fill the
 * clinic-type map and the order popup data, and then the fragment is refreshed. Extraction builds
 * an insurance service from the same key and copies the returned patient fields into bound
 * properties. Resetting clears the patient fields and drug details, then the drug view.
 */
namespace RenneZa.His.MenZhen.Fragments
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Http;
	using System.Windows;
	using HC.View;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using RenneZa.Api.V2;
	using RenneZa.Common.Fragments;
	using RenneZa.His.Common;
	using RenneZa.His.Common.HisCache;
	using RenneZa.His.MenZhen.Fragments;
	using RenneZa.His.Models.Db;
	using RenneZa.His.YiBao.Exceptions;
	using RenneZa.His.YiBao.Model;
	using RenneZa.His.YiBao.Service;
	using RenneZa.ThirdParty.Api;

	public partial class PrescriptionWorkflowVM : ListViewModel<object>
	{
		#region Methods

		/// <summary>
		/// 即将医保类型发送变化后
		/// </summary>
		private void AfterYbTypeChanged()
		{
			// The key name is read dynamically from the selected patient-type item and is used
			// both as the insurance drug request parameter and as the filter for the cache queries
			// below.
			string ybTypeKeyName = ((dynamic)BingRenTypeItem).KeyName;
			ReqYiBaoYaoPinParam = ybTypeKeyName;
			try
			{
				//获取字典
				var dict = new Dictionary<string, object>();
				dict.Add(OrgDictType.BingRenType, ybTypeKeyName);
				dict.Add(OrgDictType.SNameType, SysConstant.MZ);
				var constKey = "MenZhenType";
				// Rows become a KeyName-to-KeyValue map; a duplicate key name makes ToDictionary
				// throw, and the empty catch then leaves the popup data and CurrFgm.SetData
				// untouched.
				var menZhenTypes = HisLocalCacheUtil.LoadTableData(Sql.WzCacheDataSql, dict, constKey);
				// 加载所有数据
				MenZhenTypeDatas = menZhenTypes.ToDictionary<object, object, object>(data => ((dynamic)data).KeyName, data => ((dynamic)data).KeyValue);

				//添加弹窗
				var sqlEndStr = string.Format(strSql, ybTypeKeyName);
				OpenYiZhuViewDatas = HisLocalCacheUtil.QueryDatas(sqlEndStr, null, "");

				CurrFgm.SetData();
			}
			catch
			{
			}
		}



		/// <summary>
		/// 提取病人信息
		/// </summary>
		/// <param name="obj"></param>
		internal void OnCommandExtract(object obj)
		{
			try
			{
				//注：鉴权超时，需要重新赋值
				tokenExpiresTime = DateTime.Now.AddSeconds(180);
				// A non-numeric key makes int.Parse throw, which the general catch turns into a
				// warning; a key of zero stops before any service is created.
				int ybtype = int.Parse(((dynamic)BingRenTypeItem).KeyName);
				if (ybtype == 0)
				{
					base.Messager?.Warning("病人类型编码不能为空");
					return;
				}
				ybService = YBService.New(ybtype, true);
				ybPatientInfo = ybService
					.Input(InputProperty.Authorization2, "10")
					.Input(InputProperty.DbbSearchSetting, true)
					.GetPatient(null, null);

				if (ybPatientInfo == null)
				{
					throw new Exception("获取医保信息错误");
				}

				PatientName = ybPatientInfo.Name;
				ShenFenZhengCode = ybPatientInfo.IDNo;
				BingRenAge = ybPatientInfo.Age;
				SelSexValue = ybPatientInfo.Sex;
				ChronicDiseaseCode = ybPatientInfo.ChronicDiseaseCode;
				ChronicDiseaseName = ybPatientInfo.ChronicDiseaseName;
			}
			catch (YBException ex)
			{
				// A cancelled read shows nothing; for other errors the context exception message
				// is appended after a space.
				if (!ex.IsCancel)
				{
					var errMsg = ex.Message ?? "";
					if (ex.Context.Exception != null)
					{
						errMsg += " " + ex.Context.Exception.Message;
					}
					WdWinUtils.Alert(errMsg, "MM_IC错误消息");
				}
			}
			catch (Exception ex)
			{
				base.Messager.Warning("提取医保信息失败:" + ex.Message);
			}
		}

		private void AddSelectedRow(object rowItem)
		{
			dynamic row = rowItem;
			SinDosunt = row.SinDosunt;
			DrugDosunt = row.DrugDosunt;
			RxItemTypeCode = row.RxItemTypeCode.ToString();
			DrugSpec = row.DrugSpec;
		}

		/// <summary>
		/// 清除病人相关信息
		/// </summary>
		private void ClearPatientView()
		{
			ShenFenZhengCode = "";
			PatientName = "";
			BingRenAge = "";
			ZhenDuanCode = "";
			TextZhenDuan = "";
			ZhenDuanRowItem = null;
			DrugDetailList.Clear();
		}

		/// <summary>
		///重新开
		/// </summary>
		/// <param name="obj"></param>
		internal void OnCommandAgain(object obj)
		{
			// Patient fields are cleared before the drug view.
			ClearPatientView();
			ClearDrugView();
		}



		#endregion
	}
}
