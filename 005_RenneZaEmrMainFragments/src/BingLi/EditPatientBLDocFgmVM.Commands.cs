using HC.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.YiBao;
using Xceed.Wpf.AvalonDock.Layout;
using EMRView;
using RenneZa.His;
using RenneZa.His.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        private static RenneZa.His.Common.His CurrentHis => His.Common.His.his;

        public void Init()
        {
            {
                var param = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100134, "", false);
                // An empty parameter falls back to one format. Otherwise the value is split on
                // ';', so "A;B" gives two formats.
                param = string.IsNullOrEmpty(param) ? "^Temp" : param;
                XiYiFormat = param.Split(';');
            }
            {
                var param = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100135, "", false);
                param = string.IsNullOrEmpty(param) ? "Sys.ChiefInfo" : param;
                ZhongYiFormat = param.Split(';');
            }

            {
                var param = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100304, "", false);
                if (!string.IsNullOrEmpty(param))
                {
                    // The parameter must be a JSON object of string pairs. Malformed JSON throws
                    // out of Init.
                    YiJiFormat = JsonConvert.DeserializeObject<Dictionary<string, string>>(param);
                }
                else
                {
                    YiJiFormat = new Dictionary<string, string>();
                }
            }

            EmrVM.OnCallbackEvent += (args) =>
            {
                if (args.Option == PatientBingLiDocumentEmrVM.CallbackEventOption.OnSave)
                {
                    // Data arrives boxed, so object.Equals is used. Only a save that reports true
                    // removes the backup; null or false keeps it.
                    if (object.Equals(args.Data, true))
                    {
                        OnCancelErrCommand(null);
                    }
                }
                else if (args.Option == PatientBingLiDocumentEmrVM.CallbackEventOption.OnEdit)
                {
                    // The backup path is keyed by hospital, user, patient and document. For
                    // example, hospital "H1", user 7, patient 12 and document 34 give
                    // BaseDirectory + Err\H1\7\12_34.emr. This relies on BaseDirectory ending with
                    // a separator.
                    string tempPath = AppDomain.CurrentDomain.BaseDirectory + $@"Err\{CurrentHis.HospitalCode}\{CurrentHis.UserId}\";
                    string filePath = $@"{tempPath}{EmrVM.Patient.Id}_{EmrVM.Document.Id}.emr";
                    if (File.Exists(filePath))
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        RestoreErrPath = filePath;
                        IsShowRestoreErr = true;
                        RestoreErrMessage = $@"检查到您发生了异常导致自动保存报错，检测到您之前的编辑文件备份文件：
                            {fileInfo.CreationTime}，是否要进行恢复？";
                    }
                }
            };
            LoadData();
        }

        private async void LoadData()
        {
            LoadTemplateElementList();
            // Both loaders are async void and are not awaited, so temperature and order loading
            // overlap.
            LoadTiWenList();
            OnLoadPatientYz();
        }

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnInsertTECommand(object obj)
        {
            var data = (DictDeCaseTmpl)obj;
            // The usage count rises only when insertion returns true; false or null leaves it
            // unchanged.
            if (await EmrVM.InsertTemplateElementAsync(data.Id) == true)
            {
                WebApiClient.Model.TemplateElement.IncUsedCount(data.Id);
            }
        }
#endif

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnSaveAsTemplateCommand(object obj)
        {
            await EmrVM.SaveTemplateAsync(true);
            LoadData();
        }
#endif

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnImportTemplateCommand(object obj)
        {
            if (await EmrVM.ImportTemplateAsync() == true)
            {
                // Fire-and-forget: a failed count update is not observed.
                _ = HospitalCaseTemplate.IncUsedCountAsync(EmrVM.SelectedTemplate.Id);
            }
        }
