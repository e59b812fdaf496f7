using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.DIP;
using RenneZa.ThirdParty.Api.Busi.DIP.Domain.Resp;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
#if false // repeats LoadData; built once from the fuller copy in PatientDIPMgrFgmVM.InitLocalCache.cs (paged, on the program's DIP API)
        private async void LoadData(int index)
        {
            var result = await BooksYbDataProxy.Instance.GetDipPatientsPagingAsync(BuildFilter(), index);
            // The first element of the result holds the page's rows. An empty result clears the
            // list.
            this.Update((object[] ps) => PatientList = ps.Length > 0 ? (List<DipPatientModel>)ps[0] : null, result);
        }
#endif

        private ServiceSql BuildFilter()
        {
            var sql = ServiceSql.New();
            // The end day is stretched to 23:59:59 so rows from any time on that day still match.
            // DateType is placed into the SQL text itself, while the doubled braces leave {0} and
            // {1} as parameters.
            sql.Add($@" P.师公值医生时间 {DateType} {{0}} and {{1}} ", Begin, End?.Date.AddHours(23).AddMinutes(59).AddSeconds(59));
            if (!string.IsNullOrEmpty(KeShiId))
            {
                sql.Add(" P.现医师科室 = {0}", KeShiId);
            }

            if (!string.IsNullOrEmpty(DoctorName))
            {
                sql.Add(" P.现医师姓名 = {0} and p.现医师ID = {1}", DoctorName, DoctorId);
            }
            // "全部" means no filter on this column.
            if (!"全部".Equals(DipUploadStatus))
            {
                sql.Add(" P.DIP上传状态 = {0} ", DipUploadStatus);
            }
            if (!"全部".Equals(DipStatus))
            {
                // "未入组" selects rows with no upload status; every other value is compared with the
                // 入组 column.
                if ("未入组".Equals(DipStatus))
                {
                    sql.Add($" P.DIP上传状态 is null ");
                }
                else
                {
                    sql.Add(" P.DIP入组 = {0} ", DipStatus);
                }
            }
            if (!string.IsNullOrEmpty(PKey))
            {
                // A typed key can match on any of four columns. right({0}, 8) compares only the
                // last eight characters with 住院号, so a longer scanned key still finds the patient.
                sql.Add(" ( p.住院号=right({0}, 8) OR  p.诊疗卡号 = {1} or p.病案号 = {2} or p.住院号 = {3})", PKey, PKey, PKey, PKey);
            }

            return sql;
        }

        private void OnSearchCommand(object obj)
        {
            // Searching reloads the current page, not the first one.
            LoadData(this.PageIndex);
        }

        private void OnImportCommand(object obj)
        {
            if (object.Equals(obj, "窗口导入"))
            {
                ImportHisPatient();
            }
            else
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog
                {
                    Title = "打开文件",
                    RestoreDirectory = true,
                    Filter = "信息导出文件|*.xml"
                };
                _ = openFileDialog1.ShowDialog();
            }

        }

        private void ImportHisPatient()
        {
            var fgm = new PatientBLHomeListFgm();
            var dialog = new FragmentDialogWindow(fgm);
            // This flag ignores repeated submits while an import is still awaited. It is reset in
            // finally so a failed import can be retried, but the dialog only closes and the list
            // only refreshes when the import succeeds.
            bool isImporting = false;
            fgm.ActionSubmited = async (nvm) =>
            {
                if (!isImporting)
                {
                    isImporting = true;
                    try
                    {
                        List<IDictionary<string, object>> patients = new List<IDictionary<string, object>>();
                        fgm.Patients.Where(p => p.IsSelect).ToList().ForEach(p =>
                        {
                            patients.Add(new Dictionary<string, object>
                                        {
                                            { "Id", p.Id },
                                            { "PKey", p.PKey },
                                            { "HospitalId", p.HospitalId },
                                        });
                        });
                        await ImportDipData(patients);
                    }
                    finally
                    {
                        isImporting = false;
                    }
                    dialog.Close();
                    LoadData(PageIndex);
                }
            };
            dialog.ShowDialog();
        }

#if false // written against an entity-dialog framework, a data-dictionary helper, a DIP helper and data proxies the program lacks (EditFragmentDialogVM, PatientDIPEditFgm, DataDictHelper, EditDialogWindow, EmrDataProxy, DataSuper, DIPHelp, BooksYbDataProxy); the edit command runs the program's editor DivergeManulImport (PatientDIPMgrFgmVM.Cancel.cs)
        private async void OnEditCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请先选择病人!");
                return;
            }

            ShowPatient(Patient);
            EditFragmentDialogVM<PatientDIPEditFgmVM, DipPatientModel> nvm = new EditFragmentDialogVM<PatientDIPEditFgmVM, DipPatientModel>(typeof(PatientDIPEditFgm), "DIP患者");
            nvm.ViewModel.DipUploadStatuss = DataDictHelper.DIP_UPLOAD_STATUSES;
            nvm.ViewModel.NationalUploadStatuss = DataDictHelper.DIP_NATIONAL_UPLOAD_STATUSES;
            // The dialog edits a copy, so cancelling leaves the row in the list unchanged.
            nvm.ViewModel.Entity = (DipPatientModel)Patient.Clone();
            nvm.ViewModel.MedicalTreatmentWays = DataDictHelper.DIP_MEDICAL_TREATMENT_WAYS;
            nvm.ViewModel.LastDate = ((DipPatientModel)Patient).InpTime;
            if (!(bool)EditDialogWindow.ShowDialog(nvm))
            {
                return;
            }

            DipPatientModel entity = nvm.ViewModel.Entity;
            var findByPatientIdSql = ServiceSql.New();
            findByPatientIdSql.Add(@"
                call ds_zzy_病案首页_出院主表_select分组(
                    {0},''
             )", entity.PatientId);
            var res = await EmrDataProxy.Instance.FindObjectsDataBySqlAsync(findByPatientIdSql);
            DataSuper result = new DataSuper(res);
            Dictionary<string, object> firstDic = result.FirstDataRow;


            // The update goes ahead only when DIPHelp.unUpdatable returns true for the front-page
            // row and the edited entity.
            if (DIPHelp.unUpdatable(firstDic, nvm.ViewModel.Entity))
            {
                DipPatientModel patient = await BooksYbDataProxy.Instance.UpdatePatientDIP(entity);
                LoadData(base.PageIndex);
            }
            else
            {
                MessageBox.Show("抱歉，此病人不能修改！");
            }
        }
