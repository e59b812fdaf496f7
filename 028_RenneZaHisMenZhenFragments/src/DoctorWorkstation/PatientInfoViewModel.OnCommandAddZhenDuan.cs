using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.DocView;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Interface.YST;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    //医生 接诊
    public partial class PatientInfoViewModel : ListViewModel<object>

    {

        /// <summary>
        /// 初始化问诊电头数据
        /// </summary>

#if false // another version's loader of the visit being edited, written against an EMR store no part has (GlobalStore, CurrentRegistInfo, MzDoctorWzCfgLib, AdministrationFactory.OutpRecPersistence, HCViewDataAdapter, EmrWytzRecention, PatientStatusData, SendAndReceiveDataAsync, Client2, ...); LoadViewData (.14) runs the program's LoadPatientInfo (.15)
        private async Task InitPatientInfo()
        {
            // IsYiMiao is the inverse of SYS_PA_100375 for the current doctor. Setting
            // SYS_TJ_200031 to "0" forces it off regardless.
            IsYiMiao = !HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100375, GlobalStore.Instance.doctoruser.UniNo, false);
            var yimiaoType = GlobalStore.Instance.FindIvParams(HisSysParam.SYS_TJ_200031);
            if (yimiaoType == "0")
            {
                IsYiMiao = false;
            }

            if (!IsYiMiao)
            {
                // The patient's ID card is used by default, and the contact's ID card replaces it
                // when non-blank. Zjhm feeds the area health lookup below.
                Zjhm = CurrentRegistInfo.IdCard;
                if (!string.IsNullOrWhiteSpace(CurrentRegistInfo.ContactsIdCard))
                {
                    Zjhm = CurrentRegistInfo.ContactsIdCard;
                }

                Lxr = CurrentRegistInfo.ContactsName;
                Lxdh = CurrentRegistInfo.ContactsMobileNo;
            }


            //根据权限判断需要输入哪些问诊记录
            await LsDataSync();
            // Only one page of up to 1000 library entries is requested.
            var requestBody = new MzDoctorWzCfgLibGetAllRequestBody
            {
                PageIndex = 1,
                PageSize = 1000
            };
            var response =
                await SendAndReceiveDataAsync<MzDoctorWzCfgLib>(requestBody, "mzDoctor/wz/cfg/lib/page");

            ObservableCollection<MzDoctorWzCfgLib> mgoLibs = new ObservableCollection<MzDoctorWzCfgLib>();
            mgoLibs = response.List;

            //是否使用个性化
            if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100230, UserId, false))
            {
                // Personal entries replace the shared list only when SYS_PA_100230 is on,
                // SYS_PA_100231 is off, and the doctor's own query returns at least one entry. An
                // empty personal result keeps the shared list.
                if (!HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100231, UserId, false))
                {
                    MzDoctorWzCfgLibGetAllRequestBody requestpersonal = new MzDoctorWzCfgLibGetAllRequestBody
                    {
                        PageIndex = 1,
                        PageSize = 1000,
                        DoctorId = UserId
                    };
                    var responsepersonal =
                        await SendAndReceiveDataAsync<MzDoctorWzCfgLib>(requestpersonal, "mzDoctor/wz/cfg/lib/page");
                    if (responsepersonal.List.Count > 0)
                    {
                        mgoLibs = responsepersonal.List;
                    }
                }
            }

            WaitPatient patient = CurrentRegistInfo;
            EmrWytzRecention emrWy = new EmrWytzRecention();
            HCViewDataAdapter hCViewDataAdapter = new HCViewDataAdapter();
            foreach (var mz in mgoLibs)
            {
                // The locally persisted record for this visit is preferred. The remote query runs
                // only when none is found. Entries are added in template order.
                OutpRecPersistence persistence =
                    await AdministrationFactory.OutpRecPersistence.GetByIdLike(patient.EpisodeNo, mz.Common,
                        mz.KindId);
                if (persistence != null)
                {
                    this.Messager.Progress(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17512) + mz.Common);
                    emrWy = await hCViewDataAdapter.StructureInitData(persistence);

                    PatientStatusData.Add(new PatientStatusData
                    {
                        PatientStatus = emrWy,
                        Cxcommon = persistence.Common,
                        Title = mz.Common
                    });
                }
                else
                {
                    var api = new BelviVexOutpRecPersistenceGetRequest
                    {
                        Longitude = patient.EpisodeNo,
                        DocTitle = mz.Common,
                        DocClass = mz.KindId
                    };
                    var response1 = await this.Client2.QueryAsync(api);
                    if (response1.Longitude != null)
                    {
                        emrWy = await hCViewDataAdapter.StructureInitData(response1.Longitude);

                        // Entries from the remote branch carry no Title, so Title is set only for
                        // locally found records.
                        PatientStatusData.Add(new PatientStatusData
                        {
                            PatientStatus = emrWy,
                            Cxcommon = response1.Longitude.DocTitle
                        });
                    }
                }
            }
            //是否自动打开问诊记录
            if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100295, GlobalStore.Instance.doctoruser.UniNo, false) && PatientStatusData.Count > 0)
            {
                // This reads the first loaded record, so it needs at least one entry in
                // PatientStatusData. The gender value must also be a key of the SexType
                // dictionary.
                Patientwyz = PatientStatusData[0].PatientStatus;
                Patientwyz.MedicalRecord.Name.SetValue(patient.Name);
                Patientwyz.MedicalRecord.SexName.SetValue(LoadDict("SexType")[patient.Gender].ToString());
            }

            // Called with isShowError false, so a failed lookup is silent and keeps the previous
            // AreaCommanHealth.
            AreaCommanHealthReqAsync();
            AreaCommanHealthWarn();
            //主动跳转打开门诊护理电子病历
            if (NeedMzHlDzbl)
            {
                this.Messager.Progress(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35914));
                var mzhl = await SysFileTempDownLoad(SysFileCfg.MZ_HL_Template);
                // The nursing record opens only when the template download reports success.
                if (mzhl)
                {
                    CommandGetHl(null);
                }
            }
        }