#endif

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnSaveAsTemplateElementCommand(object obj)
        {
            // Name stays empty here and is filled in by the dialog. Convert.ToInt32 throws
            // FormatException if HospitalCode is not numeric.
            var dictDeCaseTmpl = new DictDeCaseTmpl()
            {
                Flag = false,
                Name = "",
                TypeId = (int)(RenneZa.Emr.Models.Enums.Classify.BASIC),
                Type = 0,
                HospitalId = Convert.ToInt32(CurrentHis.HospitalCode),
                DeptId = CurrentHis.DeptId,
                UserId = CurrentHis.UserId,
                UserName = CurrentHis.UserName,
                IsPinYin = false,
                IsWuBi = false,
                IsEname = false,
                Remark = $"从病程文档（{EmrVM.Document.Name}）创建"
            };

            TemplateElementSaveFgm fgm = new TemplateElementSaveFgm(dictDeCaseTmpl, false)
            {
                Title = "另存为模板元素"
            };
            if (new FragmentDialogWindow(fgm, null).ShowDialog() == true)
            {
                // The model is read back from the dialog rather than reusing the local instance.
                dictDeCaseTmpl = fgm.Model.PatientTmplElem;
                await EmrVM.SaveTemplateAsync(dictDeCaseTmpl,true);
                LoadData();
                _ = HospitalCaseTemplate.IncUsedCountAsync(EmrVM.SelectedTemplate.Id);
            }
        }
#endif

        #region 体温
        private void OnRefreshTiWenCommand(object obj)
        {
            LoadTiWenList();
        }

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnReSyncHeaderFooterCommand(object obj)
        {
            // Only the value "0" takes the header-table path. Any other value, including the empty
            // default, resyncs through EmrVM.
            if (HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_BL_103, "", false) != "0")
            {
                await EmrVM.ReSyncHeaderFooterAsync();
            }
            else
            {
                var ph = await WebApiClient.Db.PatientHeader.GetByAdmissionIdAsync(EmrVM.Patient.Id);
                if (ph == null)
                {
                    return;
                }
                if (ph.Hide == 1)
                {
                    // The unhide is sent without awaiting it, so the view refreshes before the
                    // modify has finished.
                    ph.Hide = 0;
                    _ = WebApiClient.Db.PatientHeader.ModifyAsync(ph);
                }
                EmrVM.RefreshView();
            }
        }
#endif
        private void OnRefreshYiZhuCommand(object obj)
        {
            OnLoadPatientYz();
        }

        private void OnHistoryCommand(object obj)
        {
            PatientBLDocRecordFgm.Show(EmrVM.Patient.Id, EmrVM.Patient.Name, EmrVM.Document.Id, EmrVM.Document.Name);
        }

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void LoadTiWen()
        {
            // Visit status "O" reads from the patient model source, and every other status reads
            // from the temperature sheet. Both use only the date part of TestDate, which must not
            // be null.
            if (EmrVM.Patient.VisitStatus == "O")
            {
                EmrVM.TiWenList = await WebApiClient.Model.Patient.GetFromYiJiByAdmissionIdAsync(null, EmrVM.Patient.HisId, EmrVM.Patient.Info.VisitId, EmrVM.Document.Info.TestDate.Value.Date);
                for (int i = 0; i < EmrVM.TiWenList.Count; i++)
                {
                    // OrderNo is 1-based, in the order the service returned the rows.
                    EmrVM.TiWenList[i].OrderNo = i + 1;
                }
            }
            else
            {
                EmrVM.TiWenList = await WebApiClient.Db.PatientTemperatureSheet.GetFromYiJiByAdmissionIdAsync(null, EmrVM.Patient.HisId, EmrVM.Patient.Info.VisitId, EmrVM.Document.Info.TestDate.Value.Date);
                for (int i = 0; i < EmrVM.TiWenList.Count; i++)
                {
                    EmrVM.TiWenList[i].OrderNo = i + 1;
                }
            }
        }
#endif
#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void LoadYiZhu()
        {
            EmrVM.YiZhuList = await WebApiClient.Model.YiZhu.GetListByAdmissionIdAsync(EmrVM.Patient.Id, EmrVM.Document.Info.TestDate);
            if (EmrVM.YiZhuList != null)
            {
                for (int i = 0; i < EmrVM.YiZhuList.Count; i++)
                {
                    EmrVM.YiZhuList[i].OrderNo = i + 1;
                }
            }
            // Orders are grouped by ParentOrderNo. For example, parents 5, 5, 8 give two groups: 5
            // with two children and 8 with one. A null list leaves the groups null.
            EmrVM.YiZhuGroupList = EmrVM.YiZhuList == null ? null : EmrVM.YiZhuList.GroupBy(yzGroup => yzGroup.ParentOrderNo).Select(yzGroup => new YiZhu()
            {
                MainKey = yzGroup.Key,
                ParentOrderNo = yzGroup.Key,
                Children = yzGroup.ToList()
            }).ToList();
        }