#endif

        private async Task<ResponseEntityV2> NodeRequestApi(WorkDriver work, DataNode node, params object[] ps)
        {
            return await Execute(node, ps);
        }

#if false // written against an entity-dialog framework the program lacks (DeleteFragmentDialogVM, EntityFragment, DataProxy, BooksSqls); the delete command runs the program's DeletePatientCmd (PatientDIPMgrFgmVM.InitLocalCache.cs)
        private async void OnDeleteCommand(object obj)
        {
            DeleteFragmentDialogVM<EntityFragmentVM<DipPatientModel>> nvm2 = new DeleteFragmentDialogVM<EntityFragmentVM<DipPatientModel>>(typeof(EntityFragment<DipPatientModel>));
            nvm2.ViewModel.Entity = Patient;
            if ((bool)DeleteDialogWindow.ShowDialog(nvm2))
            {
                await DataProxy.Instance.ExecuteAsync(BooksSqls.UPDATE_DIP_REVOKE, ((DipPatientModel)Patient).Id);
                LoadData(base.PageIndex);
            }
        }
#endif

        private void OnCommandPage(object parameter)
        {
            // Page requests without an int are ignored.
            if (parameter is int)
            {
                LoadData((int)parameter);
            }
        }

#if false // written against a DIP helper the program lacks (DIPHelp); the upload command runs the program's UploadDipAsync (PatientDIPMgrFgmVM.UploadDipAsync.cs)
        private async void OnDipUploadCommand(object obj)
        {
            Loading?.Show();
            try
            {
                // Reloading in finally shows the server's current status even when the upload
                // throws.
                await DIPHelp.UpLoadDipPatient(Patient);
            }
            finally
            {
                Loading?.Hide();
                LoadData(PageIndex);
            }
        }
#endif

        private string FindDipMzfsCode(string code)
        {
            if (DIP_MZFS_MAP.ContainsKey(code))
            {
                return DIP_MZFS_MAP[code];
            }
            // Codes with no mapping are returned unchanged.
            return code;
        }

#if false // repeats GetHospitalDipInfo (PatientDIPMgrFgmVM.InitLocalCache.cs, on the program's API) through a data proxy the program lacks (BooksYbDataProxy); its callers use GetHospitalDipInfo
        private async Task InitHospitalDipInfo()
        {
            // The hospital's settings are fetched once and kept. A null result, or one that is not
            // GyHospitalDipInfo, throws instead of being stored.
            if (HospitalDipInfo == null)
            {
                HospitalDipInfo = await BooksYbDataProxy.Instance.FindHospitalDip(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBHospitalCode) as GyHospitalDipInfo ?? throw new Exception("DIP链接信息错误，请与示例医院信息部联系");
            }
        }
#endif

        private void DipBack(String qdlsh)
        {
            var request = new BelviVexDIPMedicalSettleInfoChargeAgainstRequest();
            request.AppId = HospitalDipInfo.AppId;
            request.OrgCode = HospitalDipInfo.Code;
            request.QDLSH = qdlsh;
            request.YLJGDM = His.Common.His.his.YBHospitalCode.ToString();
            BelviVexDIPMedicalSettleInfoChargeAgainstResponse response = new DefaultWdDIPClient(HospitalDipInfo.ReqAddr).Execute(request);
            if (!response.Success)
            {
                // A rejected charge-against request surfaces the server message as an exception
                // for the caller to handle.
                throw new Exception(response.Message);
            }
        }

        private async void OnDipUploadQueryCommand(object obj)
        {
            // The window is only set by ShowPatient, and only for a patient whose feedback parses.
            if (QueryBegin == null || QueryEnd == null)
            {
                WdWinUtils.Alert("请先选择病人DIP上传记录，查看质控结果", "提示");
                return;
            }
        }

        private void ShowPatient(DipPatientModel patient)
        {
            // With no feedback the rules are cleared, but an earlier query window is kept.
            if (patient == null || string.IsNullOrEmpty(patient.UpdateFeedback))
            {
                DipRules = null;
                return;
            }
            try
            {
                var dipFeedback = JsonConvert.DeserializeObject<SettleQCResp>(patient.UpdateFeedback);
                DipRules = dipFeedback.ErrorInfos;
                // A null UpdateDate throws here and lands in the catch; DipRules has already been
                // replaced by then.
                var date = patient.UpdateDate.Value;
                // The query window runs from 2 minutes before to 5 minutes after the upload. For
                // example, an upload at 10:00 gives 09:58 to 10:05.
                QueryBegin = date.AddMinutes(-2);
                QueryEnd = date.AddMinutes(5);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("regexProb" + ex.Message);
            }
        }

        private void OnDipExportCommand(object obj)
        {
        }
    }
}
