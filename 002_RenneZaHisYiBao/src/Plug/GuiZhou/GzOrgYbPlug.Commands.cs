using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// The sign-in/command piece's (GzOrgYbPlug.OnYiBaoCommand) transaction codes and the
    /// command handlers it calls that stand in no piece.
    /// </summary>
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// Transaction codes of the centre that the sign-in/command piece calls by name (national codes).
        /// </summary>
        internal static class YBCommands
        {
            public const string 执行模块签到 = "9001";
            public const string 用户签退 = "9002";
            public const string 就医记录 = "5201";
            public const string 出院结算查询 = "5203";
            public const string 出院登记撤销 = "2405";
        }

        /// <summary>
        /// 转院备案撤销: sends the filing to cancel (the command's data) to the centre as transaction 2502.
        /// </summary>
        private void OnZhuanYuanBeiAnCancel(YBCommandParameter parameter)
        {
            var callbackObject = new YBCallbackObject { IsOk = true };
            try
            {
                var input = new Dictionary<string, object> { ["data"] = parameter.Data };
                string result = null;
                YBException ex = CallService(context, "2502", "转院备案撤销", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ex)
            {
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = new YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callbackObject);
            }
        }

        /// <summary>
        /// 护理操作生命体征测量记录: uploads the inpatient's nursing records to the centre (transaction 4601).
        /// </summary>
        private async void OnUploadNursingRecCommand(YBCommandParameter parameter)
        {
            var obj = new YBCallbackObject { IsOk = true };
            try
            {
                var patient = parameter.Data as Model.YBZhuYuanPatient ?? throw new Exception("病人为空");
                var list = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ListPatientYbNursingRec(RenneZa.His.Common.His.his.HospitalCode, patient.PatientId);
                var holder = new NursingRecordHolder { data = new List<Dictionary<string, object>>() };
                list?.ForEach(n => holder.AddRecord((object)n));
                var input = new Dictionary<string, object> { ["data"] = holder.data };
                string result = null;
                YBException ex = CallService(context, "4601", "护理操作生命体征测量记录", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (Exception e)
            {
                context.Exception = e;
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = e as YBException ?? new YBException(e.Message, context);
                obj.IsOk = false;
                obj.Source = this;
            }
            parameter.Callback?.Invoke(obj);
        }
    }
}
