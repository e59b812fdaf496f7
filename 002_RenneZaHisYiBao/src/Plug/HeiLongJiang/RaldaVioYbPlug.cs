/*
 * Reads card data through RaldaVioReadEc.EcQuery, queries the service for the holder's person,
 * identity and poverty records, and turns each identity entry into a selectable YBPatient.
 * ZhuYuanDengJi later takes the patient stored under YBDataProperty.Patient, sends a ZYDJ request
 * to that patient's orgid, and returns the INPATIENTNO together with the patient's group
 * properties. Validate only handles inpatient registration fields, and BuildShowProperties filters
 * and orders properties by ShowFieldMap. Indexer keys written in GetPatientByEc, such as
 * servicegbm, orgId and the copied orgid and medicaltype, are the ones ZhuYuanDengJi reads back,
 * so both methods must keep the same key names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public override List<YBPatient> GetPatientByEc()
        {
            // The card result supplies the token, insurer org, ID type, ID number and name;
            // EcToken becomes orgId, which is sent in the request and stored on every patient.
            YBEcBaseInfo ecInfo = RaldaVioReadEc.EcQuery(false);
            List<YBPatient> patients = new List<YBPatient>();
            Dictionary<string, object> dataDict = new Dictionary<string, object>();
            YBException ex = null;
            string outResult = null;
            string servicegbm = "BE0002";
            string orgId = ecInfo.EcToken;
            string orgCode = ecInfo.InsuOrg;
            string yearTag = null;
            Dictionary<string, object> dataInfo = new Dictionary<string, object>() {
                {nameof(servicegbm),servicegbm},
                {nameof(orgId),orgId },
                {nameof(yearTag),"" },
                {"NOW",DateTime.Now.ToString(DateTimeFormat) },
                {"CARDTYPE",ecInfo.IdType },
                {"IDENNO",ecInfo.IdNo },
                {"NAME",ecInfo.UserName }
            };
            // The area type comes from the card's insurer org before the response can replace
            // orgCode, and it is stored unchanged as AreaType on every patient built below.
            var schema = GetAreaType(orgCode);
            dataDict = new Dictionary<string, object>() {
                { "DATAINFO",dataInfo }
            };
            // When the area type resolves to a non-local value, orgCode is passed on as the
            // center code for this query; otherwise an empty string is passed.
            ex = CallService(context, "query", "CommonQuery", dataDict, ref outResult, schema != 0 ? orgCode : "", false);
            if (ex != null)
            {
                // A service error is rethrown as a new YBException that carries only the message
                // and the current context.
                throw new YBException(ex.Message, context);
            }
            // After the call yearTag holds the whole response text, which is stored on each
            // patient under df_yeartag when it is non-empty.
            yearTag = outResult;
            // The response is read as three sections: the PERSONINFO object, the INDENTITYINFO
            // array with one entry per identity, and the POORINFO array.
            JObject jResult = (JObject)JsonConvert.DeserializeObject(outResult);
            JObject patientInfo = (JObject)jResult["PERSONINFO"];
            JArray ybInfo = (JArray)jResult["INDENTITYINFO"];
            JArray poorInfo = (JArray)jResult["POORINFO"];
            // The center code defaults to the first identity's orgid and is replaced by the orgid
            // of the first entry whose ISMASTER is "1". Example: with entries [{orgid:A},
            // {orgid:B, ISMASTER:"1"}], orgCode becomes B for every patient.
            orgCode = ybInfo[0].Value<string>("orgid");
            var master = ybInfo.FirstOrDefault(i => i.Value<string>("ISMASTER") == "1");
            if (master != null)
            {
                orgCode = master.Value<string>("orgid");
            }

            // Display names are written into the parsed JSON through GetFieldValueByKey lookups; a
            // null ethnic code is looked up as "".
            patientInfo["cardtypename"] = JToken.FromObject(GetFieldValueByKey("CARDTYPE", patientInfo.Value<string>("CARDTYPE")));
            patientInfo["sexname"] = JToken.FromObject(GetFieldValueByKey("sex", patientInfo.Value<string>("sex")));
            patientInfo["ethnicname"] = JToken.FromObject(GetFieldValueByKey("ethnic", patientInfo.Value<string>("ethnic") ?? ""));
            foreach (var ybIndex in ybInfo)
            {
                // These added keys stay in each identity entry, so the copy loop further down also
                // turns them into patient fields and group properties.
                ybIndex["empFlag"] = JToken.FromObject(GetFieldValueByKey("medicaltype", ybIndex.Value<string>("medicaltype")));
                ybIndex["medicalType"] = JToken.FromObject(GetFieldValueByKey("eepotype", ybIndex.Value<string>("eepotype")));
                ybIndex["remarks"] = JToken.FromObject(GetFieldValueByKey("remark", ybIndex.Value<string>("remark") ?? ""));
                ybIndex["validType"] = JToken.FromObject(GetFieldValueByKey("medicalid", ybIndex.Value<string>("medicalid")));
            }
            foreach (var poorItem in poorInfo)
            {
                poorItem["pooridentitylb"] = JToken.FromObject(GetFieldValueByKey("pooridentity", poorItem.Value<string>("pooridentity")));
                // Here the ?? applies to the lookup result, so a missing level name is stored as
                // "".
                poorItem["poorlevelname"] = JToken.FromObject(GetFieldValueByKey("poorlevel", poorItem.Value<string>("poorlevel")) ?? "");
            }

            YBPatient patient = null;
            // One patient is built per identity entry. The person fields are identical on every
            // patient, and only the identity-specific values differ.
            for (int i = 0; i < ybInfo.Count; i++)
            {
                patient = new YBPatient();
                patient.CardCode = ecInfo.EcQrCode;
                patient.Id = patientInfo.Value<string>("partpersonid");
                patient.IDType = patientInfo.Value<string>("CARDTYPE");
                patient.IDNo = patientInfo.Value<string>("IDENNO");
                patient.Name = patientInfo.Value<string>("NAME");
                patient.Sex = patientInfo.Value<string>("sex");
                patient.EthnicGroupCode = patientInfo.Value<string>("ethnic");
                if (!string.IsNullOrEmpty(patientInfo.Value<string>("birthday")))
                {
                    patient.BirthDay = DateTime.Parse(patientInfo.Value<string>("birthday"));
                }
                patient.Age = patientInfo.Value<string>("age");
                // The servicegbm and orgId indexer values are read back by ZhuYuanDengJi. yearTag,
                // data and NOW are stored empty here.
                patient[nameof(servicegbm)] = servicegbm;
                patient[nameof(orgId)] = orgId;
                patient[nameof(yearTag)] = "";
                patient["data"] = "";
                patient["CARDTYPE"] = ecInfo.IdType;
                patient["IDENNO"] = ecInfo.IdNo;
                patient["IdsdfNo"] = ecInfo.IdNo;
                patient["NAME"] = ecInfo.UserName;
                patient["NOW"] = "";

                patient["medicalid"] = ybInfo[i].Value<string>("medicalid");

                patient["eepotype"] = ybInfo[i].Value<string>("eepotype");
                // RCArray slots 5 to 7 hold the service code, the org id and an empty string;
                // ZhuYuanDengJi later writes slot 0.
                patient.RCArray[5] = servicegbm;
                patient.RCArray[6] = orgId;
                patient.RCArray[7] = "";

                // The group uses the partpersonid as its Id and is attached to the patient before
                // its properties are filled.
                YBPatientGroup patientGroup = new YBPatientGroup() { Name = "医保信息", Id = patient.Id };
                patient.Groups.Add(patientGroup);
                AddGroupProperty(patientGroup, nameof(servicegbm), servicegbm);
                AddGroupProperty(patientGroup, nameof(orgId), orgId);
                AddGroupProperty(patientGroup, nameof(yearTag), "");
                AddGroupProperty(patientGroup, "data", "");
                AddGroupProperty(patientGroup, "CARDTYPE", ecInfo.IdType);
                AddGroupProperty(patientGroup, "IDENNO", ecInfo.IdNo);
                AddGroupProperty(patientGroup, "IdsdfNo", ecInfo.IdNo);
                // validnote joins the poverty entries in force now: an entry's NOW must not be
                // later than the current time, and its ENDDATE must be empty or not yet passed.
                // Example: one entry started in the past with no ENDDATE and another whose ENDDATE
                // has passed give a single "identity-level|" segment.
                string validnote = "";
                for (int j = 0; j < poorInfo.Count; j++)
                {
                    JObject poorIndex = (JObject)poorInfo[j];
                    DateTime rowPoorDate = DateTime.Parse(poorIndex.Value<string>("NOW"));
                    DateTime? poorEndDate = null;
                    if (!string.IsNullOrEmpty(poorIndex.Value<string>("ENDDATE")))
                    {
                        poorEndDate = DateTime.Parse(poorIndex.Value<string>("ENDDATE"));
                    }
                    if (rowPoorDate <= DateTime.Now && (poorEndDate == null || poorEndDate >= DateTime.Now))
                    {
                        validnote += GetFieldValueByKey("pooridentity", poorIndex.Value<string>("pooridentity")) + "-" + GetFieldValueByKey("poorlevel", poorIndex.Value<string>("poorlevel")) + "|";
                    }
                }
                patient.PoorObject = validnote;
                //获取选中险种的信息
                var yb = (JObject)ybInfo[i];
                patient.InsureType = yb.Value<string>("medicaltype");
                patient.Address = yb.Value<string>("info1");
                // Every key of the chosen identity entry, including the names added above, is
                // copied as a group property and as a patient indexer value. Same-named values
                // such as medicalid and eepotype are overwritten, and this also provides the orgid
                // and medicaltype that registration reads.
                foreach (var item in yb)
                {
                    AddGroupProperty(patientGroup, item.Key, item.Value.Value<string>());
                    patient[item.Key] = item.Value.Value<string>();
                }

                // CenterCode is the shared master-or-first orgid, while patient["orgid"] copied
                // above is the entry's own. When a master exists, a further orgid group property
                // with the master's code is added after the entry's own.
                patient.CenterCode = orgCode;
                if (master != null)
                {
                    AddGroupProperty(patientGroup, "orgid", orgCode);
                }
                patient.AreaType = schema;
                if (!string.IsNullOrEmpty(yearTag))
                {
                    patient["df_yeartag"] = yearTag;
                }
                patients.Add(patient);
            }

            return patients;
        }

        /// <summary>
        /// 验证方法
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public override bool Validate(YBValidateType type, object data)
        {
            // Base validation runs first. If it fails, false is returned and the checks below are
            // not run.
            bool valid = base.Validate(type, data);
            if (!valid)
            {
                return valid;
            }
            // Only inpatient registration is handled; any other type throws
            // ArgumentOutOfRangeException even when base validation passed.
            if (type == YBValidateType.ZhuYuanDengJi)
            {
                YBZhuYuanPatient patient = data as YBZhuYuanPatient;
                // The checks run in a fixed order and stop at the first empty field, so only one
                // message is raised at a time.
                if (string.IsNullOrEmpty(patient.RuYuanZhenDuanCode))
                {
                    throw new YBException("入院诊断ICD10编码不能为空", this.context);
                }
                if (string.IsNullOrEmpty(patient.ZhuYuanDoctorId))
                {
                    throw new YBException("主治医生身份证号不能为空", this.context);
                }
                if (string.IsNullOrEmpty(patient.ZhuYuanDoctor))
                {
                    throw new YBException("主治医生姓名不能为空", this.context);
                }
                if (string.IsNullOrEmpty(patient.RuYuanZhenDuan))
                {
                    throw new YBException("入院诊断名称不能为空", this.context);
                }
                if (string.IsNullOrEmpty(patient.RuYuanKeShi))
                {
                    throw new YBException("入院科室编码不能为空", this.context);
                }
                if (string.IsNullOrEmpty(patient.RuYuanKeShiName))
                {
                    throw new YBException("入院科室不能为空", this.context);
                }
                if (string.IsNullOrEmpty(patient.BedNo))
                {
                    throw new YBException("病床号不能为空", this.context);
                }
                // The diagnosis list is a JSON string and counts only if it parses to an array
                // with at least one element. A null result from ParseJsonArray makes the
                // comparison false, so an empty string or "[]" both lead to the exception.
                bool hasZz = false;
                if (!string.IsNullOrEmpty(patient.RuYuanZhenDuanList))
                {
                    var zdList = JsonConvert.DeserializeObject(patient.RuYuanZhenDuanList);
                    hasZz = ((List<object>)DynamicUtil.ParseJsonArray(zdList))?.Count > 0;
                }
                if (!hasZz)
                {
                    throw new YBException("住院诊断不能为空", this.context);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
            return true;
        }

        /// <summary>
        /// 显示属性  按理应该显示那些  有些可能服务器返回了但是没必要显示
        /// </summary>
        /// <param name="showProperties"></param>
        /// <param name="isCreateOnNotExists"></param>
        /// <returns></returns>
        public override List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, bool isCreateOnNotExists = false)
        {
            // Entries with the same Code collapse to the first occurrence, so ToDictionary does
            // not throw on repeated codes.
            var ybExists = showProperties.GroupBy(i => i.Code).Select(i => i.First()).ToList()
                .ToDictionary(i => i.Code, i => i);

            var properties = new List<YBProperty>();
            // The output follows ShowFieldMap order, and codes not in the map are dropped.
            // Example: with map {a, b} and input [b, c, b], the result is [first b], or [new a
            // with empty Value, first b] when isCreateOnNotExists is true.
            foreach (var map in ShowFieldMap)
            {
                YBProperty property = null;
                if (ybExists.ContainsKey(map.Key))
                {
                    property = ybExists[map.Key];
                }
                else if (isCreateOnNotExists)
                {
                    property = new YBProperty() { Code = map.Key, ShowName = map.Value, Value = "" };
                }
                if (property != null)
                {
                    properties.Add(property);
                }
            }
            return properties;
        }

        /// <summary>
        /// 设置上下文数据时
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public override void OnSetContextData(YBDataProperty key, object data)
        {

        }
        /// <summary>
        /// 居民 住院登记
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        /// <exception cref="YBException"></exception>
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            try
            {
                var input = context.Input;
                var output = context.Output;

                // The patient's servicegbm, orgId, medicaltype and orgid indexer values are the
                // ones GetPatientByEc stored or copied from the chosen identity entry.
                var pt = context.GetData<YBPatient>(YBDataProperty.Patient);
                var type = context.GetInput(InputProperty.YiLiaoType);
                patient.YiLiaoType = type.ToString();
                patient.YiBaoPatientId = pt.Id;
                patient.InsureType = pt["medicaltype"].ToString();
                patient["servicegbm"] = pt["servicegbm"];
                patient["orgId"] = pt["orgId"];
                var dataDict = BuildPatientInfo(patient, false);
                YBException ex = null;
                string outStr = null;
                string serviceCode = "ZYDJ";
                // The center code sent is pt["orgid"], which is the chosen identity entry's own
                // orgid rather than CenterCode.
                ex = CallService(context, serviceCode, "CommonQuery", dataDict, ref outStr, pt["orgid"].ToString(), false);
                if (ex != null)
                {
                    // A returned service error is thrown as is and passes through the YBException
                    // catch unchanged.
                    throw ex;
                }
                // The INPATIENTNO from INPATIENTINFO becomes both the first output property and
                // the YiBaoId output.
                var cardId = JsonConvert.DeserializeObject<JObject>(outStr).Value<JObject>("INPATIENTINFO").Value<string>("INPATIENTNO");
                pt.RCArray[0] = pt["servicegbm"]?.ToString();
                YBOutputPropertyGroup baseGroup = new YBOutputPropertyGroup() { Id = patient.ZhuYuanNo, Name = "住院登记信息" };
                List<YBOutputPropertyGroup> groups = new List<YBOutputPropertyGroup>();
                groups.Add(baseGroup);
                AddGroupProperty(baseGroup, "INPATIENTNO", cardId);
                // After INPATIENTNO, every property of every patient group is appended in order,
                // so the card data is returned with the registration result.
                pt.Groups.ForEach(i =>
                {
                    i.Properties.ForEach(pro => { AddGroupProperty(baseGroup, pro.Code, pro.Value); });
                });
                // DataCenterCode receives the same orgid that the registration call used.
                context.SetOutput( OutputProperty.YiBaoId, cardId).SetOutput(OutputProperty.DataCenterCode,pt["orgid"]);
                return groups;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is kept on context.Exception before being wrapped, so the
                // original stays available while callers receive a YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 可以编辑参保人员信息
        /// </summary>
        /// <returns></returns>
        public override bool CanEditZhuYuanPatientInfo()
        {
            // Always returns true, so inpatient patient information stays editable in this plug.
            return true;
        }


    }
}
