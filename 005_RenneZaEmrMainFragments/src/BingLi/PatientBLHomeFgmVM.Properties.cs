using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using BribeFen.TValidate;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Dip.HljYxDip;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        #region 字典相关变量

        public Dictionary<string, string> CertificateTypeList
        {
            // The storage key comes from the accessor that is running. Moving this call into a
            // helper method would make the helper the key.
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> OccupationList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> MaritalStatusCodeList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> ParticipantCodeList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> PayCodeList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        ///     入院类型字典表
        /// </summary>
        public Dictionary<string, string> RuYuanTypeList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        ///     入院科别
        /// </summary>
        public Dictionary<long, string> RuYuanKeBieList
        {
            get => (Dictionary<long, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> BloodGroupList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> RHList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        ///     是否实施尸检
        /// </summary>
        public Dictionary<int, string> AutopsyMap
        {
            get => (Dictionary<int, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<long, string> KeShiDoctorList
        {
            get => (Dictionary<long, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public List<object> DeptDoctorList
        {
            get => (List<object>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> DocQualityList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public List<object> DocQualityControlDoctorList
        {
            get => (List<object>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> RuYuanBingQingMap
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> ZhiLiaoResultTypeMap
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> LeaveHospitalTypeList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        ///     进入时实施临床路径Map
        /// </summary>
        public Dictionary<int, string> ShiShiLinChuangLuJingMap
        {
            get => (Dictionary<int, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<object, object> KeShiNurseMap
        {
            get => (Dictionary<object, object>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public List<object> DeptNurseList
        {
            get => (List<object>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        ///     治疗类别Map
        /// </summary>
        public Dictionary<string, string> ZhiLiaoTypeList
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<string, string> SickroomMap
        {
            get => (Dictionary<string, string>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public List<ZyDictSickroom> SickroomList
        {
            get => (List<ZyDictSickroom>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public Dictionary<long, string> HospDoctorList
        {
            // Unlike the lists above, this value lives in a plain field and does not go through
            // SetValue.
            get => gvt;
            set => gvt = value;
        }

        /// <summary>
        /// 所有用户列表
        /// </summary>
        public Dictionary<object, object> AllUserMap
        {
            get => (Dictionary<object, object>)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }


        #endregion


        #region 界面详细信息

        /// <summary>
        ///     病案首页信息
        /// </summary>
        public HomePatientInfo PatientInfo
        {
            get => (HomePatientInfo)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        ///     病案首页文档
        /// </summary>
        public HomeDocumentInfo DocumentInfo
        {
            get => (HomeDocumentInfo)GetValue(MethodBase.GetCurrentMethod());
            set => SetValue(value, MethodBase.GetCurrentMethod());
        }

        public PatientCaseModel Info
        {
            // Stored in a field and set only through LoadData. Validation and both sub-models read
            // it.
            get => gvu;
            private set => gvu = value;
        }

        public object ZhuYuanInfo
        {
            get => gvv;
            set => gvv = value;
        }

        #endregion

#if false // repeat of Init(PatientCaseModel), built once from the fuller PatientBLHomeFgmVM.Init.cs
        public async Task Init(PatientCaseModel model = null)
        {
            const string createurl = "http://203.0.113.10:8001/PlatformApi/CreateMed/GetCaseFirstPageId";
            var request = new HttpRequestMessage(HttpMethod.Post, createurl);
            var content =
                new StringContent("{\r\n    \"name\":\"测试患者\",\r\n    \"birthday\":\"1980-01-01\",\r\n    \"sex\":\"1\",\r\n    \"register_id\":\"31074\",\r\n    \"in_date\":\"2021-08-10\",\r\n    \"zycode\":\"202103250001\",\r\n    \"idcard\":\"000000000000000000\"\r\n}");
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            request.Content = content;
            var client = new HttpClient();
            HttpResponseMessage rsp = await client.SendAsync(request);
            // The body is read before the status is checked, so the error text is shown on failure
            // too. SerializeObject on a string wraps it in quotes and escapes it.
            string result = await rsp.Content.ReadAsStringAsync();
            if (rsp.IsSuccessStatusCode)
                MessageBox.Show(JsonConvert.SerializeObject(result), "End", MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(JsonConvert.SerializeObject(result), "Wrong", MessageBoxButton.OK, MessageBoxImage.Information);

            //------加载病案首页文档信息------
            DocumentInfo = new HomeDocumentInfo();
            // Both models are created before anything else because the validation handler merges
            // their KeyValues on every change.
            PatientInfo = new HomePatientInfo();
            // LoadData sets Info, and both sub-models are given Info in their Init, so this must
            // come first.
            await LoadData(model);
            ZhenDuanVM = new PatientZhenDuanMgrFgmVM();
            await ZhenDuanVM.Init(LoadedCallback, Info);
            SurgeryVM = new PatientSurgeryMgrFgmVM();
            await SurgeryVM.Init(LoadedCallback, Info);


            PropertyChangedEventHandler eh = null;
            eh = (o, e) =>
            {
                IDictionary<string, object> validateData = GetValidateData();
                foreach (TRuleValidation ruleValidation in RuleValidations)
                    ProperyChangedValidate(ruleValidation, new List<DictionaryModel> { PatientInfo, DocumentInfo },
                        e.PropertyName, validateData, ValidateList);
                //排序
                ValidateList = ValidateList.OrderBy(d => d._order).ToList();
            };
            // The handler is attached last, so the assignments above cannot trigger validation
            // while the sub-models are still missing. It reads ZhenDuanVM, SurgeryVM and Info
            // through GetValidateData.
            PatientInfo.PropertyChanged += eh;
            DocumentInfo.PropertyChanged += eh;
        }
#endif

#if false // written against a request framework the program lacks (InpatientRegisterDetailRequest, ValidatePatientRequest); the page loads a patient through LoadCaseData (.8)
        public async void Init(long patientId)
        {
            var model = await new InpatientRegisterDetailRequest
            {
                ColumnList = new List<string>
                    { "DISCHARGEDATE", "PATIENTNAME", "PHONENO", "FAMILYADDRESS", "FAMILYTELNO" },
                QueryModel = new Dictionary<string, object> { { "PATIENTID", patientId }, { "VISITID", -1 } }
            }.GetDataAsync<DataModel>();
            // An empty result means no stay record, so nothing is validated.
            var data = model.DataItems.FirstOrDefault();
            if (data == null) return;

            // With no patient name on record, no contact validation is requested.
            if (string.IsNullOrEmpty(data["PATIENTNAME"].ToString())) return;

            string patientName = data["PATIENTNAME"].ToString();
            string phoneNo = data["PHONENO"].ToString();
            string familyAddress = data["FAMILYADDRESS"].ToString();
            string familyTelNo = data["FAMILYTELNO"].ToString();

            var validatePatient = await new ValidatePatientRequest
            {
                PatientName = patientName,
                HomeTelNo = familyTelNo,
                Mobile = phoneNo,
                FamilyAddress = familyAddress,
                RequestType = RequestTypes.ValidatePatient
            }.GetDataAsync<ValidateResult>();
            if (!validatePatient.IsSuccess) return;
        }
#endif

        /// <summary>
        /// 发送请求数据
        /// </summary>
        /// <param name="send"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        async Task<object> OnGetRequestData(YxDipApi send, object param)
        {
            return null;
        }

        /// <summary>
        /// Only records the case. Sub-models and validation get their data from Info afterwards.
        /// </summary>
        public async Task LoadData(PatientCaseModel model)
        {
            //加载入院信息
            Info = model;

        }

        //验证核心方法
        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The snapshot is rebuilt on every change, so rules always see the current diagnosis
            // and surgery lists.
            IDictionary<string, object> validateData = GetValidateData();
            var tempList = new List<TRuleResult<IDictionary<string, object>>>();
            foreach (TRuleValidation ruleValidation in RuleValidations)
                ProperyChangedValidate(ruleValidation, new List<DictionaryModel> { PatientInfo, DocumentInfo },
                    e.PropertyName, validateData, ValidateList);
            //排序
            ValidateList = ValidateList.OrderBy(d => d._order).ToList();
        }

        void ProperyChangedValidate(TRuleValidation tv, List<DictionaryModel> validateModels, string propertyName,
            IDictionary<string, object> data, List<TRuleResult<IDictionary<string, object>>> validateList)
        {
            // Rules get the changed property name and the full data snapshot. Fields that get no
            // result from this rule keep their previous mark and their ValidateList entries.
            List<TRuleResult<IDictionary<string, object>>> result = tv.Validate(data, propertyName);
            IEnumerable<IGrouping<string, TRuleResult<IDictionary<string, object>>>> resultGroupped =
                result.FindAll(d => d.IsPass).GroupBy(d => d.Field);
            foreach (IGrouping<string, TRuleResult<IDictionary<string, object>>> item in resultGroupped)
            {
                string fieldPath = item.Key;
                // A field's earlier entries are dropped before its new results are recorded, so
                // ValidateList holds at most one rule's set of entries per field. Passing fields
                // are cleared first and failing fields are marked after, so a field with both
                // kinds of result ends up marked as failed.
                validateList.RemoveAll(d => d.Field == fieldPath);
                foreach (DictionaryModel dictionaryModel in validateModels)
                    if (dictionaryModel.KeyValues.ContainsKey(fieldPath))
                        dictionaryModel.ClearError(fieldPath);
            }

            // The pass and fail sets are split from one rule result, so each field is handled once
            // in each loop.
            result = result.FindAll(d => !d.IsPass);
            resultGroupped = result.GroupBy(d => d.Field);
            foreach (IGrouping<string, TRuleResult<IDictionary<string, object>>> item in resultGroupped)
            {
                string fieldPath = item.Key;
                validateList.RemoveAll(d => d.Field == fieldPath);
                // Tips are joined with no separator. A field with two failing results whose tips
                // are "A" and "B" shows "AB" and adds two entries to ValidateList.
                string tips = "";
                foreach (TRuleResult<IDictionary<string, object>> vItem in item)
                    if (!vItem.IsPass)
                        tips += vItem.Tip;
                // Only models whose KeyValues contain the field get an error mark. Failures on
                // keys taken from ZhuYuanInfo or the diagnosis and surgery lists still land in
                // ValidateList but mark no field.
                foreach (DictionaryModel dictionaryModel in validateModels)
                    if (dictionaryModel.KeyValues.ContainsKey(fieldPath))
                        dictionaryModel.Validate(false, tips, fieldPath);
                validateList.AddRange(item);
            }
        }

        /// <summary>
        /// 获取验证数据方法
        /// </summary>
        /// <returns></returns>
        IDictionary<string, object> GetValidateData()
        {
            // The JSON round trip turns the typed lists into plain dictionaries, so rules can read
            // diagnosis and surgery rows by key like the other data. ZhenDuanVM and SurgeryVM must
            // already exist.
            List<IDictionary<string, object>> zhenDuanList =
                JsonConvert
                    .DeserializeObject<List<IDictionary<string, object>>>(
                        JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList));
            List<IDictionary<string, object>> surgeryList =
                JsonConvert.DeserializeObject<List<IDictionary<string, object>>>(
                    JsonConvert.SerializeObject(SurgeryVM.SurgeryList));

            // Later writes win on shared keys. ZhuYuanInfo is the base, DocumentInfo overrides it,
            // PatientInfo overrides both, and the diagnosis and surgery lists go under the
            // ConstData keys last. A missing Info or ZhuYuanInfo serializes to "null", so an empty
            // base is used instead.
            IDictionary<string, object> data =
                JsonConvert.DeserializeObject<IDictionary<string, object>>(
                    JsonConvert.SerializeObject(Info?.ZhuYuanInfo)) ?? new Dictionary<string, object>();
            foreach (var item in DocumentInfo.KeyValues) data[item.Key] = item.Value;
            foreach (var item in PatientInfo.KeyValues) data[item.Key] = item.Value;
            data[ConstData.ZhenDuan] = zhenDuanList;
            data[ConstData.Surgery] = surgeryList;
            return data;
        }

        /// <summary>
        /// 生成病案首页唯一编码
        /// </summary>
        /// <param name="idNo">身份证</param>
        /// <param name="registerId">首页号码</param>
        /// <param name="ruYuanDate">入院日期</param>
        /// <param name="zyCode">住院号</param>
        /// <returns></returns>
        public static async Task<CaseCodeInfo> BuildCaseCode(string idNo, string registerId, DateTime ruYuanDate,
            string zyCode)
        {
            // Network, HTTP and JSON errors all end in a message box and a null result. Together
            // with the non-success branch, callers get null for every failure.
            try
            {
                const string updateurl =
                    "http://203.0.113.10:8001/PlatformApi/CreateMed/UpdateCaseFirstPageDisplay";
                CaseCodeInfo CaseCodeUpdateResponse;
                var request = new HttpRequestMessage(HttpMethod.Get, updateurl);
                var content = new StringContent("{\r\n    \"case_first_page_id\":\"caseFirstPageIdValue\",\r\n    \"name\":\"姓名\",\r\n    \"birthday\":\"1980-01-01 00:00:00\",\r\n    \"sex\":\"1\",\r\n    \"register_id\":\"31074\",\r\n    \"in_date\":\"2021-08-10 06:44:53\",\r\n    \"zycode\":\"202103250001\",\r\n    \"idcard\":\"000000000000000000\"\r\n}");
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                request.Content = content;
                var client = new HttpClient();
                var rsp = await client.SendAsync(request);
                var result = await rsp.Content.ReadAsStringAsync();
                // Only a success status is deserialized. Any other status returns null without
                // reading the body as JSON.
                if (rsp.IsSuccessStatusCode)
                    CaseCodeUpdateResponse = JsonConvert.DeserializeObject<CaseCodeInfo>(result);
                else
                    return CaseCodeUpdateResponse = null;


                return CaseCodeUpdateResponse;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }
    }


}
