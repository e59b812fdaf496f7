/*
 * Outpatient registration runs two insurance service calls in order through CallService, both
 * passing the inherited context. The first call registers the visit and returns a number under the
 * "영수증" object. The second call sends the condition details and the list of pathology entries
 * tagged with that number, so it depends on the first call succeeding. The number is also stored
 * in the patient's indexer and returned as the registration id. Failures surface as YBException,
 * the prescription upload returns null, and MenZhenIsHaveYuJieSuan returns true unconditionally.
 */
#pragma warning disable 1591

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    using Exceptions;
    using Interface;
    using Model;
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    public partial class RaldaVioYbPlug : YBBase
    {
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient,List<YBMenZhenChuFang> list)
        {
            
            return null;
        }

        public override bool MenZhenIsHaveYuJieSuan()
        {
            return true;
        }

        public override YBMenZhenJieSuan MenZhenDengJi(YBMenZhenPatient patient)
        {
            try
            {
                YBException ex = null;
                string returnStr = null;
                string method = "";

                //登记
                string personCode = patient.YBPatientInfo.CenterCode;
                // BeginDate is the admission-time base for both requests, and each sends it ten
                // minutes earlier. For example, a 09:30 start is sent as 09:20, formatted with
                // DateTimeFormat.
                var now = patient.BeginDate;

                Dictionary<string, object> data = new Dictionary<string, object>();
                data["grbh"] = patient.GeRenCode;                  //个人编号
                data["kslb"] = patient.InsureType;                    //就诊类型，1-门诊，2-住院
                data["rysj"] = now.AddMinutes(-10).ToString(DateTimeFormat); //入院时间,必填项，填当前时间
                data["bah"] = patient["bah"];                       //病案号
                data["zhid"] = patient["zhid"];                      //住院号
                data["jzjlh"] = patient.MenZhenNo;                  //门诊号
                data["zyys"] = patient.DoctorYBCode;                  //医生
                data["zyysmc"] = patient.DoctorName;//医生姓名
                data["ksdm"] = patient.DeptYBCode;                //科室代码
                data["ksmc"] = patient.DeptName;//科室名称
                data["blh"] = patient.DeptYBCode;

                Dictionary<string, object> body = new Dictionary<string, object>();
                body["영수증"] = data;

                //调用医保接口
                ex = null;
                returnStr = null;
                method = "DTSJGL0001";

                // CallService hands back an exception object instead of throwing. A non-null
                // result is thrown here, and because it is already a YBException the catch below
                // rethrows it unchanged.
                ex = CallService(context, method, "서비스조회", body, ref returnStr, personCode, false, "");

                if (ex != null)
                {
                    throw ex;
                }

                // A response without the "영수증" object or its number fails here and reaches the
                // caller as a YBException through the general catch.
                JToken obj = JsonConvert.DeserializeObject<JObject>(returnStr);
                string yibaoNo = obj.Value<JObject>("영수증").Value<string>("접수번호");
                // The patient indexer keeps the number so later steps on the same patient object
                // can read it.
                patient["접수번호"] = yibaoNo;


                //上传病情信息
                Dictionary<string, object> BingQingInfo = new Dictionary<string, object>();
                BingQingInfo["접수번호"] = yibaoNo;
                BingQingInfo["grbh"] = patient.GeRenCode;//个人编号
                BingQingInfo["kslb"] =  patient.YBPayType;//结算类型
                BingQingInfo["rysj"] = now.AddMinutes(-10).ToString(DateTimeFormat); //入院时间,必填项，填当前时间
                // The fallback to the diagnosis name happens only when ZhuSu is null, so an empty
                // ZhuSu is still sent.
                BingQingInfo["zyysdm"] = (patient.ZhuSu ?? patient.ZhenDuanName);//主述替代
                // A non-blank chronic disease code replaces the ordinary diagnosis in both the
                // code and the name fields.
                if (string.IsNullOrWhiteSpace(patient.ChronicDiseaseCode))
                {
                    BingQingInfo["zzbmbm"] = patient.ZhenDuanCode;//诊断编码
                    BingQingInfo["zzbmmc"] = patient.ZhenDuanName;//诊断名称
                }
                else
                {
                    BingQingInfo["zzbmbm"] = patient.ChronicDiseaseCode;//诊断编码
                    BingQingInfo["zzbmmc"] = patient.ChronicDiseaseName;//诊断名称
                }

                BingQingInfo["blh"] = "";
                BingQingInfo["xcjs"] = "";

                List<Dictionary<string, object>> DiagList = new List<Dictionary<string, object>>();


                if (patient.DiagList != null)
                {
                    string error = "";
                    // Entries are read dynamically, so a missing property throws at run time and
                    // is wrapped by the general catch.
                    foreach (dynamic item in patient.DiagList)
                    {
                        Dictionary<string, object> diag = new Dictionary<string, object>();
                        diag["sbguid"] = item.guid;//设备guid
                        diag["blh"] = item.mrzlh;//病理号
                        diag["br"] = item.mrzlx;//病人
                        diag["ldszbpms"] = item.mrzlxy;//病理诊断
                        diag["rs"] = item.mrzmc;//标识
                        diag["sn1"] = item.mrzmclx;//色泽
                        diag["cldw1"] = item.mrzmcms;//长度
                        diag["kd"] = item.mrzmcyd;//宽度
                        diag["byzd"] = "5";
                        DiagList.Add(diag);
                        // Entries with a blank mrzlx are still added to the list, but they are
                        // recorded in one message. After the loop, that message stops the method
                        // before the second call, even though the first registration has already
                        // gone through.
                        if (string.IsNullOrWhiteSpace(item.mrzlx))
                        {
                            error = error + string.Format("第{0}个病理诊断为无", item.mrzlxy);
                        }
                    }
                    if (error.Trim() != "")
                    {
                        throw new Exception("医保规则验证，" + error);
                    }
                }


                // When patient.DiagList is null, the second request still carries LIST as an empty
                // list.
                body = new Dictionary<string, object>();
                body["영수증"] = BingQingInfo;
                body["LIST"] = DiagList;




                //调用医保接口
                ex = null;
                returnStr = null;
                method = "CK00110";

                ex = CallService(context, method, "门诊申请", body, ref returnStr, personCode, false, "");

                if (ex != null)
                {
                    throw ex;
                }
                return new YBMenZhenJieSuan
                {
                    YiBaoDengJiId = yibaoNo
                };
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is recorded on the context before being wrapped, so callers
                // always receive a YBException with its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


    }


}
