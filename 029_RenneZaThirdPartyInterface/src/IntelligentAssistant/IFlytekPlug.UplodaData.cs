/*
 * Gathers the diagnosis parameters and the related entries recorded for one flow number from two
 * orderManage service endpoints, flattens them into one dictionary of named fields, and posts it
 * as JSON to an external endpoint. The two GET requests run one after the other. The POST URL is
 * built only after GetToken has been awaited, because it embeds tokenObj.AccessToken and
 * channel_id. The reply message is then shown in a message box on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        /// <summary>
        /// flowNo is sent as sourceValue to both lookups, together with the current hospital code,
        /// so both results describe the same record.
        /// </summary>
        public async Task UplodaData(string flowNo)
        {
            // diagnoses is dynamic, so each member read below is resolved by name at run time, and
            // the lowercase names used here must match what the service returns.
            dynamic diagnoses = await ServiceRequestV2.Get("RelationDiagnoseSchemeInfo/GetParameterValues")
                                                .Arg("sourceValue", flowNo)
                                                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                                                .RequestOne<object>("orderManage");
            // The entry list is used twice: for the label check below and as diagDictList in the
            // payload.
            var entity = await ServiceRequestV2.Get("RelationDiagnoseSchemeInfo/GetEntitys")
                                                .Arg("sourceValue", flowNo)
                                                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                                                .RequestList<object>("orderManage");
            // The first label is used only when some entry has a value equal to one of these two ids.
            // Otherwise, including when there are no entries, the second label is used.
            var gender = entity.Any(x => JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(x)).Values.Any(v => $"{v}" == "Q7OMUnwyAEuSmgIEBSyX3Q" || $"{v}" == "psjodj5XsEO3cAL0Vh5h_A")) ? "男" : "女";
            // A null name yields null through ?., and an empty or whitespace name is treated the
            // same way, so both fall back to the fixed default text.
            var Diagnoseicd10name = diagnoses.name?.ToString();
            if (string.IsNullOrWhiteSpace(Diagnoseicd10name))
            {
                Diagnoseicd10name = "高血压,糖尿病";
            }
            // Keys are the outgoing field names and values are read from the dynamic result, so
            // renaming a key changes what the receiver sees. SourceId comes from a class field,
            // Field49 carries the label chosen above, and Extend is always sent as an empty
            // string.
            var dictData = new Dictionary<string, object>
            {
                { "Field01", diagnoses.field01 },
                { "Field02", diagnoses.field02 },
                { "Field03", diagnoses.field03 },
                { "Field04", diagnoses.field04 },
                { "Field05", diagnoses.field05 },
                { "Field06", diagnoses.field06 },
                { "Field07", diagnoses.field07 },
                { "Field08", diagnoses.field08 },
                { "Field09", diagnoses.field09 },
                { "Field10", diagnoses.field10 },
                { "Field11", diagnoses.field11 },
                { "Field12", diagnoses.field12 },
                { "Field13", diagnoses.field13 },
                { "Field14", diagnoses.field14 },
                { "Field15", diagnoses.field15 },
                { "Field16", diagnoses.field16 },
                { "Field17", diagnoses.field17 },
                { "Field18", diagnoses.field18 },
                { "Field19", diagnoses.field19 },
                { "Field20", diagnoses.field20 },
                { "Field21", diagnoses.field21 },
                { "Field22", diagnoses.field22 },
                { "Diagnoseicd10name", Diagnoseicd10name },
                { "DoctorName", diagnoses.doctorName},
                { "Doctorgid", diagnoses.doctorCode},
                { "Patientname", diagnoses.patientName},
                { "Pmi", diagnoses.patientCode},
                { "Field23", diagnoses.field23 },
                { "Field24", diagnoses.field24 },
                { "Field25", diagnoses.field25 },
                { "Field26", diagnoses.field26 },
                { "Field27", diagnoses.field27 },
                { "Field28", diagnoses.field28 },
                { "Field29", diagnoses.field29 },
                { "Field30", diagnoses.field30 },
                { "Field31", diagnoses.field31 },
                { "Field32", diagnoses.field32 },
                { "Field33", diagnoses.field33 },
                { "Field34", diagnoses.field34 },
                { "Field35", diagnoses.field35 },
                { "Field36", diagnoses.field36 },
                { "Field37", diagnoses.field37 },
                { "Field38", diagnoses.field38 },
                { "Field39", diagnoses.field39 },
                { "Field40", diagnoses.field40 },
                { "Field41", diagnoses.field41 },
                { "Field42", diagnoses.field42 },
                { "Field43", diagnoses.field43 },
                { "Field44", diagnoses.field44 },
                { "Field45", diagnoses.field45 },
                { "Field46", diagnoses.field46 },
                { "Field47", diagnoses.field47 },
                { "Field48", diagnoses.field48 },
                { "SourceId", sourceId },
                { "Field49", gender },
                { "Extend",""}    //扩展字段
            };
            var diagDictList = new List<Dictionary<string, object>>();
            // Each entry is serialized and parsed back into a property-name-to-value dictionary,
            // so the receiver gets plain key/value objects whatever the entry's runtime type. An
            // empty entry list still sends an empty diagDictList.
            entity?.ForEach(x => diagDictList.Add(JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(x))));
            dictData["diagDictList"] = diagDictList;
            await GetToken();
            // The access token and channel id go in the query string. The dictionary is added to
            // this JSON request on the next line.
            var content = ServiceRequestV2.Post($"{stepUrl}{tokenObj.AccessToken}&channel_id=" + channel_id).Json();
            content.AddDataValues(dictData, false, false);
            var rep = await content.RequestAsync(strUrl, false, 7);
            // After the awaits the code may not be on the UI thread, so the message box is shown
            // through the application dispatcher. Invoke waits until the modal box is closed.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageBox.Show(rep.Message, "讯飞语音弹窗");
            });
        }
    }
}
