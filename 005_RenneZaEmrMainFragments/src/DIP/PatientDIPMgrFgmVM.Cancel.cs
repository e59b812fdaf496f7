using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client.Data;
using BribeFen.TDataDriver;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    using His = RenneZa.His.Common.His;
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
        public async Task ImportDipData(List<IDictionary<string, object>> patients)
        {
            // The whole batch goes as one JSON string in "data", together with the current
            // hospital code.
            var parameters = new Dictionary<string, object>() {
                { "hosp_code",His.his.HospitalCode},
                { "data",JsonConvert.SerializeObject(patients)}
            };
            await DipPatientApi.Import(parameters);
        }

        /// <summary>
        /// The work (of the DIP work file InitLocalCache loads) whose nodes DipPatient,
        /// DipMzManTeDiag, DipCost, DipIcu, DipChuYuanDiag and DipSurgery the editor shows.
        /// </summary>
        private const string DIP_EDIT_WORK = "DipPatientWork";

        public void DivergeManulImport()
        {
            if (Patient == null)
            {
                ShowErrorMsg("请先选择病人!");
                return;
            }
            // The selected patient's case is edited in EditPatientDipFgm, one section per node.
            long patientId = Patient.Id;
            var fgm = new EditPatientDipFgm();
            WorkDriver work = WorkDriverManager.GetWork(DIP_EDIT_WORK);
            work.BindingView("DipPatient", fgm.DIP_PATIENT)
                .BindingView("DipMzManTeDiag", fgm.DIP_MZ_MAN_TE_DIAG)
                .BindingView("DipCost", fgm.DIP_COST)
                .BindingView("DipIcu", fgm.DIP_ICU)
                .BindingView("DipChuYuanDiag", fgm.DIP_CHU_YUAN_DIAG)
                .BindingView("DipSurgery", fgm.DIP_SURGERY);
            // The editor's submit builds the input from the nodes (ExcuteWork) and hands it to the
            // save below.
            fgm.ActionSubmited = m =>
            {
                try
                {
                    work.ExcuteWork(false);
                }
                catch (Exception err)
                {
                    fgm.Model.ShowErrorMsg(err.Message);
                }
            };
            // The save receives the node data keyed by node id.
            work.OnSubmitEvent = async input =>
            {
                try
                {
                    var patient = (IDictionary<string, object>)input["DipPatient"];
                    patient["_hosp_code"] = His.his.HospitalCode;
                    Dictionary<string, object> dipData = new Dictionary<string, object>();
                    // Keys arrive in snake_case; ParseCamelCase with '_' renames them. The JSON
                    // round trip then maps the dictionary onto the typed DipPatient.
                    dipData["DipPatient"] = JsonConvert.DeserializeObject<DipPatient>(JsonConvert.SerializeObject(DbDataConvert.ParseCamelCase(patient, '_')));
                    dipData["DipMzManTeDiag"] = DbDataConvert.ParseCameCaseList<DipMzManTeDiag>((List<IDictionary<string, object>>)input["DipMzManTeDiag"], '_');
                    dipData["DipCost"] = DbDataConvert.ParseCameCaseList<DipCost>((List<IDictionary<string, object>>)input["DipCost"], '_');
                    dipData["DipIcu"] = DbDataConvert.ParseCameCaseList<DipIcu>((List<IDictionary<string, object>>)input["DipIcu"], '_');
                    dipData["DipChuYuanDiag"] = DbDataConvert.ParseCameCaseList<DipChuYuanDiag>((List<IDictionary<string, object>>)input["DipChuYuanDiag"], '_');
                    dipData["DipSurgery"] = DbDataConvert.ParseCameCaseList<DipSurgery>((List<IDictionary<string, object>>)input["DipSurgery"], '_');
                    await DipPatientApi.Save(new Dictionary<string, object>() { { "hosp_code", His.his.HospitalCode }, { "data", JsonConvert.SerializeObject(dipData) } });
                    // The dialog closes and the page reloads only after Save succeeds. On failure
                    // it stays open with the message.
                    fgm.Close();
                    LoadData(PageIndex);
                }
                catch (Exception err)
                {
                    fgm.Model.ShowErrorMsg("保存失败,原因:" + err.Message);
                }
            };
            // Node data must be loaded before the editor is shown; a failed load shows its message
            // and no editor.
            bool loadFailed = false;
            NodeRequestApi(work, patientId, o =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (o is Exception err)
                    {
                        loadFailed = true;
                        WdWinUtils.Alert(err.Message, "提示");
                        return;
                    }
                    if (!loadFailed)
                    {
                        Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm));
                    }
                });
            });
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the blocking .Result calls inside do not stall the UI.
        /// The callback receives "done" or the Exception.
        /// </summary>
        public Task NodeRequestApi(WorkDriver work, long patientId, Action<object> callback = null)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    work.InitDataDriver(node =>
                    {
                        dynamic data;
                        if (node.Id == "DipPatient")
                        {
                            data = NodeRequestApi(work, node, new object[] { patientId }).Result.One();
                            // A missing case is reported as an Exception through the callback, and
                            // the node's data is left unset.
                            if (data == null) { callback?.Invoke(new Exception("未查询到该病案")); return; };
                            node.FillData((IDictionary<string, object>)data);
                        }
                        else
                        {
                            var dataList = NodeRequestApi(work, node, new object[] { patientId }).Result.Dynamics(false);
                            if (dataList?.Count > 0)
                            {
                                var list = new List<IDictionary<string, object>>();
                                dataList.ForEach(d =>
                                {
                                    list.Add((IDictionary<string, object>)d);
                                });
                                work.RefreshNodeDataList(node, list);
                            }
                            else
                            {

                                // Nodes with no rows still get an empty list, so a node never
                                // keeps rows from a previous load.
                                work.RefreshNodeDataList(node, new List<IDictionary<string, object>>());
                            }
                        }
                    }, null);
                    callback("done");
                }
                catch (Exception err)
                {
                    callback?.Invoke(err);
                }
            });
        }

