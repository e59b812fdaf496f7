using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.Lis.Api;


namespace RenneZa.Lis.Business.ViewModel
{
    internal partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ApplyModel()
        {
            // MODULE_ID is passed to the HIS calls that look up and show the report template.
            MODULE_ID = 231001;
        }

        /// <summary>
        /// 根据项目数量切换常规 / 迷你两种模板
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private string FindReportId()
        {
            // HospitalEquipId is expected to match one of HospitalEquips because the result is
            // dereferenced without a check. Its ReportName picks the HIS template.
            var hospitalEquip = ApplyBillModel.HospitalEquips.FirstOrDefault(a => a.Id.Equals (ApplyBillModel.ApplyInfo.HospitalEquipId));
            string reportId = HisModule.HisReport(MODULE_ID, hospitalEquip.ReportName, "LIS-ReportStyle1"); // 从HIS获取打印模板
            // Only the two built-in templates are swapped; any other id from HIS is returned
            // unchanged. The cut is at 15 items: 14 or fewer use the Mini template, 15 or more the
            // normal one, whichever of the two HIS returned.
            if ("LIS-ReportStyle1".Equals(reportId) && ApplyProjectModel.ApplyTordaVioatas.Count < 15)
            {
                reportId = "LIS-ReportStyle1-Mini";
            }
            else if ("LIS-ReportStyle1-Mini".Equals(reportId) && ApplyProjectModel.ApplyTordaVioatas.Count > 14)
            {
                reportId = "LIS-ReportStyle1";
            }
            return reportId;
        }

        /// <summary>
        /// 打印报告
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async void PrintReport(object obj)
        {
            // As this is async void, any exception from PrintReport is not returned to whoever
            // invoked this handler.
            await PrintReport();
        }

#if false // repeat: PrintReport() is built from ApplyModel.SelectedIndexChange.cs
        /// <summary>
        /// 打印报告
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private async Task PrintReport()
        {
            // The report id and the print query are built on a thread-pool thread, which reads
            // view model state from there.
            await Task.Run(delegate ()
            {
                var data = this.FindReportId();
                ReportQuery query = HospitalApplyAgreementImpl.MakePirntJson(this.ApplyBillModel.ApplyInfo);
                /// 打印前刷新:因为机打PDF会打印很多次，为此重新查询十次，使得机打PDF能完整获取数据
                for (int i = 0; i < 10; i++)
                {
                    // Only the query from the last call reaches ShowReport.
                    query = HospitalApplyAgreementImpl.MakePirntJson(this.ApplyBillModel.ApplyInfo);
                }
                // The Auto print option uses the PrintDirect mode and any other option uses Print.
                // ReportPrintEnd is handed over as the completion callback.
                HisModule.ShowReport(MODULE_ID, query, (ApplyPrintOption.Auto == ApplyBillModel.ApplyInfo.ApplyPrintOption) ? "PrintDirect" : "Print", ReportPrintEnd, data);
            });
        }
#endif


        /// <summary>
        /// 一键保存
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async void AuthAndPrint(object obj)
        {
            // The audit token is checked only for an apply whose ApplyFormEnd is OK, and a nonzero
            // result stops before anything is saved. Applies in other states save without the
            // check.
            if (ApplyBillModel.ApplyInfo.ApplyFormEnd == ApplyFormEnd.OK)
            {
                if (await HisModule.AuditToken(APIModule.Lis) != 0)
                {
                    return;
                }
            }
            Global.MainLoadingDialogControl.ShowOnDialog("一键保存中...");
            await CallAcceptAndAudit();
            Global.MainLoadingDialogControl.CloseDialog();
        }

        /// <summary>
        /// 接收和审核
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async void OnCommandJqJyHr(object obj)
        {
            // Unlike AuthAndPrint, this always requires the audit token.
            if (await HisModule.AuditToken(APIModule.Lis) != 0)
            {
                return;
            }
            Global.MainLoadingDialogControl.ShowOnDialog("接收和上传中...");
           await CallJqJyHr();
            Global.MainLoadingDialogControl.CloseDialog();
        }