#endif


        //健康信息
#if false // repeats LoadCaseRecAsync (.16) through another version's EMR store (MzCaseRecord, DataUtil.CustomField, CurrentRegistInfo); nothing calls it
        private async Task LoadCaseRec(string flowNo)
        {

            CaseRecordInfo = new ObservableCollection<MzCaseRecord>();
            //获取历史入院病案首页
            var param = new Param
            {
                Conditions = new List<Condition>
                {
                    new Condition
                    {
                        // The first query lists every case record with this flow number, sorted by
                        // InHospitalDate.
                        Operator = "eq",
                        Type = 0,
                        Property = "flowNo",
                        Value = flowNo
                    }
                },
                Sorts = new List<Sort>
                {
                    new Sort {Property = "InHospitalDate", Related = 0, Order = 1}
                }
            };
            var mzCaseRecord = await SendDataAsync<ObservableCollection<MzCaseRecord>>(param, true);
            if (mzCaseRecord.Code == DataResponseDesc.Success)
            {
                //病案首页大于0，则有历史病案首页
                if (mzCaseRecord.List.Count > 0)
                {
                    // Each record is re-queried by flow number, PatientId and Ipno. Every returned
                    // row with Status "2" raises its own warning carrying that record's admission
                    // date.
                    foreach (var mzCase in mzCaseRecord.List)
                    {
                        List<Condition> conditions = new List<Condition>();
                        Condition patientid = new Condition
                        {
                            Type = 0,
                            Operator = "eq",
                            Property = "flowNo",
                            Value = mzCase.FlowNo
                        };
                        conditions.Add(patientid);
                        Condition PatientId = new Condition
                        {
                            Type = 0,
                            Operator = "eq",
                            Property = "PatientId",
                            Value = mzCase.PatientId
                        };
                        conditions.Add(PatientId);
                        Condition Ipno = new Condition
                        {
                            Type = 0,
                            Operator = "eq",
                            Property = "Ipno",
                            Value = mzCase.Ipno
                        };
                        conditions.Add(Ipno);

                        var paramPhase = new Param { Conditions = conditions };
                        var Phase = await SendDataAsync<ObservableCollection<MzCaseRecord>>(paramPhase, true);
                        if (Phase.Code == DataResponseDesc.Success)
                        {
                            foreach (var item in Phase.List)
                            {
                                if (item.Status != null && item.Status == "2")
                                {
                                    this.Messager.Warning(string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17530), mzCase.InHospitalDate));
                                }
                            }
                        }
                    }
                    //下载病历病程，如果历史病历和病程有草稿插入草稿病程，没有草稿，插入新的病程
                    DownLoadCourseRecord(flowNo);

                    //下载交班记录，如果历史病历和病程有草稿插入草稿病程，没有草稿，插入新的病程
                    DownLoadAssignRecord(flowNo);

                    //下载护理记录，如果历史病历和病程有草稿插入草稿病程，没有草稿，插入新的病程
                    DownLoadNurseRecord(flowNo);
                }
            }
        }
