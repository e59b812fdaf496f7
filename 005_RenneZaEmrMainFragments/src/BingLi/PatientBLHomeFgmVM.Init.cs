/*
 * Loads one patient case into the form view model. It stores the model, loads dictionaries, builds
 * HomePatientInfo and HomeDocumentInfo from it, fills blank codes, department, ward and end-time
 * fields from cache and API lookups, then initialises the diagnosis and surgery child view models.
 * When rule validations exist, each rule is run and its results are pushed onto whichever info
 * object holds the field path, and only then are property and child change handlers attached.
 * Exceptions in the validation block are only written to the console. Any other exception ends the
 * load with IsEdit false and an error message, and WaitMessage is cleared in every case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BribeFen.TValidate;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using HisCache = RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        public async Task Init(PatientCaseModel model)
        {
            try
            {
                // WaitMessage is set to a label before each loading stage and is cleared in
                // finally.
                WaitMessage = "住院病历加载中...";
                WaitMessage = "数据字典";
                Info = model;
                // Awaited before the document info is built, because FindMapValue below reads
                // KeShiDoctorList.
                await LoadDictData(model);
                HomePatientInfo patientInfo = new HomePatientInfo();
                patientInfo.SetData(model);
                PatientInfo = patientInfo;
                WaitMessage = "病历表单";
                HomeDocumentInfo DocumentInfo = new HomeDocumentInfo();
                DocumentInfo.SetData(model);
                DocumentInfo.ZhuYuanDoctor = FindMapValue(KeShiDoctorList, DocumentInfo.ZhuYuanDoctorId);
                this.DocumentInfo = DocumentInfo;
                // A case code is built only when the document has no ZhuYuanCode and the patient
                // ID is non-empty. A null EffectiveTimeLow makes .Value throw, which lands in the
                // outer catch.
                if (string.IsNullOrEmpty(DocumentInfo.ZhuYuanCode) && !string.IsNullOrEmpty(patientInfo.ID))
                {
                    CaseCodeInfo caseCode = await PatientBLHomeFgmVM.BuildCaseCode(patientInfo.ID, model.Info.PatientCode, DocumentInfo.EffectiveTimeLow.Value, model.ZhuYuanInfo.ZyCode);
                    DocumentInfo.ZhuYuanCode = caseCode.Code;
                    DocumentInfo.ZhuYuanCount = caseCode.Times;
                }
                if (!string.IsNullOrEmpty(model.CaseInfo.ChuYuanDept))
                {
                    // Looks up the local department cache by name. No match leaves ChuYuanKeBie
                    // null, and a match stores its Id as a string.
                    HisCache.CachedDepartment cachedDepartment = HisCache.LocalCachedQuery<HisCache.CachedDepartment>.New().Where("a.DepartName = :P0", model.CaseInfo.ChuYuanDept).QueryOne();
                    DocumentInfo.ChuYuanKeBie = ((cachedDepartment != null) ? cachedDepartment.Id.ToString() : null);
                }
                // Fallback: if ZhuYuanCode is still empty, because no code was built or the built
                // code was empty, PatientCode is used instead.
                DocumentInfo.ZhuYuanCode = (string.IsNullOrEmpty(DocumentInfo.ZhuYuanCode) ? model.Info.PatientCode : DocumentInfo.ZhuYuanCode);
                dynamic bedInfo = await PatientCaseInfoApi.GetPatientBedInfo(His.Common.His.his.HospitalCode, this.PatientId);
                // Only ward fields the document left blank are filled. Both get the same current
                // BedDescription, and concatenating with "" turns a null into an empty string.
                if (string.IsNullOrEmpty(this.DocumentInfo.RuYuanBingFang))
                {
                    this.DocumentInfo.RuYuanBingFang = bedInfo.BedDescription + "";
                }
                if (string.IsNullOrEmpty(this.DocumentInfo.ChuYuanBingFang))
                {
                    this.DocumentInfo.ChuYuanBingFang = bedInfo.BedDescription + "";
                }
                WaitMessage = "诊断";
                // The diagnosis and then the surgery child view model are initialised one after
                // the other with PatientId.
                await this.ZhenDuanVM.Init(this.PatientId);
                WaitMessage = "手术";
                await this.SurgeryVM.Init(this.PatientId);
                // Runs only when the module parameter equals the string "1".
                if ("1".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100128)))
                {
                    dynamic lastOrder = await PatientCaseInfoApi.ListPatientChuYuanChuFang(His.Common.His.his.HospitalCode, model.Info.PatientCode);
                    dynamic lastTime = null;
                    // ReferenceEquals checks the dynamic result for null, so LastTime is not read
                    // from a null object.
                    if (!ReferenceEquals(lastOrder, null))
                    {
                        lastTime = lastOrder.LastTime;
                    }
                    DateTime lastYiZhuDate;
                    // A null lastTime becomes "", so TryParse fails and neither date is touched.
                    if (DateTime.TryParse(lastTime + "", out lastYiZhuDate))
                    {
                        DocumentInfo.LastYiZhuDate = new DateTime?(lastYiZhuDate);
                        // EffectiveTimeHigh is only defaulted here, and an existing value is kept.
                        if (!DocumentInfo.EffectiveTimeHigh.HasValue)
                        {
                            DocumentInfo.EffectiveTimeHigh = DocumentInfo.LastYiZhuDate;
                        }
                    }
                }
                this.WnDipApi.SetPatientInfo($"{this.PatientId}", model.Info.PatientCode, model.ZhuYuanInfo.Name);
                this.GxDipApi.PatientCode = model.Info.PatientCode;
                // With no rule validations, this whole block is skipped, including the event
                // subscriptions at its end.
                if (this.RuleValidations.Count > 0)
                {
                    try
                    {
                        List<TRuleResult<IDictionary<string, object>>> ruleResults = new List<TRuleResult<IDictionary<string, object>>>();
                        foreach (TRuleValidation add in this.RuleValidations)
                        {
                            // Each rule gets a fresh record from GetValidateData, validated as a
                            // one-item list.
                            IDictionary<string, object> dataRecord = GetValidateData();
                            List<TRuleResult<IDictionary<string, object>>> collection = add.Validate<IDictionary<string, object>>(new List<IDictionary<string, object>>
                            {
                                dataRecord
                            });
                            // Results whose CheckLevel is "question" are dropped. A null FieldRule
                            // yields a null CheckLevel, which is not equal to "question", so that
                            // result is kept.
                            ruleResults.AddRange(collection.FindAll((TRuleResult<IDictionary<string, object>> a) => a.Context.FieldRule?.CheckLevel != "question"));
                        }
                        // Results are ordered by CheckLevel with the default string comparer, so
                        // null levels sort first.
                        ValidateList = new List<TRuleResult<IDictionary<string, object>>>(from a in ruleResults
                                                                                          orderby a.Context.FieldRule?.CheckLevel
                                                                                          select a);
                        // The validation panel is expanded only when at least one result remains.
                        IsExpandeValidate = (ValidateList.Count > 0);
                        foreach (TRuleResult<IDictionary<string, object>> item in ValidateList)
                        {
                            string fieldPath = item.Context.FieldRule.FieldPath;
                            // The field path is matched against DocumentInfo first, then
                            // PatientInfo, and a path found in neither is ignored.
                            if (this.DocumentInfo.KeyValues.ContainsKey(item.Context.FieldRule.FieldPath))
                            {
                                this.DocumentInfo.Validate(item.IsPass, item.Tip, fieldPath);
                            }
                            else if (this.PatientInfo.KeyValues.ContainsKey(item.Context.FieldRule.FieldPath))
                            {
                                this.PatientInfo.Validate(item.IsPass, item.Tip, fieldPath);
                            }
                        }
                        // Handlers are attached after the initial Validate calls, so those calls
                        // run before any handler is attached.
                        this.DocumentInfo.PropertyChanged += new PropertyChangedEventHandler(this.ModelPropertyChanged);
                        this.PatientInfo.PropertyChanged += new PropertyChangedEventHandler(this.ModelPropertyChanged);
                        this.ZhenDuanVM.OnAddZhenDuanEvent += OnZhenDuanChanged;
                        this.SurgeryVM.OnSurgeryChangedEvent += OnSurgeryChanged;
                    }
                    catch (Exception err)
                    {
                        // The error only goes to the console, and the success message below is
                        // still shown.
                        Console.WriteLine(err.Message);
                    }
                }
                ShowSuccessMsg("加载完病历成功");
            }
            catch (Exception ex)
            {
                // On failure the form is left non-editable.
                IsEdit = false;
                ShowErrorMsg("初始化病历表单失败:" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }
    }
}