#endif

        private void OnInsertTiWenCommand(object obj)
        {
            if (SelectedTiWen == null)
            {
                return;
            }
            // Bp "120/80" splits into "120" and "80". "120" gives only a systolic value, and null
            // gives two empty parts. Any part after the second is ignored.
            var values = (SelectedTiWen.Bp ?? "").Split('/');
            string systolic = "";
            string diastolic = "";
            if (values.Length == 1)
            {
                systolic = values[0];
            }
            else
            {
                systolic = values[0];
                diastolic = values[1];
            }

            // With no key, every element that carries an Index property has its text set to that
            // property's value.
            if (obj == null)
            {
                EmrVM.TraverseElement((de) =>
                {
                    if (de.Propertys.ContainsKey(DeProp.Index))
                    {
                        de.Text = de.Propertys[DeProp.Index];
                    } 
                });
            }
            else
            {
                // Keys that are not in KeyValues are ignored without inserting anything.
                if (SelectedTiWen.KeyValues.ContainsKey(obj.ToString()))
                {
                    Dictionary<string, string> Propertys = new Dictionary<string, string>();
                    Propertys[DeProp.Data] = DeProp.Data_TiWen;
                    string TemplateValueTitle = "";
                    string TemplateTitle = "";
                    switch (obj.ToString())
                    {
                        // Blood pressure goes in as two items around a literal "/". An empty part
                        // is written as "/", so "120" becomes 120 / /. The return skips the
                        // generic insert below.
                        case "Val2":
                            EmrVM.InsertDeItem("TemplateValue", "T17", Propertys, !string.IsNullOrEmpty(systolic) ? systolic : "/");
                            EmrVM.EmrView.InsertText("/");
                            EmrVM.InsertDeItem("TemplateValue2", "T17", Propertys, !string.IsNullOrEmpty(diastolic) ? diastolic : "/");
                            return;
                        case "Val3":
                            TemplateValueTitle = "测量脉搏";
                            TemplateTitle = "T18";
                            break;
                        case "Val4":
                            TemplateValueTitle = "体温测量";
                            TemplateTitle = "T19";
                            break;
                        case "Val5":
                            TemplateValueTitle = "测量呼吸";
                            TemplateTitle = "T20";
                            break;
                    }
                    string value = SelectedTiWen.KeyValues[obj.ToString()]?.ToString();
                    EmrVM.InsertDeItem(TemplateValueTitle, TemplateTitle, Propertys, !string.IsNullOrEmpty(value) ? value : "/");
                }
            }
        }
        #endregion

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnInsertYiZhuCommand(object obj)
        {
            var values = await GetCurSelectedYiZhu();
            if (values == null)
            {
                return;
            }

            Dictionary<string, string> Propertys = new Dictionary<string, string>();
            Propertys[DeProp.Data] = DeProp.Data_YiZhu;
            EmrVM.BeginUpdateView();
            EmrVM.PositionCaret(position: EmrVM.EmrView.DataRowFirstOffset()); //从开头地方插入医嘱
            foreach (YiZhu yiZhu in values)
            {
                // The main row has eight fields, with the method mapped through
                // MAPPING_INT_100009. Child rows add the occur and stop times, which makes nine.
                List<string> mainValues = getValuesFromList(new object[]{ yiZhu.ItemName, yiZhu.Dose, yiZhu.DoseUnits, HisParamFormatterValueByMappingId(HisMapping.MAPPING_INT_100009, yiZhu.Method),
                yiZhu.SkinTest, yiZhu.Rate, yiZhu.PerformSchedule,yiZhu.StartTime?.ToStr("yyyy-MM-dd HH:mm")});
                // The main row D10 and its detail rows D45 share the group name ParentOrderNo_{n}.
                EmrVM.InsertDeGroup($"ParentOrderNo_{yiZhu.ParentOrderNo}", "D10", "", mainValues);
                if (yiZhu.Children != null && yiZhu.Children.Count > 0)
                {
                    for (int i = 0; i < yiZhu.Children.Count; i++)
                    {
                        YiZhu child = yiZhu.Children[i];
                        List<string> values2 = getValuesFromList(new object[]{ child.ItemName, child.Dose, child.DoseUnits, HisParamFormatterValueByMappingId(HisMapping.MAPPING_INT_100009, child.Method),
                    child.SkinTest, child.Rate, child.PerformSchedule,child.OccurTime?.ToStr("yyyy-MM-dd HH:mm"),child.StopTime?.ToStr("yyyy-MM-dd HH:mm")});
                        EmrVM.InsertDeGroup($"ParentOrderNo_{child.ParentOrderNo}", "D45", "", values2);
                    }
                }
                else
                {
                    // An order without children still gets a detail row of "/" cells. Its length
                    // is mainValues.Count + 1, so 8 main values give 9 slashes, the same number of
                    // fields a child row passes in.
                    var values2 = new List<string>() { "/" };
                    for (int i = 0; i < mainValues.Count; i++)
                    {
                        values2.Add("/");
                    }
                    EmrVM.InsertDeGroup($"ParentOrderNo_{yiZhu.ParentOrderNo}", "D45", "", values2);
                }
                // After each order the caret moves to the last data row and the selection is set
                // to the last placeholder, so the next order is inserted after this one.
                // Placeholders.Last() throws if the view has no placeholders.
                EmrVM.PositionCaret(position: EmrVM.EmrView.DataRowLastOffset());
                EmrVM.EmrView.SetSelectionBound(startDWNo: EmrVM.EmrView.Placeholders.Last().DeNo, startOffset: EmrVM.EmrView.Placeholders.Last().Offset,
                    endDWNo: 0, endOffset: EmrVM.EmrView.Placeholders.Last().EndOffset);
            }
            EmrVM.CancelUpdateView();
        }