#endif

        /// <summary>
        /// 验证数据完整性 
        /// </summary>
        private bool IsNotEmpty()
        {
            // Checks run in order and stop at the first failure, so only one message is shown per
            // attempt.
            if (Validate() == false)
            {
                ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58514), IconType.Warning);
                return false;
            }

            if (!int.TryParse(SickAge, out var dd))
            {
                ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58548), IconType.Warning);
                return false;
            }

            if (!IsYiMiao)
            {
                // Contact name and phone are required when the age number is 14 or less, or when
                // the age unit differs from the compared unit. An age of 15 in that unit needs no
                // contact, while an age of 14 does.
                if (dd <= 14 || SelNldwValue != btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920))
                {
                    if (string.IsNullOrWhiteSpace(Lxr) || string.IsNullOrWhiteSpace(Lxdh))
                    {
                        ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58574), IconType.Warning);
                        return false;
                    }
                }

                //联系电话验证
                if (!string.IsNullOrWhiteSpace(Lxdh))
                {
                    if (!HisUtils.IsPhoneNo(this.Lxdh))
                    {
                        // A phone number that fails IsPhoneNo is accepted only when parameter
                        // SYS_PA_100350 is matched. Otherwise saving is blocked.
                        if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100350, "0", "1", false) == true)
                        {

                        }
                        else
                        {
                            ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(56918), IconType.Warning);
                            return false;
                        }
                    }
                }


                //血糖是否必填
                if (string.IsNullOrWhiteSpace(XueTang))
                {
                    // A blank XueTang blocks saving only when SYS_PA_100238 is on and a diagnosis
                    // code starts with E10 or E11. The warning names the first such diagnosis.
                    if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100238, "1", "1", false) == true)
                    {
                        //是否有糖尿病诊断
                        if (ICDList?.FirstOrDefault(i => i.Icd.StartsWith("E10") || i.Icd.StartsWith("E11")) is MzDiagRecord res)
                        {
                            Messager?.Warning(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58628) + res.IcdName + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58652));
                            return false;
                        }
                    }
                }

                //年龄大于35岁的患者需要填写血压和空腹血糖以及餐后血糖
                if (int.Parse(this.SickAge) >= 35 && "成年人".Equals(this.NldwDict[this.SelNldwValue]))
                {
                    if (!HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100242, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920), "1", false))
                    {
                        //没有血糖
                        if (string.IsNullOrEmpty(this.XueTang) && string.IsNullOrEmpty(this.CanHouXueTang))
                        {
                            this.Messager?.Warning("年龄大于35岁的患者需要血糖检查!");
                            return false;
                        }
                    }
                    //没有血压
                    if (!HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100200, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920), "1", false))
                    {
                        // Both XueYaDi and XueYaGao are needed. A blank in either one blocks
                        // saving unless SYS_PA_100200 waives it.
                        if (string.IsNullOrEmpty(this.XueYaDi) || string.IsNullOrEmpty(this.XueYaGao))
                        {
                            this.Messager?.Warning("年龄大于35岁的患者需要血压检查!");
                            return false;
                        }
                    }
                }
            }

            // At least one diagnosis is required in every case, including when IsYiMiao is true.
            if (ICDList == null || ICDList.Count == 0)
            {
                ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58764), IconType.Warning);
                return false;
            }

            return true;
        }




        /// <summary>
        /// 读取问诊记录
        /// </summary>
        public async void ReadPatientInfo()
        {

            // The method is async void, so callers cannot await it or catch its exceptions.
            await LoadJzRecAsync();

        }

        /// <summary>
        /// 读取最近的门诊问诊电头
        /// </summary>
