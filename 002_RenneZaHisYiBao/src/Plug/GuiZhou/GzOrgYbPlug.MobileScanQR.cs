/*
 * Two YBBase overrides for this insurance plugin each send one request through CallService and map
 * the JSON it returns. MobileScanQR first shows a modal combo dialog so the operator can pick a
 * code-retrieval business type. It then builds an input block from that choice and the logged-in
 * operator and department in His.his, calls queryEntInfoService, and turns the output object into
 * a YBMobileQRPatient. DiseaseTypeDownload sends a caller-supplied value and the organisation
 * code, and converts the output array into YbDiseaseType records. Both methods share the
 * class-level context and raise YBException when CallService reports an error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using RenneZa.Controls.Component;
using System.Windows.Documents;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Controls;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Asks the operator for a business type, registers the request with queryEntInfoService
        /// and returns the patient data from its output; any failure leaves the method as a
        /// YBException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMobileQRPatient MobileScanQR()
        {
            try
            {
                // Both stay empty unless the submit handler runs, so closing the dialog without
                // submitting is caught by the empty check below.
                string businessType = "";
                string businessInfo = "";
                string title001 = ("选择业务类型");
                string field001 = ("YewuLeixing");

                // ValuePath is Key, so the value submitted back from the panel is the map key,
                // which is then used to look up its paired text.
                var combo001 = new ComboBoxPanel(title001, field001)
                {
                    ValuePath = "Key",
                    DisplayPath = "Value",
                    Items = FieldValueMap[("取码业务类型")].ToList()
                };

                var dialog = new RenneZa.Common.Fragments.FragmentDialogWindow(combo001);

                // The handler must be attached before ShowDialog, which blocks; the captured
                // locals are written inside the lambda and read only after the dialog returns.
                combo001.ActionSubmited = (obj) =>
                {
                    businessType = (string)obj;
                    // businessInfo is the map value for the chosen key, so it is sent alongside
                    // the key itself.
                    businessInfo = FieldValueMap[("取码业务类型")][businessType];
                    dialog.Close();
                };

                dialog.ShowDialog();

                if (string.IsNullOrEmpty(businessType))
                {
                    throw new YBException(("请选择业务类型"), context);
                }

                Dictionary<string, object> dict = new Dictionary<string, object>();

                //租户编码
                dict["licensor"] = RenneZa.His.Common.His.his.PointOrgCode;
                //业务类型
                dict[("businessType")] = businessType;
                //企业编号或者业务区分值
                dict[("businessInfo")] = businessInfo;
                //操作员编号
                dict[("opter")] = RenneZa.His.Common.His.his.UserYbCode;
                //操作员姓名
                dict[("opterName")] = RenneZa.His.Common.His.his.UserName;
                //经办人定点机构编号
                dict[("mid_order_org_code")] = RenneZa.His.Common.His.his.DepartmentId;
                //经办人定点机构名称
                dict[("mid_order_org_name")] = RenneZa.His.Common.His.his.DepartmentName;
                // Always sent, as an empty string.
                dict[("mid_order_noapp_memo")] = "";


                // The service expects the fields nested under an input entry rather than at the
                // top level.
                Dictionary<string, object> param = new Dictionary<string, object>();
                param[("input")] = dict;

                YBException exception = null;
                string results = null;

                var queryEntInfoService = ("queryEntInfoService");

                // CallService returns an error instead of throwing it and fills results by ref, so
                // the null check must come before results is parsed.
                exception = CallService(context, queryEntInfoService, ("F_queryEntInfoService_register"), param, ref results);
                if (exception != null) { throw exception; }

                // If the response has no output object, jToken is null and the reads below fail;
                // the general catch then turns that into a YBException.
                var jObject = JsonConvert.DeserializeObject<JObject>(results);
                var jToken = jObject.Value<JObject>("output");
                string Name = jToken.Value<string>("xingming");
                string IDNo = jToken.Value<string>("zhengjianhaoma");
                string IDType = jToken.Value<string>("zhengjianleixing");
                string CenterCode = jToken.Value<string>("centercode");
                string AuthNo = jToken.Value<string>("REQUESTCODE");
                string EcToken = jToken.Value<string>("ECTOKEN");
                string Sex = jToken.Value<string>("xingbie");
                string Nationality = jToken.Value<string>("zhongzu");
                string Email = jToken.Value<string>("Email");

                // Fields are exposed twice: as typed properties and as raw entries under their
                // service names, including the name fields ending in Mc that have no typed
                // property.
                return new YBMobileQRPatient
                {
                    AuthNo = AuthNo,
                    EcToken = EcToken,
                    Name = Name,
                    IDNo = IDNo,
                    IDType = IDType,
                    CenterCode = CenterCode,
                    Sex = Sex,
                    Nationality = Nationality,
                    Email = Email,
                    ["xingming"] = jToken.Value<string>("xingming"),
                    ["zhengjianhaoma"] = jToken.Value<string>("zhengjianhaoma"),
                    ["zhengjianleixing"] = jToken.Value<string>("zhengjianleixing"),
                    ["zhengjianleixingMc"] = jToken.Value<string>("zhengjianleixingMc"),
                    ["centercode"] = jToken.Value<string>("centercode"),
                    ["REQUESTCODE"] = jToken.Value<string>("REQUESTCODE"),
                    ["ECTOKEN"] = jToken.Value<string>("ECTOKEN"),
                    ["xingbie"] = jToken.Value<string>("xingbie"),
                    ["xingbieMc"] = jToken.Value<string>("xingbieMc"),
                    ["zhongzu"] = jToken.Value<string>("zhongzu"),
                    ["Email"] = jToken.Value<string>("Email"),
                };

            }
            catch (YBException)
            {
                // A YBException already carries context, so it is rethrown unchanged rather than
                // wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                // Other errors are recorded on context before being wrapped, so the caller still
                // gets a YBException with the original message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Downloads treatment disease types for the value the caller passes under keyYYLB and
        /// returns one YbDiseaseType per output element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbDiseaseType> DiseaseTypeDownload(IDictionary<string, object> dictParam)
        {
            Dictionary<string, object> input = new Dictionary<string, object>();
            //医保目录获取参数起始
            input[keyYYLB] = dictParam[keyYYLB];
            input[keyJGBM] = RenneZa.His.Common.His.his.PointOrgCode;
            //医保目录获取参数结束

            Dictionary<string, object> param = new Dictionary<string, object>();
            // Unlike MobileScanQR, the input block is nested under keyParams.
            param[keyParams] = input;

            YBException ex = null;
            string results = null;

            var ybSerName = F2_0_Method.F01_Zxbzxx;
            ex = CallService(context, ybSerName, ("F_f2_0_f01Zxbzxx"), param, ref results);
            // Service errors are thrown before any parsing.
            if (ex != null) { throw ex; }

            List<YbDiseaseType> lstYbType = new List<YbDiseaseType>();

            JArray jArray = JsonConvert.DeserializeObject<JObject>(results).Value<JArray>("output");
            // A missing or empty output array yields an empty list, never null.
            if (jArray == null || jArray.Count == 0)
            {
                return lstYbType;
            }
            // Any field missing from an element is left null on its object.
            foreach (var item in jArray)
            {
                YbDiseaseType objTemp = new YbDiseaseType();
                objTemp.DiseName = item.Value<string>("dise_name");//待遇疾病中文名称
                objTemp.DiseNo = item.Value<string>("dise_no");//待遇疾病编码
                objTemp.DiseType = item.Value<string>("dise_type");//待遇疾病类型
                objTemp.InsuAdmdvs = item.Value<string>("insu_admdvs");//参保地行政区划
                objTemp.Begndate = item.Value<string>("begndate");//起始日期
                objTemp.Enddate = item.Value<string>("enddate");//截止日期
                objTemp.PoolareaNo = item.Value<string>("poolarea_no");//统筹区编号
                objTemp.Insutype = item.Value<string>("insutype");//险种类型
                objTemp.QuaOprnOprtCode = item.Value<string>("qua_oprn_oprt_code");//重大手术操作编码
                objTemp.QuaOprnOprtName = item.Value<string>("qua_oprn_oprt_name");//重大手术操作名称
                objTemp.Memo = item.Value<string>("memo");//备注
                lstYbType.Add(objTemp);
            }
            return lstYbType;
        }
    }
}