#endif

        private void OnRefreshYiJiCommand(object obj)
        {
            LoadYiJi();
        }
#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnInsertYiJiCommand(object obj)
        {
            var values = await GetCurSelectedYiJi();
            if (values == null)
            {
                return;
            }

            Dictionary<string, string> Propertys = new Dictionary<string, string>();
            Propertys[DeProp.Data] = DeProp.Data_YiJi;
            List<object> objList = new List<object>();
            // values must be a Yibao, an EmrSettleInfo or a List<object>. The single records are
            // wrapped so that one loop handles all three.
            if (values is Yibao)
            {
                Yibao model = (Yibao)values;
                objList.Add(model);
            }
            else if (values is RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.EmrSettleInfo)
            {
                objList.Add(values);
            }
            else
            {
                objList = values as List<object>;
            }

            EmrVM.BeginUpdateView();
            EmrVM.PositionCaret(position: EmrVM.EmrView.DataRowFirstOffset()); //从开头地方插入
            foreach (object yiJiItem in objList)
            {
                if (yiJiItem is Yibao)
                {
                    Yibao model = (Yibao)yiJiItem;
                    List<string> mainValues = getValuesFromList(new object[]{ YiBaoManager.GetLevelAdmCTxt(model.AdmValidCodeData), /* 医保等级 */
                getYiBaoNoLabel(model)});
                    EmrVM.InsertDeGroup($"MR03_{model.Id}", "D80", "", mainValues);
                    // Long-expense records add twelve indented D81 rows, SiFeiMingxi_1 to 12, each
                    // on a white background at alpha 0.3 and holding "/".
                    if (YiBaoManager.IsLongExpenseInfo(model))
                    {
                        Dictionary<string, string> propertys = new List<KeyValuePair<string, object>>()
                        {
                            new KeyValuePair<string, object>(HCView.ParaXML.blockToIndent_1,1),
                            new KeyValuePair<string, object>(Document.DeGroup_BG_COLOR,"0xFFFFFF"),
                            new KeyValuePair<string, object>(Document.DeGroup_BG_ALPHA,0.3),
                        }.Convert();

                        for (int i = 0; i < 12; i++)
                        {
                            EmrVM.InsertDeGroup($"SiFeiMingxi_{i + 1}", "D81", "", propertys, new List<string>() { "/" });
                        }
                    }
                }
                else if (yiJiItem is RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.EmrSettleInfo)
                {
                    var model = (RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.EmrSettleInfo)yiJiItem;
                    EmrVM.InsertDeGroup($"MR03_{model.SettleID}", "D80", "", new List<string>() { "诊间支付结算发票信息" });
                    // The last column joins the visit date as yyyyMMdd, the literal "00000" and
                    // the settle time as HHmmss, so it is always 8 + 5 + 6 = 19 characters. The
                    // cast throws if SettleDate is null.
                    EmrVM.InsertDeGroup($"MR03_{model.SettleID}", "D46", "", new List<string>() { "1", "诊间支付", model.InvoiceNo, $"{EmrVM.Patient.Info.VisitId.ToStr("yyyyMMdd")}00000{((DateTime)model.SettleDate).ToStr("HHmmss")}" });
                }
                else
                {
                    List<object> valueList = (List<object>)yiJiItem;
                    string operationId = valueList[0]?.ToString();
                    var beForeOpInfo = valueList[1] as RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.BeForeOpInfo;
                    List<string> mainValues = getValuesFromList(new object[]{operationId, YiJiFormat.TryGetValue(operationId, out string value) ? value : beForeOpInfo.OpName, beForeOpInfo.OpDate.ToStr("yyyy-MM-dd"),
                beForeOpInfo.OpTime.ToStr("hh:mm")});
                    // The operation header D50 and each operation's D51 row share
                    // OPERATION2_{AppId}.
                    EmrVM.InsertDeGroup($"OPERATION2_{beForeOpInfo.AppId}", "D50", "", mainValues);
                    foreach (RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.OpInfo operation in beForeOpInfo.Operations)
                    {
                        List<string> values2 = getValuesFromList(new object[]{ HisParamFormatterValueByMappingId(HisMapping.MAPPING_INT_100019, operation.OpAppType), operation.OpShortTxt,
                    operation.OpDate.ToStr("yyyy-MM-dd"), operation.OpTime.ToStr("hh:mm")});
                        EmrVM.InsertDeGroup($"OPERATION2_{beForeOpInfo.AppId}", "D51", "", values2);
                    }
                }
                EmrVM.PositionCaret(position: EmrVM.EmrView.DataRowLastOffset());
                EmrVM.EmrView.SetSelectionBound(startDWNo: EmrVM.EmrView.Placeholders.Last().DeNo, startOffset: EmrVM.EmrView.Placeholders.Last().Offset,
                    endDWNo: 0, endOffset: EmrVM.EmrView.Placeholders.Last().EndOffset);
            }
            EmrVM.CancelUpdateView();
        }
