/*
 * Fills the outpatient registration form from an identity card number, resets the form to its
 * defaults, and loads one page of registration records. GetBrInfo checks Zjhm and derives the
 * birth date, sex, age and age unit from it. It then asks the service for a stored visit record to
 * fill in the contact fields. When the hospital's Guizhou health-code flag is set, a health-code
 * lookup then overwrites the name, sex, address and phone. All three methods are async void, so
 * callers cannot await their completion.
 */
using System;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.GzHealthCode;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        //获取病人信息
		public async void GetBrInfo() {
			var idenRes = HisUtils.CheckIdentityCardNumber(Zjhm);
			if(idenRes.IsSuccess) {
				Csrq = DateTime.Parse(idenRes.BirthDate);
				CachedBaseDict dict = Sex.FirstOrDefault(sex => sex.Name == idenRes.Sex);
				SelectedSex = dict ?? Sex?[0];

				int ageUnit = 1;
				dict = null;
				Age = HisUtils.GetBrAge(Csrq, out ageUnit);
				// The age unit is only used when positive, e.g. 2 selects the Nldw entry whose Id
				// is "2"; otherwise the first entry is used.
				if(ageUnit > 0) {
					dict = Nldw?.FirstOrDefault((nldw) => nldw.Id == ageUnit + "");
				}
				SelectedNldw = dict ?? Nldw?[0];
				MzJzRec rec = await ServiceRequestV2.Get(ControllerKey.GetMzJzRec)
				.Arg(AttributeKey.HospitalCode, Common.His.his.HospitalCode)
				.Arg(AttributeKey.Zjhm, Zjhm)
				.RequestOne<MzJzRec>(ApiPath.GetMzJzRec);
				if(rec != null) {
					Lxr = rec.LinkMan;
					// A phone number already entered is kept only if its trimmed length is 11; a
					// null or other value is replaced by the stored one.
					if(Lxdh?.Trim().Length != 11) {
						Lxdh = rec.TelPhone;
					}
					Jtdz = rec.Address;
				}
			}
			if(Common.His.his.IsGuiZhouHealthCode) {

				HealthCodeVerifyResponse rec = await HealthCodeUtil.FindGzHealthCodeById(Zjhm);
				if(rec != null) {
					Brxm = rec.Name;
					// Sex comes from the identity check result, not from the health-code response.
					SelectedSex = Sex.FirstOrDefault(sex => sex.Name == idenRes.Sex);
					Jtdz = rec.Address;
					Lxdh = rec.Mobilephone;
				}
			}

		}

		//清理到初始状态
		public async void Clear() {
			Ylzh = "";
			Brxm = "";
			Csrq = DateTime.Now;
			Age = "0";
			Jtdz = "";
			Zjhm = "";
			Lxdh = "";
			Lxr = "";
			SelectedSex = Sex == null ? null : Sex[0];
			SelectedNldw = Nldw == null ? null : Nldw?[0];
			SelectedDjlx = Djlx == null ? null : Djlx[0];
			SelectedGhlx = Ghlx == null ? null : Ghlx[0];
			SelectedJzzt = Jzzt == null ? null : Jzzt[0];
			SelectedPayType = PayType == null ? null : PayType[0];
			// Fphm changes only after this awaited call returns, so the other fields are already
			// reset by then.
			string newFPhm = await CommUtil.GetFPcode((short)SysConstant.MZ);
			Fphm = newFPhm;
			IsRvisit = false;
			SelectedDept =  null;
			DeptText = null;
			SelectedDoctor = null;
			DoctorText = null;
			ICDCode = null;
			ICDName = null;
			SelZhiYeValue = ZhiYeDict?.First().Key.ToString();
			SelZhiYeIndex = 0;
			SelNation = NationDict?.First().Key;
			if(CountryDict != null && CountryDict.Count > 0) {
				SelCountry = "0001";
			}
			NativePlace = null;
			SelMarrry = null;
			SelWorkUnit = null;
		}

		//查询
		public async void QueryMzRegsiter() {
			try {
				Loading?.Show("正在查询");
				var djrqB = StartTime.ToString(DateTimeUtil.DateFormatStart);
				var djrqE = EndTime.ToString(DateTimeUtil.DateFormatEnd);
				// A null SelectedCzy yields null, which czy + "" turns into an empty string.
				dynamic czy = ((dynamic)SelectedCzy)?.Value;
				// A blank key sends an empty string; "Zhang" becomes "*Zhang*".
				var keyValue = string.IsNullOrWhiteSpace(QueryKey) ? "" : $"*{QueryKey}*";
				var res = await MzRegisterInfoApi.ListMzRegisterInfo(
					djrqB,
					djrqE,
					Common.His.his.HospitalCode,
					czy + "",
					keyValue,
					PageSize.ToString(),
					PageIndex.ToString()
				);
				PageTotal = res.TotalRecord();
				MzRegisterList = res.PageList<MzRegisterInfo>();
			} catch(Exception e) {
				// Errors are shown to the user, and the finally block hides the loading indicator
				// either way.
				Messager?.Error($"查询出错，消息:{e.Message}");
			} finally {
				Loading?.Hide();
			}
		}
	}
}
