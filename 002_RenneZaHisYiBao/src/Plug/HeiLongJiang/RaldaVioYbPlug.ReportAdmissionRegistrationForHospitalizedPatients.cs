/*
 * Reports an inpatient's admission registration to the medical insurance service and records the
 * returned upload id. The patient data comes from parameter.Data, or from a register record
 * fetched by IdRegister, and is checked for presence and prior upload. Its fields are then mapped
 * to coded keys and sent through CallService. The response body supplies the value saved on a
 * ZyPatientZyba update with status "1". Any outcome is reported through a callback in the finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Interface;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using System.Security.Cryptography;
using BribeFen;

using ICSharpCode.SharpZipLib.GZip;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using RenneZa.Api.V2.Common;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Being async void, callers cannot await this method; they learn the outcome only from the
        /// callback.
        /// </summary>
        public async void ReportAdmissionRegistrationForHospitalizedPatients(YBParameter parameter, YBCallback callback)
        {
            dynamic patient = parameter.Data as ExpandoObject;
            YBCallbackObject obj = new YBCallbackObject();
            // IsOk starts true and is set false only in the catch blocks.
            obj.IsOk = true;
            try
            {
                if (patient == null) throw new Exception("入院登记信息不存在请检查");

                dynamic registerInfo = null;
                // An empty IdRegister means the passed object itself carries the registration
                // fields; otherwise they are loaded for the current hospital code.
                if (string.IsNullOrEmpty(patient.IdRegister))
                    registerInfo = patient;
                else
                    registerInfo = await ZyRegisterInfoApi.Get(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.IdRegister);

                if (registerInfo == null) throw new Exception("病人基本信息不存在，请检查");
                // The ordinal string comparison means a null UploadStatus does not block the
                // upload.
                if ("1".Equals(registerInfo.UploadStatus)) throw new Exception("入院登记已上传，请勿重复上传");

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["akc190"] = registerInfo.NumIdAbnalous;
                data["aac003"] = registerInfo.Name;
                data["aac004"] = registerInfo.Gender;
                data["aac001"] = registerInfo.BarCode;
                data["aac002"] = registerInfo.IdCardNo;
                data["aac147"] = registerInfo.CertificateNo;
                data["bkc380"] = registerInfo.ContactName;
                data["bkc377"] = registerInfo.ContactPhone;
                data["aae006"] = registerInfo.Address;
                data["bkc040"] = registerInfo.DoctorCode;
                data["aae011"] = registerInfo.DoctorName;
                data["akf001"] = registerInfo.DeptCode;
                data["bkf050"] = registerInfo.DeptName;
                // Dates are sent as yyyyMMdd, so 15 March 1990 becomes "19900315"; a null date
                // stays null through the ?. operator.
                data["aac006"] = registerInfo.Birth?.ToString("yyyyMMdd");
                data["akc193"] = registerInfo.DiagnoseCode;
                data["akc194"] = registerInfo.DiagnoseName;
                data["aae036"] = registerInfo.DateSignIn?.ToString("yyyyMMdd");
                data["aae030"] = registerInfo.DateAdmission?.ToString("yyyyMMdd");
                data["aae013"] = registerInfo.Remark;

                // The service receives the field map nested under the single key "dic".
                parameters["dic"] = data;

                string statuscode = "";

                // The response JSON text comes back through the out parameter statuscode.
                var err = CallService(context, MethodExecute.Process, "ReportAdmissionRegistrationForHospitalizedPatients", parameters, out statuscode, "", false, "");
                if (err != null) throw err;

                // If the response has no "body" object, body is null and reading aaz218 throws,
                // which the general catch reports.
                var body = JsonConvert.DeserializeObject<JObject>(statuscode).Value<JObject>("body");

                ZyPatientZyba mo = new ZyPatientZyba();
                mo.Id = registerInfo.IdPatient;
                mo.HospCode = registerInfo.HospCode;
                mo.RegisterId = registerInfo.RegisterId;
                mo.OpDate = DateTime.Now;
                mo.OpUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString();
                mo.Status = "1";

                mo.UploadId = body.Value<string>("aaz218");

                await ZyPatientZybaAutoApi.Update(mo);
            }
            catch (YBException ex)
            {
                // A YBException is passed on unchanged, without touching the shared context.
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = ex;
                obj.IsOk = false;
            }
            catch (Exception ex)
            {
                // Other exceptions are stored on the shared context and wrapped in a YBException
                // with the same message; only this branch sets Source.
                context.Exception = ex;
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = new YBException(ex.Message, context);
                obj.IsOk = false;
                obj.Source = this;
            }
            finally
            {
                // The explicit callback takes precedence; parameter.Callback is used only when
                // callback is null.
                if (callback != null) callback.Invoke(obj);
                else parameter.Callback?.Invoke(obj);
            }
        }
    }
}