#endif

        /// <summary>
        /// Returns null when the patient has no HIS id or the document has no local test date.
        /// Returns an empty list when nothing is found. Otherwise it returns only the records whose
        /// date equals the document's date.
        /// </summary>
#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async Task<object> GetCurSelectedYiJi()
        {
            if (EmrVM.Patient.HisId > 0 && EmrVM.Document.Info.TestDateLocal != null)
            {
                List<object> objList = new List<object>();
                List<object> yiJiList = await GetYiJiList();
                if (yiJiList.Count == 0)
                {
                    return objList;
                }
                // This writes the truncated date back into the document info itself, not only into
                // a local value.
                EmrVM.Document.Info.TestDateLocal = EmrVM.Document.Info.TestDateLocal.Value.Date;
                foreach (object obj in yiJiList)
                {
                    if (obj is Yibao)
                    {
                        Yibao yibao = (Yibao)obj;
                        // SbDate is recomputed and stored on each record before comparing; .Value
                        // throws if it comes back null.
                        yibao.SbDate = YiBaoManager.GetYiBaoSbDate(yibao);
                        if (EmrVM.Document.Info.TestDateLocal.Value.Date == yibao.SbDate.Value.Date)
                        {
                            objList.Add(yibao);
                        }
                    }
                    else if (obj is RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.EmrSettleInfo)
                    {
                        var model = (RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.EmrSettleInfo)obj;
                        if (EmrVM.Document.Info.TestDateLocal.Value.Date == ((DateTime)model.SettleDate).Date)
                        {
                            objList.Add(model);
                        }
                    }

                    else
                    {
                        List<object> valueList = (List<object>)obj;
                        string operationId = valueList[0].ToString();
                        var beForeOpInfo = valueList[1] as RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.BeForeOpInfo;
                        // OpDate is compared without .Date, so an operation only matches when
                        // OpDate has no time part.
                        if (EmrVM.Document.Info.TestDateLocal.Value.Date == beForeOpInfo.OpDate)
                        {
                            objList.Add(new List<object>()
                        {
                            operationId,
                            beForeOpInfo
                        });
                        }
                    }
                }

                // History documents also get their groups built through NewDeGroup. It runs in two
                // passes, so all insurance groups come before all operation groups. Settle records
                // are not built on this path.
                if (EmrVM.Document.IsHistory)
                {
                    List<string> strYibaoNos = YiBaoManager.YiBaoFormat("医保编号：{0} ");
                    foreach (object yiJiItem in objList)
                    {
                        if (!(yiJiItem is Yibao))
                        {
                            continue;
                        }

                        Yibao yiBao = (Yibao)yiJiItem;
                        string strYibaoNo = "";
                        if (!YiBaoManager.IsLongExpenseInfo(yiBao))
                        {
                            // Long-expense records leave the insurance number empty. Their detail
                            // goes into the 12 SiFeiMingxi rows instead.
                            strYibaoNo = YiBaoManager.GetValue(yiBao.ExpenseDetailData, strYibaoNos).ToStr();
                        }

                        List<string> mainValues = new List<string>()
                        {
                            YiBaoManager.GetLevelAdmCTxt(yiBao.AdmValidCodeData),
                            strYibaoNo
                        };
                        EmrVM.NewDeGroup($"MR03_{yiBao.Id}", "D80", "", mainValues, true);
                        if (YiBaoManager.IsLongExpenseInfo(yiBao))
                        {
                            Dictionary<string, string> propertys = new List<KeyValuePair<string, object>>()
                            {
                                new KeyValuePair<string, object>(HCView.ParaXML.blockToIndent_1,1),
                                new KeyValuePair<string, object>(Document.DeGroup_BG_COLOR,"0xFFFFFF"),
                                new KeyValuePair<string, object>(Document.DeGroup_BG_ALPHA,0.3),
                            }.Convert();

                            for (int i = 0; i < 12; i++)
                            {
                                EmrVM.NewDeGroup($"SiFeiMingxi_{i + 1}", "D81", "", propertys, new List<string>() { "/" }, true);
                            }
                        }
                    }
                    foreach (object yiJiItem in objList)
                    {
                        if (!(yiJiItem is List<object>))
                        {
                            continue;
                        }

                        List<object> valueList = (List<object>)yiJiItem;
                        string operationId = valueList[0].ToString();

                        RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.BeForeOpInfo beForeOpInfo = null;
                        if (valueList[1] is RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.BeForeOpInfo)
                        {
                            beForeOpInfo = valueList[1] as RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.BeForeOpInfo;
                            List<string> mainValues = new List<string>()
                        {
                            operationId,
                            YiJiFormat.TryGetValue(operationId, out string value) ? value : beForeOpInfo.OpName,
                            beForeOpInfo.OpDate.ToStr("yyyy-MM-dd"),
                            beForeOpInfo.OpTime.ToStr("hh:mm")
                        };
                            EmrVM.NewDeGroup($"OPERATION2_{beForeOpInfo.AppId}", "D50", "", mainValues, true);
                            foreach (RenneZa.Emr.WebApiClient.HttpApi.Apis.Models.V2.OpInfo operation in beForeOpInfo.Operations)
                            {
                                List<string> values = new List<string>()
                            {
                                HisParamFormatterValueByMappingId(HisMapping.MAPPING_INT_100019,operation.OpAppType),
                                operation.OpShortTxt,
                                operation.OpDate.ToStr("yyyy-MM-dd"),
                                operation.OpTime.ToStr("hh:mm"),
                            };
                                EmrVM.NewDeGroup($"OPERATION2_{beForeOpInfo.AppId}", "D51", "", values, true);
                            }
                        }
                    }
                }

                return objList;
            }
            return null;
        }
