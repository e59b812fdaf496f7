/*
 * Reads an insured person's details from the remote insurance service for a card-reading view
 * model, turns the response into YBPatient objects, then loads fee details and treatment records
 * for that person. QueryPatientInfo has to run first, because it fills vm.BASEINFO, and both
 * LoadFeeDetail and LoadTreatmentInfo take the person ID from it. Each request is a field
 * dictionary wrapped under one looked-up key and sent through CallService with the shared context.
 * The response text comes back through a ref parameter and is parsed with Newtonsoft JSON.
 * QueryPatientInfo reports a service failure with an alert and returns; the two loaders rethrow
 * YBException and wrap any other exception in one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using BribeFen;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Builds one query from the certificate fields on vm, calls the service once, and produces
        /// one YBPatient per insurance entry in the response. Nothing on vm is assigned before the
        /// call, so a failed call leaves vm as it was.
        /// </summary>
        private void QueryPatientInfo(RenneZa.His.YiBao.Plug.LiaoNing.Fragments.HuaXinReadCardFgmVM vm)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
            RenneZa.His.YiBao.Exceptions.YBException ex = null;
            string text = null;
            string text2 = null;
            string mdtrtCertType = "";
            string mdtrtCertNo = "";
            string insuOrg = "";
            string hisContext = null;
            string card_SN = vm.CARD_SN;
            // The card password goes through EncryptSM3 only for one certificate type, the same
            // type that gates the card serial and QR value below. For any other type this value
            // stays empty.
            string encryptString = StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? RenneZa.His.YiBao.Util.YbSmUtil.EncryptSM3(vm.CARD_PWD) : "";
            // certno is vm.CERTNO for one other certificate type and vm.MDTRT_CERT_NO otherwise.
            // It is not put in the request; it is only stored on each patient and its group.
            string certno = StringTable.StringLookup.Lookup(127760).Equals(vm.MDTRT_CERT_TYPE) ? vm.CERTNO : vm.MDTRT_CERT_NO;
            // For the gating certificate type, the entered CERTNO is kept as QR information and
            // stored on each patient and group.
            string encryptQrCodeInfo = StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? vm.CERTNO : "";
            string psnCertType = vm.PSN_CERT_TYPE;
            mdtrtCertType = vm.MDTRT_CERT_TYPE;
            mdtrtCertNo = vm.MDTRT_CERT_NO;
            // Certificate type and number are sent as entered. For the gating type, the card
            // serial is included and the person-certificate type is replaced by a fixed looked-up
            // value. A null BEGNTIME is sent as an empty string, not left out.
            dictionary = new Dictionary<string, object>
            {
                { StringTable.StringLookup.Lookup(131560), mdtrtCertType },
                { StringTable.StringLookup.Lookup(192648), mdtrtCertNo },
                { StringTable.StringLookup.Lookup(191236), StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? card_SN : "" },
                { StringTable.StringLookup.Lookup(192678), vm.BEGNTIME?.ToString(DateTimeFormat) ?? "" },
                { StringTable.StringLookup.Lookup(127676), StringTable.StringLookup.Lookup(127808).Equals(vm.MDTRT_CERT_TYPE) ? StringTable.StringLookup.Lookup(128080) : vm.PSN_CERT_TYPE },
                { StringTable.StringLookup.Lookup(191304), vm.CERTNO },
                { StringTable.StringLookup.Lookup(191320), vm.PSN_NAME }
            };
            // insuOrg starts as the view model's organization and routes this call; it may be
            // replaced from the response before it is stored on the patients.
            insuOrg = vm.InsuOrg;
            dictionary2 = new Dictionary<string, object> { 
            { 
                StringTable.StringLookup.Lookup(191184), 
                dictionary
                } };
            ex = null;
            text = null;
            hisContext = StringTable.StringLookup.Lookup(126880);
            // CallService returns a YBException on failure instead of throwing it; on success the
            // raw response arrives in text.
            ex = CallService(context, hisContext, StringTable.StringLookup.Lookup(192698), dictionary2, ref text, insuOrg, false, "");
            if (ex != null)
            {
                // Shows the service error with a looked-up title and returns without filling vm.
                RenneZa.His.Common.WdWinUtils.Alert(ex.Message, StringTable.StringLookup.Lookup(121846));
                return;
            }

            // The raw response is kept so that each patient can carry it under its own key further
            // down.
            text2 = text;
            JObject jObject = (JObject)JsonConvert.DeserializeObject(text);
            JObject jObject2 = (JObject)jObject[StringTable.StringLookup.Lookup(192714)];
            // A missing insurance array becomes an empty JArray, so the count check, the loops and
            // the final selection still run without entries.
            JArray jArray = (JArray)jObject[StringTable.StringLookup.Lookup(192734)] ?? new JArray();
            JArray jArray2 = (JArray)jObject[StringTable.StringLookup.Lookup(192754)];
            // When the response holds an insurance entry, the first entry's organization is the
            // default, and a match from IsExpectedToken below replaces it.
            if (jArray.Count > 0)
            {
                insuOrg = jArray[0].Value<string>(StringTable.StringLookup.Lookup(191254));
            }
            // val is kept after this lookup, because a match also adds the organization as a group
            // property on every patient.
            JToken val = jArray.FirstOrDefault(DelegateCache.Instance.IsExpectedToken);
            if (val != null)
            {
                insuOrg = val.Value<string>(StringTable.StringLookup.Lookup(191254));
            }

            // Each code field of the base info gets a companion field holding the display text
            // from GetFieldValueByKey, looked up with the same field key; a missing third code is
            // treated as an empty string.
            jObject2[StringTable.StringLookup.Lookup(192774)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(127676), jObject2.Value<string>(StringTable.StringLookup.Lookup(127676))));
            jObject2[StringTable.StringLookup.Lookup(192814)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(128200), jObject2.Value<string>(StringTable.StringLookup.Lookup(128200))));
            jObject2[StringTable.StringLookup.Lookup(192836)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(128252), jObject2.Value<string>(StringTable.StringLookup.Lookup(128252)) ?? ""));
            // The same code-to-text enrichment runs on each insurance entry for four fields. These
            // added fields later reach the patients through the per-entry copy loop.
            foreach (JToken item in jArray)
            {
                item[StringTable.StringLookup.Lookup(192858)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), item.Value<string>(StringTable.StringLookup.Lookup(131102))));
                item[StringTable.StringLookup.Lookup(192888)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(126828), item.Value<string>(StringTable.StringLookup.Lookup(126828))));
                item[StringTable.StringLookup.Lookup(192918)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(174720), item.Value<string>(StringTable.StringLookup.Lookup(174720)) ?? ""));
                item[StringTable.StringLookup.Lookup(192958)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(126688), item.Value<string>(StringTable.StringLookup.Lookup(126688))));
            }

            // Enriches each identity entry with display text for two fields. On the second field
            // the ?? applies to the text that comes back, not to the input code.
            foreach (JToken item2 in jArray2)
            {
                item2[StringTable.StringLookup.Lookup(192996)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(143120), item2.Value<string>(StringTable.StringLookup.Lookup(143120))));
                item2[StringTable.StringLookup.Lookup(193036)] = JToken.FromObject(GetFieldValueByKey(StringTable.StringLookup.Lookup(193072), item2.Value<string>(StringTable.StringLookup.Lookup(193072))) ?? "");
            }

            // Assigned after enrichment, so the view gets both codes and their display texts.
            // INSUINFO is the same array the loop below reads.
            vm.BASEINFO = jObject2;
            vm.INSUINFO = jArray;
            vm.IDETINFO = jArray2;
            List<YBPatient> list = new List<YBPatient>();
            YBPatient insuPatien = null;
            // One patient per insurance entry: every patient shares the base info and certificate
            // data and differs only in its entry's fields. For example, two entries give two
            // YBPatient objects with the same Id.
            for (int i = 0; i < jArray.Count; i++)
            {
                insuPatien = new YBPatient();
                // For one more certificate type the card code is the electronic QR code; otherwise
                // it is the entered certificate number.
                insuPatien.CardCode = (StringTable.StringLookup.Lookup(127706).Equals(vm.MDTRT_CERT_TYPE) ? vm.EcQrCode : vm.MDTRT_CERT_NO);
                insuPatien.Id = jObject2.Value<string>(StringTable.StringLookup.Lookup(193098));
                insuPatien.IDType = jObject2.Value<string>(StringTable.StringLookup.Lookup(127676));
                insuPatien.IDNo = jObject2.Value<string>(StringTable.StringLookup.Lookup(191304));
                insuPatien.Name = jObject2.Value<string>(StringTable.StringLookup.Lookup(191320));
                insuPatien.Sex = jObject2.Value<string>(StringTable.StringLookup.Lookup(128200));
                insuPatien.EthnicGroupCode = jObject2.Value<string>(StringTable.StringLookup.Lookup(128252));
                // The birthday is parsed only when present. An unparsable value makes
                // DateTime.Parse throw out of this method, which has no try block.
                if (!string.IsNullOrEmpty(jObject2.Value<string>(StringTable.StringLookup.Lookup(193114))))
                {
                    insuPatien.BirthDay = DateTime.Parse(jObject2.Value<string>(StringTable.StringLookup.Lookup(193114)));
                }

                insuPatien.Age = jObject2.Value<string>(StringTable.StringLookup.Lookup(193126));
                // The indexer stores the entered certificate data under the same keys the request
                // used, plus the hashed password and QR information.
                insuPatien[StringTable.StringLookup.Lookup(131560)] = mdtrtCertType;
                insuPatien[StringTable.StringLookup.Lookup(192648)] = mdtrtCertNo;
                insuPatien[StringTable.StringLookup.Lookup(191236)] = card_SN;
                insuPatien[StringTable.StringLookup.Lookup(193136)] = encryptString;
                insuPatien[StringTable.StringLookup.Lookup(127676)] = psnCertType;
                insuPatien[StringTable.StringLookup.Lookup(191304)] = certno;
                insuPatien[StringTable.StringLookup.Lookup(193156)] = encryptQrCodeInfo;
                // RCArray slots 5 to 7 hold certificate type, number and card serial; vm.CARD_SN
                // is the same value captured in card_SN.
                insuPatien.RCArray[5] = mdtrtCertType;
                insuPatien.RCArray[6] = mdtrtCertNo;
                insuPatien.RCArray[7] = vm.CARD_SN;
                // The group shares the patient's Id. It is added to Groups before its properties
                // are filled, so those properties are visible through Groups.
                YBPatientGroup yBPatientGroup = new YBPatientGroup
                {
                    Name = StringTable.StringLookup.Lookup(123538),
                    Id = insuPatien.Id
                };
                insuPatien.Groups.Add(yBPatientGroup);
                AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(131560), mdtrtCertType);
                AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(192648), mdtrtCertNo);
                AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(191236), card_SN);
                AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(127676), psnCertType);
                AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(191304), certno);
                AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(193156), encryptQrCodeInfo);
                // Collects a text of every identity that is valid at this moment. It is rebuilt
                // for each insurance entry, so every patient gets the same text.
                string text3 = "";
                for (int j = 0; j < jArray2.Count; j++)
                {
                    JObject jObject3 = (JObject)jArray2[j];
                    DateTime dateTime = DateTime.Parse(jObject3.Value<string>(StringTable.StringLookup.Lookup(192678)));
                    DateTime? dateTime2 = null;
                    if (!string.IsNullOrEmpty(jObject3.Value<string>(StringTable.StringLookup.Lookup(193182))))
                    {
                        dateTime2 = DateTime.Parse(jObject3.Value<string>(StringTable.StringLookup.Lookup(193182)));
                    }

                    // An identity counts when its start is not in the future and its end is
                    // missing or not yet past. For example, start yesterday with an empty end is
                    // included, and an end of yesterday is skipped.
                    if (dateTime <= DateTime.Now && (!dateTime2.HasValue || dateTime2 >= DateTime.Now))
                    {
                        // Appends the display text of the first field, a separator, the display
                        // text of the second field and a terminator, so several valid identities
                        // are chained in one string.
                        text3 = text3 + GetFieldValueByKey(StringTable.StringLookup.Lookup(143120), jObject3.Value<string>(StringTable.StringLookup.Lookup(143120))) + StringTable.StringLookup.Lookup(193200) + GetFieldValueByKey(StringTable.StringLookup.Lookup(193072), jObject3.Value<string>(StringTable.StringLookup.Lookup(193072))) + StringTable.StringLookup.Lookup(193206);
                    }
                }

                insuPatien.PoorObject = text3;
                JObject jObject4 = (JObject)jArray[i];
                insuPatien.InsureType = jObject4.Value<string>(StringTable.StringLookup.Lookup(131102));
                insuPatien.Address = jObject4.Value<string>(StringTable.StringLookup.Lookup(193214));
                // Copies every field of this entry, including the display fields added above, into
                // both the group and the patient indexer. An entry key that was already set on the
                // patient overwrites the earlier value.
                foreach (KeyValuePair<string, JToken> item3 in jObject4)
                {
                    AddGroupProperty<YBProperty>(yBPatientGroup, item3.Key, item3.Value.Value<string>());
                    insuPatien[item3.Key] = item3.Value.Value<string>();
                }

                // The center code is the organization resolved once before the loop, so it is the
                // same for every patient and not necessarily this entry's own.
                insuPatien.CenterCode = insuOrg;
                if (val != null)
                {
                    // The organization is recorded as a group property only when IsExpectedToken
                    // found a matching entry.
                    AddGroupProperty<YBProperty>(yBPatientGroup, StringTable.StringLookup.Lookup(191254), insuOrg);
                }

                // The area type is derived from the same resolved organization.
                insuPatien.AreaType = GetAreaType(insuOrg);
                if (!string.IsNullOrEmpty(text2))
                {
                    // Stored only when the raw response is non-empty.
                    insuPatien[StringTable.StringLookup.Lookup(193234)] = text2;
                }

                list.Add(insuPatien);
            }

            // The patient list is replaced as a whole. With no insurance entries, SelectedINSUINFO
            // keeps its previous value.
            vm.Patients = list;
            if (jArray?.Count > 0)
            {
                vm.SelectedINSUINFO = (JObject)jArray[0];
            }
        }

        /// <summary>
        /// Fetches fee details by the person ID from vm.BASEINFO. Routing uses the selected
        /// patient's center code, which is null when no patient is selected.
        /// </summary>
        private void LoadFeeDetail(RenneZa.His.YiBao.Plug.LiaoNing.Fragments.HuaXinReadCardFgmVM vm)
        {
            try
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>
                {
                    { StringTable.StringLookup.Lookup(193098), vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098)) }
                };
                Dictionary<string, object> param_Data = new Dictionary<string, object>
                {
                    { 
                        StringTable.StringLookup.Lookup(191184), 
                        dictionary
                    }
                };
                string text = null;
                RenneZa.His.YiBao.Exceptions.YBException ex = null;
                // Business type and input name are looked-up values specific to this query; the
                // request wraps the ID dictionary under the same envelope key as the other calls.
                string business_type = StringTable.StringLookup.Lookup(206136);
                string input_name = StringTable.StringLookup.Lookup(206148);
                string centerCode = vm.SelectedPatient?.CenterCode;
                ex = CallService(context, business_type, input_name, param_Data, ref text, centerCode, false, "");
                if (ex != null)
                {
                    // The exception returned by CallService is thrown here, and the catch below
                    // passes it on unchanged.
                    throw ex;
                }

                JObject jObject = JsonConvert.DeserializeObject<JObject>(text);
                // Value<JArray> returns null when the key is absent, so FEEDETAIL can become null.
                vm.FEEDETAIL = jObject.Value<JArray>(StringTable.StringLookup.Lookup(195442));
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                // YBException is rethrown as it is, so a service error is not wrapped a second
                // time.
                throw;
            }
            catch (Exception ex2)
            {
                // The original exception is stored on context before being wrapped, so callers can
                // still reach it after catching the YBException.
                context.Exception = ex2;
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex2.Message, context);
            }
        }

        /// <summary>
        /// Loads treatment records for the selected patient and stores them on vm.TRTINFO as
        /// key-addressable rows.
        /// </summary>
        private void LoadTreatmentInfo(RenneZa.His.YiBao.Plug.LiaoNing.Fragments.HuaXinReadCardFgmVM vm)
        {
            try
            {
                if (vm.SelectedPatient == null)
                {
                    // With no selected patient it shows an error and returns without throwing,
                    // leaving TRTINFO unchanged.
                    vm.ShowErrorMsg(StringTable.StringLookup.Lookup(216060), IconType.Error);
                    return;
                }

                // The person ID comes from BASEINFO and the insurance type from the selected
                // patient; the hospital code comes from His.his. A null BEGNTIME is replaced by
                // the current time, and the remaining filters are sent as empty strings.
                Dictionary<string, object> dictionary = new Dictionary<string, object>
                {
                    { StringTable.StringLookup.Lookup(193098), vm.BASEINFO.Value<string>(StringTable.StringLookup.Lookup(193098)) },
                    { StringTable.StringLookup.Lookup(131102), vm.SelectedPatient.InsureType },
                    { StringTable.StringLookup.Lookup(191950), RenneZa.His.Common.His.his.YBHospitalCode },
                    { StringTable.StringLookup.Lookup(129728), vm.MED_TYPE },
                    { 
                        StringTable.StringLookup.Lookup(192678), 
                        vm.BEGNTIME?.ToString(DateTimeFormat) ?? DateTime.Now.ToString(DateTimeFormat)
                    },
                    { StringTable.StringLookup.Lookup(193182), "" },
                    { StringTable.StringLookup.Lookup(194248), "" },
                    { StringTable.StringLookup.Lookup(194270), "" },
                    { StringTable.StringLookup.Lookup(194324), "" },
                    { StringTable.StringLookup.Lookup(194356), "" },
                    { StringTable.StringLookup.Lookup(125610), "" },
                    { StringTable.StringLookup.Lookup(125974), "" }
                };
                Dictionary<string, object> param_Data = new Dictionary<string, object>
                {
                    { 
                        StringTable.StringLookup.Lookup(191184), 
                        dictionary
                    }
                };
                string text = null;
                RenneZa.His.YiBao.Exceptions.YBException ex = null;
                string business_type = StringTable.StringLookup.Lookup(17532);
                string input_name = StringTable.StringLookup.Lookup(216084);
                string centerCode = vm.SelectedPatient.CenterCode;
                // Routed by the selected patient's center code, which QueryPatientInfo set from
                // the resolved organization.
                ex = CallService(context, business_type, input_name, param_Data, ref text, centerCode, false, "");
                if (ex != null)
                {
                    throw ex;
                }

                // The records array is read from one looked-up key of the response object.
                JArray value = JsonConvert.DeserializeObject<JObject>(text).Value<JArray>(StringTable.StringLookup.Lookup(216104));
                List<object> list = new List<object>();
                // Each record becomes an ExpandoObject used through its dictionary interface, so
                // rows are read by key. The date, name and item code are converted to display
                // text; the amount, serial and count are kept raw.
                foreach (JToken item in value)
                {
                    string text2 = item.Value<string>(StringTable.StringLookup.Lookup(193098));
                    string feeOcurDate = item.Value<string>(StringTable.StringLookup.Lookup(142608));
                    string text3 = item.Value<string>(StringTable.StringLookup.Lookup(132224));
                    string itemCode = item.Value<string>(StringTable.StringLookup.Lookup(142662));
                    string detItemFeeSumamt = item.Value<string>(StringTable.StringLookup.Lookup(205794));
                    string feedetlSn = item.Value<string>(StringTable.StringLookup.Lookup(205834));
                    string cnt = item.Value<string>(StringTable.StringLookup.Lookup(216122));
                    IDictionary<string, object> dictionary2 = new ExpandoObject();
                    dictionary2[StringTable.StringLookup.Lookup(193098)] = text2;
                    dictionary2[StringTable.StringLookup.Lookup(142608)] = GetFieldValueByKey(StringTable.StringLookup.Lookup(142608), feeOcurDate);
                    dictionary2[StringTable.StringLookup.Lookup(132224)] = GetFieldValueByKey(StringTable.StringLookup.Lookup(132224), text3);
                    dictionary2[StringTable.StringLookup.Lookup(142662)] = GetFieldValueByKey(StringTable.StringLookup.Lookup(142662), itemCode);
                    dictionary2[StringTable.StringLookup.Lookup(205794)] = detItemFeeSumamt;
                    dictionary2[StringTable.StringLookup.Lookup(205834)] = feedetlSn;
                    dictionary2[StringTable.StringLookup.Lookup(216122)] = cnt;
                    list.Add(dictionary2);
                }

                // The previous list is replaced only after every record has been converted.
                vm.TRTINFO = list;
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception ex2)
            {
                context.Exception = ex2;
                // Any non-YBException, including a parse failure, reaches callers as a YBException
                // carrying the original message.
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex2.Message, context);
            }
        }
    }
}
