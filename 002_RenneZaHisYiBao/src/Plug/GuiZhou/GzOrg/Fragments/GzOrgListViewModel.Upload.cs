/*
 * Builds the correction view for one settled charge record's drug trace-code upload. The HIS side
 * comes from the selected record, its cost detail and its trace codes. The insurance side comes
 * from 3513 queries through the GzOrg plug. Upload fills a per-code pack-count map once from the
 * local cache and keeps cost-detail JSON per settlement id in patientCostMap. It then loads both
 * sides into the GzOrg3505YiDianFgm dialog held in yiDianFragment, whose reupload event calls
 * Upload again, so a repeat run refreshes the open dialog instead of opening another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

using Newtonsoft.Json;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using Newtonsoft.Json.Linq;
using System.Security.Policy;
using RenneZa.Common.Interfaces;
using RenneZa.His.Models;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments { 
	public partial class GzOrgListViewModel : ListViewModel<object> {
		public virtual async Task Upload(){
			dynamic selectRec = SelectedRec;
			// Only a record whose status equals SettledStatus can go on; anything else, or no
			// selection, stops here with an error.
			if (selectRec == null || !SettledStatus.Equals(selectRec.status)) {
				ShowErrorMsg("请先选择费用记录", IconType.Error);
				return;
			}
			dynamic pendingValue = Patient;
			dynamic Category = Patient.mzOrZy;
			var ybPlug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true)
						.Interface;
			// Clears the open dialog first, so data from an earlier run is not left on screen if
			// this run stops early.
			yiDianFragment?.Model.ResetRec();
			// The map is filled only while empty, so the cache is read once and later calls reuse
			// it.
			if (YaoPingTranCountMap.Count == 0) {
				await HisLocalCacheUtil.WaitCacheLoaded(null);
				var ypCountMap = HisLocalCacheUtil.YpTracingMap(5);
				var tranMap = HisLocalCacheUtil.YpTracingMap(4);
				foreach (var item in ypCountMap)
				{
					int count = 0;
					int.TryParse(item.Value?.ToString() ?? "", out count);
					if (count <= 0) {continue;}
					// A code with count 1 and a positive value in the second map takes that value
					// instead; for example, count 1 and tranMap 10 gives 10, while count 3 gives 3
					// and count 0 is skipped.
					if (count == 1 && tranMap.ContainsKey(item.Key)) {
						int tranCount = 0;
						int.TryParse(tranMap[item.Key]?.ToString() ?? "", out tranCount);
						if (tranCount > 0) {
							YaoPingTranCountMap[item.Key.ToString()] = tranCount;
							continue;
						}
					}
					YaoPingTranCountMap[item.Key.ToString()] = count;
				}
			}
			var costInfoJson = "";
			// Appending "" turns a null setlId into an empty string, which skips the query and
			// leaves costInfoJson empty.
			if (!string.IsNullOrEmpty(selectRec.setlId + "")) {
				if (!patientCostMap.ContainsKey(selectRec.setlId)) {
					var ybPatientCost = new YBZhuYuanPatient();
					ybPatientCost.YiBaoPatientId = pendingValue.psnNo;
					ybPatientCost.YBJieSuanId = selectRec.setlId;
					ybPatientCost.YiBaoId = selectRec.mdtrtId;
					ybPatientCost["Ben_ZYBRXX_DJH"] = selectRec.djh;
					costInfoJson=ybPlug.QueryZhuYuanCostDetail(ybPatientCost);
				} else {
					costInfoJson = patientCostMap[selectRec.setlId];
				}
			}
			var hisRec = new UploadModel3505 ();
			var ybRec1 = new UploadModel3505 ();
			ybRec1.IsYbRec=true;
			var costInfoList= DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject(costInfoJson));
			// The JSON is cached under setlId only when it parsed to a non-empty list.
			if (costInfoList!=null && costInfoList.Any()) {
				patientCostMap[selectRec.setlId] = costInfoJson;
				// Rows are matched to the selected record by their Ben_ZYBRXX_DJH values compared
				// as strings.
				dynamic cost0=costInfoList.Find(c=>
				UiDynamicUtil.GetCtlValue(c,YBZhuYuanPatient.BEN_ZYBRXX_DJH)+""
				==
				""+UiDynamicUtil.GetCtlValue(selectRec,YBZhuYuanPatient.BEN_ZYBRXX_DJH));
				if (cost0!=null) {
					hisRec.CostInfo = cost0;
					hisRec.medListCodg = cost0.medListCodg;
				}else{
					// A missing match stops the upload, showing the message in the list and, if
					// open, the dialog.
					ShowErrorMsg("折扣比例为0不能进行收费操作", IconType.Error);
					yiDianFragment?.Model.ShowErrorMsg("折扣比例为0不能进行收费操作", IconType.Error);	
					return;
				}
			}
			string pendingText = selectRec.fixmedinsNo;
			hisRec.fixmedinsBchno = selectRec.fixmedinsBchno;
			hisRec.selRetnCnt = selectRec.selRetnCnt;
			hisRec.trdnFlag = selectRec.trdnFlag;
			hisRec.valiFlag = selectRec.valiFlag + "";
			hisRec.selRetnTime = selectRec.selRetnTime;
			hisRec.createTime = selectRec.createTime?.ToString(HisFormatConst.DATE_TIME_FMT);
			// Trace codes are loaded only when the record has none yet; a list still null
			// afterwards becomes empty below.
			if (selectRec.tracCodeList == null) {
				await LoadTracCodes(Category, selectRec);
			}
			List<object> yaoPingTempList = (List<object>)selectRec.tracCodeList ?? new List<object>();
			hisRec.TracCodeList = yaoPingTempList;
			var tracCodgSet = new HashSet<string>();
			foreach (dynamic item in yaoPingTempList)
			{
				tracCodgSet.Add(item.drugTracCodg);
			}
			hisRec.drugTracCodgSet = tracCodgSet;
			if (YaoPingTranCountMap.ContainsKey(pendingText))
			{
				hisRec.tranCount = YaoPingTranCountMap[selectRec.fixmedinsNo];
				// When trdnFlag is YES, rel is the full selRetnCnt; otherwise it is selRetnCnt
				// divided by tranCount, e.g. 30 and 10 give 3. Both rel and relNum fall back to 1
				// when they come out as 0.
				hisRec.rel = ConstBool.YES.Equals(hisRec.trdnFlag) ? hisRec.selRetnCnt : hisRec.selRetnCnt / hisRec.tranCount.Value;
				hisRec.rel = hisRec.rel == 0 ? 1 : hisRec.rel;
				hisRec.relNum = hisRec.selRetnCnt / hisRec.tranCount.Value;
				hisRec.relNum = hisRec.relNum == 0 ? 1 : hisRec.relNum;
			}
			dynamic wisRec = this.QueryPatientUploadRec(pendingValue, selectRec);
			var url = "";
			var validUploadCostList = new List<JObject>();
			//遍历一下获取收费记录中的追溯码列表加入到上传记录中
			var tracCodg3513 = new HashSet<string>();
			try
			{
				// An empty medListCodg makes this first 3513 query cover the whole record rather
				// than one item.
				wisRec["medListCodg"] = "";
				wisRec["Ben_ZYBRXX_DJH"] = selectRec.djh;
				url = ybPlug.Query3513Data(wisRec);
				if (!string.IsNullOrEmpty(url))
				{
					var retnJsonArr = JsonConvert.DeserializeObject<JArray>(url);
					JObject wisRec3513 = null;
					for (int k = 0; k < retnJsonArr.Count; k++)
					{
						var item = (JObject)retnJsonArr[k];
						// Only rows with valiFlag YES count, and ybRec1 takes its fields from the
						// last such row.
						if (ConstBool.YES.Equals(item.Value<string>("valiFlag")))
						{
							validUploadCostList.Add(item);
							wisRec3513 = item;
							tracCodg3513.Add(item.Value<string>("fixmedins_code"));
						}
					}
					if (wisRec3513 != null)
					{
						var code = wisRec3513.Value<string>("medListCodg");
						var fixmedinsNo3513 = wisRec3513.Value<string>("fixmedins_code");
						
						ybRec1.fixmedinsBchno = fixmedinsNo3513;
						ybRec1.medListCodg = code;
						ybRec1.valiFlag = wisRec3513.Value<string>("valiFlag");
						ybRec1.selRetnCnt = wisRec3513.Value<int>("selRetnCnt");
						ybRec1.trdnFlag = wisRec3513.Value<string>("trdnFlag");
						ybRec1.selRetnTime = wisRec3513.Value<string>("selRetnTime");
						ybRec1.createTime = wisRec3513.Value<string>("createTime");
					}
				}
			}
			catch (Exception ex)
			{
				// A failure is shown to the user and the run continues with whatever rows were
				// gathered before it.
				WdWinUtils.Alert("读取已上传的信息时出现问题" + ex.Message, "错误");
			}
			ybRec1.validUploadCostList = validUploadCostList;
			//判断下记录是否已上传
			if (ConstBool.YES.Equals(ybRec1.valiFlag))
			{
				var TracCodg3513 =new List<JObject>();
				// Each valid row whose trdnFlag matches the selected record's is queried again by
				// its own medListCodg to fetch its trace-code rows.
				foreach (var item in (validUploadCostList.Where(m=>(m["trdnFlag"]+"")
					.Equals(UiDynamicUtil.GetCtlValue(selectRec,"trdnFlag")+""))))
				{
					IDictionary<string, object> rec3513 = this.Create3513Params(pendingValue, selectRec);
					rec3513["Ben_ZYBRXX_DJH"] = selectRec.djh;
					rec3513["medListCodg"] =(string) item.Value<string>("medListCodg");
					url = ybPlug.Query3513Data(rec3513);
					if (!string.IsNullOrEmpty(url))
					{
						var retnJsonArr = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JArray>(url);
						for (int k = 0; k < retnJsonArr.Count; k++)
						{
							TracCodg3513.Add((JObject)retnJsonArr[k]);
						}
					}
				}				
				if (TracCodg3513.Any()) {
					var drugTracCodgSet = new HashSet<string>();
					var validUploadCostList1 = new List<JObject>();
					for (int i = 0; i < TracCodg3513.Count; i++)
					{
						var item = TracCodg3513[i];
						string fixmedinsCode3513 = (string)item.Value<string>("fixmedins_code");
						string valiFlag3513 = (string)item.Value<string>("valiFlag");
						string drugTracCodg3513 = (string)item.Value<string>("drugTracCodg");
						if (tracCodg3513.Contains(fixmedinsCode3513) && ConstBool.YES.Equals(valiFlag3513))
						{
							validUploadCostList1.Add(item);
							drugTracCodgSet.Add(drugTracCodg3513);
						}
					}
					ybRec1.TracCodg3513 = validUploadCostList1;
					ybRec1.drugTracCodgSet = drugTracCodgSet;
				}
			}
			// The dialog is built once per opening. Closing it refreshes the list and releases it.
			if (yiDianFragment == null)
			{
				yiDianFragment = new GzOrg3505YiDianFgm();
				var fragmentDialogWindow = new FragmentDialogWindow(yiDianFragment, null);
				// Clearing yiDianFragment on close lets the next Upload build a new dialog.
				fragmentDialogWindow.Closed += delegate
				{
					yiDianFragment = null;
					this.QueryWisData();
				};
				fragmentDialogWindow.Show();
			}
			yiDianFragment.Model.SetRec(hisRec, ybRec1);
			// The reupload handler reruns this whole method, which reuses the same dialog while it
			// is still open.
			yiDianFragment.Model.ReuploadEvent = async () => await Upload();
			yiDianFragment.Model.Title = string.Format("病人【{0}】(第{1})次结算明细上传记录修改", (object)selectRec.patientName, (object)selectRec.fixmedinsNo);
		}
	}
}
