/*
 * Fills the view model for the childbirth registration fragment: InitData waits for the local HIS
 * cache, turns cached dictionary groups into Id-to-Value lookup tables for the form's choice
 * lists, then loads the childbirth record from the service. If the service returns no record, it
 * builds one from the patient's inpatient registration. Only after that does it create the save
 * and add commands. LoadBabyDefectInfo depends on that record: it needs ChildBirth to have a Uuid,
 * makes sure the baby list is loaded, then fetches the defect entries. Failures in either method
 * are caught and shown in an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public partial class WomanChildBirthFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions. Any failure,
        /// including a duplicate key in a ToDictionary call, jumps to the alert. ChildBirth and the
        /// commands are then left as this method had set them.
        /// </summary>
        public async void InitData()
        {
            try
            {
                // The LoadTableData and LoadGroupData calls below read the local cache, so they
                // must wait until it has finished loading.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                List<object> sexs = HisLocalCacheUtil.LoadTableData("his_direct_node[dict]", new Dictionary<string, object>()
                {
                    {"['_grp']","emr_birth_infant_gender"}
                });
                // The list is typed as List<object>, so each item is cast to dynamic to reach Id
                // and Value.
                this.SexDatas = sexs.ToDictionary(item => (item as dynamic).Id, item => (item as dynamic).Value);
                //获取婴儿健康状态
                var healths = HisLocalCacheUtil.LoadTableData("his_direct_node[dict]", new Dictionary<string, object>()
                {
                    {"['_grp']","emr_birth_health_status"}
                });
                this.HealthStatusDatas = healths.ToDictionary(item => item.Id, item => item.Value);
                //获取国籍
                var nation = HisLocalCacheUtil.LoadTableData("his_direct_node[dict]", new Dictionary<string, object>()
                {
                    {"['_grp']","emr_ext_nation"}
                });
                // Unlike the other tables, this one is keyed by Code rather than Id.
                var nations = nation.ToDictionary(item => item.Code, item => item.Value);

                // Remove does nothing for a key that is absent. The indexer assignments below add
                // each entry or overwrite it, so these edits cannot throw.
                nations.Remove("1");
                nations.Remove("2");
                nations["1001"] = "埃塞俄比亚";
                nations["C1"] = "URSS";
                this.NationDatas = nations;//his_direct_node[dict]

                // The list is kept in a local as well as a dictionary, because the fallback branch
                // below matches against it.
                var nationalitys = HisLocalCacheUtil.LoadGroupData("emr_nationality_type");
                this.NationalityDatas = nationalitys.ToDictionary(item => item.Id, item => item.Value);

                var RiskLevels = HisLocalCacheUtil.LoadGroupData("emr_childBirth_riskLevel");
                this.RiskLevelDatas = RiskLevels.ToDictionary(item => item.Id, item => item.Value);


                var deliveryPlaceTypes = HisLocalCacheUtil.LoadGroupData("emr_childBirth_place");
                this.DeliveryPlaceTypeDatas = deliveryPlaceTypes.ToDictionary(item => item.Id, item => item.Value);

                var deliveryPlaceExts = HisLocalCacheUtil.LoadGroupData("emr_childBirth_placeExt");
                this.DeliveryPlaceExtTypeDatas = deliveryPlaceExts.ToDictionary(item => item.Id, item => item.Value);

                var deliveryModes = HisLocalCacheUtil.LoadGroupData("emr_childBirth_mode");
                this.DeliveryModeDatas = deliveryModes.ToDictionary(item => item.Id, item => item.Value);

                var trueOrfalse = HisLocalCacheUtil.LoadGroupData("dict_his7");
                this.TrueOrFalseDatas = trueOrfalse.ToDictionary(item => item.Id, item => item.Value);

                var emptyOrNot = HisLocalCacheUtil.LoadGroupData("emr_childBirth_yesorno");
                this.EmptyOrNotDatas = emptyOrNot.ToDictionary(item => item.Id, item => item.Value);

                var BirthResults = HisLocalCacheUtil.LoadGroupData("emr_childBirth_result");
                this.BirthResultDatas = BirthResults.ToDictionary(item => item.Id, item => item.Value);

                var HBsAgs = HisLocalCacheUtil.LoadGroupData("emr_childBirth_HBsAg");
                this.HBsAgDatas = HBsAgs.ToDictionary(item => item.Id, item => item.Value);

                var HIVs = HisLocalCacheUtil.LoadGroupData("emr_childBirth_HIV");
                this.HIVDatas = HIVs.ToDictionary(item => item.Id, item => item.Value);

                var TPs = HisLocalCacheUtil.LoadGroupData("emr_childBirth_TP");
                this.TPDatas = TPs.ToDictionary(item => item.Id, item => item.Value);

                var DeliveryCodes = HisLocalCacheUtil.LoadGroupData("emr_delivery_outpatientCode");
                this.DeliveryCodeDatas = DeliveryCodes.ToDictionary(item => item.Id, item => item.Value);



                //获取基本数据
                var data = await ServiceRequestV2.Post(API.Emr_ChildBirth.GetOrCreate).Arg("PatientCode", PatientId).RequestOne<WomanChildBirth>("data");
                // A null result means no stored record came back. A new, unsaved record is then
                // filled from the inpatient registration. If that lookup itself returns null, the
                // first property read throws and lands in the alert.
                if (data == null)
                {
                    var zyRegisterInfoModel =
                        await ZyRegisterInfoApi.GetModel(His.his.HospitalCode, PatientId);
                    data = new WomanChildBirth();
                    data.HospitalCode = His.his.HospitalCode;
                    data.PatientCode = PatientId;
                    data.CreateUser = His.his.DoctorId.ToString();
                    data.Name = zyRegisterInfoModel.Name;
                    data.Sex = zyRegisterInfoModel.Sex;
                    if (zyRegisterInfoModel.BirthDate != null)
                    {
                        // BirthDate is nullable; Birthday is set only when a value exists,
                        // otherwise it keeps its default.
                        data.Birthday = zyRegisterInfoModel.BirthDate.GetValueOrDefault(); 
                    }
                    data.Nation = zyRegisterInfoModel.EthnicGroup;
                    // Registration stores nationality as display text. The dictionary row whose
                    // Value equals that text is looked up. Its Id is used only if the same Id also
                    // appears in the group list loaded earlier; otherwise Nationality stays unset.
                    if (!string.IsNullOrWhiteSpace(zyRegisterInfoModel.Nationality))
                    {
                        var nationality = HisLocalCacheUtil.LoadTableData("his_direct_node[dict]", new Dictionary<string, object>()
                        {
                            {"['_grp']","emr_nationality_type"},
                            {"Value",zyRegisterInfoModel.Nationality}
                        });
                        if (nationality?.Count > 0)
                        {
                            data.Nationality = nationalitys.FirstOrDefault(i => i.Id == nationality[0].Id)?.Id;
                        }
                    }

                    data.IdType = "身份证";
                    data.IdNo = zyRegisterInfoModel.IdNo;
                    data.Telphone = zyRegisterInfoModel.Tel;
                    data.HomeAddress = zyRegisterInfoModel.Address;
                    data.HusbandName = zyRegisterInfoModel.ParentName;
                    data.HusbandIdType = "身份证";
                    // Each nullable count becomes its string form, or stays null. For example,
                    // ShengYuCount 2 gives "2".
                    data.BirthCount = zyRegisterInfoModel.ShengYuCount != null ? zyRegisterInfoModel.ShengYuCount.GetValueOrDefault().ToString() : null;
                    data.GestationalWeek = zyRegisterInfoModel.ShengYuWeeks != null ? zyRegisterInfoModel.ShengYuWeeks.GetValueOrDefault().ToString() : null;
                    // When registration has no birth time, the delivery date falls back to the
                    // current local time.
                    data.DeliveryDate = zyRegisterInfoModel.ChildBirthTime != null ? zyRegisterInfoModel.ChildBirthTime.GetValueOrDefault() : System.DateTime.Now;
                    data.DeliveryBabyCount = zyRegisterInfoModel.ShengYuBabies != null ? zyRegisterInfoModel.ShengYuBabies.GetValueOrDefault().ToString() : null;
                    
                    data.InpatientMedicalNo = zyRegisterInfoModel.CaseCode;
                }
                // The record is assigned before the commands are created, so the save and add
                // handlers can rely on ChildBirth being set.
                ChildBirth = data; 
                /****************************分娩登记表*****************************/
                CommandSaveDelivery = new ActionCommand(SaveDelivery, 500);
                /****************************婴儿登记表*****************************/
                CommandAddBaby = new ActionCommand(NewBabyInfo, 500);
                CommandSaveBaby = new ActionCommand(SaveBabyInfo, 500);
                /****************************新生儿畸形登记表*****************************/
                CommandAddBabyDefect = new ActionCommand(NewBabyDefectInfo, 500);
                CommandSaveBabyDefect = new ActionCommand(SaveBabyDefectInfo, 500);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
        }

        /// <summary>
        /// ChildBirth must already be assigned, because this check runs outside the try block. An
        /// empty Uuid makes the method return without loading anything.
        /// </summary>
        public async void LoadBabyDefectInfo()
        {
            if (string.IsNullOrEmpty(ChildBirth.Uuid))
            {
                return;
            }
            if (BabyDatas == null)
            {
                // Baby records are queried first when none are held. Errors from that query are
                // not caught by the try below.
                await QueryBabyInfos();
            }
            try
            {
                // The flag stays false while the request is in flight. It also stays false if the
                // request throws.
                BabyDefectLoaded = false;
                var defects = await ServiceRequestV2.Post(API.Emr_ChildBirth.QueryBabyDefect).Arg("ChildBirthUuid", ChildBirth.Uuid).RequestList<WomanChildBabyDefect>("data");
                // A null result is looped over as an empty list, but BabyDefectDatas is still set
                // to null.
                foreach (var defect in defects ?? new List<WomanChildBabyDefect>())
                {
                    // Every entry returned by the service is marked as already saved.
                    defect.HaveSaved = true;
                }
                BabyDefectDatas = defects;
                BabyDefectLoaded = true;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
        }
    }
}
