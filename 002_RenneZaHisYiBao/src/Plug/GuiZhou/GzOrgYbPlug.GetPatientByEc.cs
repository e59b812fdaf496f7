/*
 * Turns an electronic insurance credential into a list of patients, one per insurance record the
 * insurance service returns. GetAreaType on the credential's insuring organisation picks the query
 * path. For areas 0 and 3 it sends a JSON request through CallService, and area 3 adds a second
 * call. Any other value sends a text payload through CallServiceYD and parses an XML reply. Both
 * paths fill the same baseInfo object and the insuInfos and poorInfos arrays, which then get
 * display fields from GetFieldValueByKey. Each patient is then built from the shared base fields
 * plus one insurance record and the poverty entries that are active now.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBPatient> GetPatientByEc()
        {
            // The credential read here supplies the token, ID fields, user name, insuring
            // organisation and QR code, and these are used both in the requests and on every
            // patient built below.
            YBEcBaseInfo data = GzOrgReadEc.EcQuery(false);
            List<YBPatient> patients = new List<YBPatient>();
            // Business setup runs with mode 0 before any service call; the area 3 path calls it
            // again with mode 3 before its second request.
            InitBuss(0, null);
            Dictionary<string, object> input = new Dictionary<string, object>();
            Dictionary<string, object> request = new Dictionary<string, object>();
            YBException ex = null;
            string returnStr = null;
            string ctpcode = null;
            string mdtrtarea_admvs = string.Empty;
            string ecToken = string.Empty;
            string insuOrg = data.InsuOrg;
            int areaType = 0;
            // The returned value picks the branch. For example, 0 means one JSON call, 3 means two
            // JSON calls, and anything else such as 1 takes the XML path.
            areaType = GetAreaType(insuOrg);
            // The same lookup value goes into the JSON request, is appended into the XML payload,
            // and is copied onto every patient's properties, RCArray slot 5 and group.
            mdtrtarea_admvs = StringTable.StringLookup.Lookup(127706);
            ecToken = data.EcToken;
            // These start empty because the XML branch adds to them in place. The JSON branch
            // replaces them with tokens taken from the reply.
            JObject baseInfo = new JObject();
            JArray insuInfos = new JArray();
            JArray poorInfos = new JArray();
            if (areaType == 0 || areaType == 3)
            {
                input = new Dictionary<string, object>();
                input[StringTable.StringLookup.Lookup(131560)] = mdtrtarea_admvs;
                input[StringTable.StringLookup.Lookup(192648)] = ecToken;
                input[StringTable.StringLookup.Lookup(191236)] = string.Empty;
                // The request carries the current time in DateTimeFormat; the matching key on each
                // patient is later set to an empty string instead.
                input[StringTable.StringLookup.Lookup(192678)] = DateTime.Now.ToString(DateTimeFormat);
                input[StringTable.StringLookup.Lookup(127676)] = data.IdType;
                input[StringTable.StringLookup.Lookup(191304)] = data.IdNo;
                input[StringTable.StringLookup.Lookup(191320)] = data.UserName;
                request = new Dictionary<string, object>();
                request[StringTable.StringLookup.Lookup(191184)] = input;
                ex = null;
                returnStr = null;
                ctpcode = StringTable.StringLookup.Lookup(126880);
                // The insuring organisation is passed only for area 3 and an empty string for area
                // 0. Errors come back as a return value and are rethrown as a new YBException
                // carrying the message and the current context.
                ex = CallService(context, ctpcode, StringTable.StringLookup.Lookup(192698), request, ref returnStr, (areaType != 0) ? insuOrg : "", false, "", false);
                if (ex != null)
                {
                    throw new YBException(ex.Message, context);
                }
                // The reply must be a JSON object; one object member becomes baseInfo and two
                // array members become the insurance and poverty lists.
                JObject response = (JObject)JsonConvert.DeserializeObject(returnStr);
                baseInfo = (JObject)response[StringTable.StringLookup.Lookup(192714)];
                insuInfos = (JArray)response[StringTable.StringLookup.Lookup(192734)];
                poorInfos = (JArray)response[StringTable.StringLookup.Lookup(192754)];
                // Area 3 needs a second query, keyed by a value from the first reply's base info,
                // to get its insurance and poverty records.
                if (areaType == 3)
                {
                    InitBuss(3, null);
                    input = new Dictionary<string, object>();
                    // The key read from baseInfo here is the same one that later supplies each
                    // patient's Id.
                    input[StringTable.StringLookup.Lookup(193098)] = (string)baseInfo[StringTable.StringLookup.Lookup(193098)];
                    request = new Dictionary<string, object>();
                    request[StringTable.StringLookup.Lookup(191184)] = input;
                    ex = null;
                    returnStr = null;
                    ctpcode = StringTable.StringLookup.Lookup(259914);
                    // Unlike the first call, this one passes no insuring organisation.
                    ex = CallService(context, ctpcode, StringTable.StringLookup.Lookup(192698), request, ref returnStr, "", false, "", false);
                    if (ex != null)
                    {
                        throw new YBException(ex.Message, context);
                    }
                    // Only the two arrays are replaced; baseInfo stays as the first reply returned
                    // it.
                    JObject secondResponse = (JObject)JsonConvert.DeserializeObject(returnStr);
                    insuInfos = (JArray)secondResponse[StringTable.StringLookup.Lookup(192734)];
                    poorInfos = (JArray)secondResponse[StringTable.StringLookup.Lookup(192754)];
                }
            }
            else
            {
                // The text payload is built line by line. Fixed lines are interleaved with the
                // credential's ID type, ID number, two empty values, the same lookup value held in
                // mdtrtarea_admvs, the token and the user name.
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(StringTable.StringLookup.Lookup(259928));
                stringBuilder.AppendLine(StringTable.StringLookup.Lookup(259944));
                stringBuilder.AppendLine(StringTable.StringLookup.Lookup(259964));
                stringBuilder.Append(StringTable.StringLookup.Lookup(259982)).Append(data.IdType).AppendLine(StringTable.StringLookup.Lookup(260008));
                stringBuilder.Append(StringTable.StringLookup.Lookup(260036)).Append(data.IdNo).AppendLine(StringTable.StringLookup.Lookup(260056));
                stringBuilder.Append(StringTable.StringLookup.Lookup(260078)).Append((string.Empty)).AppendLine(StringTable.StringLookup.Lookup(260112));
                stringBuilder.Append(StringTable.StringLookup.Lookup(260148)).Append((string.Empty)).AppendLine(StringTable.StringLookup.Lookup(260168));
                stringBuilder.Append(StringTable.StringLookup.Lookup(260190)).Append(StringTable.StringLookup.Lookup(127706)).AppendLine(StringTable.StringLookup.Lookup(260228));
                stringBuilder.Append(StringTable.StringLookup.Lookup(260268)).Append(data.EcToken).AppendLine(StringTable.StringLookup.Lookup(260302));
                stringBuilder.Append(StringTable.StringLookup.Lookup(260338)).Append(data.UserName).AppendLine(StringTable.StringLookup.Lookup(260362));
                stringBuilder.AppendLine(StringTable.StringLookup.Lookup(260388));
                stringBuilder.AppendLine(StringTable.StringLookup.Lookup(260408));
                stringBuilder.AppendLine(StringTable.StringLookup.Lookup(260430));
                returnStr = null;
                ctpcode = StringTable.StringLookup.Lookup(127066);
                // This path passes the insuring organisation and throws the returned exception
                // itself, without wrapping it as the JSON path does.
                ex = CallServiceYD(context, ctpcode, StringTable.StringLookup.Lookup(260448), stringBuilder.ToString(), ref returnStr, insuOrg, false, "", false, null);
                if (ex != null)
                {
                    throw ex;
                }
                // If the reply lacks the expected output element, this yields an empty sequence.
                IEnumerable<XElement> outputElements = XElement.Parse(returnStr).Element(StringTable.StringLookup.Lookup(258798))?.Elements() ?? new List<XElement>();
                // The ID type comes from the credential, not the reply, and the key read later for
                // EthnicGroupCode is set empty, so patients from this path have no ethnic code.
                baseInfo.Add(StringTable.StringLookup.Lookup(127676), data.IdType);
                baseInfo.Add(StringTable.StringLookup.Lookup(128252), "");
                // These hold person fields outside the loop: each output element overwrites them,
                // so baseInfo ends up with the last element's values, or empty strings when there
                // are none.
                string gend = "";
                string psnNo = "";
                string certNo = "";
                string psnName = "";
                string birthDay = "";
                string age = "";
                int ageType = 0;
                foreach (XElement element in outputElements)
                {
                    JObject insuInfo = new JObject();
                    // Each output element becomes one insurance record built under the same keys
                    // the later loops read from JSON replies. Two keys are set to null and one is
                    // fixed at 1.
                    insuInfo.Add(StringTable.StringLookup.Lookup(191254), GetXElementValue(element, StringTable.StringLookup.Lookup(223032), ""));
                    insuInfo.Add(StringTable.StringLookup.Lookup(260468), null);
                    insuInfo.Add(StringTable.StringLookup.Lookup(126688), GetXElementValue(element, StringTable.StringLookup.Lookup(260498), ""));
                    insuInfo.Add(StringTable.StringLookup.Lookup(197376), GetXElementValue(element, StringTable.StringLookup.Lookup(258974), ""));
                    insuInfo.Add(StringTable.StringLookup.Lookup(193214), GetXElementValue(element, StringTable.StringLookup.Lookup(218326), ""));
                    insuInfo.Add(StringTable.StringLookup.Lookup(126828), GetXElementValue(element, StringTable.StringLookup.Lookup(258816), ""));
                    // This integer is later read with Value<string> and passed as "1" to
                    // GetFieldValueByKey.
                    insuInfo.Add(StringTable.StringLookup.Lookup(174720), 1);
                    insuInfo.Add(StringTable.StringLookup.Lookup(131102), GetXElementValue(element, StringTable.StringLookup.Lookup(205300), ""));
                    insuInfo.Add(StringTable.StringLookup.Lookup(260526), null);
                    insuInfos.Add(insuInfo);
                    gend = GetXElementValue(element, StringTable.StringLookup.Lookup(218248), "");
                    psnNo = GetXElementValue(element, StringTable.StringLookup.Lookup(204574), "");
                    certNo = GetXElementValue(element, StringTable.StringLookup.Lookup(217524), "");
                    psnName = GetXElementValue(element, StringTable.StringLookup.Lookup(217474), "");
                    birthDay = GetXElementValue(element, StringTable.StringLookup.Lookup(218272), "");
                    // Characters 0-3, 4-5 and 6-7 are joined with a separator, so "20100315"
                    // becomes "2010", "03" and "15" around it. The value needs at least eight
                    // characters, and an empty value makes Substring throw
                    // ArgumentOutOfRangeException.
                    birthDay = birthDay.Substring(0, 4) + StringTable.StringLookup.Lookup(193582) + birthDay.Substring(4, 2) + StringTable.StringLookup.Lookup(193582) + birthDay.Substring(6, 2);
                    // The age is derived from the reformatted date; the age type returned through
                    // the out parameter is not read after this loop.
                    age = HisUtils.GetBrAge(birthDay, out ageType);
                }
                // These are written once after the loop, so they reflect only the last output
                // element.
                baseInfo.Add(StringTable.StringLookup.Lookup(128200), gend);
                baseInfo.Add(StringTable.StringLookup.Lookup(193098), psnNo);
                baseInfo.Add(StringTable.StringLookup.Lookup(191304), certNo);
                baseInfo.Add(StringTable.StringLookup.Lookup(191320), psnName);
                baseInfo.Add(StringTable.StringLookup.Lookup(193114), birthDay);
                baseInfo.Add(StringTable.StringLookup.Lookup(193126), age);
            }
            // Both paths meet here. Each code field in baseInfo gets a companion display field
            // from GetFieldValueByKey, using the field's key and its current value. A missing key
            // reads as null, and the ethnic code is replaced with an empty string when null.
            baseInfo[StringTable.StringLookup.Lookup(192774)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(127676), ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(127676))));
            baseInfo[StringTable.StringLookup.Lookup(192814)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(128200), ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(128200))));
            baseInfo[StringTable.StringLookup.Lookup(192836)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(128252), ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(128252)) ?? ""));
            // Each insurance record gets four display fields for its codes; these are later copied
            // into the patient group with the other properties.
            foreach (JToken insu in insuInfos)
            {
                insu[StringTable.StringLookup.Lookup(192858)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), insu.Value<string>(StringTable.StringLookup.Lookup(131102))));
                insu[StringTable.StringLookup.Lookup(192888)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(126828), insu.Value<string>(StringTable.StringLookup.Lookup(126828))));
                insu[StringTable.StringLookup.Lookup(192918)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(174720), insu.Value<string>(StringTable.StringLookup.Lookup(174720)) ?? ""));
                insu[StringTable.StringLookup.Lookup(192958)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(126688), insu.Value<string>(StringTable.StringLookup.Lookup(126688))));
            }
            // Each poverty record gets two display fields for its codes.
            foreach (JToken poor in poorInfos)
            {
                poor[StringTable.StringLookup.Lookup(192996)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(143120), poor.Value<string>(StringTable.StringLookup.Lookup(143120))));
                poor[StringTable.StringLookup.Lookup(193036)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(193072), poor.Value<string>(StringTable.StringLookup.Lookup(193072))) ?? "");
            }
            YBPatient patient = null;
            // One patient is built per insurance record, so a reply with no records yields an
            // empty list. All patients share the same baseInfo values.
            for (int i = 0; i < insuInfos.Count; i++)
            {
                patient = new YBPatient();
                patient.CardCode = data.EcQrCode;
                patient.Id = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(193098));
                patient.IDType = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(127676));
                patient.IDNo = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(191304));
                patient.Name = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(191320));
                patient.Sex = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(128200));
                patient.EthnicGroupCode = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(128252));
                // BirthDay is set only when a birth date is present; DateTime.Parse reads it with
                // the current culture.
                if (!string.IsNullOrEmpty(((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(193114))))
                {
                    patient.BirthDay = DateTime.Parse(((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(193114)));
                }
                patient.Age = ((JToken)baseInfo).Value<string>(StringTable.StringLookup.Lookup(193126));
                // These indexer entries repeat the request inputs so they travel with the patient,
                // except that the time entry is left empty.
                patient[StringTable.StringLookup.Lookup(131560)] = mdtrtarea_admvs;
                patient[StringTable.StringLookup.Lookup(192648)] = ecToken;
                patient[StringTable.StringLookup.Lookup(191236)] = string.Empty;
                patient[StringTable.StringLookup.Lookup(127676)] = data.IdType;
                patient[StringTable.StringLookup.Lookup(191304)] = data.IdNo;
                patient[StringTable.StringLookup.Lookup(191320)] = data.UserName;
                patient[StringTable.StringLookup.Lookup(192678)] = "";
                patient[StringTable.StringLookup.Lookup(126688)] = insuInfos[i].Value<string>(StringTable.StringLookup.Lookup(126688));
                patient[StringTable.StringLookup.Lookup(126828)] = insuInfos[i].Value<string>(StringTable.StringLookup.Lookup(126828));
                // RCArray slots 5 to 9 hold the same values as some of the indexer entries set
                // just above, at fixed positions.
                patient.RCArray[5] = mdtrtarea_admvs;
                patient.RCArray[6] = ecToken;
                patient.RCArray[7] = string.Empty;
                patient.RCArray[8] = insuInfos[i].Value<string>(StringTable.StringLookup.Lookup(126688));
                patient.RCArray[9] = insuInfos[i].Value<string>(StringTable.StringLookup.Lookup(126828));
                // Each patient gets its own group whose Id matches the patient Id; the properties
                // added below go into this group.
                YBPatientGroup group = new YBPatientGroup
                {
                    Name = StringTable.StringLookup.Lookup(123538),
                    Id = patient.Id
                };
                patient.Groups.Add(group);
                AddGroupProperty<YBProperty>(group, StringTable.StringLookup.Lookup(131560), mdtrtarea_admvs);
                AddGroupProperty<YBProperty>(group, StringTable.StringLookup.Lookup(192648), ecToken);
                AddGroupProperty<YBProperty>(group, StringTable.StringLookup.Lookup(191236), string.Empty);
                AddGroupProperty<YBProperty>(group, StringTable.StringLookup.Lookup(127676), data.IdType);
                // The text is rebuilt for each patient from every poverty record, so all patients
                // get the same text. A record is kept when its begin time is not after now and its
                // end time is empty or not before now. For example, a record that began yesterday
                // with no end is kept, and one that ended yesterday is skipped. Each kept record
                // adds two display values with separator strings.
                string poorText = "";
                for (int j = 0; j < poorInfos.Count; j++)
                {
                    JObject poorInfo = (JObject)poorInfos[j];
                    // DateTime.Parse needs a begin time in every poverty record; a null value
                    // throws ArgumentNullException.
                    DateTime beginTime = DateTime.Parse(((JToken)poorInfo).Value<string>(StringTable.StringLookup.Lookup(192678)));
                    Nullable<DateTime> endTime = null;
                    if (!string.IsNullOrEmpty(((JToken)poorInfo).Value<string>(StringTable.StringLookup.Lookup(193182))))
                    {
                        endTime = DateTime.Parse(((JToken)poorInfo).Value<string>(StringTable.StringLookup.Lookup(193182)));
                    }
                    if (beginTime <= DateTime.Now && (!endTime.HasValue || endTime.Value >= DateTime.Now))
                    {
                        poorText = poorText + GetFieldValueByKey(StringTable.StringLookup.Lookup(143120), ((JToken)poorInfo).Value<string>(StringTable.StringLookup.Lookup(143120))) + StringTable.StringLookup.Lookup(193200) + GetFieldValueByKey(StringTable.StringLookup.Lookup(193072), ((JToken)poorInfo).Value<string>(StringTable.StringLookup.Lookup(193072))) + StringTable.StringLookup.Lookup(193206);
                    }
                }
                patient.PoorObject = poorText;
                // This record's insurance type, address and personnel type become direct patient
                // fields.
                JObject insuItem = (JObject)insuInfos[i];
                patient.InsureType = ((JToken)insuItem).Value<string>(StringTable.StringLookup.Lookup(131102));
                patient.Address = ((JToken)insuItem).Value<string>(StringTable.StringLookup.Lookup(193214));
                patient.PsnType = ((JToken)insuItem).Value<string>(StringTable.StringLookup.Lookup(126828));
                // Every property of the record, including the display fields added earlier, goes
                // into both the group and the indexer as a string. Keys already set above, such as
                // the two at the indexer lines, are overwritten with the same value.
                foreach (KeyValuePair<string, JToken> property in insuItem)
                {
                    AddGroupProperty<YBProperty>(group, property.Key, property.Value.Value<string>());
                    patient[property.Key] = property.Value.Value<string>();
                }
                string centerCode = ((JToken)insuItem).Value<string>(StringTable.StringLookup.Lookup(191254));
                patient.CenterCode = centerCode;
                // The area type is recomputed from each record's centre code, so a patient's
                // AreaType can differ from the one that chose the query path.
                areaType = GetAreaType(centerCode);
                patient.AreaType = areaType;
                patients.Add(patient);
            }
            return patients;
        }
    }
}