#if false // another version's reader of the latest visit (RecPatientReadUnSubImmediatelyRequestBody, SendAndReceiveDataAsync, CurrentRegistInfo, GlobalStore, QueryAllergy, QueryTCM, GeneralUtils, JsonConver exist nowhere); the program reads it through LoadJzRecAsync (.16), which its callers now call
        private async Task LatelyTreatmentRegistInfo()
        {
            this.Messager.Progress(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18878));

            // This reads the latest record with DocTitle "MZ001" and PatientType 0 for this
            // patient.
            var requestBody =
               new RecPatientReadUnSubImmediatelyRequestBody
               {
                   PatientId = CurrentRegistInfo.PatientId,
                   PatientType = 0,
                   DocTitle = "MZ001"
               };

            var response =
             await this.SendAndReceiveDataAsync("recPatient/read/un-sub/immediately", requestBody);
            if (response.Code == DataResponseDesc.Success)
            {
                JToken resData = response.List;
                //食物过敏信息
                this.SelAllergy.Clear();
                if (CurrentRegistInfo.EpisodeNo != null)
                {
                    //获取到过敏原因表，即过敏源信息
                    QueryAllergy();
                    AllergyAll.ItemsSource = Allergy;
                }
                //问诊脉诊
                QueryPatientInfo(resData["interrogationParam"]);
                //诊断
                foreach (var diagrecord in resData["diagRecordList"])
                {
                    //检测系统参数是否开启；开启则不显示西医诊断
                    var xyzd = GlobalStore.Instance.FindIvParams("ML302_101007") == "1";
                    // When ML302_101007 is "1", diagnoses of type "2" from the earlier record are
                    // skipped.
                    if (xyzd && diagrecord["diagnosisType"].ToString() == "2")
                    {
                        continue;
                    }
                    // A diagnosis with the same code and type already in the list is skipped, so
                    // repeated reads add no copies. The same code with a different type is still
                    // added.
                    if (ICDList.Any(x => x.Icd == diagrecord["licenseId"].ToString() && x.DiagnosisType == GeneralUtils.ToNumberInt(diagrecord["diagnosisType"])))
                    {
                        continue;
                    }
                    ICDList.Add(new MzDiagRecord()
                    {
                        Icd = diagrecord["licenseId"].ToString(),
                        IcdName = diagrecord["chineseName"].ToString(),
                        Status = JsonConver.ObjToStr(diagrecord["status"]),
                        DiagnosisType = GeneralUtils.ToNumberInt(diagrecord["diagnosisType"]),
                        IcdCountry = diagrecord["diagnosisCountryCode"].ToString(),
                        IcdNameCountry = diagrecord["diagnosisCountryName"].ToString()
                    });
                }
                //处方
                await QueryChargeItemOrder();

                HighPressureCode = "";
                //中医诊断
                QueryTCM(resData["interrogationParamZyComponent"]);
                //读取辨证和证型
                BianZhengList.Clear();
                ZhengXinList.Clear();
                QueryBianZhengAndZhengXing();
                QueryMzZyLiaoFaJi();
                // Treatment categories load only when ML302_50 is "1".
                if (GlobalStore.Instance.FindIvParams("ML302_50") == "1")
                {
                    //治疗大类
                    QueryCategoriesTypes();
                }
            }
        }
