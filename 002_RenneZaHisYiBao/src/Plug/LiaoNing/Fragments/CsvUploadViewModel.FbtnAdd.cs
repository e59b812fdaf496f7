/*
 * Reads the items for EmeByValue from the server broker and reshapes them into the nested
 * dictionaries of a request parameter. Item and sample fields go into two parallel lists, one
 * image entry is added, and all three are packed with account, organization and operator settings
 * into a YBParam.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

using RenneZa.Emr.Models;



namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CsvUploadViewModel : ListViewModel<object>
    {
        private async void FbtnAdd() {
			
			TArrayList<DbItem> res;
			// When SickerItems is set, only page 1 of PageSize items is read; otherwise the whole
			// list for EmeByValue is requested.
			if(SickerItems != null)
			    res = await DataMgr.SvrBroker.ReadItemListAsync(EmeByValue, 1, PageSize);
			else
				res = await DataMgr.SvrBroker.ReadItemListAsync(EmeByValue);	
			
			var iteminfoDict = new List<IDictionary<string, object>>();
			foreach(var item in res){
				
				iteminfoDict.Add(new Dictionary<string,object>{
						{"zxmlx", item.ItemCode},
						{"zxmc", item.ItemName},
						{"xmbh", item.ItemId},
						{"xmjg", item.ItemPrice},
						{"xmsl", item.ItemCnt},
						{"xmty_rq", item.CreateTime},
						{"ksbm", item.RecheckProg} //申请科室代码
					});

			}
			
			var sampleinfoDict = new List<IDictionary<string, object>>();
			// A second pass over the same result, so sample entries line up one-to-one and in
			// order with the item entries.
			foreach(var item in res){
				sampleinfoDict.Add(new Dictionary<string, object>{
						{"zxmc", item.ItemName},
						{"zxmlx", item.ItemCode},
						{"ybbm", item.SampleCode},
						{"ybmc", item.SampleName},
						{"yblb", item.SampleType}
					});
			}
			
			var imageinfoDict = new List<IDictionary<string, object>>();
			// The one-element array makes this loop run exactly once, giving a single image entry.
			foreach(var item in new string[1]){
				imageinfoDict.Add(new Dictionary<string, object>{
						{"sbid", 15436292},
						{"tpmc", "BA2BAB0ADA1551606.aef"},
						{"tpmcsm", "XXX"},
						{"tpnr", "iVBORwPbvJx9dUObmQodFE19ZntIOySupxNEsfbqfEFSlvN"},
						{"tplie", "XXX"},
						{"tpgeshi", "XXX"},
						{"tplx", "XXX"},
						{"tplj", "IMAGE/4314"},
						{"cjsj", "20170721093801"}
					});
			}
			
			// sqid joins the prefix 4501, the same value as ApplyType, with InvId; an InvId of 37
			// gives "450137".
			var param = new YBParam{
				BillCode = "rq454653fffw",
				ApplyType= 4501,
				QueryType = (int)DataMgr.SiXnyMgr.siPlugMgr.mediplatform_set,
				Data = new Dictionary<string, object>
				{
					{"grbh", SiGuaCfg.si_accountno},
		            {"jgbm", SiGuaCfg.siPlugMgr.org_code},
		            {"jbr", SiGuaCfg.siPlugMgr.si_operator},
		            {"sqid", $"4501{EmeByValue.InvId}"},
					{"iteminfo", iteminfoDict},
                    {"sampleinfo", sampleinfoDict},
                    {"imageinfo", imageinfoDict}		
				}
		   }; 
		}
    }
}
