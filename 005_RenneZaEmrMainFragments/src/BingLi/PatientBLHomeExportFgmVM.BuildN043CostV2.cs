using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<Object>
    {
        private Dictionary<string, object> BuildQueryData()
        {
            // The end date is pushed to the last second of its day (End.Date + 1 day − 1 second,
            // so any time on a day becomes 23:59:59) so that the whole chosen day falls inside the
            // range. Any DateType other than "regdate" is sent as "chargedate".
            var query = new Dictionary<string, object>
            {
                //医院ID
                {"hospital_code",His.Common.His.his.HospitalCode },
                //时间类型
                {"date_type" ,"regdate".Equals(DateType)?"regdate":"chargedate"},
                {"begin_date" ,Begin},
                {"end_date" ,End!=null?(DateTime?)End.Value.Date.AddDays(1).AddSeconds(-1):null},
                //科室
                {"classify" ,KeShiId },
                //经治医师
                {"doctor_id", DoctorId },
                //dip上传状态
                {"dip_upload_status"  ,DipUploadStatus},
                //医保类型
                {"dip_status"  ,DipStatus},
                //drg病种(D:DRG;I:DIP)
                {"drg_status"  ,DrgStatus},
                //患者费用类型
                {"patient_cost_type"  ,PatientCostType},
                //结算单Id
                { "p_key"  ,PKey},
                //医保上传状态
                {"yb_status" , YbStatus},
            };
            return query;
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        private void OnImportCommand(object obj)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();

            openFileDialog.Title = "导入数据";
            //设置文件类型
            openFileDialog.Filter = "Excel（2003）(*.xls)|*.xls|Excel（2007）(*.xlsx)|*.xlsx";
            //保存对话框是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
        }


        private async void OnExportCommand(object obj)
        {
            // obj must be a string or null; anything else throws on this cast. A format not listed
            // in the switch does nothing and shows no message.
            if (string.IsNullOrWhiteSpace((string)obj))
            {
                ShowErrorMsg("请选择导出格式");
                return;
            }
            // Several menu labels share one builder, so the "(240402)" and "1.1" variants produce
            // the same output as the plain label.
            switch ((string)obj)
            {
                case "病案首页导出":
                case "病案首页导出(240402)":
                    await BuildHQMSCh();
                    break;
                case "病案首页数据采集导出":
                case "病案首页数据采集导出(240402)":
                case "病案首页数据采集导出1.1":
                    await BuildTCMMSYiZhuCh();
                    break;
                case "单据PDF导出":
                    // ExportPdf returns void, so this case does not wait for the PDF export to
                    // finish or see its exceptions.
                    ExportPdf();
                    break;
                case "病历单据下载":
                    await ExportCasePdf();
                    break;
            }
        }

        private string GetCsvTableName(string csvStyle)
        {
            // Only line feeds are removed; in "\r\n" the carriage return stays.
            return csvStyle.Replace("\n", "");
        }

        private async Task ExportCasePdf()
        {

            var querys = BuildQueryData();
            // 费用信息
            List<PatientBillingDetailCase> detailCases = (await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.getPatientBillingDetailCaseList, querys,
                "检索患者费用信息失败", true)).As<List<PatientBillingDetailCase>>();

            if (detailCases.Count == 0)
            {
                ShowErrorMsg("无可导出的病例文件");
                return;
            }
            // Patient must hold PatientCaseSheetPrint JSON. The bill sum comes from the selected
            // patient's PKey, not from the searched list, and at least one sum row is needed
            // because only jiesuandan[0] is used.
            var jiesuandan = await new PatientBillingDetail().GetSumList(His.Common.His.his.MakeQueryData("pKey", Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>((string)Patient).PKey));

            string patientNo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>((string)Patient).PatientNo;
            ExportCaseModal printCaseModal = new ExportCaseModal(detailCases, jiesuandan[0], His.Common.His.his.HospitalName, patientNo);

            await printCaseModal.ShowAsync();

        }

        /// <summary>
        /// Builds one V1021 front-page JSON string per patient, posts them in a single request, and
        /// opens the address the server returns.
        /// </summary>
        private async Task BuildHQMSCh()
        {
            var querys = BuildQueryData();
            // 费用信息
            List<PatientBillingDetail> detail = (await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingList, querys,
                "检索患者费用信息失败", true)).As<List<PatientBillingDetail>>();

            if (detail.Count == 0)
            {
                ShowErrorMsg("无可导出的病案首页", IconType.Info);
                return;
            }


            if (detail.Count != 0)
            {

                //分装符合格式的病案json数据（多个病案）
                List<string> patientInfo = new List<string>();

                foreach (var d in detail)
                {
                    string patientNo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientNo;
                    string pKey = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PKey;

                    // 封装病例数据
                    List<CaseSheetData> sheetDatas = await CaseUtil.GetCaseSheetData(null, "HQMSItemNodes", pKey, "pKey", null);

                    // A patient with no front-page sheet data is left out of the upload with no
                    // message.
                    if (sheetDatas.Count == 0)
                    {
                        continue;
                    }

                    // Merge order decides which value wins: sheet-generated fields first, then the
                    // stored V1021HQMSOne record, then V1021HQMSTwo, then patientCostType and
                    // patientCode. A later source overwrites the same key from an earlier one.
                    Dictionary<string, object> hqms = CaseUtil.CreateV1021HQMSFormOne(sheetDatas);

                    Dictionary<string, object> detailCases = await new V1021HQMSOne().Query(His.Common.His.his.MakeQueryData("pKey", pKey));
                    LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("检索病案首页详细信息V1021" + pKey);
                    LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("检索病案首页详细信息V1021:" + Newtonsoft.Json.JsonConvert.SerializeObject(detailCases));
                    // A stored record is merged only when it has a CreateDate key. UpdateDate is
                    // removed after each merge so it never reaches the payload.
                    if (detailCases.Count > 0 && detailCases.Keys.Contains(ModelConsts.CreateDate))
                    {
                        foreach (var key in detailCases.Keys)
                        {
                            hqms[key] = detailCases[key];
                        }
                        hqms.Remove(ModelConsts.UpdateDate);
                    }

                    detailCases = await new V1021HQMSTwo().Query(His.Common.His.his.MakeQueryData("pKey", pKey));
                    LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("检索病案首页详细信息v1021" + pKey);
                    LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("检索病案首页详细信息v1021:" + Newtonsoft.Json.JsonConvert.SerializeObject(detailCases));
                    if (detailCases.Count > 0 && detailCases.Keys.Contains(ModelConsts.CreateDate))
                    {
                        foreach (var key in detailCases.Keys)
                        {
                            hqms[key] = detailCases[key];
                        }
                        hqms.Remove(ModelConsts.UpdateDate);
                    }
                    hqms["patientCostType"] = d.PatientCost;
                    hqms["patientCode"] = patientNo;

                    // Each patient is serialized separately, so the request body is a list of JSON
                    // strings, not a list of objects.
                    string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(hqms);

                    patientInfo.Add(jsonData);

                }
                
                string postUrl = string.Format("{0}/api/hqms/sendHqmsBillDataV1021", WuConfig.api.url);
                LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("发送数据：" + Newtonsoft.Json.JsonConvert.SerializeObject(patientInfo) + "病案首页接口："+ postUrl);

                List<V1021FormOneResult> result = await RenneZaCaller.ReCallApiWithTokenAsync<List<V1021FormOneResult>>(RenneZaApi.main,
                           new ReCaller()
                           {
                               url = postUrl,
                               type = CallTypes.POST,
                               section = "导出病案首页V1021格式",
                               data = patientInfo
                           }
                    );

                // The returned message must be an absolute URI; otherwise new Uri throws before
                // the file opens and no completion message appears.
                string filePath1 = WelveLia.GetMessageString(result);
                LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("病案导出返回结果" + filePath1);

                var uri = new Uri(filePath1);
                this.OpenUri(uri);
            }
            ShowErrorMsg("已完成病案首页的导出", IconType.Info);
        }

        /// <summary>
        /// Same flow as BuildHQMSCh but for the V1061 traditional-medicine status table, with a
        /// single stored record (V1061TCMMSYiZhu) merged over the sheet data.
        /// </summary>
        private async Task BuildTCMMSYiZhuCh()
        {
            var querys = BuildQueryData();
            // 病案数据
            List<PatientBillingDetail> detail = (await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingList, querys,
                "检索患者费用信息失败", true)).As<List<PatientBillingDetail>>();

            if (detail.Count == 0)
            {
                ShowErrorMsg("无可导出的中医医治状态表", IconType.Info);
                return;
            }

            //分装符合格式的病案json数据（多个病案）
            List<string> patientInfo = new List<string>();

            foreach (var d in detail)
            {
                string patientNo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientNo;
                string pKey = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PKey;

                // 封装病例数据
                List<CaseSheetData> sheetDatas = await CaseUtil.GetCaseSheetData(null, "TCMMSYiZhuItemNodes", pKey, "pKey", null);

                if (sheetDatas.Count == 0)
                {
                    continue;
                }

                Dictionary<string, object> tcmmsyizhu = CaseUtil.CreateV1061TCMMSYiZhu(sheetDatas);

                Dictionary<string, object> detailCases = await new V1061TCMMSYiZhu().Query(His.Common.His.his.MakeQueryData("pKey", pKey));
                LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("检索病案首页详细信息V1061" + pKey);
                LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("检索病案首页详细信息V1061:" + Newtonsoft.Json.JsonConvert.SerializeObject(detailCases));
                // Only a stored record that has CreateDate overrides the sheet values. UpdateDate
                // is dropped after the merge.
                if (detailCases.Count > 0 && detailCases.Keys.Contains(ModelConsts.CreateDate))
                {
                    foreach (var key in detailCases.Keys)
                    {
                        tcmmsyizhu[key] = detailCases[key];
                    }
                    tcmmsyizhu.Remove(ModelConsts.UpdateDate);
                }

                // Set after the merge so these two keys always carry the billing row's cost type
                // and patient number.
                tcmmsyizhu["patientCostType"] = d.PatientCost;
                tcmmsyizhu["patientCode"] = patientNo;

                string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(tcmmsyizhu);

                patientInfo.Add(jsonData);
            }
            string postUrl = string.Format("{0}/api/hqms/sendHqmsBillDataV1061", WuConfig.api.url);
            LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("发送数据：" + Newtonsoft.Json.JsonConvert.SerializeObject(patientInfo) + "中医医治接口：" + postUrl);
            List<V1021FormOneResult> result = await RenneZaCaller.ReCallApiWithTokenAsync<List<V1021FormOneResult>>(RenneZaApi.main,
                       new ReCaller()
                       {
                           url = postUrl,
                           type = CallTypes.POST,
                           section = "导出中医医治状态表V1061格式",
                           data = patientInfo
                       }
                );

            string filePath1 = WelveLia.GetMessageString(result);
            LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("中医医治导出返回结果" + filePath1);
            var uri = new Uri(filePath1);
            this.OpenUri(uri);

            ShowErrorMsg("已完成中医医治状态表的导出", IconType.Info);

        }


        private void OnEditCommand(object obj)
        {
            if (this.Patient==null)
            {
                ShowErrorMsg(MsgConsts.PleaseSelectPatient, IconType.Warning);
                return;
            }
            // string.Equals treats two nulls as equal, so the prompt appears only when the
            // patient's doctor differs from the logged-in doctor. Anything but Yes cancels the
            // edit.
            if (!string.Equals(Patient.DoctorId, His.Common.His.his.DoctorId)
                && !(WdWinUtils.AskYesNo("该患者不是您的病人，是否继续编辑病案首页？", "提示") == MessageBoxResult.Yes))
            {
                return;
            }
            var fgm = new PatientBLHomeFgm();
            // The fragment is initialised with the record key before it is pushed as a tab.
            fgm.Model.Init(Patient.PKey);
            var patient = Patient;
            var tabTitle = string.Format("病案首页-{0}", patient.ZhuYuanNo);
            Fragment.FragmentPushTab(fgm, tabTitle);
        }
        private async void ExportPdf()
        {
            var patient = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>((string)Patient);
            var queryData = BuildQueryData();

            // 导出单据pdf
            await RequestHuaShi(patient, queryData);

            ShowErrorMsg("导出成功！", IconType.Info);
        }

