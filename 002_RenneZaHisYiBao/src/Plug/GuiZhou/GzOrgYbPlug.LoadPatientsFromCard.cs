/*
 * Reads a patient's medical insurance details for a card-reading view model and fills it with base
 * info, insurance rows, identity-status rows and a list of YBPatient entries. A partial method of
 * GzOrgYbPlug first settles the insured-area code, looking it up through a service when the view
 * model lacks one, then maps that code to an area type with GetAreaType. Area types 0 and 3 go
 * through a JSON read-card call, with type 3 making a second call keyed on a value from the first
 * reply; area type 2 with no person name stops with an alert, and every other case sends a
 * line-based request through CallServiceYD and reads an XML reply. Both paths leave outDTO,
 * iddtlist and iatt in the same shape, so the code after them adds display values, copies the
 * three into the view model and builds one patient per insurance row. Any failed service call ends
 * the method early, leaving the view model untouched.
 */
using System;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public partial class GzOrgYbPlug : YBBase {

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="vm"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPatientsFromCard(GzOrgReadCardFgmVM vm) {
            // Initialises with area 0 before the optional insured-area lookup; the JSON read path
            // calls InitBuss again with the resolved area type before its own calls.
            InitBuss(0, null);

            Dictionary<string, object> indto = new Dictionary<string, object>();
            Dictionary<string, object> inputsDto = new Dictionary<string, object>();

            RenneZa.His.YiBao.Exceptions.YBException exp = null;

            string errorMsg = null;

            // Working values are reset before each service call below so one call's reply or error
            // is never read as another's.
            string certType = "";
            string certNo = "";
            string insuOrg = "";

            string centerCode = "", serviceName = "";
            JObject outObj = null;

            int areaType = 0;

            //如果参保地为空，就调用接口获取参保地。
            if (StringTable.StringLookup.Lookup(127760).Equals(vm.MDTRT_CERT_TYPE) && String.IsNullOrWhiteSpace(vm.InsuOrg)) { 
                // This lookup runs only when the certificate type matches one looked-up value and
                // InsuOrg is blank; the request carries the person's certificate type and number
                // wrapped under a single input key.
                indto = new Dictionary<string, object>();
                indto[StringTable.StringLookup.Lookup(127676)] = vm.PSN_CERT_TYPE;
                indto[StringTable.StringLookup.Lookup(191304)] = vm.CERTNO;
                inputsDto = new Dictionary<string, object>();
                inputsDto[StringTable.StringLookup.Lookup(191184)] = indto;

                exp = null;
                errorMsg = null;

                serviceName = StringTable.StringLookup.Lookup(289488);
                // CallService returns an exception on failure, and on success its reply text comes
                // back through errorMsg, which is why that variable is parsed as JSON below.
                exp = CallService(context, serviceName, StringTable.StringLookup.Lookup(289500), inputsDto, ref errorMsg);
                if (exp != null) {
                    WdWinUtils.Alert(exp.Message, StringTable.StringLookup.Lookup(121846));
                    return;
                }


                // The reply's nested object carries a numeric code and the insured-area value.
                // Because this branch runs only when vm.InsuOrg is blank, a nonzero code falls
                // back to that blank value and is then stopped by the check below.
                outObj = (JObject)JsonConvert.DeserializeObject(errorMsg);
                outObj = outObj.Value<JObject>(StringTable.StringLookup.Lookup(193732));
                //返回值为 0 时使用查询到的参保地。
                if (outObj.Value<int>(StringTable.StringLookup.Lookup(200438)) == 0) {
                    insuOrg = outObj.Value<string>(StringTable.StringLookup.Lookup(210924));
                } else {
                    insuOrg = vm.InsuOrg;
                }
            } else {
                insuOrg = vm.InsuOrg;
            }

            // Without an insured-area code GetAreaType has nothing to work on, so the user is
            // alerted and nothing is loaded.
            if (String.IsNullOrWhiteSpace(insuOrg)) {
                WdWinUtils.Alert(StringTable.StringLookup.Lookup(289522), StringTable.StringLookup.Lookup(121846));
                return;
            }

            //参保地
            areaType = GetAreaType(insuOrg);

            // These two values are kept apart from vm because they are copied into every patient
            // built at the end.
            certType = vm.MDTRT_CERT_TYPE;
            certNo = vm.MDTRT_CERT_NO;

            JObject outDTO = new JObject();
            JArray iddtlist = new JArray();
            JArray iatt = new JArray();

            //读卡
            if (areaType == 0 || areaType == 3) {
                InitBuss(areaType, null);
                indto = new Dictionary<string, object>();
                indto[StringTable.StringLookup.Lookup(131560)] = certType;
                indto[StringTable.StringLookup.Lookup(192648)] = certNo;

                // The card serial number is sent only for one looked-up certificate type, and the
                // start time is formatted with DateTimeFormat or sent as an empty string when
                // BEGNTIME is null.
                indto[StringTable.StringLookup.Lookup(191236)] = StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? vm.CARD_SN : "";
                indto[StringTable.StringLookup.Lookup(192678)] = vm.BEGNTIME != null ? vm.BEGNTIME?.ToString(DateTimeFormat) : "";
                indto[StringTable.StringLookup.Lookup(127676)] = vm.PSN_CERT_TYPE;
                indto[StringTable.StringLookup.Lookup(191304)] = vm.CERTNO;
                indto[StringTable.StringLookup.Lookup(191320)] = vm.PSN_NAME;

                inputsDto = new Dictionary<string, object>();
                inputsDto[StringTable.StringLookup.Lookup(191184)] = indto;

                exp = null;
                errorMsg = null;

                serviceName = StringTable.StringLookup.Lookup(126880);
                // The last argument is the insured-area code only when areaType is not 0, which in
                // this branch means area 3; area 0 passes an empty string.
                exp = CallService(context, serviceName, StringTable.StringLookup.Lookup(192698), inputsDto, ref errorMsg, areaType != 0 ? insuOrg : "");
                if (exp != null) {
                    WdWinUtils.Alert(exp.Message, StringTable.StringLookup.Lookup(121846));
                    return;
                }

                // One reply object yields three parts: the person's base info object and two
                // arrays that become the insurance rows and the identity-status rows.
                outObj = (JObject)JsonConvert.DeserializeObject(errorMsg);
                outDTO = (JObject)outObj[StringTable.StringLookup.Lookup(192714)];

                iddtlist = (JArray)outObj[StringTable.StringLookup.Lookup(192734)];
                iatt = (JArray)outObj[StringTable.StringLookup.Lookup(192754)];

                // For area 3 a second call is made with a single value taken from the first
                // reply's base info. Its reply replaces both arrays, while outDTO from the first
                // call is kept.
                if (areaType == 3) {
                    InitBuss(3, null);

                    indto = new Dictionary<string, object>();
                    indto[StringTable.StringLookup.Lookup(193098)] = (string)outDTO[StringTable.StringLookup.Lookup(193098)];

                    inputsDto = new Dictionary<string, object>();
                    inputsDto[StringTable.StringLookup.Lookup(191184)] = indto;

                    exp = null;
                    errorMsg = null;

                    serviceName = StringTable.StringLookup.Lookup(259914);
                    exp = CallService(context, serviceName, StringTable.StringLookup.Lookup(192698), inputsDto, ref errorMsg);
                    if (exp != null) {
                        WdWinUtils.Alert(exp.Message, StringTable.StringLookup.Lookup(121846));
                        return;
                    }

                    outObj = (JObject)JsonConvert.DeserializeObject(errorMsg);
                    iddtlist = (JArray)outObj[StringTable.StringLookup.Lookup(192734)];
                    iatt = (JArray)outObj[StringTable.StringLookup.Lookup(192754)];
                }
            } else if (areaType == 2 && String.IsNullOrWhiteSpace(vm.PSN_NAME)) {
                WdWinUtils.Alert(StringTable.StringLookup.Lookup(289558), StringTable.StringLookup.Lookup(121846));
                return;
            } else {
                // Builds the request as text, one line per field, each value framed by a looked-up
                // prefix and suffix; the ethnicity slot is always written empty.
                StringBuilder contentBuilder = new StringBuilder();
                contentBuilder.AppendLine(StringTable.StringLookup.Lookup(259928));
                contentBuilder.AppendLine(StringTable.StringLookup.Lookup(259944));
                contentBuilder.AppendLine(StringTable.StringLookup.Lookup(259964));
                contentBuilder.Append(StringTable.StringLookup.Lookup(259982)).Append(vm.PSN_CERT_TYPE).AppendLine(StringTable.StringLookup.Lookup(260008));
                contentBuilder.Append(StringTable.StringLookup.Lookup(260036)).Append(vm.CERTNO).AppendLine(StringTable.StringLookup.Lookup(260056));
                contentBuilder.Append(StringTable.StringLookup.Lookup(260078)).Append("").AppendLine(StringTable.StringLookup.Lookup(260112));
                // For one looked-up certificate type the certificate number fills this slot and
                // the card serial the next, otherwise this slot is empty and the next holds the
                // certificate number.
                contentBuilder.Append(StringTable.StringLookup.Lookup(260148)).Append(StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? vm.MDTRT_CERT_NO : "").AppendLine(StringTable.StringLookup.Lookup(260168));
                contentBuilder.Append(StringTable.StringLookup.Lookup(260190)).Append(vm.MDTRT_CERT_TYPE).AppendLine(StringTable.StringLookup.Lookup(260228));
                contentBuilder.Append(StringTable.StringLookup.Lookup(260268)).Append(StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? vm.CARD_SN : vm.MDTRT_CERT_NO).AppendLine(StringTable.StringLookup.Lookup(260302));
                contentBuilder.Append(StringTable.StringLookup.Lookup(260338)).Append(vm.PSN_NAME).AppendLine(StringTable.StringLookup.Lookup(260362));
                // The password line is added only when CARD_PWD is not blank, and the same check
                // picks which service name is called below.
                if (!String.IsNullOrWhiteSpace(vm.CARD_PWD)) {
                    contentBuilder.Append(StringTable.StringLookup.Lookup(289596)).Append(vm.CARD_PWD).AppendLine(StringTable.StringLookup.Lookup(289610));
                }
                contentBuilder.AppendLine(StringTable.StringLookup.Lookup(260388));
                contentBuilder.AppendLine(StringTable.StringLookup.Lookup(260408));
                contentBuilder.AppendLine(StringTable.StringLookup.Lookup(260430));

                exp = null;
                errorMsg = null;
                serviceName = String.IsNullOrWhiteSpace(vm.CARD_PWD) ? StringTable.StringLookup.Lookup(127066) : StringTable.StringLookup.Lookup(289626);
                exp = CallServiceYD(context, serviceName, StringTable.StringLookup.Lookup(289638), contentBuilder.ToString(), ref errorMsg, insuOrg);
                if (exp != null) {
                    // On this path a failed call is thrown to the caller instead of being shown as
                    // an alert and returned.
                    throw exp;
                }

                // The reply text is parsed as XML; each child of the named element under its root
                // is one insurance record.
                IEnumerable<XElement> nodeElements = XElement.Parse(errorMsg).Element((XName)StringTable.StringLookup.Lookup(258798))?.Elements();

                // The JSON path gets these keys from the reply, so they are set here by hand; the
                // ethnicity key is given an empty value.
                outDTO.Add(StringTable.StringLookup.Lookup(127676), vm.PSN_CERT_TYPE);
                outDTO.Add(StringTable.StringLookup.Lookup(128252), "");

                string 姓名 = "";
                string 性别 = "";
                string 身份证 = "";
                string 人员编号 = "";
                string 生日 = "";
                string 年龄 = "";
                int 年龄单位 = 0;

                // Each element adds one insurance row shaped like the JSON rows, with two fields
                // left null and one fixed at 1. The person-level values are overwritten on every
                // pass, so outDTO ends up with those of the last element.
                foreach (XElement element in nodeElements) {
                    JObject row = new JObject();
                    row.Add(StringTable.StringLookup.Lookup(191254), GetXElementValue(element, StringTable.StringLookup.Lookup(223032), ""));
                    row.Add(StringTable.StringLookup.Lookup(260468), null);
                    row.Add(StringTable.StringLookup.Lookup(126688), GetXElementValue(element, StringTable.StringLookup.Lookup(260498), ""));
                    row.Add(StringTable.StringLookup.Lookup(197376), GetXElementValue(element, StringTable.StringLookup.Lookup(258974), ""));
                    row.Add(StringTable.StringLookup.Lookup(193214), GetXElementValue(element, StringTable.StringLookup.Lookup(218326), ""));
                    row.Add(StringTable.StringLookup.Lookup(126828), GetXElementValue(element, StringTable.StringLookup.Lookup(258816), ""));
                    row.Add(StringTable.StringLookup.Lookup(174720), 1);
                    row.Add(StringTable.StringLookup.Lookup(131102), GetXElementValue(element, StringTable.StringLookup.Lookup(205300), ""));
                    row.Add(StringTable.StringLookup.Lookup(260526), null);
                    iddtlist.Add(row);

                    性别 = GetXElementValue(element, StringTable.StringLookup.Lookup(218248), "");
                    人员编号 = GetXElementValue(element, StringTable.StringLookup.Lookup(204574), "");
                    身份证 = GetXElementValue(element, StringTable.StringLookup.Lookup(217524), "");
                    姓名 = GetXElementValue(element, StringTable.StringLookup.Lookup(217474), "");
                    生日 = GetXElementValue(element, StringTable.StringLookup.Lookup(218272), "");
                    // Splits an eight-character birthday into year, month and day joined by a
                    // looked-up separator, e.g. "19800115" gives "1980", "01" and "15"; this
                    // joined form is what DateTime.Parse reads when building patients.
                    生日 = 生日.Substring(0, 4) + StringTable.StringLookup.Lookup(193582) + 生日.Substring(4, 2) + StringTable.StringLookup.Lookup(193582) + 生日.Substring(6, 2);
                    // GetBrAge returns the age text and gives its unit through the out parameter;
                    // only the text is stored below.
                    年龄 = HisUtils.GetBrAge(生日, out 年龄单位);
                }

                outDTO.Add(StringTable.StringLookup.Lookup(128200), 性别);
                outDTO.Add(StringTable.StringLookup.Lookup(193098), 人员编号);
                outDTO.Add(StringTable.StringLookup.Lookup(191304), 身份证);
                outDTO.Add(StringTable.StringLookup.Lookup(191320), 姓名);
                outDTO.Add(StringTable.StringLookup.Lookup(193114), 生日);
                outDTO.Add(StringTable.StringLookup.Lookup(193126), 年龄);
            }

            // Adds display values beside the coded ones in base info, each through
            // GetFieldValueByKey using the code's own key; a missing ethnicity code is passed as
            // an empty string.
            outDTO[StringTable.StringLookup.Lookup(192774)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(127676), outDTO.Value<string>(StringTable.StringLookup.Lookup(127676))));
            outDTO[StringTable.StringLookup.Lookup(192814)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(128200), outDTO.Value<string>(StringTable.StringLookup.Lookup(128200))));
            outDTO[StringTable.StringLookup.Lookup(192836)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(128252), outDTO.Value<string>(StringTable.StringLookup.Lookup(128252)) ?? ""));

            // Each insurance row gets display values for four of its coded fields in the same way.
            foreach (JToken item in iddtlist) {
                item[StringTable.StringLookup.Lookup(192858)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), item.Value<string>(StringTable.StringLookup.Lookup(131102))));
                item[StringTable.StringLookup.Lookup(192888)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(126828), item.Value<string>(StringTable.StringLookup.Lookup(126828))));
                item[StringTable.StringLookup.Lookup(192918)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(174720), item.Value<string>(StringTable.StringLookup.Lookup(174720)) ?? ""));
                item[StringTable.StringLookup.Lookup(192958)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(126688), item.Value<string>(StringTable.StringLookup.Lookup(126688))));
            }

            // Each identity-status row gets display values for two of its coded fields.
            foreach (JToken item in iatt) {
                item[StringTable.StringLookup.Lookup(192996)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(143120), item.Value<string>(StringTable.StringLookup.Lookup(143120))));
                item[StringTable.StringLookup.Lookup(193036)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(193072), item.Value<string>(StringTable.StringLookup.Lookup(193072))) ?? "");
            }

            // The three parts are stored on vm before patients are built, so the view holds them
            // even when no insurance row exists.
            vm.BASEINFO = outDTO;
            vm.INSUINFO = iddtlist;
            vm.IDETINFO = iatt;

            List<YBPatient> Patients = new List<YBPatient>();
            YBPatient Patient = null;
            // One patient is built per insurance row; person fields come from the shared base
            // info, and balance, person type and the row's other values come from row i.
            for (int i = 0; i < iddtlist.Count; i++) {
                Patient = new YBPatient();

                // For one looked-up certificate type the card code is the electronic QR code,
                // otherwise the certificate number.
                Patient.CardCode = string.Equals(vm.MDTRT_CERT_TYPE, StringTable.StringLookup.Lookup(127706)) ? vm.EcQrCode : vm.MDTRT_CERT_NO;

                Patient.Id = outDTO.Value<string>(StringTable.StringLookup.Lookup(193098));
                Patient.IDType = outDTO.Value<string>(StringTable.StringLookup.Lookup(127676));
                Patient.IDNo = outDTO.Value<string>(StringTable.StringLookup.Lookup(191304));
                Patient.Name = outDTO.Value<string>(StringTable.StringLookup.Lookup(191320));
                Patient.Sex = outDTO.Value<string>(StringTable.StringLookup.Lookup(128200));
                Patient.EthnicGroupCode = outDTO.Value<string>(StringTable.StringLookup.Lookup(128252));
                if (!String.IsNullOrEmpty(outDTO.Value<string>(StringTable.StringLookup.Lookup(193114)))) {
                    // The birthday is parsed only when present, leaving BirthDay unset for an
                    // empty value.
                    Patient.BirthDay = DateTime.Parse(outDTO.Value<string>(StringTable.StringLookup.Lookup(193114)));
                }
                Patient.Age = outDTO.Value<string>(StringTable.StringLookup.Lookup(193126));
                // Balance is read as a decimal and stored as text, e.g. a row value of 12.5
                // becomes "12.5".
                Patient.Balance = iddtlist[i].Value<decimal>(StringTable.StringLookup.Lookup(197376)).ToString();

                Patient[StringTable.StringLookup.Lookup(131560)] = certType;
                Patient[StringTable.StringLookup.Lookup(192648)] = certNo;
                Patient[StringTable.StringLookup.Lookup(191236)] = vm.CARD_SN;
                Patient[StringTable.StringLookup.Lookup(127676)] = vm.PSN_CERT_TYPE;
                Patient[StringTable.StringLookup.Lookup(191304)] = vm.CERTNO;
                Patient[StringTable.StringLookup.Lookup(191320)] = outDTO.Value<string>(StringTable.StringLookup.Lookup(191320));
                Patient[StringTable.StringLookup.Lookup(192678)] = vm.BEGNTIME != null ? vm.BEGNTIME?.ToString(DateTimeFormat) : "";

                Patient[StringTable.StringLookup.Lookup(126688)] = iddtlist[i].Value<string>(StringTable.StringLookup.Lookup(126688));
                Patient[StringTable.StringLookup.Lookup(126828)] = iddtlist[i].Value<string>(StringTable.StringLookup.Lookup(126828));

                Patient.RCArray[5] = certType;
                Patient.RCArray[6] = certNo;
                Patient.RCArray[7] = vm.CARD_SN;

                Patient.RCArray[8] = iddtlist[i].Value<string>(StringTable.StringLookup.Lookup(126688));
                Patient.RCArray[9] = iddtlist[i].Value<string>(StringTable.StringLookup.Lookup(126828));

                // Each patient gets one group whose Id is the person value from base info; the
                // properties added below belong to that group.
                YBPatientGroup Group = new YBPatientGroup() { Name = StringTable.StringLookup.Lookup(123538), Id = Patient.Id };
                Patient.Groups.Add(Group);

                AddGroupProperty<YBProperty>(Group, StringTable.StringLookup.Lookup(131560), certType);
                AddGroupProperty<YBProperty>(Group, StringTable.StringLookup.Lookup(192648), certNo);
                AddGroupProperty<YBProperty>(Group, StringTable.StringLookup.Lookup(191236), vm.CARD_SN);
                AddGroupProperty<YBProperty>(Group, StringTable.StringLookup.Lookup(127676), vm.PSN_CERT_TYPE);

                // Joins the display values of identity-status rows active now, each followed by a
                // looked-up separator. A row counts when its start is not later than now and its
                // end is either empty or not earlier than now, so a row started yesterday with no
                // end is included.
                string PoorObject = "";
                for (int j = 0; j < iatt.Count; j++) {
                    JObject objRow = (JObject)iatt[j];
                    DateTime beginTime = DateTime.Parse(objRow.Value<string>(StringTable.StringLookup.Lookup(192678)));
                    DateTime? endTime = null;
                    if (!String.IsNullOrEmpty(objRow.Value<string>(StringTable.StringLookup.Lookup(193182)))) {
                        endTime = DateTime.Parse(objRow.Value<string>(StringTable.StringLookup.Lookup(193182)));
                    }
                    if (beginTime <= DateTime.Now && ((endTime != null && endTime >= DateTime.Now) || endTime == null))
                        PoorObject += GetFieldValueByKey(StringTable.StringLookup.Lookup(143120), objRow.Value<string>(StringTable.StringLookup.Lookup(143120))) + StringTable.StringLookup.Lookup(289668);
                }
                // The same text goes to PoorObject and to two group properties; it is rebuilt on
                // every pass, so all patients get the same value.
                Patient.PoorObject = PoorObject;
                AddGroupProperty<YBProperty>(Group, StringTable.StringLookup.Lookup(143120), PoorObject);
                AddGroupProperty<YBProperty>(Group, StringTable.StringLookup.Lookup(289674), PoorObject);

                JObject objUser = (JObject)iddtlist[i];
                Patient.InsureType = objUser.Value<string>(StringTable.StringLookup.Lookup(131102));
                Patient.Address = objUser.Value<string>(StringTable.StringLookup.Lookup(193214));
                Patient.PsnType = objUser.Value<string>(StringTable.StringLookup.Lookup(126828));
                // Every property of the insurance row is copied into both the group and the
                // patient's indexer, with each value read as a string.
                foreach (var item in objUser) {
                    AddGroupProperty<YBProperty>(Group, item.Key, item.Value.Value<string>());
                    Patient[item.Key] = item.Value.Value<string>();
                }
                // The row's center code sets the patient's own area type, so patients of one read
                // may differ in AreaType; the local areaType is reused here only for that.
                centerCode = objUser.Value<string>(StringTable.StringLookup.Lookup(191254));
                Patient.CenterCode = centerCode;

                areaType = GetAreaType(centerCode);
                Patient.AreaType = areaType;

                Patients.Add(Patient);
            }
            vm.Patients = Patients;
            // The first insurance row starts as the selected one; with no rows the selection is
            // left as it was.
            if (iddtlist?.Count > 0) {
                vm.SelectedINSUINFO = (JObject)iddtlist[0];
            }
        }


    }
}
