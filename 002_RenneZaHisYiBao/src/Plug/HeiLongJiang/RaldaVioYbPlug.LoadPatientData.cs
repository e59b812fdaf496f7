/*
 * Reads a patient's insurance identity and current fee details through the YiBao service calls and
 * loads them onto a RaldaVioReadCardFgmVM. LoadPatientData calls "cardInfoRead" once or twice.
 * Unless the credential type is "52", a first call resolves the credential and the region code. A
 * second call, routed by region when GetAreaType returns non-zero, returns baseinfo, insuinfo and
 * idetinfo. It adds display names through GetFieldValueByKey, stores the JSON on the view model
 * and builds one YBPatient per insuinfo entry. LoadFeeDetails reads vm.BASEINFO and the selected
 * patient's CenterCode, so it depends on LoadPatientData having filled them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 获取就诊信息信息
        /// </summary>
        /// <param name="vm"></param>
        private void LoadPatientData(RaldaVioReadCardFgmVM vm)
        {
            // Both dictionaries are replaced before the second call, so the first request's
            // payload cannot leak into it.
            Dictionary<string, object> input = new Dictionary<string, object>();
            Dictionary<string, object> up = new Dictionary<string, object>();
            YBException ex = null;
            string result = null;
            string servicecode = null;

            string MDTRT_CERT_TYPE = "";
            string MDTRT_CERT_NO = "";
            string CARD_SN = null;
            string CARD_PWD = null;
            string PSN_CERT_TYPE = null;
            string INPUT_CERT_NO = null;
            string CERTNO = null;

            string InsuOrg = "";

            CARD_SN = vm.CARD_SN;

            // These locals are taken from the view model before any call and are copied onto every
            // patient later. The card password is passed through YbSmUtil.EncryptSM3 only for type
            // "03", and the other types get an empty string.
            CARD_PWD = String.Equals(vm.MDTRT_CERT_TYPE, "03") ? YbSmUtil.EncryptSM3(vm.CARD_PWD) : "";
            INPUT_CERT_NO = String.Equals(vm.MDTRT_CERT_TYPE, "02") ? vm.CERTNO : vm.MDTRT_CERT_NO;
            CERTNO = String.Equals(vm.MDTRT_CERT_TYPE, "03") ? vm.CERTNO : "";
            PSN_CERT_TYPE = vm.PSN_CERT_TYPE;
            // Zero makes the second call go out with an empty region argument. Any other value
            // from GetAreaType routes it to InsuOrg.
            int AreaType = 0;

            // For type "52" the first lookup is skipped, and the credential, certificate and
            // region come straight from the view model.
            if (!String.Equals(vm.MDTRT_CERT_TYPE, "52"))
            {
                input["mdtrtCertType"] = vm.MDTRT_CERT_TYPE;//就诊凭证信息
                input["cardSn"] = vm.CARD_SN;//卡号
                input["cardPwd"] = String.Equals(vm.MDTRT_CERT_TYPE, "03") ? YbSmUtil.EncryptSM3(vm.CARD_PWD) : "";//密码
                input["psnCertType"] = vm.PSN_CERT_TYPE;//人员证件类型
                input["certno"] = String.Equals(vm.MDTRT_CERT_TYPE, "02") ? vm.CERTNO : vm.MDTRT_CERT_NO;//就诊凭证编号
                input["certNo"] = String.Equals(vm.MDTRT_CERT_TYPE, "03") ? vm.CERTNO : "";//证件编号
                input["authno"] = "";//授权码
                input["psnName"] = vm.PSN_NAME;//人员姓名
                input["copyFlag"] = "";
                up["data"] = input;
                result = null;
                servicecode = "cardInfoRead";
                // On failure the alert is shown and the method returns, leaving the view model's
                // previous patient data untouched.
                ex = CallService(context, servicecode, "身份标识", up, ref result, "", false, "");
                if (ex != null)
                {
                    RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "提示");
                    return;
                }

                //读取获取返回值
                JObject results_output = ((JObject)JsonConvert.DeserializeObject(result)).Value<JObject>("baseinfo");
                // The credential type and number returned here replace the typed-in ones for the
                // second request and for the patient properties.
                MDTRT_CERT_TYPE = results_output.Value<string>("mdtrtCertType");//就诊证类型
                MDTRT_CERT_NO = results_output.Value<string>("mdtrtCertNo");//就诊凭证编号
                input = new Dictionary<string, object>();
                input["mdtrtCertType"] = results_output.Value<string>("mdtrtCertType"); //就诊证类型
                input["mdtrtCertNo"] = results_output.Value<string>("mdtrtCertNo");//就诊凭证编号
                input["cardSn"] = String.Equals(vm.MDTRT_CERT_TYPE, "03") ? vm.CARD_SN : "";//卡识别码
                input["begntime"] = vm.BEGNTIME?.ToString(DateTimeFormat);//开始时间
                input["psnCertType"] = results_output.Value<string>("psnCertType"); //人员证件类型
                // When the service returns a blank certno, the credential number the user entered
                // is sent instead.
                input["certno"] = string.IsNullOrWhiteSpace(results_output.Value<string>("certno")) ? vm.MDTRT_CERT_NO : results_output.Value<string>("certno"); //证件号码
                input["psnName"] = results_output.Value<string>("psnName");//姓名
                JArray array_begntime = results_output.Value<JArray>("insuinfo");
                // The first insuinfo entry gives the default region, so the response must hold at
                // least one entry. An entry whose mdtrtCertType is "52" overrides it.
                InsuOrg = array_begntime[0].Value<string>("admdvs");
                var admdvsencode = array_begntime.FirstOrDefault(a => a.Value<string>("mdtrtCertType") == "52");
                //这里判断就诊凭证类型如果是52 就取出医保区划
                if (admdvsencode != null)
                {
                    InsuOrg = admdvsencode.Value<string>("admdvs");
                }
                //判断是省内异地，还是跨省异地的区划
                AreaType = GetAreaType(InsuOrg);

            }
            else
            {
                MDTRT_CERT_TYPE = vm.MDTRT_CERT_TYPE;
                MDTRT_CERT_NO = vm.MDTRT_CERT_NO;
                input = new Dictionary<string, dynamic>();
                input["mdtrtCertType"] = MDTRT_CERT_TYPE; //就诊证类型
                input["mdtrtCertNo"] = MDTRT_CERT_NO;//就诊凭证编号
                input["cardSn"] = "";//卡识别码
                // This branch sends an empty string for a missing start time, while the other
                // branch sends null.
                input["begntime"] = vm.BEGNTIME == null ? "" : vm.BEGNTIME?.ToString(DateTimeFormat);//开始时间
                input["psnCertType"] = vm.PSN_CERT_TYPE; //人员证件类型
                input["certno"] = vm.CERTNO; //证件号码
                input["psnName"] = vm.PSN_NAME;//姓名
                InsuOrg = vm.InsuOrg;
                AreaType = GetAreaType(vm.InsuOrg);
            }
            up = new Dictionary<string, object>();
            up["data"] = input;
            ex = null;
            result = null;
            servicecode = "cardInfoRead";
            // The second lookup uses the region code only for non-zero area types. For example,
            // AreaType 0 passes "".
            ex = CallService(context, servicecode, "获取人员信息", up, ref result, AreaType != 0 ? InsuOrg : "", false, "");

            if (ex != null)
            {
                WdWinUtils.Alert(ex.Message, "提示");
                return;
            }
            // From here servicecode holds the raw response text, which is later stored on each
            // patient under "servicecode".
            servicecode = result;

            JObject outputObj = (JObject)JsonConvert.DeserializeObject(result);
            JObject BASEINFO = (JObject)outputObj["baseinfo"];
            JArray INSUINFO = (JArray)outputObj["insuinfo"];
            JArray IDETINFO = (JArray)outputObj["idetinfo"];

            // The region is chosen again from the second response: the first entry by default,
            // then the entry with insutype "310" if any. This value becomes every patient's
            // CenterCode.
            InsuOrg = INSUINFO[0].Value<string>("admdvs");

            var admdvs_admdvs = INSUINFO.FirstOrDefault(a => a.Value<string>("insutype") == "310");
            if (admdvs_admdvs != null)
            {
                InsuOrg = admdvs_admdvs.Value<string>("admdvs");
            }

            // Display names are written into the same JObjects that are assigned to the view model
            // and copied into patient properties below.
            BASEINFO["psnCertTypeName"] = JToken.FromObject(GetFieldValueByKey("psnCertType", BASEINFO.Value<string>("psnCertType")));
            BASEINFO["sexName"] = JToken.FromObject(GetFieldValueByKey("sex", BASEINFO.Value<string>("sex")));
            BASEINFO["natyName"] = JToken.FromObject(GetFieldValueByKey("naty", BASEINFO.Value<string>("naty") ?? ""));
            foreach (JToken item in INSUINFO)
            {
                item["psn_type"] = JToken.FromObject(GetFieldValueByKey("insutype", item.Value<string>("insutype")));
                item["psn_insu_stas"] = JToken.FromObject(GetFieldValueByKey("psn_insu_stas", item.Value<string>("psn_insu_stas")));
                //【身份标识】-【获取人员信息】时获取不到该节点，加空判断
                item["out_flag"] = JToken.FromObject(GetFieldValueByKey("out_flag", item.Value<string>("out_flag") ?? ""));
                item["hospLv"] = JToken.FromObject(GetFieldValueByKey("hospLv", item.Value<string>("hospLv")));
            }

            foreach (JToken oodetinfo in IDETINFO)
            {
                oodetinfo["poor_organ"] = JToken.FromObject(GetFieldValueByKey("poor_organ", oodetinfo.Value<string>("poor_organ")));
                // Unlike the other lookups, a null name for trt_type becomes an empty string here.
                oodetinfo["special_type_name"] = JToken.FromObject(GetFieldValueByKey("trt_type", oodetinfo.Value<string>("trt_type")) ?? "");
            }

            vm.BASEINFO = BASEINFO;
            vm.INSUINFO = INSUINFO;
            vm.IDETINFO = IDETINFO;

            List<YBPatient> Patients = new List<YBPatient>();
            YBPatient Patient = null;
            // One patient is built per insuinfo entry. All of them share the same baseinfo fields,
            // credentials, region and idetinfo summary.
            for (int i = 0; i < INSUINFO.Count; i++)
            {
                Patient = new YBPatient();
                //此号码为 要参保人的医保卡号，用于打印。就诊凭证为卡，则赋值卡号，反之赋值就诊凭证编号。
                Patient.CardCode = string.Equals(vm.MDTRT_CERT_TYPE, "52") ? vm.EcQrCode : vm.MDTRT_CERT_NO;
                Patient.Id = BASEINFO.Value<string>("psn_no");
                Patient.IDType = BASEINFO.Value<string>("psnCertType");
                Patient.IDNo = BASEINFO.Value<string>("certno");
                Patient.Name = BASEINFO.Value<string>("psnName");
                Patient.Sex = BASEINFO.Value<string>("sex");
                Patient.EthnicGroupCode = BASEINFO.Value<string>("naty");
                // The birthday is parsed only when brdy is non-empty, so an absent value leaves
                // BirthDay at its default.
                if (!String.IsNullOrEmpty(BASEINFO.Value<string>("brdy")))
                    Patient.BirthDay = DateTime.Parse(BASEINFO.Value<string>("brdy"));
                Patient.Age = BASEINFO.Value<string>("age");
                Patient["mdtrtCertType"] = MDTRT_CERT_TYPE;
                Patient["mdtrtCertNo"] = MDTRT_CERT_NO;
                Patient["cardSn"] = CARD_SN;
                Patient["cardPwd"] = CARD_PWD;
                Patient["psnCertType"] = PSN_CERT_TYPE;
                Patient["certno"] = INPUT_CERT_NO;
                Patient["certNo"] = CERTNO;
                // Slots 5 to 7 of RCArray carry the credential type, number and card serial
                // alongside the named properties.
                Patient.RCArray[5] = MDTRT_CERT_TYPE;
                Patient.RCArray[6] = MDTRT_CERT_NO;
                Patient.RCArray[7] = CARD_SN;
                YBPatientGroup Group = new YBPatientGroup() { Name = "基本信息", Id = Patient.Id };
                Patient.Groups.Add(Group);
                AddGroupProperty<YBProperty>(Group, "mdtrtCertType", MDTRT_CERT_TYPE);
                AddGroupProperty<YBProperty>(Group, "mdtrtCertNo", MDTRT_CERT_NO);
                AddGroupProperty<YBProperty>(Group, "cardSn", CARD_SN);
                AddGroupProperty<YBProperty>(Group, "cardPwd", CARD_PWD);
                AddGroupProperty<YBProperty>(Group, "psnCertType", PSN_CERT_TYPE);
                AddGroupProperty<YBProperty>(Group, "certno", INPUT_CERT_NO);
                AddGroupProperty<YBProperty>(Group, "certNo", CERTNO);
                Patient.PoorObject = "";
                // Every idetinfo record is checked against DateTime.Now, not against vm.BEGNTIME.
                // For example, a record with begntime in the past and no endtime is active and
                // gets appended. The result does not depend on i, so each patient gets the same
                // text.
                for (int j = 0; j < IDETINFO.Count; j++)
                {
                    JObject  info = (JObject)IDETINFO[j];
                    // begntime is parsed without a null check, unlike endtime.
                    DateTime BeginTime = DateTime.Parse(info.Value<string>("begntime"));
                    DateTime? EndTime = null;
                    // 取"数据范围起始时间"
                    // 有"有效终止日期"则用它，没有则略过。
                    if (!string.IsNullOrEmpty(info.Value<string>("endtime")))
                    { EndTime = DateTime.Parse(info.Value<string>("endtime")); }
                    // 起始时间小于等于当前就诊时间，并且终止时间为空或大于等于就诊时间
                    // 满足条件的则取出
                    // 否则跳过
                    if ((BeginTime <= DateTime.Now) && ((EndTime == null) || (EndTime >= DateTime.Now)))
                    {
                        Patient.PoorObject += GetFieldValueByKey("poor_organ", info.Value<string>("poor_organ"))+"注意事项:" + GetFieldValueByKey("trt_type", info.Value<string>("trt_type")) + "　";
                    }
                }

                // Each key of this insuinfo entry is copied as both a group property and an
                // indexer value. That includes psn_type, psn_insu_stas, out_flag and hospLv, which
                // were added above.
                JObject insuinfoItem = (JObject)INSUINFO[i];
                Patient.InsureType = insuinfoItem.Value<string>("insutype");
                Patient.Address = insuinfoItem.Value<string>("调出地");
                foreach (KeyValuePair<string, JToken> Item in insuinfoItem)
                {
                    AddGroupProperty<YBProperty>(Group, Item.Key, Item.Value.Value<string>());
                    Patient[Item.Key] = Item.Value.Value<string>();
                }
                Patient.CenterCode = InsuOrg;
                if (admdvs_admdvs != null)
                {
                    // The admdvs property is added only when an insutype "310" entry was found.
                    // Otherwise the entry's own admdvs key, copied in the loop, remains.
                    AddGroupProperty<YBProperty>(Group, "admdvs", InsuOrg);
                }
                Patient.AreaType = AreaType;
                if (!string.IsNullOrEmpty(servicecode))
                { Patient["servicecode"] = servicecode; }
                Patients.Add(Patient);
            }

            vm.Patients = Patients;
            // The first insurance entry is selected by default. With an empty array the selection
            // keeps its earlier value.
            if (INSUINFO?.Count > 0)
                vm.SelectedINSUINFO = (JObject)INSUINFO[0];


        }

        /// <summary>
        /// Queries fee details for the person loaded by LoadPatientData. It fails with a
        /// YBException rather than alerting.
        /// </summary>
        private void LoadFeeDetails(RaldaVioReadCardFgmVM vm)
        {
            try
            {
                Dictionary<string, string> input = new Dictionary<string, string>();
                // This requires vm.BASEINFO, so LoadPatientData must run first. Otherwise the
                // NullReferenceException is wrapped by the generic catch.
                input["psn_no"] = vm.BASEINFO.Value<string>("psn_no");

                Dictionary<string, object> up = new Dictionary<string, object>();
                up["data"] = input;

                YBException ex = null;
                string result = null;
                string servicecode = "feeDetailInfoRead";
                // The region comes from the selected patient, and null is passed when no patient
                // is selected.
                ex = CallService(context, servicecode, "费用明细查询", up, ref result, vm.SelectedPatient?.CenterCode, false, "");
                if (ex != null)
                    throw ex;
                JObject service_result = JsonConvert.DeserializeObject<JObject>(result);

                // Only the "feedetail" array is kept. If the key is missing, FEEDETAIL becomes
                // null.
                vm.FEEDETAIL = service_result.Value<JArray>("feedetail");
            }
            catch (YBException)
            {
                // YBExceptions from the service are rethrown unchanged, so they are not wrapped a
                // second time by the catch below.
                throw;
            }
            catch (Exception e)
            {
                // The original exception is recorded on the shared context before being wrapped,
                // so callers can reach it through context.Exception.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}