        /// <summary>
        /// 一键匹配项目
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async void OneKeyMatch(object obj)
        {
            Global.MainLoadingDialogControl.ShowOnDialog("自动匹配项目中...");

            var applyInfo = this.ApplyBillModel.ApplyInfo;

            var PatientInfo = await GetClient<IPatientInfoApi>().GetPatientInfo(new PatientInfoApiRequest()
            {
                ClientNo = applyInfo.ApplyNo,
                ClientType = applyInfo.ClientType,
                RecordSeq = applyInfo.ApplyPatientCardId,
                YiBaoInfo = applyInfo.YiBaoInfo,
            }); // 病人信息查询

            // 获取HIS报告项目，进行LIS项目匹配
            var hisBill = await GetClient<IHisApplyApi>().GetApplyBill(new ApplyBillApiRequest() { PatientInfo = PatientInfo, YiBaoInfo = applyInfo.YiBaoInfo }); 
            if (hisBill != null && hisBill.ApplyAllProjects != null && hisBill.ApplyAllProjects.Count > 0)
            {
                // 成本项目排除
                foreach (var hi in hisBill.ApplyAllProjects)
                {
                    if (hi.ProjictInfo != null && hi.ProjictInfo.CostFlag == 2)
                        hi.ProjictInfo = null;
                }
                this.ApplyBillModel.ApplyInfo.HisApplyCode = hisBill.ApplyInfo.HisApplyCode;
                this.ApplyBillModel.ApplyInfo.RegCode = hisBill.ApplyInfo.RegCode;
                await WdUIModule.GetSingleton<ClientApplyProjectHandle>().AutoMatchHisProjectsByCombin(this.GetClient<IProjectApi>(), this.GetClient<ICombinationApi>(), hisBill.ApplyAllProjects, true, true); // HIS项目调整LIS项目

                this.ApplyProjectModel.ApplyTordaVioatas.Clear();
                // This branch returns early, so the loading indicator is closed here rather than
                // at the end of the method.
                Global.MainLoadingDialogControl.CloseDialog();
                // Page 1 with int.MaxValue as size loads every group in one call. Only
                // HospitalApplyGroups is refreshed here; HospitalEquipGroups keeps its earlier
                // value.
                var EquipTestGroups = await GetClient<IHospitalApplyApi>().LoadEquipDatas(1, int.MaxValue, this.ApplyBillModel.ApplyInfo.HospitalEquipId);
                this.HospitalApplyGroups = EquipTestGroups.TestGroups;
                if (this.ApplyBillModel.ApplyInfo.ApplyPatientForm == ApplyPatientForm.Tag)
                {
                    // The merge callback copies AgencyName and AgencyId onto every HIS project
                    // sharing the matched combination id.
                    ModelUtils.MergeRows<PartApply>(this.ApplyProjectModel.ApplyTordaVioatas, hisBill.ApplyAllProjects, (a, b) => a.ApplyCombinationInfoId.Equals(b.ApplyCombinationInfoId), (a, b) =>
                    {
                        foreach (var hi in hisBill.ApplyAllProjects)
                        {
                            if (hi.ApplyCombinationInfoId.Equals(a.ApplyCombinationInfoId))
                            {
                                hi.AgencyName = b.AgencyName;
                                hi.AgencyId = b.AgencyId;
                            }

                        }
                    });
                }
                else
                {
                    foreach (var hi in hisBill.ApplyAllProjects)
                    {
                        if (hi.ProjictInfo != null && hi.ProjictInfo.CostFlag == 2)
                            hi.ProjictInfo = null;
                    }
                    this.ApplyProjectModel.ApplyTordaVioatas.AddRange(hisBill.ApplyAllProjects);
                    // Removing before adding keeps exactly one handler attached however often
                    // OneKeyMatch runs.
                    ((System.ComponentModel.INotifyPropertyChanged)this.ApplyProjectModel.ApplyTordaVioatas).PropertyChanged -= ApplyTordaVioatas_PropertyChanged;
                    ((System.ComponentModel.INotifyPropertyChanged)this.ApplyProjectModel.ApplyTordaVioatas).PropertyChanged += ApplyTordaVioatas_PropertyChanged;
                }
                this.ApplyBillModel.ApplyInfo.ApplySerialForm = ApplySerialForm.New;
                return;
            }

            // Fallback when HIS returns no projects: only the first similar apply's projects are
            // matched.
            var datas = await GetClient<IHisApplyApi>().SimilarApplyDatas(PatientInfo, 0, int.MaxValue, this.HospitalEquipmentId);
            if (datas.Count > 0 && datas.First().ApplyAllProjects != null)
            {
                var lisTestGroups = HospitalEquipGroups;

                var models = datas.First().ApplyAllProjects;
                foreach (var model in models)
                {
                    // The first group wins. A project's billing code is tried against
                    // CombinationCode, and its name against CombinationName or CombinationAlias.
                    var matchItem = lisTestGroups.FirstOrDefault(a => model.ProjictInfo.BillingCode.Equals(a.CombinationCode) || model.ProjictInfo.ProjectName.Equals(a.CombinationName) || model.ProjictInfo.ProjectName.Equals(a.CombinationAlias));

                    if (matchItem != null)
                    {
                        // A matched equipment group is added only if HospitalApplyGroups also
                        // holds its GroupId; otherwise it is skipped.
                        var item = this.HospitalApplyGroups.FirstOrDefault(a => a.Id.Equals(matchItem.GroupId));

                        if (item != null)
                        {
                            ApplyTordaVioatas_AddValue(item);
                        }
                    }
                }
            }
            this.ApplyBillModel.ApplyInfo.ApplySerialForm = ApplySerialForm.New;
            Global.MainLoadingDialogControl.CloseDialog();
        }