#endif

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async Task<List<object>> GetYiJiList()
        {
            var res = await WebApiClient.Model.YiBao.GetListAsync(EmrVM.Patient.HisId);
            if ((res != null) && res.Any())
            {
                return res.Cast<object>().ToList();
            }
            return new List<object>();
        }
#endif

        private void LoadYiJi()
        {
            YiJiRemoteInterface?.OnRemoteInvoke("LoadYiJi", new object[] { EmrVM.Patient.Info.HisId });
        }

        private void FilterTE(string key)
        {
            if (TemplateElementList == null)
            {
                return;
            }
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(TemplateElementList);
            // An empty key removes filtering and shows the whole list.
            if (string.IsNullOrEmpty(key))
            {
                collectionView.Filter = null;
                return;
            }
            collectionView.Filter = (e) =>
            {
                DictDeCaseTmpl elem = (DictDeCaseTmpl)e;
                // Name is matched as typed, while PinYin and WuBi are matched against the key in
                // upper case. For example, "gm" matches PinYin "GMY". A null Name, PinYin or WuBi
                // throws.
                return elem.Name.IndexOf(key) > -1 || elem.PyCode.IndexOf(key.ToUpper()) > -1 || elem.WbCode.IndexOf(key.ToUpper()) > -1;
            };
        }