#if false // another version of BuildN043Data, BuildN043CostV2 and BuildN042Data: they post each case to a rule service (a security component and insurer settings that stand in no file: KeConsts, LD.LSysconfig, InsuEnv, AppInfos, XGuiHuaRuleRequestBodyRequest, ExecInfoRequest, CostInfo) and return null where the callers write the returned lines; the program's copies build the N042/N043 lines from PatientCaseInfoApi (.24, .26) and fill the N043 costs with LoadZyFyMap (.25)
        /// <summary>
        /// For each searched patient, fetches cost lines from the last three days up to now and
        /// posts every line to the rule service. Always returns null.
        /// </summary>
        private async Task<List<string>> BuildN043Data()
        {
            var querys = BuildQueryData();
            // 病案数据
            List<PatientBillingDetail> detail = (await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingList, querys,
                "检索患者费用信息失败", true)).As<List<PatientBillingDetail>>();

            if (detail.Count == 0)
            {
                ShowErrorMsg("无可导出的病案首页", IconType.Info);
                return null;
            }

            //分装符合格式的病案json数据（多个病案）
            List<string> patientInfo = new List<string>();

            foreach (var d in detail)
            {
                string patientNo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientNo;
                string patientCode = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientCode;
                string pKey = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PKey;

                //费用
                var data = new JObject();

                data["admission_no"] = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).AutoId;
                data["patient_code"] = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientCode;
                // The window is the three days before the call time, not the search dates chosen
                // on screen.
                data["start_date"] = DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd HH:mm:ss");
                data["end_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                data["classify"] = "50";
                data["doctor_name"] = "John";

                // The same JObject feeds both request types. Each type gets its own
                // SecurityComponentVersion.
                var ruleRequestBodyRequest = data.As<XGuiHuaRuleRequestBodyRequest>();
                ruleRequestBodyRequest.SecurityComponentVersion = KeConsts.KeShioSecurityComponentVersion;

                var execInfoRequest = data.As<ExecInfoRequest>();
                execInfoRequest.SecurityComponentVersion = KeConsts.KeShioSecurityComponentVersion;
                execInfoRequest.InsuOrgNo = LD.LSysconfig.LSysconfigInfo.Get(LD.LSysconfig.SysconfigKey.SB_ORGNO);
                execInfoRequest.InsuPerson = InsuEnv.username;
                // Sent as 1 when the component is installed and 0 otherwise.
                execInfoRequest.IsValid = ((bool)InsuEnv.info.checkComponentInstall) ? 1 : 0;


                var case1 = await RenneZaCaller.CallRemoteApiWithTokenAsync<List<CostInfo>,long>("v3/common-security/billing-info/list","GET","获取费用明细失败",execInfoRequest, true);

                // A null result or an empty cost list skips that patient.
                if (case1 != null && case1.Data.Count > 0)
                {
                    //费用
                    foreach (var cost in case1.Data)
                    {
                        // One POST per cost line, awaited in turn, so n lines mean n sequential
                        // requests.
                        await BuildN043CostV2(patientCode, (IDictionary<string, object>)cost.AsDictionary());
                    }
                }

            }

            return null;
        }

        private async Task BuildN043CostV2(string patientCode, IDictionary<string, object> detail)
        {

            // Patient fields here are read from the cost record itself, not from the billing list.
            var patient = detail.As<PatientCaseSheetPrint>();

            // Only ChuYuan == true maps to 住院; false and null both give 门诊.
            var er = patient.ChuYuan == true ? "住院" : "门诊";

            // The anonymous property names become the JSON keys the rule service receives, so
            // renaming one changes the payload. The one-element array makes data serialize as a
            // JSON array holding one object.
            var data = new[] { detail }.Select(a => new
            {
                类型 = "11",
                机构编码 = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode,
                就诊类型 = er,
                患者编号 = patientCode,
                病案号 = patient.AutoId,
                住院号 = patient.ZhuYuanNo,
                姓名 = patient.Name,
                发票号 = "",
                结算类型 = patient.BillingStyle,
                医师 = "",
                警告 = "",
                费用项目编码 = a["ItemId"] + "_" + a["ItemName"],
                本位码名称 = a["ItemId"] + "_" + a["ItemName"],
                费用类别编码 = a["ItemId"] + "_" + a["ItemName"],
                费用类别名称 = a["ItemId"] + "_" + a["ItemName"],
                计价单位 = "",
                单价 = a["Cost"],
                数量 = a["Number"],
                总价 = a["Xmje"],
                费用发生科室编码 = "",
                费用发生科室编码名称 = "",
                执行科室编码 = a["Zxkscode"],
                执行科室名称 = a["Zxksname"],
                发生时间 = a["ChargeDate"],
                两定标志 = "",
                医疗来源 = "1",
                费用类型编码 = "2",
                费用类型编码名称 = "协议外自费",
                医疗目录范畴编码 = "5",
                医疗目录范畴名称 = "药品",
                医疗目录编码 = "0",
                医疗目录名称 = "0",
                政府定价 = "",
                零售价格 = "",
                价内医疗次数 = "",
                实际计价 = "",
                部门罚金 = "1",
                费用减免标志 = patient.FreePolicyAmount,
                感染标志 = "1",
                甲_乙_自负比例统计类别 = "",
                药品适宜技术唯一编码 = "",
                去向类型编码 = "",
                状态 = "",
                病例号 = patientCode,
                边界代码 = "",
                医保中心 = "",
                医保类型 = "",
                病种编码 = "",
                病种名称 = "",
                病种操作编码 = "",
                病种操作名称 = "",
                病组编码 = "",
                病组名称 = "",
                DRGs标志 = "",
                DRGS分组码 = "",
                军人证件号 = "",
                影像号 = a["ExamineId"],
                检验条码 = a["InspectId"],
                医嘱编码 = "",
                输血信息 = "",
                输血其他信息 = "",
                患者姓名 = "",
                性别编码 = "",
                性别名称 = "",
                病房号 = patient.WardNo,
                科室号 = patient.UntCode,
                科室名称 = patient.UntName,
                医院自定义编码 = "",
                院区号 = "",
                院区名称 = "",
                编码_类型 = "",
                编码_代码 = "",
                编码_名称 = "",
                身份证号 = patient.PatCardNo,
                限价比例 = patient.rateCurrent,
                限价自己 = "",
                单精香_主 = "",
                单次出_备 = "",
                单次出_针 = "",
                费用_检查 = "",
                费用_检查2 = "",
                自定义序号 = "",
                医院内大类余额 = "",
                医院内小类余额 = "",
                医院自定义余额 = "",
                单方剂中 = "",
                三位一体码 = "",
                三位一态码 = "",
                项目类型 = "1"
            });
            IDictionary<string, object> submitData = new Dictionary<string, object>();
            submitData.Add("patient_code", patientCode);
            // cost is sent as a JSON string inside the body, not as a nested object.
            submitData.Add("cost", data.ToJson());


            LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("发送费用：" + submitData.ToJson());
            // The title only goes into the log line below.
            var title = $"【{AppInfos.appInfo.mainTitle}】"
                + $"【{AppInfos.appInfo.userCode}_{AppInfos.appInfo.userName}】"
                + $"【{AppInfos.appInfo.appVersion}】";
            LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("病案号为："+ patientCode+"的病人，下传的费用为："+submitData.ToJson()+ "请求的接口是"+ RenneZaApi.defaultAioUri + "/api/clouds/files/3/submit_rule"+title);
            await RenneZaCaller.ReCallApiWithTokenAsync(RenneZaApi.defaultAioUri, new ReCaller()
            {
                url = "/api/clouds/files/3/submit_rule",
                type = CallTypes.POST,
                section = "费用",
                data = submitData
            });
        }

        /// <summary>
        /// Sends one basic-information entry per distinct PatientNo to the rule service in a single
        /// request. Always returns null.
        /// </summary>
        private async Task<List<string>> BuildN042Data()
        {
            var querys = BuildQueryData();
            // 病案数据
            List<PatientBillingDetail> detail = (await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingList, querys,
                "检索患者费用信息失败", true)).As<List<PatientBillingDetail>>();

            if (detail.Count == 0)
            {
                ShowErrorMsg("无可导出的病案首页", IconType.Info);
                return null;
            }

            //分装符合格式的病案json数据（多个病案）
            List<string> patientInfo = new List<string>();
            // Declared outside the loop, so after it these hold the last patient's values. The
            // request's patient_code therefore belongs to the last patient, while basicInfo covers
            // all of them.
            string patientNo = null;
            string patientCode = null;

            //以病案号去重
            foreach (var d in detail.DistinctBy(a=>Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(a.Patient).PatientNo))
            {
                patientNo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientNo;
                patientCode = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PatientCode;
                string pKey = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient).PKey;
                var patient = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(d.Patient);

                // Only ChuYuan == true gives 住院; false and null give 门诊.
                var er = patient.ChuYuan == true ? "住院" : "门诊";
                //病案
                patientInfo.Add(new
                {
                    机构编码 = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode,
                    就诊类型 = er,
                    门诊号 = patient.ZhuYuanNo,
                    住院号 = patient.ZhuYuanNo,
                    病案号 = patient.AutoId,
                    姓名 = patient.Name,
                    就诊日期 = patient.InDate,
                    出院日期 = patient.OutDate,
                    结算类型 = patient.BillingStyle,
                    病区 = "",
                    病床 = patient.BedNo,
                    合同单位 = "",
                    担保人 = "",
                    未结帐 = "1",
                    担保额度 = "",
                    担保截至日期 = "",
                    标志 = "",
                    数据上传时间 = "",
                    合同单位编码 = "",
                    病区编码 = "",
                    病区名称 = "",
                    发票说明 = "",
                    本次就诊类型 = "",
                    病历持有人关系 = "",
                    自定义序号 = "",
                    限额 = "",
                    来源单位 = "",
                    来源标志 = "",
                    病历号 = patientCode,
                    卡类型 = "",
                    卡号 = patientCode,
                    院区 = "",
                    病房号 = patient.WardNo,
                    科室号 = patient.UntCode,
                    科室名称 = patient.UntName,
                    院区号 = "",
                    院区名称 = "",
                    患者编码_类型 = "",
                    患者编码_代码 = "",
                    患者编码_名称 = "",
                    身份证号 = patient.PatCardNo,
                    医院自定义编码 = "",
                    按比例限价比 = patient.rateCurrent,
                    自组去医 = "",
                    否特门 = "",
                    限额类型 = "",
                    转出_治疗身份编码 = "",
                    转入_治疗身份编码 = "",
                    医疗证件_类型 = "",
                    医疗证件_号码 = "",
                    医疗证件_有效期 = "",
                    特门确认证号 = "",
                    项目类型 = "1"
                }.ToJson());

            }

            LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("发送病案：" + patientInfo.ToJson());

            var title = $"【{AppInfos.appInfo.mainTitle}】"
                + $"【{AppInfos.appInfo.userCode}_{AppInfos.appInfo.userName}】"
                + $"【{AppInfos.appInfo.appVersion}】";
            LogUtil.GetErrorLogger(typeof(PatientBLHomeExportFgmVM)).Debug("病案号为：" + patientNo + "的病人，下传的病案为：" + patientInfo.ToJson() + "请求的接口是" + RenneZaApi.defaultAioUri + "/api/clouds/files/2/submit_rule" + title);

            // basicInfo is a JSON array of JSON strings, since each entry was serialized before
            // being added.
            await RenneZaCaller.ReCallApiWithTokenAsync(RenneZaApi.defaultAioUri, new ReCaller()
            {
                url = "/api/clouds/files/2/submit_rule",
                type = CallTypes.POST,
                section = "修改病案表",
                data = new Dictionary<string, object>()
            {
                {"patient_code", patientCode },
                {"basicInfo",patientInfo.ToJson() }
            }
            });

            // Shown only when the POST completes without throwing.
            ShowErrorMsg("上传提交成功！", IconType.Info);

            return null;
        }
#endif
    }

}
