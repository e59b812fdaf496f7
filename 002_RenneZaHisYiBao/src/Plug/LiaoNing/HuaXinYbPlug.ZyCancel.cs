/*
 * Cancels an inpatient insurance registration. It takes the registration from the input or looks
 * it up by card number, and requires one specific status. It then sends a cancel request through
 * CallService and marks the local admission record with a new status. Success or failure is
 * reported through the parameter's callback.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {

        public async override Task ZyCancel(YBAdaptorParameter parameter)
        {
            dynamic MedIn = parameter.Data as ExpandoObject;
            YBCallbackObject h = new YBCallbackObject() { IsOk = true };
            try
            {
                if (MedIn == null) throw new Exception("无数据");
                // With an empty Cardno, the input object itself serves as the registration, so it
                // must carry Status, RegisterId, MedicalInsCode, Id, HospCode and ZybaRegisterId.
                var reg = string.IsNullOrEmpty(MedIn.Cardno)
                    ? MedIn
                    : await ZyRegisterInfoApi.Get(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, MedIn.Cardno);
                if (reg == null)
                {
                    throw new Exception("未登记无法取消");
                }
                // Any status other than this looked-up value aborts before the service is called.
                if (!StringTable.StringLookup.Lookup(804).Equals(reg.Status))
                {
                    throw new Exception(StringTable.StringLookup.Lookup(405264));
                }
                var dic = new Dictionary<string, object>();
                var data1 = new Dictionary<string, object>();
                data1[StringTable.StringLookup.Lookup(205870)] = reg.RegisterId;
                data1[StringTable.StringLookup.Lookup(193098)] = reg.MedicalInsCode;
                data1[StringTable.StringLookup.Lookup(196202)] = "";
                // The request body nests data1 under a single key of dic.
                dic[StringTable.StringLookup.Lookup(191184)] = data1;
                YBException e = null;
                string Value = null;
                string code = StringTable.StringLookup.Lookup(224954);
                e = CallService(context, code, StringTable.StringLookup.Lookup(224966), dic, ref Value, "", false, "");
                // Throwing here skips the local update, so the admission record changes only after
                // the remote cancel succeeds.
                if (e != null)
                    throw e;
                var zyba = new ZyPatientZyba();
                zyba.Id = reg.Id;
                zyba.HospCode = reg.HospCode;
                // The record's RegisterId comes from ZybaRegisterId, not from the insurance
                // RegisterId sent above.
                zyba.RegisterId = reg.ZybaRegisterId;
                zyba.OpDate = DateTime.Now;
                zyba.OpUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString();
                zyba.CancelReason = "";
                zyba.Status = StringTable.StringLookup.Lookup(125596);
                await ZyPatientZybaAutoApi.Update(zyba);
            }
            catch (YBException ex)
            {
                h.Event = YBCallbackEvent.EndCommand;
                h.Exception = ex;
                h.IsOk = false;
            }
            catch (Exception ex)
            {
                // Other exceptions are stored on context and wrapped, so the callback receives a
                // YBException in both catch paths; Source is set only here.
                context.Exception = ex;
                h.Event = YBCallbackEvent.EndCommand;
                h.Exception = new YBException(ex.Message, context);
                h.IsOk = false;
                h.Source = this;
            }
            finally
            {
                // Runs on success and failure alike; with no callback, the outcome is dropped.
                parameter.Callback?.Invoke(h);
            }
        }


    }
}