#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private async void OnCancelSelectAllCommand(object obj)
        {
            EmrVM.InsertYinYongDE(EmrVM.Patient.Id, EmrVM.Patient.Name);
            await EmrVM.ClickPlaceholderNextDataAsync(EmrVM.EmrView.ActiveSection.ActiveData);
        }
#endif
#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private void OnInvertSelectCommand(object obj)
        {
            foreach (var document in EmrVM.EmrView.ActiveSections.SelectMany(d => d.Data.Code_Datas))
            {
                OnCancelSelectAllCommand(document);
            }
        }
#endif
#if false // written against an HTTP client (RenneZa.Emr.WebApiClient) and an insurance manager that the program lacks; the constructor uses the program's own version
        private void OnSelectAllCommand(object obj)
        {
            // Only items implementing IYinYong are locked; the rest are skipped.
            foreach (var document in EmrVM.EmrView.ActiveSections.SelectMany(d => d.Data.Code_Datas))
            {
                (document as IYinYong)?.LockSection();
            }
        }
#endif
        private void OnCancelErrCommand(object obj)
        {
            // A missing file leaves the banner state as it is.
            if (File.Exists(RestoreErrPath))
            {
                try
                {
                    File.Delete(RestoreErrPath);
                    IsShowRestoreErr = false;
                    RestoreErrMessage = "";
                    RestoreErrPath = "";
                }
                catch (Exception ex)
                {
                    // If deletion fails, the error goes only to the console and the restore banner
                    // stays visible.
                    Console.WriteLine(ex.Message);
                }
            }
        }
        private void OnRestoreErrCommand(object obj)
        {
            if (File.Exists(RestoreErrPath))
            {
                try
                {
                    // The restored content is marked as changed because the backup file is deleted
                    // right after loading. Until the user saves, the restored text exists only in
                    // the editor.
                    EmrVM.EmrView.LoadFromFile(RestoreErrPath);
                    EmrVM.EmrView.IsChanged = true;
                    ShowErrorMsg("恢复成功，注意点击保存按钮", IconType.Success);
                    OnCancelErrCommand(null);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("恢复失败,你当前病历内容过多，或者当前病历内容过于复杂，请联系软件开发服务商。" + ex.Message, IconType.Error);
                }
            }
        }

        private void OnInsertProtectTextCommand(object obj)
        {
            string titlle = "保护性医疗记录",
                    value = CurrentHis.UserName + " 保护性记录";
            // The note records hospital, operator and date alongside the visible text.
            Dictionary<string, string> dictionaryModel = new Dictionary<string, string>()
            {
                ["Hospital"] = CurrentHis.HospitalCode,
                ["OperatorId"] = $"{CurrentHis.UserId}",
                ["OperatorName"] = $"{CurrentHis.UserName}",
                ["Time"] = $"{DateTime.Now.ToString("yyyy-MM-dd")}",
            };
            // The progress-note variant asks for a date first. Cancelling aborts the insert, and
            // the chosen date replaces today in Time, so BingChengDate must be set when the dialog
            // returns true.
            if (object.Equals("BingCheng", obj))
            {
                EditBingChengFgm fgm = new EditBingChengFgm();
                fgm.Model.UserName = CurrentHis.UserName;
                if (new FragmentDialogWindow(fgm, null).ShowDialog() != true)
                {
                    return;
                }
                titlle = "保护性病程记录";
                value = CurrentHis.UserName + " 保护性记录病程（已知晓）";
                dictionaryModel["Time"] = $"{fgm.Model.BingChengDate.Value.ToString("yyyy-MM-dd")}";
            }
            EmrVM.InsertDeGroup($"{titlle}", $"{value}", dictionaryModel);
        }

        private void OnOpenSpecialCharCommand(object o)
        {
            SelectedSpecialChar = null;
            IsOpenSpecial = true;
        }
        private void OnFindCommand(object obj)
        {
            CaseDocFinder.Instance.ShowFinder();
        }
        private void OnInsertYinYongDECommand(object obj)
        {
            EmrVM.InsertYinYongDE(EmrVM.Patient.Id, EmrVM.Patient.Name);
        }
        
    }
}