#if false // another version's settlement query, calculation and cancel: written against a request framework (AssemblyRequest, WD.Api, UrlConst), a swap-out service, a scoring service (SiService, Todo, App) and a WorkDriver flavour with node filter parameters that the program lacks; nothing calls them
        public async Task Query(BelviVexDIPMedicalSettleInfoUploadRequest request)
        {
            BelviVexDIPMedicalSettleInfoUploadResponse response = null;
            DipPatient dipPatient=null;
            Exception initErr = null;
            IDictionary<string, object> data = null;
            var work = new WorkDriver();
            work.InitDataDriver(node =>
            {
                node.FilterParams = new
                {
                    patientId = patientId
                };
            }, err =>
             {
                 if (err is Exception)
                 {
                     ShowErrorMsg((err as Exception).Message);
                     initErr = err as Exception;
                 }
             }, input =>
             {
                 data = input;
             });
            // A failed load has already shown its message in the error callback, so nothing is
            // sent.
            if (initErr != null) { return; }
            var patient = (IDictionary<string, object>)data["DipPatient"];
            // EmpId0 must be present and convertible to a long, or this throws before any request
            // is built.
            var empId = Convert.ToInt64(patient["EmpId0"]);
            AssemblyRequest(empId, request, patient);
            try
            {
                // A transport failure only shows the message and returns. Unlike a non-200 reply,
                // it is neither logged nor recorded.
                response = WD.Api.Request(UrlConst.MedicalSettleInfoUploadUrl, request);
            }
            catch (Exception err)
            {
                fgm.Model.ShowErrorMsg(err.Message);
                return;
            }
            if (response.StatusCode != 200)
            {
                string err = response.Message;
                fgm.Model.ShowErrorMsg(err);
                // The error log is written in the background and not awaited, so a failing insert
                // never blocks or alters the upload flow.
                Task.Run(() =>
                {
                    GyErrorLogAutoApi.Insert(new GyErrorLog()
                    {
                        HospCode = His.his.HospitalCode,
                        ErrCode = response.QDLSH.GetHashCode(),
                        RequestMsg = JsonConvert.SerializeObject(dipPatient),
                        ErrorMsg = err,
                        UserId = His.his.UserId,
                        RecDate = DateTime.Now
                    });
                });
            }
            else
            {
                fgm.Model.ShowMsg("查询成功");
            }
            // This runs for both success and non-200 responses, so the outcome is recorded with
            // the swap-out service either way. Only a thrown request skips it.
            var result = new Dictionary<string, object>();
            result["CODE"] = response.StatusCode;
            // A null message is stored as "OK".
            result["MSG"] = response.Message == null ? "OK" : response.Message;
            result["JSON_STR"] = response.Serialize();
            // The record code carries the hospital code as a prefix; every occurrence is stripped
            // and the rest parsed as the HIS patient id. With hospital code "H01" and code
            // "H01123" this gives 123. A non-numeric remainder throws FormatException.
            var hisPatientId = Convert.ToInt64(request.FSCGYXBM.Replace(His.his.HospitalCode, ""));
            await SwapOutService.QueryProcess(hisPatientId, InsType.DIP, result);
            fgm.Close();
            LoadData(PageIndex);
        }

        public void Calculation()
        {
            try
            {
                var request = new {
                    code = "JQK-GZLX-35-46",
                    het_count = 30,
                    total_count = 54000,
                    result = new
                    {
                        CAPSULE_COST = 2202,
                        CHARGE_COST = 2462,
                        DRUG_COST = 26275,
                        EXAM_COST = 1285,
                        MATERIAL_COST = 1223,
                        NUTRITION_COST = 338,
                        OXYGEN_COST = 23,
                        TEST_COST = 601,
                        TOTAL_COST = 54000

                }
                };
                // The cost breakdown sent here is fixed in code, so every call submits the same
                // figures.
                var response = SiService.Api("result", request);
                if (!response.IsSuccess)
                {
                    fgm.Model.ShowMsg("计算数据获取失败,原因:"+ response.Message, IconType.Warning);
                    return;
                }
                // The reply is expected to hold HET_FEE, the reasonable cost, and OVER_FEE, the
                // over-limit cost.
                var result = (IDictionary<string, object>)response.Data;
                Todo.MessageBoxTodo($"合理费用:{result["HET_FEE"]}\r\n超标费用:{result["OVER_FEE"]}", App.CurrentHosp.Name);
            }
            catch (Exception err)
            {
                // Network and parsing errors both end here as a warning. Nothing is rethrown.
                fgm.Model.ShowMsg($"获取绩效考核数据失败,原因:{err.Message},请检查网络或联系医院管理员", IconType.Warning);
            }
            
        }

        public async Task Cancel()
        {
            await Task.Run(() =>
            {
                try
                {
                    WorkDriver work = new WorkDriver();
                    // Driver setup runs on the UI thread. The continuations below run off it, so
                    // every UI update goes back through the Dispatcher.
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        work.InitDataDriver(async node =>
                        {
                            var data = (IDictionary<string, object>)node.FilterParams["DipPatient"];
                            // Records with IsUbsOnly 0 are updated by their own Id. Otherwise the
                            // row is found by patient and hospital.
                            if (Convert.ToInt64(data["IsUbsOnly"]) == 0)
                            {
                                var dbDip = await DbApi.FirstAsyncRetDict("dip_patient", new { id = data["Id"] });
                                var response = EmptrustDb.Db.Update<DipPatient>(data, new { Id = data["Id"] });
                                if (!response.IsSuccess)
                                {
                                    App.Current.Dispatcher.Invoke(() =>
                                    {
                                        fgm.Model.ShowMsg("操作失败,原因:" + response.Message, IconType.Warning);
                                    });
                                    return;
                                }
                                App.Current.Dispatcher.Invoke(() =>
                                {
                                    fgm.Model.ShowMsg("操作成功");
                                    LoadData(PageIndex);
                                    fgm.Close();
                                });
                                return;
                            }
                            else
                            {
                                Dictionary<string, object> request = new Dictionary<string, object>();
                                DbApi.FirstAsyncRetDict("dip_patient", new { patient_id=data["PatientId"],hosp_code=data["HospCode"] }).ContinueWith(task=> {
                                    var dip_patient = task.Result;
                                    if (dip_patient != null)
                                    {
                                        // When a matching row exists, the update is keyed by its
                                        // Id as DipId.
                                        request["DipId"] = dip_patient["Id"];
                                        var response = EmptrustDb.Db.Update<DipPatient>(data, request);
                                        if (!response.IsSuccess)
                                        {
                                            App.Current.Dispatcher.Invoke(() =>
                                            {
                                                fgm.Model.ShowMsg("操作失败,原因:" + response.Message, IconType.Warning);
                                            });
                                            return;
                                        }
                                        App.Current.Dispatcher.Invoke(() =>
                                        {
                                            fgm.Model.ShowMsg("操作成功");
                                            LoadData(PageIndex);
                                            fgm.Close();
                                        });
                                        return;
                                    }
                                    System.Diagnostics.Debug.WriteLine("删除"+ (string.Join(",", request.Select(p=>p.Key+"="+p.Value))) + "的dip_patient数据");
                                    // With no matching row, the record is flagged IsDelete = 1
                                    // instead of being removed.
                                    request["IsDelete"] = 1;
                                    var rsp = EmptrustDb.Db.Update<DipPatient>(data, request);
                                    if (!rsp.IsSuccess)
                                    {
                                        App.Current.Dispatcher.Invoke(() =>
                                        {
                                            fgm.Model.ShowMsg("操作失败,原因:" + rsp.Message, IconType.Warning);
                                        });
                                        return;
                                    }
                                    App.Current.Dispatcher.Invoke(() =>
                                    {
                                        fgm.Model.ShowMsg("操作成功");
                                        LoadData(PageIndex);
                                        fgm.Close();
                                    });

                                });
                            }
                        }, null);
                    });
                }
                catch (Exception err)
                {
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        fgm.Model.ShowErrorMsg(err.Message);
                    });
                }
            });
        }
#endif
    }
}
