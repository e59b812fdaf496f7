/*
 * Runs inpatient medical-insurance operations as async static entry points that report through a
 * callback instead of throwing. Cost upload, diagnosis upload and the settlement entry each
 * require parameter.Data to be a YBZhuYuanPatient. Each first merges per-item properties fetched
 * from YbTyScxxApi into the patient, then creates a YBService with YBService.New, adds inputs and
 * calls the business method. In all three, a finally block calls parameter.Callback once, with
 * IsOk false and a YBException on failure. YBCommandParameter carries the service id, patient,
 * command, callback and context source between callers and these methods.
 */
using System;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;


using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Api;
using System.Net.Http;


namespace RenneZa.His.YiBao.Service
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 医保服务
    /// </summary>
    public partial class YBService
    {


        /// <summary>
        /// 上传费用明细
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static async Task UploadCostDetailAsync(YBCommandParameter parameter)
        {
            // Only the catch blocks set IsOk, always to false; a run without exceptions passes cbo
            // on as constructed.
            var cbo = new YBCallbackObject { Source = parameter };
            // Declared outside try so the general catch can attach the exception to the service
            // context. It stays null when ListPatientYbProperties or int.Parse fails before the
            // service exists.
            YBService ybs = null;

            try
            {
                if (parameter.Data is YBZhuYuanPatient patient)
                {
                    // int.Parse throws FormatException on a non-numeric PatientCostType; since ybs
                    // is still null, the general catch wraps it with a fresh YBContext.
                    var list = await YbTyScxxApi.ListPatientYbProperties(His.his.HospitalCode, patient.ZhuYuanNo, int.Parse(patient.PatientCostType), patient.YiBaoId);
                    // Each returned property whose HisProperty equals a detail's ItemGCode copies
                    // its XmType into that detail's FixedPriceFlag. If several properties match
                    // one detail the later one wins, and a null list leaves the details unchanged.
                    list?.ForEach(x =>
                    {
                        patient.Details
                            .FindAll(y => x.HisProperty.Equals(y.ItemGCode))
                            .ForEach(y => y.FixedPriceFlag = x.XmType);
                    });
                    // NewContext is only called when YbContextVM is set; otherwise New receives a
                    // null context. OptDate is stamped in yyyy-MM-dd HH:mm:ss form from
                    // HisUtils.GetDate.
                    ybs = YBService.New(parameter.YBId, parameter.YbContextVM?.NewContext(null), true)
                        .Input(InputProperty.OptDate, RenneZa.His.Common.HisUtils.GetDate().ToString("yyyy-MM-dd HH:mm:ss"));
                    // InitBuss runs before the upload so the service is set up for the patient's
                    // AreaType.
                    ybs.InitBuss(patient.AreaType, patient);
                    ybs.UploadCostDetail(patient, true);
                }
                else
                    throw new YBException("当前病人对象不是住院, 无法上传费用！", new YBContext());
            }
            catch (YBException e)
            {
                // YBExceptions, including the not-inpatient one, reach the callback exactly as
                // thrown.
                cbo.IsOk = false; cbo.Exception = e;
            }
            catch (Exception e)
            {
                cbo.IsOk = false;
                if (ybs != null) ybs.Context.Exception = e;
                // Any other exception is wrapped in a YBException with the same message, carrying
                // the service context when one exists.
                cbo.Exception = new YBException(e.Message, ybs?.Context ?? new YBContext { Exception = e });
            }
            finally
            {
                // With no callback set, the result is dropped and nothing propagates to the
                // caller.
                parameter.Callback?.Invoke(cbo);
            }
        }


        /// <summary>
        /// 上传诊断信息
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static async Task UploadDiagnosisAsync(YBCommandParameter parameter)
        {
            var cbo = new YBCallbackObject { Source = parameter };
            YBService ybs = null;
            try
            {
                if (parameter.Data is YBZhuYuanPatient patient)
                {
                    var list = await YbTyScxxApi.ListPatientYbProperties(His.his.HospitalCode, patient.ZhuYuanNo, int.Parse(patient.PatientCostType), patient.YiBaoId);
                    // Diagnoses are reloaded by PatientId before the flags are applied, replacing
                    // any DiagnosisList the caller supplied.
                    patient.DiagnosisList = await HisYiBaoApi.ListChuYuanDiagnosis(patient.PatientId);
                    // Only properties with XmType "0" mark diagnoses, so UploadDrgFlag is only
                    // ever set to "0". HisProperty is split on '-', and a diagnosis matches if its
                    // DiseaseCode equals the first or second part: "A01-B02" marks both A01 and
                    // B02.
                    list?.FindAll(x => "0".Equals(x.XmType))
                        .ForEach(x =>
                        {
                            var itemG = x.HisProperty.Split('-');
                            patient.DiagnosisList.FindAll(y => itemG[0].Equals(y.DiseaseCode) || itemG[1].Equals(y.DiseaseCode))
                                .ForEach(y => y.UploadDrgFlag = x.XmType);
                        });
                    ybs = YBService.New(parameter.YBId, parameter.YbContextVM?.NewContext(null), true)
                        .Input(InputProperty.OptDate, RenneZa.His.Common.HisUtils.GetDate().ToString("yyyy-MM-dd HH:mm:ss"));
                    ybs.InitBuss(patient.AreaType, patient);
                    // Unlike cost upload, the diagnosis call goes straight to ybs.Interface after
                    // InitBuss.
                    ybs.Interface.UploadDiagnosis(patient);
                }
                else
                    throw new YBException("当前病人对象不是住院, 无法上传诊断！", new YBContext());
            }
            catch (YBException e)
            {
                cbo.IsOk = false; cbo.Exception = e;
            }
            catch (Exception e)
            {
                cbo.IsOk = false;
                if (ybs != null) ybs.Context.Exception = e;
                cbo.Exception = new YBException(e.Message, ybs?.Context ?? new YBContext { Exception = e });

            }
            finally
            {
                parameter.Callback?.Invoke(cbo);
            }
        }
        /// <summary>
        /// 住院登记撤销
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static async Task YiBaoSettlementAsync(YBCommandParameter parameter)
        {
            var cbo = new YBCallbackObject { Source = parameter };
            YBService ybs = null;

            try
            {
                var data = parameter.Data;
                YBContext context;

                if (data is YBZhuYuanPatient patient)
                {
                    // These checks run before any remote call. A missing registration id, name or
                    // ID number fails fast with a YBException, and no service is created.
                    if (string.IsNullOrEmpty(patient.YiBaoId)) { throw new YBException("无医保登记号, 无法进行结算", new YBContext()); }
                    if (string.IsNullOrEmpty(patient.PatientName)) { throw new YBException("无法获取患者姓名, 无法进行结算", new YBContext()); }
                    if (string.IsNullOrEmpty(patient.IDNumber)) { throw new YBException("无法获取患者身份证号, 无法进行结算", new YBContext()); }


                    var list = await YbTyScxxApi.ListPatientYbProperties(His.his.HospitalCode, patient.ZhuYuanNo, int.Parse(patient.PatientCostType), patient.YiBaoId);
                    list?.ForEach(x =>
                    {
                        patient.Details
                            .FindAll(y => x.HisProperty.Equals(y.ItemGCode))
                            .ForEach(y => y.FixedPriceFlag = x.XmType);
                    });


                    // The context is built here rather than inside New so CommandParameter can be
                    // stored on it first; without a view model a plain YBContext is used.
                    context = parameter.YbContextVM?.NewContext(null) ?? new YBContext();
                    context.SetInput(InputProperty.CommandParameter, parameter);

                    ybs = YBService.New(parameter.YBId, context, true);

                    // Only the exact value "1" skips the lookup and builds the insurance patient
                    // from fields already on the inpatient record. Any other value, including the
                    // empty default, queries by name and ID number.
                    var allowPatientId = HisModule.HisParam(500000, HisSysParam.SYS_PA_100328, "", false);
                    if (!"1".Equals(allowPatientId))
                    {
                        ybs.Input(InputProperty.Action, "GetPatientFromSelf")
                            .Input(InputProperty.Data, patient)
                            .GetPatient(patient.PatientName, patient.IDNumber);

                        // Action is cleared afterwards so the undo call does not run with
                        // GetPatientFromSelf still set.
                        ybs.Input(InputProperty.Action, "");
                    }
                    else
                    {
                        // Copies the stored cost type, insure type, insurance patient id, insured
                        // area and area type into a YBPatient, then stores it on the context under
                        // YBDataProperty.Patient.
                        YBPatient pz = new YBPatient();
                        pz.MedicalTypeCode = patient.PatientCostType;
                        pz.InsureType = patient.InsureType;
                        pz.Id = patient.YiBaoPatientId;
                        pz.CenterCode = patient.InsuplcAdmdvs;
                        pz.AreaType = patient.AreaType;
                        context.SetData(YBDataProperty.Patient, pz);
                    }
                    // Both branches end here: the registration id is set as input and
                    // ZhuYuanDengJiUndo is called with the patient.
                    ybs.Input(InputProperty.YiBaoId, patient.YiBaoId).ZhuYuanDengJiUndo(patient);
                }
                else
                    throw new YBException("当前病人对象不是住院, 无法退出！", new YBContext());
            }
            catch (YBException e)
            {
                cbo.IsOk = false; cbo.Exception = e;
            }
            catch (Exception e)
            {
                cbo.IsOk = false;
                if (ybs != null) ybs.Context.Exception = e;
                cbo.Exception = new YBException(e.Message, ybs?.Context ?? new YBContext { Exception = e });
            }
            finally
            {
                parameter.Callback?.Invoke(cbo);
            }
        }

        /// <summary>
        /// Packs the arguments into a YBCommandParameter with Option YBCommand.医保转自费 and awaits
        /// YiBaoToZiFei with it.
        /// </summary>
        public static async Task YiBaoRegisterAsync(int ybId, YBZhuYuanPatient patient, Action<YBCallbackObject> callback, Fragments.YBContextVM vm)
        {
            await YiBaoToZiFei(new YBCommandParameter { YBId = ybId, Data = patient, Option = YBCommand.医保转自费, Callback = callback, YbContextVM = vm });
        }
    }


    /// <summary>
    /// 医保指定交易命令
    /// </summary>
    public class YBCommandParameter
    {
        /// <summary>
        /// Passed as the first argument to YBService.New.
        /// </summary>
        public int YBId { get; set; }

        /// <summary>
        /// The methods here accept only a YBZhuYuanPatient; anything else, null included, leads to
        /// a YBException in the callback.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Set by YiBaoRegisterAsync; the methods in this class do not read it.
        /// </summary>
        public YBCommand Option { get; set; }

        /// <summary>
        /// Receives the single result object; may be null.
        /// </summary>
        public Action<YBCallbackObject> Callback { get; set; }

        /// <summary>
        /// Source of the service context through NewContext(null). When null, the upload methods
        /// pass a null context and settlement uses a new YBContext.
        /// </summary>
        public Fragments.YBContextVM YbContextVM { get; set; }
    }
}
