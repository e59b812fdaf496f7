using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Effects;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.MCCS;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using RenneZa.ThirdParty.Api.Util;
using Renneza.Service.Client;
using RenneZa.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;

    public partial class WomanChildBirthFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Saves the delivery record, then reports it to the regional platform. Validation failures
        /// return before anything is saved. An upload failure after a successful save does not undo
        /// the save. It is only shown, kept on the record and sent on.
        /// </summary>
        public async void UploadWomanChildBirth()
        {
            // Stays empty when the upload succeeds, so an empty string means "no upload error"
            // both in RequestError and in the error report below.
            string yunResult = "";
            bool isNew = false;

            try
            {
                // An empty Uuid marks a record never saved. The new Uuid is assigned before saving
                // so the same value is sent as operationid after the Addition call.
                if (string.IsNullOrEmpty(ChildBirth.Uuid))
                {
                    isNew = true;
                    ChildBirth.Uuid = UuidHelper.NewUuid().ToString();
                }

                // A new record is looked up by the current doctor and an existing one by its
                // creator. The operator name and ID sent upstream are therefore always the
                // creator's.
                var info = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, new Dictionary<string, object>()
                {
                    { "Id", isNew ? His.his.DoctorId.ToString() : ChildBirth.CreateUser },
                }, "");

                if (info == null || info.Count == 0)
                {
                    WdWinUtils.Alert("俯易云认证：未获取到医生信息,请联系医院管理员维护", "提示");
                    return;
                }

                // Only the first matching doctor row is used.
                dynamic infoitem = info[0];

                // Editing someone else's record only shows a notice and does not stop the save.
                if (!isNew && !His.his.DoctorId.ToString().Equals(ChildBirth.CreateUser))
                {
                    WdWinUtils.Alert($"该分娩记录由{infoitem.Name}创建", "提示");
                }

                // The household address is '#'-separated as province#city#district, for example
                // "P#C#D". Fewer than three parts is rejected before any lookup indexes into it.
                if (ChildBirth.HouseholdRegister.Split('#').Length < 3)
                {
                    WdWinUtils.Alert("户口地址格式错误,请规范填写", "提示");
                    return;
                }

                dynamic ProvinceCode = HisLocalCacheUtil.FindAddressByLevelName("省", ChildBirth.HouseholdRegister.Split('#')[0]);
                if (ProvinceCode == null)
                {
                    WdWinUtils.Alert("户口地址解析错误，请规范填写户口地址", "提示");
                    return;
                }
                dynamic CityCode = HisLocalCacheUtil.FindAddressByLevelName("市", ChildBirth.HouseholdRegister.Split('#')[1]);
                if (CityCode == null)
                {
                    WdWinUtils.Alert("户口地址解析错误，请规范填写户口地址", "提示");
                    return;
                }
                // Each part must resolve at its own level in the local address cache. The first
                // part that fails stops the save, and nothing has been posted yet.
                dynamic CountryCode = HisLocalCacheUtil.FindAddressByLevelName("区", ChildBirth.HouseholdRegister.Split('#')[2]);
                if (CountryCode == null)
                {
                    WdWinUtils.Alert("户口地址解析错误，请规范填写户口地址", "提示");
                    return;
                }

                // The home address needs five '#'-separated parts:
                // province#city#district#street#community. Each is resolved in that order.
                if (ChildBirth.HomeAddress.Split('#').Length < 5)
                {
                    WdWinUtils.Alert("家庭地址格式错误,请规范填写", "提示");
                    return;
                }

                dynamic HomeProvinceCode = HisLocalCacheUtil.FindAddressByLevelName("省", ChildBirth.HomeAddress.Split('#')[0]);
                if (HomeProvinceCode == null)
                {
                    WdWinUtils.Alert("家庭地址解析错误，请规范填写家庭地址", "提示");
                    return;
                }
                dynamic HomeCityCode = HisLocalCacheUtil.FindAddressByLevelName("市", ChildBirth.HomeAddress.Split('#')[1]);
                if (HomeCityCode == null)
                {
                    WdWinUtils.Alert("家庭地址解析错误，请规范填写家庭地址", "提示");
                    return;
                }
                dynamic HomeCountryCode = HisLocalCacheUtil.FindAddressByLevelName("区", ChildBirth.HomeAddress.Split('#')[2]);
                if (HomeCountryCode == null)
                {
                    WdWinUtils.Alert("家庭地址解析错误，请规范填写家庭地址", "提示");
                    return;
                }
                dynamic HomecityDistrictCode = HisLocalCacheUtil.FindAddressByLevelName("街道", ChildBirth.HomeAddress.Split('#')[3]);
                if (HomecityDistrictCode == null)
                {
                    WdWinUtils.Alert("家庭地址解析错误，请规范填写家庭地址", "提示");
                    return;
                }
                dynamic HomeVillageCode = HisLocalCacheUtil.FindAddressByLevelName("社区", ChildBirth.HomeAddress.Split('#')[4]);
                if (HomeVillageCode == null)
                {
                    WdWinUtils.Alert("家庭地址解析错误，请规范填写家庭地址", "提示");
                    return;
                }

                // The Addition or Update endpoint is chosen by isNew. ChildBirth is replaced by
                // the server's copy, so every field uploaded below comes from the saved record,
                // not the form.
                ChildBirth = await Renneza.Service.Client.ServiceRequestV2.Post("/mif" + (isNew ? "/EmrWomanChildBirth/Addition" : "/EmrWomanChildBirth/Update"))
                    .Json().AddDataValues(ChildBirth, true, false).RequestOne<WomanChildBirth>("ChildBirth");

                WdWinUtils.Alert("保存成功", "提示");

                // Upload errors are caught here so they never reach the outer catch, which would
                // clear Uuid on a record that is already saved.
                try
                {
                    // Pads the nation code to exactly two characters by prefixing "0" and keeping
                    // the last two. "1" becomes "01" and "12" stays "12". A three-digit value
                    // keeps only its last two digits. An empty value leaves "0", whose Substring
                    // start is negative and throws, and that exception is reported as an upload
                    // error.
                    var husbandNationCode = "0" + ChildBirth.HusbandNation;
                    husbandNationCode = husbandNationCode.Substring(husbandNationCode.Length - 2);

                    var nationCode = "0" + ChildBirth.Nation;
                    nationCode = nationCode.Substring(nationCode.Length - 2);

                    var mccsclient = new DefaultWdMCCSClient(His.his.GzWomanChildUrl, His.his.GzWomanChildSysToken);
                    var req = new BelviVexMCCSDeliveryRecordRequest(His.his.GzWomanChildBirthToken);
                    var mccsreqdata = new JObject();
                    mccsreqdata.Add("operationid", JToken.FromObject(ChildBirth.Uuid));
                    mccsreqdata.Add("hospitalname", JToken.FromObject(His.his.HospitalName));
                    mccsreqdata.Add("operationno", JToken.FromObject(His.his.UUID));
                    mccsreqdata.Add("operatorname", JToken.FromObject(infoitem.Name));
                    mccsreqdata.Add("operatorid", JToken.FromObject(infoitem.IdNo));
                    mccsreqdata.Add("operationdate", JToken.FromObject(ChildBirth.CreateDate.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("createdate", JToken.FromObject(ChildBirth.EditDate.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("name", JToken.FromObject(ChildBirth.Name));
                    mccsreqdata.Add("sex", JToken.FromObject(2));
                    mccsreqdata.Add("birthday", JToken.FromObject(ChildBirth.Birthday.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("nation", JToken.FromObject(nationCode));
                    mccsreqdata.Add("nationality", JToken.FromObject(ChildBirth.Nationality));
                    mccsreqdata.Add("idtype", JToken.FromObject(ChildBirth.IdType));
                    mccsreqdata.Add("idcard", JToken.FromObject(ChildBirth.IdNo));
                    mccsreqdata.Add("tel", JToken.FromObject(ChildBirth.Telphone));
                    mccsreqdata.Add("phoneinprovincecode", JToken.FromObject(""));
                    mccsreqdata.Add("phoneincitycode", JToken.FromObject(""));
                    mccsreqdata.Add("phoneincountycode", JToken.FromObject(""));
                    // The household address is sent as three codes plus the raw '#' string in
                    // countyscopedetail.
                    mccsreqdata.Add("provincecode", JToken.FromObject(ProvinceCode.Code));
                    mccsreqdata.Add("citycode", JToken.FromObject(CityCode.Code));
                    mccsreqdata.Add("countyscope", JToken.FromObject(CountryCode.Code));
                    mccsreqdata.Add("countyscopedetail", JToken.FromObject(ChildBirth.HouseholdRegister));
                    mccsreqdata.Add("addressprovincecode", JToken.FromObject(HomeProvinceCode.Code));
                    mccsreqdata.Add("addresscitycode", JToken.FromObject(HomeCityCode.Code));
                    mccsreqdata.Add("addresscountycode", JToken.FromObject(HomeCountryCode.Code));
                    mccsreqdata.Add("addresscountyscope", JToken.FromObject(HomecityDistrictCode.Code));
                    // The community code goes into the "detail" field. The raw home address string
                    // goes into address.
                    mccsreqdata.Add("addresscountyscopedetail", JToken.FromObject(HomeVillageCode.Code));
                    mccsreqdata.Add("address", JToken.FromObject(ChildBirth.HomeAddress));
                    mccsreqdata.Add("couplehospital", JToken.FromObject(""));
                    mccsreqdata.Add("husbandname", JToken.FromObject(ChildBirth.HusbandName));
                    mccsreqdata.Add("husbandidtype", JToken.FromObject(ChildBirth.HusbandIdType));
                    mccsreqdata.Add("husbandidcard", JToken.FromObject(ChildBirth.HusbandIdNo));
                    mccsreqdata.Add("husbandmobile", JToken.FromObject(ChildBirth.HusbandTelphone));
                    mccsreqdata.Add("husbandbirthday", JToken.FromObject(ChildBirth.HusbandBirthday.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("husbandnational", JToken.FromObject(husbandNationCode));
                    mccsreqdata.Add("husbandnationality", JToken.FromObject(ChildBirth.HusbandNationality));
                    mccsreqdata.Add("husband", JToken.FromObject(ChildBirth.HusbandName));
                    mccsreqdata.Add("husbandtel", JToken.FromObject(ChildBirth.HusbandTelphone));
                    mccsreqdata.Add("riskflag", JToken.FromObject(ChildBirth.RiskFlag));
                    mccsreqdata.Add("risklevel", JToken.FromObject(ChildBirth.RiskLevel));
                    mccsreqdata.Add("issueflag", JToken.FromObject(ChildBirth.RiskVioletFlag));
                    mccsreqdata.Add("gravidity", JToken.FromObject(ChildBirth.PregnancyCount));
                    mccsreqdata.Add("parity", JToken.FromObject(ChildBirth.BirthCount));
                    mccsreqdata.Add("gestationalweek", JToken.FromObject(ChildBirth.GestationalWeek));
                    mccsreqdata.Add("gestationalday", JToken.FromObject(ChildBirth.GestationalDay));
                    mccsreqdata.Add("lastmenstruationdate", JToken.FromObject(ChildBirth.LastMenstruation.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("deliveryplacetype", JToken.FromObject(ChildBirth.DeliveryPlaceType));
                    mccsreqdata.Add("deliveryway", JToken.FromObject(ChildBirth.DeliveryMode));
                    mccsreqdata.Add("deliverydate", JToken.FromObject(ChildBirth.DeliveryDate.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("analgesicflag", JToken.FromObject(ChildBirth.AnalgesicFlag));
                    mccsreqdata.Add("criticalflag", JToken.FromObject(ChildBirth.CriticalFlag));
                    mccsreqdata.Add("babynumber", JToken.FromObject(ChildBirth.DeliveryBabyCount));
                    mccsreqdata.Add("patientid", JToken.FromObject(ChildBirth.InpatientMedicalNo));
                    mccsreqdata.Add("patienttype", JToken.FromObject(""));
                    mccsreqdata.Add("paytype", JToken.FromObject(""));
                    mccsreqdata.Add("payacccode", JToken.FromObject(""));
                    mccsreqdata.Add("midwife", JToken.FromObject(ChildBirth.Midwife));
                    mccsreqdata.Add("midwifeheadcode", JToken.FromObject(""));
                    mccsreqdata.Add("doctorname", JToken.FromObject(""));
                    mccsreqdata.Add("doctorheadcode", JToken.FromObject(""));
                    mccsreqdata.Add("reviewer1", JToken.FromObject(""));
                    mccsreqdata.Add("reviewer2", JToken.FromObject(""));
                    mccsreqdata.Add("reviewer3", JToken.FromObject(""));
                    mccsreqdata.Add("doctorheadurl", JToken.FromObject(""));
                    mccsreqdata.Add("reviewer1headurl", JToken.FromObject(""));
                    mccsreqdata.Add("reviewer2headurl", JToken.FromObject(""));
                    mccsreqdata.Add("reviewer3headurl", JToken.FromObject(""));
                    mccsreqdata.Add("midwifeheadurl", JToken.FromObject(""));
                    mccsreqdata.Add("offerheadurl", JToken.FromObject(""));
                    mccsreqdata.Add("couplenameendtwo", JToken.FromObject(""));
                    mccsreqdata.Add("couplenameendthree", JToken.FromObject(""));
                    mccsreqdata.Add("couplenameendfour", JToken.FromObject(""));
                    mccsreqdata.Add("hbsag", JToken.FromObject(ChildBirth.HBSAG));
                    mccsreqdata.Add("hiv", JToken.FromObject(ChildBirth.HIV));
                    mccsreqdata.Add("tp", JToken.FromObject(ChildBirth.TP));
                    mccsreqdata.Add("deliverycode", JToken.FromObject(ChildBirth.DeliveryCode));
                    mccsreqdata.Add("deliveryplaceexttype", JToken.FromObject(ChildBirth.DeliveryPlaceExtType));
                    mccsreqdata.Add("firstcreatedate", JToken.FromObject(ChildBirth.FirstCreateDate.ToString(DateTimeUtil.DateFormatLong)));
                    mccsreqdata.Add("Isscan", JToken.FromObject(1));

                    req.Data = mccsreqdata;

                    var mccsres = mccsclient.Execute(req);
                    // A platform-side rejection and a thrown exception both end up as a prefixed
                    // message in yunResult.
                    if (mccsres.IsError)
                    {
                        yunResult = "俯易云认证:" + mccsres.ErrorMsg;
                        WdWinUtils.Alert(yunResult, "提示");
                    }
                    else
                    {
                        WdWinUtils.Alert("上传成功", "提示");
                    }
                }
                catch (Exception ex)
                {
                    yunResult = "俯易云认证:" + ex.Message;
                    WdWinUtils.Alert(yunResult, "提示");
                }

                // Only set on the in-memory record returned by the save. This method does not save
                // it again.
                ChildBirth.RequestError = yunResult;

                try
                {
                    // Sent after every successful save, with an empty ErrorText when the upload
                    // worked. Failures are swallowed so this report cannot change what the user
                    // was told.
                    ServiceRequestV2.Post("/mif/app/inter/Exec/zhongshan/Request2yj?type=1")
                    .Arg("PatientCode", ChildBirth.PatientCode)
                    .Arg("ErrorText", yunResult)
                    .Request("", true, 1);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                // Reached only when a lookup or the save itself throws. Clearing Uuid of a new
                // record makes the next attempt post to Addition again. A record that was loaded
                // with an existing Uuid keeps it.
                if (isNew)
                {
                    ChildBirth.Uuid = "";
                }
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

    }
}
