/*
 * Uploads one inpatient registration to the insurance service and records the upload locally. The
 * registration comes either straight from the caller's data or from a lookup by PatId. It is
 * turned into a keyed dictionary and sent through CallService under "ZyReg". The returned upload
 * ID and a "1" status are then written back to the patient record. Every outcome, success or
 * failure, reaches the caller only through parameter.Callback.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Security;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {


        #region 住院登记上传

        /// <summary>
        /// 住院登记上传
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public async Task ZyReg(YBCommandParameter parameter)
        {
            // The as cast gives null when Data is not an ExpandoObject, and the check below turns
            // that into an exception.
            dynamic data = parameter.Data as ExpandoObject;
 
            var dto = new YBCallbackObject();
            // The result starts as success; only the catch blocks clear IsOk, so the callback
            // reports success only after the database update also finishes.
            dto.IsOk=true;
            try
            {
                if (data == null)
                    throw new Exception("入参data为空");

                dynamic record = null;
                // With an empty PatId the incoming data itself is used as the registration record;
                // otherwise the record is loaded by hospital code and PatId.
                if (string.IsNullOrEmpty(data.PatId))
                    record = data;
                else
                    record = await ZyRegisterInfoApi.Query(Common.His.his.HospitalCode, data.PatId);
                if (record == null)
                    throw new Exception("登记信息为空");
                // This method writes "1" after a successful upload, so this check blocks a second
                // upload of the same record.
                if ("1".Equals(record.Status))
                    throw new Exception("登记信息已上传");

                // The Chinese keys are the field names sent to the service, all nested under
                // "basicInfo".
                var YbReg = new Dictionary<string, object>();
                var basicInfo = new Dictionary<string, object>();          
                basicInfo["住院号"] = record.InpatientNo;
                basicInfo["姓名"] = record.Name;
                basicInfo["性别"] = record.SexId;
                basicInfo["出生日期"] = record.Birth;
                basicInfo["民族"] = record.NationId;
                basicInfo["电话"] = record.ConMobile;
                basicInfo["身份证号"] = record.CardNo;
                basicInfo["国籍"] = record.CountryId;
                basicInfo["职业"] = record.ProfId;
                basicInfo["年龄"] = record.Age;
                basicInfo["就诊ID"] = record.VisitId;
                basicInfo["就诊类型"] = record.Type;
                basicInfo["入院日期"] = record.InDate;
                basicInfo["入院科室"] = record.DeptName;
                basicInfo["床号"] = record.BedNo;
                basicInfo["主治医生"] = record.DoctorName;
                basicInfo["入院诊断"] = record.DiagName;
                basicInfo["医保类型"] = record.InsuType;
                basicInfo["地址"] = record.Address;
                YbReg["basicInfo"] = basicInfo;
                string result = null;
                // CallService returns its error instead of throwing it, and fills result by ref
                // with the JSON reply.
                var err = CallService(context, "ZyReg", "住院登记", YbReg, ref result);
                if (err != null)
                    throw err;
                var dataJson = JsonConvert.DeserializeObject<JObject>(result).Value<JObject>("resultinfo");

                // The write-back uses the record's own Id, HospCode and RegisterId and stores the
                // service's returned registration ID as UploadId.
                ZyPatientZyba bra_zyba = new ZyPatientZyba();
                bra_zyba.Id = record.Id;
                bra_zyba.HospCode = record.HospCode;
                bra_zyba.RegisterId = record.RegisterId;
                bra_zyba.OpDate = System.DateTime.Now;//操作时间
                bra_zyba.OpUserId = Common.His.his.UserId.ToString();//操作员
                bra_zyba.Status = "1";//标记
                bra_zyba.UploadId = dataJson.Value<string>("住院登记表ID");
                await ZyPatientZybaAutoApi.Update(bra_zyba);
            }
            catch (YBException ex)
            {
                // A YBException is passed on as is, without setting context.Exception or Source.
                dto.Event = YBCallbackEvent.EndCommand;
                dto.Exception = ex;
                dto.IsOk = false;
            }
            catch (Exception ex)
            {
                // Any other exception is stored on the shared context and wrapped in a YBException
                // built from that context.
                context.Exception = ex;
                dto.Event = YBCallbackEvent.EndCommand;
                dto.Exception = new YBException(ex.Message, context);
                dto.IsOk = false;
                dto.Source = this;
            }
            finally
            {
                //执行之后的回调
                if (parameter.Callback != null)
                {
                    // Running this in finally means the callback fires once on every path.
                    parameter.Callback(dto);
                }
            }
        }
        #endregion
    }
}
