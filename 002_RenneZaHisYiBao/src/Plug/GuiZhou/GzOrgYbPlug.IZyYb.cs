/*
 * Reverses an insurance-registered inpatient stay. It first finds the registration record, then
 * asks the insurance service, through CallService, to cancel the pre-settlement invoice. After
 * that it updates the stay's record with Status "0", the current time and the current user.
 * Outcomes go to parameter.Callback instead of being thrown, and the callback runs in finally
 * whether or not a step failed.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using System.Threading.Tasks;
    using RenneZa.His.Models.Db;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.His.YiBao.Exceptions;
    using System.Collections.Generic;
    using System;
    using System.Dynamic;
    using Newtonsoft.Json.Linq;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Service;
    using RenneZa.His.Models;
    using Newtonsoft.Json;
    using RenneZa.His.Common;
    using RenneZa.Api.V2.His.Api.Auto;

    public partial class GzOrgYbPlug : IZyYb
    {
        async Task IZyYb.ZyPatientZybaDelete(YBCommandParameter parameter)
        {
            dynamic paramData = parameter.Data as ExpandoObject;
            // The callback starts as success and only the catch blocks set IsOk to false, so
            // reaching the end of try means every step succeeded.
            YBCallbackObject callback = new YBCallbackObject
            {
                IsOk = true
            };
            try
            {
                if (paramData == null)
                {
                    throw new Exception("参数未传递");
                }
                dynamic registerInfo = null;
                // With no registerId, the passed data itself is used as the registration record,
                // so it must carry IsYb, MdtrtId, PsnNo, ZybaId, HospCode and RegisterId.
                if (string.IsNullOrEmpty(paramData.registerId))
                {
                    registerInfo = paramData;
                }
                else
                {
                    registerInfo = await ZyRegisterInfoApi.Get(His.his.HospitalCode, paramData.registerId);
                }
                if (registerInfo == null)
                {
                    throw new Exception("未找到住院登记信息");
                }
                // IsYb is compared as the string "1"; any other value, including null, stops here
                // before the insurance service is called.
                if (!"1".Equals(registerInfo.IsYb))
                {
                    throw new Exception("该患者未进行医保登记");
                }
                Dictionary<string, object> input = new Dictionary<string, object>();
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["mdtrt_id"] = registerInfo.MdtrtId;
                data["psn_no"] = registerInfo.PsnNo;
                data["exp_content"] = "";
                input["data"] = data;
                YBException ex = null;
                string result = null;
                // CallService returns an exception object instead of throwing it; rethrowing it
                // here sends it to the YBException catch, which passes it on unchanged.
                ex = CallService(context, "CancelMedicalInsuranceInvoice", "取消住院登记医保预结算费用发票（修订):", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
                // The local record is updated only after the insurance call succeeded, so a
                // service failure leaves it unchanged.
                ZyPatientZyba entity = new ZyPatientZyba
                {
                    Id = registerInfo.ZybaId,
                    HospCode = registerInfo.HospCode,
                    RegisterId = registerInfo.RegisterId,
                    OpDate = DateTime.Now,
                    OpUserId = His.his.UserId.ToString(),
                    CancelReason = "",
                    Status = "0"
                };
                await ZyPatientZybaAutoApi.Update(entity);
            }
            catch (YBException ex)
            {
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                // Other errors are stored on the shared context and wrapped in a YBException built
                // from that context, with this plug set as Source.
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
                callback.Source = this;
            }
            finally
            {
                if (parameter.Callback != null)
                {
                    parameter.Callback(callback);
                }
            }
        }
    }
}