        /// <summary>
        /// 报告打印结束
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal async void ReportPrintEnd()
        {
            await this.ReportPrinted();
        }

        /// <summary>
        /// 报告已打印
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal async Task ReportPrinted()
        {
            try
            {
                bool flag = true;
                // A New apply is not marked as printed on the server. Exceptions are shown here
                // because the async void caller cannot observe them.
                if (this.ApplyBillModel.ApplyInfo.ApplyFormEnd != ApplyFormEnd.New)
                {
                    flag = await GetClient<IHospitalApplyApi>().ReportPrinted(this.ApplyBillModel.ApplyInfo.ApplySerial);
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private async Task CallAcceptAndAudit()
        {
            await Task.Run(async delegate ()
            {
                var apply = ApplyBillModel.ApplyInfo;
                var projects = ApplyProjectModel.ApplyTordaVioatas;
                await GetClient<IHospitalApplyApi>().AcceptApply(apply, projects, apply.ApplyStatus);
            });
        }

        /// <summary>
        /// 检验和审核
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async Task CallJqJyHr()
        {
            await Task.Run(async delegate ()
            {
                var applyInfo = this.ApplyBillModel.ApplyInfo;
                int status = applyInfo.ApplyStatus;
                // Only the status passed to AcceptApply changes; applyInfo.ApplyStatus itself
                // keeps 0.
                if (status == 0)
                {
                    // 未接收只审核
                    status = 2;
                }
                var apply = ApplyBillModel.ApplyInfo;
                var projects = ApplyProjectModel.ApplyTordaVioatas;
                await GetClient<IHospitalApplyApi>().AcceptApply(apply, projects, status);
                // The bill is reloaded after AcceptApply so the upload is built from what
                // FindApplyBill returns, not from the local form.
                var bill = await GetClient<IHospitalApplyApi>().FindApplyBill(applyInfo.ApplySerial);

                // A new file id is made for each call and passed through to the IHrApi upload.
                var fileId = Guid.NewGuid().ToString();
                try
                {
                    var patient = await GetClient<IPatientInfoApi>().GetPatientInfo(new Lis.Api.PatientInfoApiRequest()
                    {
                        RecordSeq = applyInfo.ApplyPatientCardId,
                        ClientNo = applyInfo.ApplyNo,
                        RecordSeqType = applyInfo.ApplyPatientCardType,
                        ClientType = applyInfo.ClientType,
                        HisWebProject = applyInfo.HisWebProject,
                        YiBaoInfo = this.ApplyBillModel.ApplyInfo.YiBaoInfo,
                    });
                    string birthDay = patient.PatientBirthDay;
                    try
                    {
                        // The pattern accepts only years 1800 to 1999 and 2015, with "-", "/" or
                        // "." between parts, and is not anchored. A birthday of "1985/3/7" becomes
                        // "1985-03-07"; one dated 2003 does not match and is sent as stored.
                        var reg = new System.Text.RegularExpressions.Regex(@"(19\d{2}|18\d{2}|2015)[-\/\.](\d{1,2})[-\/\.](\d{1,2})");
                        if (reg.IsMatch(patient.PatientBirthDay))
                        {
                            DateTime dt = patient.PatientBirthDay.DateTimeValue();
                            // A year below 1815 is logged with the patient record but is still
                            // sent in the normalised form.
                            if (dt.Year < 1815)
                            {
                                RenneZa.Audit.ALogUtils.WriteErrorLine("调用【接收并上传结果】接口:姓名" + patient.PatientName + ",年龄" + patient.PatientAge + "【传入出生日期异常】" + dt, "LIS体检");
                                RenneZa.Audit.ALogUtils.WriteErrorLine("调用【接收并上传结果】接口:单位" + applyInfo.HospitalEquipId + "," + Newtonsoft.Json.JsonConvert.SerializeObject(patient), "LIS体检");
                            }
                            birthDay = dt.ToString("yyyy-MM-dd");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while parsing is logged and the raw PatientBirthDay is
                        // kept, so the upload still runs.
                        RenneZa.Audit.ALogUtils.WriteErrorLine("调用【接收并上传结果】接口:" + Newtonsoft.Json.JsonConvert.SerializeObject(patient), "LIS体检");
                        RenneZa.Audit.ALogUtils.WriteError(ex, "LIS体检");
                    }
                    await HrMainBody(bill, patient, birthDay, fileId);
                }
                catch (Exception ex)
                {
                    // Failures after the bill is reloaded are logged with the serialized bill and
                    // not rethrown, so the command that started this never sees them.
                    RenneZa.Audit.ALogUtils.WriteErrorLine("调用【接收并上传结果】接口:"+ Newtonsoft.Json.JsonConvert.SerializeObject(bill, Newtonsoft.Json.Formatting.None, Renneza.Service.Client.ServiceRequestV2.CamelCaseSettings),"LIS体检");
                    RenneZa.Audit.ALogUtils.WriteError(ex,"LIS体检");
                }
            });
        }

        /// <summary>
        /// 检验审核
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async Task<object> HrMainBody(ApplyBill applyInfo, PatientInfo patient, string birthDay, string fileId)
        {
            await Task.Run(delegate ()
            {
                // This runs on a thread-pool thread and is awaited before the payload is built.
                VillageService.Instance.CheckDisperseInfo("", "2003", "", applyInfo.ApplyNo, applyInfo.ApplySerial);
            });
            var matches = HospitalEquipGroups;
            string code = applyInfo.Source.ApplyCode;
            IDictionary<string, object> row = new ExpandoObject();
            IDictionary<string, object> data = new ExpandoObject();
            // Only a non-blank ApplyCode is added.
            if (code.Trim().Length > 0)
            {
                row["收费扩展项目"] = code;
            }
            var resultArray = new List<IDictionary<string, object>>();
            if (matches != null && matches.Count > 0)
            {
                foreach (var testProject in matches)
                {
                    if (testProject.DbEquipProjects != null && testProject.DbEquipProjects.Count > 0)
                    {
                        IDictionary<string, object> catadata = new ExpandoObject();
                        var subs = applyInfo.ApplyCalcProjects;
                        if (subs != null)
                        {
                            foreach (var testItem in testProject.DbEquipProjects)
                            {
                                if (testItem.EquipNeed)
                                {
                                    // A required equipment item is included only when a calculated
                                    // result has ApplyTestItemInfoId equal to its ProjectId. Items
                                    // without a result are left out, and a group with none adds
                                    // nothing.
                                    var test = subs.FirstOrDefault(s => testItem.ProjectId.Equals(s.ApplyTestItemInfoId));
                                    if (test != null)
                                    {
                                        IDictionary<string, object> itemdata = new ExpandoObject();
                                        itemdata["收费项目"] = testItem.ProjectId;
                                        itemdata["医院报告项ID"] = test.HospitalTestProjectInfoId;
                                        itemdata["有无符号"] = test.SignType;
                                        // DecimalTag 1 sends CalcValue; any other tag sends
                                        // DisplayValue.
                                        if (test.DecimalTag == 1)
                                            itemdata["计算结果"] = test.CalcValue;
                                        else
                                            itemdata["计算结果"] = test.DisplayValue;
                                        itemdata["数值类型"] = test.DecimalTag;
                                        itemdata["主项标记"] = 0;
                                        if (test.DiagnoseInfo != null)
                                            itemdata["结果描述"] = test.DiagnoseInfo;
                                        // Items are keyed by ProjectCode, so two items sharing a
                                        // code leave only the last.
                                        catadata[testItem.ProjectCode] = itemdata;
                                    }
                                }
                            }
                        }
                        if (catadata != null && catadata.Count > 0)
                        {
                            catadata["_驱动码"] = "LIS";
                            catadata["_病理标记"] = applyInfo.PathologyTag;
                            catadata["申请单类型"] = applyInfo.SourceType;
                            catadata["项目组标记"] = testProject.Id;
                            catadata["病人类型"] = applyInfo.ClientType;
                            catadata["预约序号"] = applyInfo.PreId;
                            catadata["项目集标记"] = testProject.CatId;
                            catadata["签收人"] = testProject.FieldStatus7;
                            catadata["采样图片"] = testProject.Checkinguy;
                            catadata["报告时间"] = applyInfo.AuditDate.DateTimeValue();
                            catadata["报告审核人"] = applyInfo.AuditUser;
                            catadata["采样时间"] = applyInfo.ApplyDate.DateTimeValue();
                            catadata["采样人"] = applyInfo.ApplyUser;
                            catadata["收费名称"] = applyInfo.ApplyName;
                            catadata["收费代码"] = applyInfo.ApplyCode;
                            catadata["医嘱唯一编号"] = applyInfo.Source.ItemNo; // 【*唯一编号*】
                            catadata["收费模板标记"] = applyInfo.Item6;

                            #region  体检信息
                            catadata["体检申请单间隔时间"] = applyInfo.AckTime;
                            catadata["体检批次号"] = applyInfo.ReportDeadline;
                            catadata["体检梯次号"] = applyInfo.ApplyFormEnd;
                            catadata["体检自动分管标识"] = applyInfo.GroupApplyTag;
                            #endregion
                            catadata[""] = 0;

                            data["碳 14 尿素呼出二氧化碳值"] = catadata;
                        }
                    }
                }
            }
            row["_体检驱动集合"] = data;
            IDictionary<string, object> rowItem = new ExpandoObject();
            // The upload payload is a one-element array: [ { "RowItem": { <ApplyNo>: { "收费扩展项目":
            // <ApplyCode, only if not blank>, "_体检驱动集合": { ... } } } } ].
            rowItem[applyInfo.ApplyNo] = row;
            IDictionary<string, object> rowItemx = new ExpandoObject();
            rowItemx["RowItem"] = rowItem;
            resultArray.Add(rowItemx);
            var json = JsonConvert.SerializeObject(resultArray);
            VillageResult result = VillageService.Instance.AuditFeeData(json); // 驱动审核
            // Only a driver Status of "1" leads to the IHrApi upload of the driver's Result. A
            // null result or any other status returns true without uploading.
            if (result != null && result.Status.Equals("1"))
            {
                // 执行驱动审核操作
                String driveResult = result.Result;
                Global.MainLoadingDialogControl.ShowOnDialog("正在请求接口中，请稍后...");
                bool flag = await GetClient<IHrApi>().HrMainBody(fileId, patient.Vid, patient.PatientName, patient.PatientSex, birthDay, applyInfo.ApplySerial, applyInfo.InputDate, driveResult, true);
                Global.MainLoadingDialogControl.CloseDialog();
                return flag;
            }
            return true;
        }

        /// <summary>
        /// 检验类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        void HrTestTypeTran(dynamic row, string typeId)
        {
            // typeId must exist in HosTestTypes because the lookup result is dereferenced
            // directly. Type names other than the six listed map to "00".
            var TypeName = HosTestTypes.FirstOrDefault(a => a.Id.Equals(typeId)).TypeName;
            row.GroupType = TypeName;

            if ("尿常规".Equals(TypeName))
            {
                row.VillageType = "07";
            }
            else if ("血常规".Equals(TypeName))
            {
                row.VillageType = "06";
            }
            else if ("生化检查".Equals(TypeName))
            {
                row.VillageType = "08";
            }
            else if ("血清学检查".Equals(TypeName))
            {
                row.VillageType = "09";
            }
            else if ("病原学检查".Equals(TypeName))
            {
                row.VillageType = "10";
            }
            else if ("特殊检查".Equals(TypeName))
            {
                row.VillageType = "11";
            }
            else
            {
                row.VillageType = "00";
            }
        }

        /// <summary>
        /// 添加/删除所有组合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal void GroupAddOrDel(bool isAdd)
        {
            // Adding offers only groups of the current HospitalEquipmentId that are not yet in the
            // list. Deleting ignores the equipment and offers any group that is in the list.
            var matches = HospitalEquipGroups.FindAll(item => !isAdd || item.HospitalEquipId.Equals(HospitalEquipmentId));
            var groupIds = new List<string>();
            foreach (var a in this.ApplyProjectModel.ApplyTordaVioatas)
            {
                groupIds.Add(a.ApplyCombinationInfoId);
            }
            var projects = new List<object>();
            foreach (var matchItem in matches)
            {
                if (!isAdd && !groupIds.Contains(matchItem.GroupId))
                    continue;
                else if (isAdd && groupIds.Contains(matchItem.GroupId))
                {
                    continue;
                }
                // A group is offered only if HospitalApplyGroups holds it. Each row carries Id and
                // ProjictName, the latter matching DisplayPath.
                var item = HospitalApplyGroups.FirstOrDefault(a => a.Id.Equals(matchItem.GroupId));
                if (item != null)
                {
                    dynamic row = new ExpandoObject();
                    row.Id = item.Id;
                    row.ProjictName = item.CombinationName;
                    projects.Add(row as object);
                }
            }
            // With nothing to offer, the user is told and no panel is pushed.
            if (projects.Count == 0)
            {

                WdWinUtils.Alert("提示", "目前没有可供选择的组合");
                return;
            }
            string subtitle = "的组合";
            string head = (isAdd ? "添加" : "删除") + "的组合";
            var combo = new ComboBoxPanelFragment(subtitle, head)
            {
                DisplayPath = "ProjictName",
                Items = projects,
                IsSubmitFocus = false,
                ActionSubmited = delegate (dynamic obj)
                {
                    GroupAddOrDelFunction(obj, isAdd);
                },
            };
            Fragment.FragmentStackPush(new FragmentHolder(combo, false));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        async Task GroupAddOrDelFunction(dynamic item, bool isAdd)
        {
            // The server change happens first, so if it throws, the local list is left as it was.
            // The last argument is the row count plus one: 3 rows give 4.
            await GetClient<ICombinationApi>().HospitalApplyGroup(this.ApplyBillModel.ApplyInfo.HospitalEquipId, item.Id, isAdd, this.ApplyProjectModel.ApplyTordaVioatas.Count + 1);
            if (isAdd)
            {
                this.ApplyProjectModel.ApplyTordaVioatas.Add(new PartApply()
                {
                    ProjictName = item.ProjictName,
                    ApplyCombinationInfoId = item.Id,
                });
            }
            else
            {
                // Iterating a snapshot lets Remove run inside the loop. Every row with that
                // combination id is removed, duplicates included.
                foreach (var project in this.ApplyProjectModel.ApplyTordaVioatas.ToList())
                {
                    if (project.ApplyCombinationInfoId.Equals(item.Id))
                        this.ApplyProjectModel.ApplyTordaVioatas.Remove(project);
                }
            }
        }



        /// <summary>
        /// 申请单选中
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async void TableSelecteChanged()
        {
            foreach (var add in addGroupIds)
            {
                // The server call is made for every id, even one that HospitalApplyGroups does not
                // hold and that is therefore not added locally.
                await GetClient<ICombinationApi>().HospitalApplyGroup(this.ApplyBillModel.ApplyInfo.HospitalEquipId, add, true, this.ApplyProjectModel.ApplyTordaVioatas.Count + 1);
                var item = HospitalApplyGroups.FirstOrDefault(a => a.Id.Equals(add));
                if (item != null)
                {
                    ApplyTordaVioatas_AddValue(item);
                }
            }
        }

        /// <summary>
        /// 加载设备项目数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        async Task LoadEquipDatas()
        {
            // All three caches are replaced from one response, using page 1 with int.MaxValue as
            // size.
            var EquipTestGroups = await GetClient<IHospitalApplyApi>().LoadEquipDatas(1, int.MaxValue, this.ApplyBillModel.ApplyInfo.HospitalEquipId);
            this.HospitalApplyGroups = EquipTestGroups.TestGroups;
            HospitalEquipGroups = EquipTestGroups.EquipTestGroups;
            this.HosTestTypes = EquipTestGroups.HosTestTypes;
        }
    }
}
