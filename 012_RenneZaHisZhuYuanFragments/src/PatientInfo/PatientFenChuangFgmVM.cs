/*
 * A modal view model that loads a ward's bed list and one inpatient's details, and keeps a chosen
 * target bed. Init reads the shared-bed parameter, builds comma-joined parameter strings for the
 * patient and bed services, loads the sex dictionary, awaits the bed list and then loads the
 * patient. Setting PatientInfo reloads the patient, and BedId resolves ToBed from BedList.
 * LoadPatientInfo reads SexMap and BedList, so if it runs before Init has filled them, the lookup
 * throws and only the error message is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Model;
using ApiV2 = RenneZa.Api.V2;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    using His = RenneZa.His.Common.His;

    public class PatientFenChuangFgmVM : ModalViewModel
    {
        public PatientFenChuangFgmVM()
        {
            Title = "回退";
        }

        /// <summary>
        ///  列表请求参数
        /// </summary>
        public string PatientServiceParams
        {
            get { return GetString("PatientServiceParams"); }
            set { SetValue(value, "PatientServiceParams"); }
        }

        /// <summary>
        ///  请求的接口
        /// </summary>
        public string BedServiceId
        {
            get { return GetString("BedServiceId"); }
            set { SetValue(value, "BedServiceId"); }
        }

        /// <summary>
        ///  请求接口参数
        /// </summary>
        public string BedServiceParams
        {
            get { return GetString("BedServiceParams"); }
            set { SetValue(value, "BedServiceParams"); }
        }

        public ZyRegisterInfo PatientInfo
        {
            get { return (ZyRegisterInfo)GetValue("PatientInfo"); }
            set
            {
                SetValue(value, "PatientInfo");
                if (value != null)
                    LoadPatientInfo(value.RegisterId);
                else
                {
                    LoadPatientInfo(null);
                }
            }
        }

        public Dictionary<string, string> SexMap
        {
            get { return (Dictionary<string, string>)GetValue("SexMap"); }
            set { SetValue(value, "SexMap"); }
        }

        public List<BedPatientModel> BedList { get { return (List<BedPatientModel>)GetValue("BedList"); } set { SetValue(value); } }
        public ZyRegisterInfoModel Patient { get { return (ZyRegisterInfoModel)GetValue("Patient"); } set { SetValue(value); } }
        /// <summary>
        /// Set only in Init, from a module parameter, and always placed third in BedServiceParams.
        /// </summary>
        public string ShareBed { get; private set; }

        public string KeShiId { get; set; }

        public string Sex
        {
            get { return GetString("Sex"); }
            set { SetValue(value); }
        }

        public string Age
        {
            get { return GetString("Age"); }
            set { SetValue(value); }
        }

        public string ZhuYuanNo
        {
            get { return GetString("ZhuYuanNo"); }
            // Validate runs on every set, so the empty strings LoadPatientInfo writes when no
            // patient is found leave this field flagged.
            set { SetValue(value); Validate(() => !string.IsNullOrEmpty(value)); }
        }

        public string ZyCode
        {
            get { return GetString("ZyCode"); }
            set { SetValue(value); }
        }

        public string AssignedBed
        {
            get { return GetString("AssignedBed"); }
            set { SetValue(value); }
        }

        public long? AssignedBedId { get; set; }

        [Validate]
        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value); }
        }

        public string Bed
        {
            get { return GetString("Bed"); }
            set { SetValue(value); }
        }

        [Validate]
        public long? BedId
        {
            get { return (long?)GetValue("BedId"); }
            set
            {
                SetValue(value);
                // Validate runs before the lookup below, so an empty BedId is flagged even though
                // ToBed is simply cleared.
                Validate(() => value.HasValue);

                if (!value.HasValue)
                {
                    ToBed = null;
                    return;
                }
                // Boxed nullable equality matches a bed whose BedId has the same value; ToBed
                // becomes null when no bed matches or when BedList is still null.
                ToBed = BedList?.Find(b => value.Equals(b.BedId));
            }
        }

        public BedPatientModel ToBed { get { return (BedPatientModel)GetValue(nameof(ToBed)); } set { SetValue(value); } }

        /// <summary>
        /// 初始化
        /// </summary>
        public async void Init()
        {
            try
            {
                WaitMessage = "正在载入数据";
                // ShareBed must be read first because both parameter strings below embed it.
                ShareBed = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100317);
                PatientServiceParams = His.his.HospitalCode + "," + KeShiId + ",Page";
                // With hospital code H1, KeShiId 7 and ShareBed 1, this gives "H1,7,1,Page".
                BedServiceParams = His.his.HospitalCode + "," + KeShiId + "," + ShareBed + ",Page";
                List<CachedBaseDict> sexlist = HisLocalCacheUtil.LoadBaseDict("性别");
                // ToDictionary throws on a duplicate Id; the catch then shows the error and the
                // bed list is not loaded.
                SexMap = sexlist.ToDictionary(k => k.Id, v => v.Name);
                Dictionary<string, object> vals = new Dictionary<string, object>();
                vals["KeShiId"] = KeShiId;
                vals["HisCode"] = His.his.HospitalCode;
                vals["assignRula"] = ShareBed;
                // Awaited before the patient load so the assigned-bed lookup in LoadPatientInfo
                // can search BedList.
                BedList = await RuChuZhuanKeApi.ListOnBedPatient(vals);
                // LoadPatientInfo is async void and not awaited, so the finally block clears
                // WaitMessage before the patient has loaded.
                LoadPatientInfo(ZhuYuanNo);
            }
            catch (Exception e)
            {
                ShowErrorMsg("列表出错:"+e.Message);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        private async void LoadPatientInfo(string zhuYuanNo)
        {
            try
            {
                // A null zhuYuanNo, as passed when PatientInfo is cleared, is still sent to the
                // API.
                ZyRegisterInfoModel p = await ApiV2.His.Api.ZyRegisterInfoApi.GetModel(
                    His.his.HospitalCode, zhuYuanNo);
                this.Patient = p;
                if (p == null)
                {
                    PatientName = "";
                    Sex = "";
                    Age = "";
                    ZhuYuanNo = "";
                    ZyCode = "";
                    AssignedBed = "";
                    AssignedBedId = null;
                }
                else
                {
                    PatientName = p.Name;
                    ZhuYuanNo = p.RegisterId;
                    ZyCode = p.ZyCode;
                    // A sex code missing from SexMap throws and the catch shows an error; name,
                    // ZhuYuanNo and ZyCode are already updated, while Age keeps its old value.
                    Sex = SexMap[p.Sex];
                    Age = p.Age;
                    // Without an assigned bed, the parameter string is rebuilt without a fifth
                    // part.
                    if (!AssignedBedId.HasValue)
                    {
                        AssignedBed = "";
                        BedServiceParams = His.his.HospitalCode + "," + KeShiId + "," + ShareBed + ",Page";
                    }
                    else
                    {
                        // When no bed in BedList matches, AssignedBed becomes null.
                        AssignedBed = BedList.Find(b => AssignedBedId.Equals(b.BedId))?.BedName;
                        // Clears the current choice when it equals the assigned bed, so the
                        // patient's own bed is not kept as the target; string.Equals also treats
                        // two nulls as equal.
                        if (string.Equals(AssignedBed, Bed))
                        {
                            Bed = "";
                            // Setting BedId to null also clears ToBed through its setter.
                            BedId = null;
                        }
                        // With assigned bed id 15, the example above becomes "H1,7,1,Page,15".
                        BedServiceParams = His.his.HospitalCode + "," + KeShiId + "," + ShareBed + ",Page," +
                                           AssignedBedId;
                    }
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载出错:" + e.Message);
            }
        }


    }
}
