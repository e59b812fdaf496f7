/*
 * Looks up a report flow by its number and the current hospital code, copies the returned fields
 * into a flat dictionary, and posts that dictionary as JSON to a third-party report endpoint. A
 * token is fetched first so that its access token and the channel id can go into the query string.
 * The outcome is shown through the dispatcher on the UI thread, and any exception is shown as a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using System.Windows;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        /// <summary>
        /// Callers cannot await this method, so its errors are handled by the catch below; isCancel
        /// changes only the result field that is sent.
        /// </summary>
        static async void QueryInfectious(String flowNo, bool isCancel)
        {
          try
          {
            // The flow is read as one dynamic object from the RESULT_KEY entry of the response, so
            // the members read below are bound by name at run time.
            dynamic rep = await Renneza.Service.Client.ServiceRequestV2.Get("renneza.ixzx.queryFlow").Arg("uuid", flowNo).Arg("hosCode", His.Common.His.his.HospitalCode).RequestOne<dynamic>("RESULT_KEY");

            var data = new Dictionary<String, Object>();
            data.Add("reportTotal", rep.reportTotal);
            data.Add("reportType", rep.reportType);
            data.Add("address", rep.address);
            data.Add("age", rep.age);
            data.Add("ageUnit", rep.ageUnit);
            data.Add("diagnoseTime", rep.diagnoseTime);
            data.Add("diseaseClassify", rep.diseaseClassify);
            data.Add("eventClass", rep.eventClass);
            data.Add("finalDiag", rep.finalDiag);
            data.Add("exposure", rep.exposure);
            data.Add("exposureDate", rep.exposureDate);
            data.Add("idType", rep.idType);
            data.Add("idNumber", rep.idNumber);
            data.Add("birthday", rep.birthday);
            data.Add("parentName", rep.parentName);
            data.Add("isHouseholdRegister", rep.isHouseholdRegister);
            data.Add("deathTime", rep.deathTime);
            data.Add("remark", rep.remark);
            data.Add("marry", rep.marry);
            data.Add("name", rep.name);
            data.Add("onsetTime", rep.onsetTime);
            data.Add("phone", rep.phone);
            data.Add("professionType", rep.professionType);
            // The outgoing key is sex, but it is filled from the gender member of the response.
            data.Add("sex", rep.gender);
            data.Add("symptom", rep.symptom);
            data.Add("trid", rep.trid);
            data.Add("workCompany", rep.workCompany);
            data.Add("sourceId", IFlytekPlug.sourceId);
            data.Add("result", isCancel ? "cancel" : "push");

            // This must finish before the URL is built, because the URL reads the access token
            // that this call stores.
            await IFlytekPlug.GetToken();

            Renneza.Service.Client.ServiceRequestV2 srv = Renneza.Service.Client.ServiceRequestV2.Post("https://medical.inspur.com/third_api/cjk/inforeport?token="+ IFlytekPlug.tokenObj.AccessToken
                +"&channel_id="+IFlytekPlug.channel_id).Json();

            srv.AddDataValues(data);

            var result =await srv.RequestAsync(IFlytekPlug.strUrl);

            // The prompt goes through the dispatcher so it runs on the UI thread, with the current
            // time put in front of the response data.
            Application.Current.Dispatcher.Invoke(() => { promptBox(result, DateTime.Now.ToString() + " " + result.Data.ToString()); });
          }
          catch (Exception ex)
          {
            Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ex.Message); });
          }
        }
    }
}
