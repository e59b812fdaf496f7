/*
 * Loads the newborns recorded for a childbirth, and saves and reports a newborn's birth-defect
 * record. QueryBabyInfos fetches the babies by the birth's Uuid, fills BabyDatas and a
 * Uuid-to-BirthNo map, and keeps BabyLoaded false while it works. UploadCDC first saves the
 * selected defect row through an insert or update service call. It then builds a JSON report from
 * the mother, baby and defect fields, sends it with DefaultWdMCCSClient, and logs the outcome
 * through another service call. UploadCDC finds the baby in BabyDatas, so the babies must be
 * loaded before an upload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.Busi.MCCS;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request;
using static RenneZa.Common.Util.DateTimeUtil;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
	public partial class WomanChildBirthFragmentVM : ModalViewModel
	{

		public async void LoadBabyInfos()
		{
			// Without a Uuid there is nothing to query, so the current BabyDatas stay as they are.
			if (string.IsNullOrEmpty(ChildBirth.Uuid))
			{
				return;
			}
			await QueryBabyInfos();
		}

		public async Task QueryBabyInfos()
		{
			try
			{
				// If the request throws, BabyLoaded stays false and the collections keep their
				// previous values.
				BabyLoaded = false;
				var babies = await Renneza.Service.Client.ServiceRequestV2.Post(Constant.METHOD_QUERY_BABY)
					.Arg("UUID", ChildBirth.Uuid)
					.RequestList<WomanChildBaby>();

				// Keys are baby Uuid and values are BirthNo. Add throws on a duplicate Uuid, which
				// goes to the catch and leaves the load unfinished.
				var birthNos = new Dictionary<object, object>();
				foreach (var baby in babies ?? new List<WomanChildBaby>())
				{
					// Rows that came from the server are flagged as already saved.
					baby.HaveSaved = true;
					birthNos.Add(baby.Uuid, baby.BirthNo);
				}
				// A null result gives an empty collection rather than null.
				BabyDatas = new ObservableCollection<WomanChildBaby>(babies ?? new List<WomanChildBaby>());
				BirthNoDatas = birthNos;
				BabyLoaded = true;
			}
			catch (Exception ex)
			{
				WdWinUtils.Alert(ex.Message);
			}
		}

		/// <summary>
		/// async void, so callers cannot await it. Exceptions are caught inside and shown as
		/// alerts.
		/// </summary>
		public async void UploadCDC()
		{
			try
			{

				string error = "";
				bool isAdd = false;
				var defectRow = BabyDefectRow;
				// An unsaved row is inserted, but it is refused if BabyDefectDatas already has a
				// row for the same baby. This limits each baby to one inserted defect record.
				if (!defectRow.HaveSaved)
				{
					isAdd = true;

					if (BabyDefectDatas.FirstOrDefault(d => d.BABY_UUID == defectRow.BABY_UUID) != null)
					{
						WdWinUtils.Alert("当前新生儿已上传畸形数据,请编辑后进行修改");
						return;
					}
				}
				// The service name is SERVICE_EXEC joined with the insert or update method. The
				// returned int is not used.
				var data = await Renneza.Service.Client.ServiceRequestV2.Post(Constant.SERVICE_EXEC + (isAdd ? Constant.METHOD_INSERT_CDC : Constant.METHOD_UPDATE_CDC))
					.Json()
					.AddDataValues(defectRow, false)
					.RequestOne<int>();

				// The row is marked saved before the report is sent, so a failed report is not
				// inserted again; the next upload of this row uses update.
				defectRow.HaveSaved = true;
				WdWinUtils.Alert("上传成功");
				try
				{
					// If the baby is not in BabyDatas, currBaby is null and reading its fields
					// throws. The inner catch then records this as a report failure.
					var currBaby = BabyDatas.FirstOrDefault(d => d.Uuid == defectRow.BABY_UUID);
					int age;
					var brAge = HisUtils.GetBrAge(ChildBirth.Birthday, out age);
					var nation = Constant.Nation + ChildBirth.Nation;
					// Keeps the last two characters of the joined text. A one-character Nation is
					// therefore preceded by the last character of Constant.Nation, and a longer
					// one is cut to its final two.
					nation = nation.Substring(nation.Length - 2);
					// The client uses the system token, while the request carries the defect
					// token.
					var client = new DefaultWdMCCSClient(His.his.GzWomanChildUrl, His.his.GzWomanChildSysToken);
					BelviVexMCCSDeliveryDefectRequest req = new BelviVexMCCSDeliveryDefectRequest(His.his.GzWomanChildDefectToken);
					// The three free-text type and description fields are sent as empty strings
					// when they are null.
					req.Data = new JObject
					{
						{"UUID",JToken.FromObject( defectRow.UUID)},//唯一主键
						{"BABY_UUID",JToken.FromObject( defectRow.BABY_UUID)},//新生儿UUID
						{"HOSPITAL_CODE",JToken.FromObject(His.his.UUID)},//医院编码
						{"ZYH",JToken.FromObject(ChildBirth.InpatientMedicalNo)},//住院号
						{"XM",JToken.FromObject(ChildBirth.Name)},//姓名
						{"MZ",JToken.FromObject(nation)},//民族
						{"CSRQ",JToken.FromObject(ChildBirth.Birthday.ToString(DateFormatLong))},//出生日期
						{"BRNL",JToken.FromObject(brAge)},//年龄
						{"LXDH",JToken.FromObject(ChildBirth.Telphone )},
						{"HYCS",JToken.FromObject(ChildBirth.PregnancyCount)},
						{"FMCS",JToken.FromObject(ChildBirth.BirthCount)},
						{"FBRQ",JToken.FromObject(currBaby.BirthDate.ToString(DateFormatLong))},
						{"SJYZSZD",JToken.FromObject(ChildBirth.GestationalWeek)},
						{"SJYZSZX",JToken.FromObject(ChildBirth.GestationalDay)},
						{"TZ",JToken.FromObject(currBaby.Weight )},
						{"CSFMSLLSD",JToken.FromObject(ChildBirth.DeliveryBabyCount)},
						{"XSEXB",JToken.FromObject(currBaby.Sex)},
						{"CSQK",JToken.FromObject(currBaby.BirthResult )},
						{"WNJX",JToken.FromObject(defectRow.WNJX)}, 
						{"JZL",JToken.FromObject( defectRow.JZL )},
						{"NPC",JToken.FromObject( defectRow.NPC )},
						{"NJS",JToken.FromObject( defectRow.NJS )},
						{"ELZ",JToken.FromObject( defectRow.ELZ )},
						{"ELZH",JToken.FromObject( defectRow.ELZH )},
						{"ELY",JToken.FromObject( defectRow.ELY )},
						{"CLZ",JToken.FromObject( defectRow.CLZ )},
						{"CLZH",JToken.FromObject( defectRow.CLZH )},
						{"CLY",JToken.FromObject( defectRow.CLY )},
						{"CELZ",JToken.FromObject( defectRow.CELZ )},
						{"CELZH",JToken.FromObject( defectRow.CELZH )},
						{"CELY",JToken.FromObject( defectRow.CELY )},
						{"XEZ",JToken.FromObject( defectRow.XEZ )},
						{"XEY",JToken.FromObject( defectRow.XEY )},
						{"ZEQTJX",JToken.FromObject( defectRow.ZEQTJX )},
						{"YEQTJX",JToken.FromObject( defectRow.YEQTJX )},
						{"SDFBXZ",JToken.FromObject( defectRow.SDFBXZ )},
						{"WG",JToken.FromObject( defectRow.WG )},
						{"NDXL",JToken.FromObject( defectRow.NDXL )},
						{"PGWF",JToken.FromObject( defectRow.PGWF )},
						{"MTNFZZ",JToken.FromObject( defectRow.MTNFZZ )},
						{"MTNFZY",JToken.FromObject( defectRow.MTNFZY )},
						{"DSZZ",JToken.FromObject( defectRow.DSZZ )},
						{"DSZY",JToken.FromObject( defectRow.DSZY )},
						{"DJZZ",JToken.FromObject( defectRow.DJZZ )},
						{"DJZY",JToken.FromObject( defectRow.DJZY )},
						{"BSZZ",JToken.FromObject( defectRow.BSZZ )},
						{"BSZY",JToken.FromObject( defectRow.BSZY )},
						{"BJZZ",JToken.FromObject( defectRow.BJZZ )},
						{"BJZY",JToken.FromObject( defectRow.BJZY )},
						{"SZZ",JToken.FromObject( defectRow.SZZ )},
						{"SZY",JToken.FromObject( defectRow.SZY )},
						{"XZZ",JToken.FromObject( defectRow.XZZ )},
						{"XZY",JToken.FromObject( defectRow.XZY )},
						{"XTXGS",JToken.FromObject( defectRow.XTXGS )},
						{"QPC",JToken.FromObject( defectRow.QPC )},
						{"FL",JToken.FromObject( defectRow.FL )},
						{"LTST",JToken.FromObject( defectRow.LTST )},
						{"TSZHZ",JToken.FromObject( defectRow.TSZHZ )},
						{"XTXXZB",JToken.FromObject( defectRow.XTXXZB )},
						{"XTXXZBLX",JToken.FromObject( defectRow.XTXXZBLX ??"")},
						{"QTQX",JToken.FromObject( defectRow.QTQX )},
						{"QTQXMS",JToken.FromObject( defectRow.QTQXMS  ??"")},
						{"FS",JToken.FromObject( defectRow.FS )},
						{"BDGR",JToken.FromObject( defectRow.BDGR )},
						{"BDGRLX",JToken.FromObject( defectRow.BDGRLX?? "")},
						{"TNB",JToken.FromObject( defectRow.TNB )},
					};
					// Execute runs synchronously inside this async method.
					var response = client.Execute(req);
					if (response.IsError)
					{
						WdWinUtils.Alert(response.ErrorMsg);
						error = "报卡失败," + response.ErrorMsg;
					}
					else
					{
						WdWinUtils.Alert("报卡成功");
					}
				}
				catch (Exception ex)
				{
					error = "报卡失败," + ex.Message;
					WdWinUtils.Alert(error);
				}
				// On success error is still empty, so any earlier RequestError is cleared.
				defectRow.RequestError = error;
				//日志表记录
				try
				{
					// The log call is not awaited, and any exception it throws is ignored. It
					// stores the row UUID with the error text, which is empty on success.
					Renneza.Service.Client.ServiceRequestV2.Post(Constant.METHOD_INSERT_CDC_RESULT)
												  .Arg("UUID", defectRow.UUID)
												  .Arg("REQUEST_ERR", error)
												  .Request("", true, 1);
				}
				catch (Exception)
				{
				}
			}
			catch (Exception ex)
			{
				// Reached when the save request fails. The row then stays unsaved and no report is
				// sent.
				WdWinUtils.Alert(ex.Message);
			}
		}
		
	}
}
