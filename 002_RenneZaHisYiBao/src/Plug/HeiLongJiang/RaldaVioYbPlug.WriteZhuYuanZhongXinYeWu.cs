/*
 * Registers a patient's inpatient stay with the insurance centre by sending service command 5502,
 * then marks the patient's local insurance filing record as registered. The registration comes
 * either straight from the ExpandoObject in parameter.Data or, when its CodeName is set, from
 * ZyRegisterInfoApi. Only registrations whose IsYb is "1" proceed. Every failure is turned into a
 * failed callback object, and the callback, when supplied, is invoked whether or not the call
 * succeeded.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using System.Dynamic;
using RenneZa.His.YiBao.Service;
using System.Web.Services.Protocols;
using RenneZa.His.YiBao.Interface;
using RenneZa.Api.V2.His.Api; 
using RenneZa.His.Common; 
using RenneZa.His.Models.Db;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 医保栏目插件 命名空间要正确
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 写这个病人的信息到医保系统 就是住院登记
        /// </summary>
        /// <param name="parameter">回调参数 Data 里面包含了 病人的挂号信息，报名号码，医保信息等</param>
        /// <returns></returns>
        public async Task WriteZhuYuanZhongXinYeWu(YBCommandParameter parameter)
        {
            var data = parameter.Data;
            YBCallbackObject resultCallbackObj = new YBCallbackObject();
            resultCallbackObj.IsOk = true;
            try
            {
                dynamic context = null;
                // Only an ExpandoObject is accepted; any other Data type leaves context null and
                // raises the SetContext error.
                if (data is ExpandoObject)
                {
                    context = data as ExpandoObject;
                } 
                if (context == null)
                    throw new Exception("写入病人信息请SetContext");
                dynamic registerInfo = null;
                // An empty CodeName means the passed object already carries the registration
                // fields; otherwise the record is fetched by hospital code and CodeName.
                if (string.IsNullOrEmpty(context.CodeName))
                {
                    registerInfo = context;
                }
                else
                {
                    registerInfo = await ZyRegisterInfoApi.Get(Common.His.his.HospitalCode, context.CodeName);
                }
                if (registerInfo == null)
                    throw new Exception("未找到病人登记信息");
                // IsYb must equal the string "1"; any other value, including null, is rejected.
                if (!"1".Equals(registerInfo.IsYb))
                    throw new Exception("该病人不是医保病人，无法进行医保登记");

                //创建异常对象
                YBException exception = null;
                string outputString = null;
                string command = "ywcode5502";//住院中心业务
                // this.context is the plugin's own context, not the local dynamic one; the
                // arguments are nested under "args" with an empty xmlinput.
                exception = CallService(this.context, command, "5502", new Dictionary<string, object> { { "args", new Dictionary<string, object> { { "admno", registerInfo.AdmNo }, { "hospcode", registerInfo.YbHospCode }, { "xmlinput", "" } } } }, ref outputString);
                if (exception != null)
                    throw exception;
                //写入病人信息成功,记录到病人的信息表里面
                ZyPatientZyba info = new ZyPatientZyba();
                // Using YbRegisterId as the key makes Update target the existing filing row,
                // linked back to the registration through RegisterId.
                info.Id = registerInfo.YbRegisterId;
                info.HospCode = registerInfo.HospCode;
                info.RegisterId = registerInfo.Id;
                info.OpDate = DateTime.Now;
                info.OpUserId = Common.His.his.UserId.ToString();
                info.CancelReason = "";
                info.Status = "已登记";
                await RenneZa.Api.V2.His.Api.Auto.ZyPatientZybaAutoApi.Update(info);
            }
            catch (YBException e)
            {
                // Insurance exceptions are passed to the callback unchanged.
                resultCallbackObj.Event = YBCallbackEvent.EndCommand;
                resultCallbackObj.Exception = e;
                resultCallbackObj.IsOk = false;
            }
            catch (Exception e)
            {
                // Other exceptions are kept on the plugin context and wrapped in a YBException
                // carrying their message.
                this.context.Exception = e;
                resultCallbackObj.Event = YBCallbackEvent.EndCommand;
                resultCallbackObj.Exception = new YBException(e.Message, this.context);
                resultCallbackObj.IsOk = false;
                resultCallbackObj.Source = this;
            }
            finally
            {
                // Runs in finally, so the caller hears the result on both paths; IsOk stays true
                // only when nothing threw.
                if (parameter.Callback != null)
                {
                    //执行回调
                    parameter.Callback.Invoke(resultCallbackObj);
                }
            }
        }
    }
}