#endif

        /// <summary>
        /// 获取云家庭医生记录
        /// </summary>
        private void AreaCommanHealthReqAsync(bool isShowError = false)
        {
            // On error, AreaCommanHealth is left unchanged. A message appears only if the caller
            // asks for one.
            var response = AreaCommanUtil.HealthInfo(Zjhm);
            if (response.IsError)
            {
                if (isShowError)
                {
                    Messager?.Warning(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17432) + response.Message);
                }
                return;
            }
            AreaCommanHealth = response;
        }


        internal void OnCommandAddZhenDuan(object obj)
        {
            MzDiagRecord objICD = new MzDiagRecord();

            if (ICDList == null)
            {
                ICDList = new ObservableCollection<MzDiagRecord>();
            }

            // This stops only when the list is empty and nothing is selected. Once diagnoses
            // exist, a typed ICDName alone is enough.
            if (ICDList.Count < 1 && SelZhenDuan == null)
            {
                ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(50506), IconType.Warning);
                return;
            }

            // ICDName must be non-blank even when SelZhenDuan is set, although the selected item's
            // name is the one stored.
            if (string.IsNullOrWhiteSpace(ICDName))
            {
                ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(50532), IconType.Warning);
                return;
            }

            if (SelZhenDuan != null)
            {
                objICD.Icd = SelZhenDuan.Icd;
                objICD.IcdName = SelZhenDuan.IcdName;
                //地区编码
                objICD.IcdCountry = Renneza.Service.Client.Data.DataUtil.GetItemValue(SelZhenDuan, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(50548));
                //地区国标术语
                objICD.IcdNameCountry = Renneza.Service.Client.Data.DataUtil.GetItemValue(SelZhenDuan, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(50564));
            }
            else
            {
                objICD.Icd = "";
                objICD.IcdName = ICDName;
                objICD.IcdCountry = "";
                objICD.IcdNameCountry = "";
            }

            objICD.DiagnosisType = NumberUtil.ToInt(SelDiagTypeValue, 0);


            // Duplicates are matched by code only, across all diagnosis types. Entries with a
            // blank code are never treated as duplicates, so repeated free-text names are all
            // added.
            if (!string.IsNullOrWhiteSpace(objICD.Icd) && ICDList.Where(t => t.Icd == objICD.Icd).Count() > 0)
            {
                ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(58780), IconType.Warning);
                return;
            }


            // Each index is the last position of its type, or -1 if that type is absent. The
            // indexes are taken before any insert, so the placements below all refer to the list
            // as it was.
            var indexWm1 = ICDList.ToList().FindLastIndex(b => b.DiagnosisType == (int)DiagnosisTypeDict.DiseaseType.WesternMedicine);
            var indexZy1 = ICDList.ToList().FindLastIndex(b => b.DiagnosisType == (int)DiagnosisTypeDict.DiseaseType.TraditionalChineseMedicineDisease);
            var indexWm2 = ICDList.ToList().FindLastIndex(b => b.DiagnosisType == (int)DiagnosisTypeDict.DiseaseType.WesternMedicinePatternDiagnosis);
            var indexZy2 = ICDList.ToList().FindLastIndex(b => b.DiagnosisType == (int)DiagnosisTypeDict.DiseaseType.TraditionalChineseMedicineSyndrome);
            // A second diagnosis of the first kind is demoted. Type 1 becomes 2 once a
            // WesternMedicine entry exists, and type 3 becomes 4 once a
            // WesternMedicinePatternDiagnosis entry exists. The demoted type then decides
            // placement.
            if (indexWm1 > -1)
            {
                if (objICD.DiagnosisType == 1)
                {
                    objICD.DiagnosisType = 2;
                }
            }

            if (indexWm2 > -1)
            {
                if (objICD.DiagnosisType == 3)
                {
                    objICD.DiagnosisType = 4;
                }
            }

            // Placement depends on the hospital code prefix. Inside this branch, type 3 always
            // goes to the front. Type 4 goes after the last TraditionalChineseMedicineSyndrome
            // entry; failing that, after the last WesternMedicinePatternDiagnosis; failing that,
            // before the last WesternMedicine entry; failing that, before the last
            // TraditionalChineseMedicineDisease entry; otherwise at the end. For example, with [A
            // as WesternMedicine, B as TraditionalChineseMedicineDisease], indexWm1 is 0, so a
            // type 4 entry lands at index 0, giving [new, A, B].
            if (RenneZa.His.Common.His.his.HospitalCode.StartsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(50610)))
            {
                if (objICD.DiagnosisType == 3)
                {
                    ICDList.Insert(0, objICD);
                }
                else if (objICD.DiagnosisType == 4)
                {
                    if (indexZy2 > -1)
                    {
                        ICDList.Insert(indexZy2 + 1, objICD);
                    }
                    else if (indexWm2 > -1)
                    {
                        ICDList.Insert(indexWm2 + 1, objICD);
                    }
                    else if (indexWm1 > -1)
                    {
                        ICDList.Insert(indexWm1, objICD);
                    }
                    else if (indexZy1 > -1)
                    {
                        ICDList.Insert(indexZy1, objICD);
                    }
                    else
                    {
                        ICDList.Add(objICD);
                    }
                }
                else if (objICD.DiagnosisType == 1)
                {
                    // Type 1 goes before the last TraditionalChineseMedicineDisease entry, not
                    // after it. With [A, B, C] where only C has that type, indexZy1 is 2 and the
                    // result is [A, B, new, C].
                    if (indexZy1 > -1)
                    {
                        ICDList.Insert(indexZy1, objICD);
                    }
                    else
                    {
                        ICDList.Add(objICD);
                    }
                }
                else
                {
                    ICDList.Add(objICD);
                }
            }
            else
            {
                // For all other hospitals, type 1 goes right after the last
                // WesternMedicinePatternDiagnosis entry, or to the front if there is none. Type 3
                // goes right after the last WesternMedicine entry, or to the front. For example,
                // with [X as WesternMedicine, Y], a type 3 entry is inserted at index 1, giving
                // [X, new, Y].
                if (objICD.DiagnosisType == 1)
                {
                    if (indexWm2 > -1)
                    {
                        ICDList.Insert(indexWm2 + 1, objICD);
                    }
                    else
                    {
                        ICDList.Insert(0, objICD);
                    }
                }
                else if (objICD.DiagnosisType == 3)
                {
                    if (indexWm1 > -1)
                    {
                        ICDList.Insert(indexWm1 + 1, objICD);
                    }
                    else
                    {
                        ICDList.Insert(0, objICD);
                    }
                }
                else
                {
                    ICDList.Add(objICD);
                }
            }

            // Inputs are cleared only after a successful add. The early returns keep them, so the
            // user can correct and retry.
            SelZhenDuan = null;
            ICDName = "";
        }
    }
}
