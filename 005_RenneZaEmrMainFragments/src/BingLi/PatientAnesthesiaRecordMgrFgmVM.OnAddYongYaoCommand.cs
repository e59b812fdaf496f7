/*
 * Command handlers and record packing for an anesthesia record view model: refresh reloads, add
 * replaces DataInfo with a new record, and adding medication opens an editor bounded by the
 * surgery times. SaveRecordInfo stamps an AnesthesiaRec with hospital, patient and user
 * identifiers and stores all of DataInfo as Base64-encoded UTF-8 JSON.
 */
namespace RenneZa.Emr.Main.Fragments.BingLi
{
	using HC.View;
	using Microsoft.Win32;
	using Newtonsoft.Json;
	using System;
	using System.Data;
	using System.Drawing.Printing;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Interactivity;
	using RenneZa.Common;
	using RenneZa.Common.Constant;
	using RenneZa.Common.Fragments;
	using RenneZa.Common.Interfaces;
	using RenneZa.Emr.Main.Fragments;
	using RenneZa.Emr.Main.Fragments.BingLi;
	using RenneZa.Emr.Models;
	using RenneZa.Emr.Models.Db;
	using RenneZa.Emr.View;
	using RenneZa.His.Common;
	using RenneZa.BribeFen;

	public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
	{
		private void SaveRecordInfo(AnesthesiaRec info)
		{
			info.HospCode = His.his.HospitalCode;
			info.PatientId = this.PatientId.ToString();
			// RecDate comes from the current record, while UpdateDate is the save time.
			info.RecDate = DataInfo.RecDate;
			info.UserId = His.his.UserId.ToString();
			info.UpdateDate = DateTime.Now;
			// The view model's lists are assigned onto DataInfo before serializing, so the JSON
			// carries their current contents.
			DataInfo.YongYaoList = YongYaoList;
			DataInfo.ShuZhongList = ShuZhongList;
			string jsonStr = JsonConvert.SerializeObject(DataInfo);
			info.RecData = Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonStr));
		}

		private void OnRefreshCommand(object obj)
		{
			LoadRecord(null);
		}

		private void OnAddCommand(object obj)
		{
			DataInfo = NewRecord();
		}

		private void OnAddYongYaoCommand(object obj)
		{
			// A null DataInfo also fails this check, so the code below only runs with a record
			// whose surgery start and end are both set.
			if (DataInfo?.SurgeryBegin == null || DataInfo?.SurgeryEnd == null)
			{
				base.ShowErrorMsg("请先选择一条记录", Common.Constant.IconType.Warning);
				return;
			}

			EditYongYaoShuYeFgm fgm = new EditYongYaoShuYeFgm();
			fgm.Model.SurgeryBegin = DataInfo.SurgeryBegin;
			fgm.Model.SurgeryEnd = DataInfo.SurgeryEnd;
			// Init is called only after both surgery times are assigned to the model.
			fgm.Model.Init();
			// The handler ignores its argument and hands the fragment itself to AddYongYao.
			fgm.ActionSubmited += vm =>
			{
				AddYongYao(fgm);
			};
			this.Fragment.FragmentStackPush(new FragmentHolder(fgm));
		}
	}
}
