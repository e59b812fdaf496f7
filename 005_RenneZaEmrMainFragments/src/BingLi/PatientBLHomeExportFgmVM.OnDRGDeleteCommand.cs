using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.WnDip;
using ListBox = System.Windows.Controls.ListBox;
using SettleQCResp = RenneZa.ThirdParty.Api.Busi.DIP.Domain.Resp.SettleQCResp;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private void ShowPatient(dynamic patient)
        {
            try
            {
                // The insurer patient-info call runs in its own try so that its failure still lets
                // the rule results below load.
                WnDipApi.AddPatientInfo(patient?.patient_id?.ToString(), patient?.belongOrg, patient?.dept_id);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // The dynamic patient is read as a dictionary so a missing drgDescription member can
            // be checked first. Reading it directly when absent would throw a binder exception.
            IDictionary<string, object> dic = patient;
            if (patient == null || !dic.ContainsKey("drgDescription") || string.IsNullOrEmpty(patient.drgDescription))
            {
                // Clearing the rules keeps the previous patient's results from staying on screen
                // when this patient has none.
                DipRules = null;
                return;
            }
            try
            {
                SettleQCResp resp = JsonConvert.DeserializeObject<SettleQCResp>(patient.drgDescription);
                DipRules = resp.ErrorInfos;
            }
            catch (Exception e)
            {
                ShowErrorMsg("控费条目解析错误："+e.Message);
            }
        }

        private void OnDipExportCommand(object obj)
        {

            string fileName = string.Format("{0}-DIP申报-{1}.xlsx",
               HospName, Begin);
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                FileName = fileName,
                FilterIndex = 1,
                DefaultExt = ".csv",
                AddExtension = true,
                RestoreDirectory = true,
                Filter = "Excel文件(*.xlsx)|*.xlsx"
            };
            // When the dialog is cancelled, nothing is queried or written.
            if (saveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            //开始写入
            string filePath = saveDialog.FileName;
            // This copies _N041Fields so the shared list keeps its casing and length. For fields
            // ["a","b"] the headers become ["OUT_HOSP_ID_NOTE","SETTLE_SERIES_NO","A","b"].
            var fields = new List<string>(_N041Fields);
            fields[0] = fields[0].ToUpper();
            fields.Insert(0, "OUT_HOSP_ID_NOTE");
            fields.Insert(1, "SETTLE_SERIES_NO");
            this._headers = fields.ToArray();
            DipExportByPage(filePath);
        }

        private async void DipExportByPage(string filePath)
        {
            // The workbook builder calls this once per page with a start and end row. Begin is
            // passed as both period bounds, so only that one period is queried.
            ExcelUtil.exportFunc exp = (start, end, file) =>
            {
                return ExportByPage(() => DipController.DipQuery(Begin, Begin, start, end, true)
                    .ContinueWith((R) =>
                    {
                        // A failed page query yields null rows instead of throwing.
                        if (R.Result.IsSuccess)
                        {
                            return DicKit.GetRows((IDictionary<string, object>)R.Result.data);
                        }
                        return null;
                    }));
            };
            // Pages are 10000 rows. A faulted task shows the exception text, true means success,
            // and false gives the generic failure message.
            await ExcelUtil.CreateWorkBookAsync(filePath, 10000, exp, _headers)
                    .ContinueWith((R) =>
                    {
                        if (R.IsFaulted)
                        {
                            ShowErrorMsg("导出失败:" + R.Exception.Message);
                        }
                        else if (R.Result)
                        {
                            ShowSuccessMsg("导出成功");
                        }
                        else
                        {
                            ShowErrorMsg("导出失败，请联系管理员");
                        }
                    });

       
        }

#if false // repeats ExportByPage; built once from the fuller copy in PatientBLHomeExportFgmVM.ExportByPage.cs (batches by BatchDays)
        private async Task ExportByPage(Func<Task> func)
        {
            await func();
        }
#endif

        private async void OnDRGUploadCommand(Object obj)
        {
            foreach (var entry in this.PatientList)
            {
                // Rows are awaited one at a time. The list is reloaded only after the loop ends.
                try
                {
                    await UploadDrg(DicKit.GetString(entry, "base_id"),DicKit.GetString(entry["diagnosis_info"], "drg_id"),DoctorMap);
                }
                catch (Exception e)
                {
                    ShowErrorMsg("上传失败：" + e.Message);
                }
            }
            await ResetAsyncCommand();
        }


        public async static Task UploadDrg(string patientCode,string drgId,Dictionary<Object,Object> userMap)
        {
            // A drg_id that does not parse as a long is skipped without any request or message.
            if(long.TryParse(drgId,out long _drgId))
            {
                // The insurer check must succeed before the submit is sent.
                var R = await DRGController.DRGCheckSubmit(_drgId, "", DicKit.GetString(userMap, "uploadInsuId"));
                        {
                            if (R.IsSuccess)
                            {
                                var R1 = await DRGController.DRGSubmit(_drgId, "DRGunknowExpense", null);
                                {
                                    if (R1.IsSuccess)
                                    {
                                        // The local status becomes 2 only after the submit
                                        // succeeds. Status 2 is what the delete command looks for
                                        // as uploaded. The update is limited to both drg_id and
                                        // patient_code.
                                        await MutliParameterCmd.ExecuteAsyncAll(
                                        new string[] { "update diagnosis_info set drg_submit_status=2 where drg_id=@drg_id and patient_code=@patient_code" },
                                        new Dictionary<string, object>[] {
                                        new Dictionary<string, object>
                                        {
                                            { "drg_id", _drgId },
                                            {"patient_code", patientCode },
                                        }});
                                    }
                                }
                            }
                        }
            }
        }

        private void DRGBack(string hospCode, string patientCode, string userId)
        {
            // hospCode is sent under the dep_code key and patientCode under base_id.
            string req = JsonConvert.SerializeObject(new Dictionary<string, object>() {
                { "dep_code", hospCode },
                { "base_id", patientCode },
                { "create_person", userId },
            });
            HttpPost(DRG_SERVICE_HOST+ "/drganzhenghzf", req);
        }
           
     


        private async void OnDRGDeleteCommand(Object obj)
        {
            //查询所有已上传的病人列表
            string whereSql = "and diagnosis_info.drg_submit_status = 2 and settlement.ybtc_money=0";
            // Only uploaded cases with a zero ybtc_money are fetched. The date range reaches back
            // 100 years so that effectively no case is excluded by date.
            await ListController.GetPages(BodyType.Inpatient, 0, whereSql, null, 100, 1, DateTime.Now.AddYears(-100), DateTime.Now)
                  .ContinueWith(async R =>
                  {
                      if (R.Result.IsSuccess)
                      {
                          var pageData = DicKit.GetPageData((IDictionary<string, object>)R.Result.data);
                          if (pageData == null || pageData.Count == 0)
                          {
                              ShowErrorMsg("已没有已上传的病例", IconType.Info);
                          }
                          if(pageData!=null && pageData.Count!=0)
                          {
                              foreach (var patient in pageData)
                              {
                                  dynamic entry = patient;
                                  // execute_param holds JSON encoded as a JSON string. The first
                                  // call unwraps the string and the second parses the object.
                                  string s = JsonConvert.DeserializeObject(entry["execute_param"]);
                                  JObject jo = JsonConvert.DeserializeObject<JObject>(s);
                                  // Rows whose parameters are null or whose drg_id is not numeric
                                  // are skipped. The rest of the page still runs.
                                  if(jo == null)
                                  {
                                          continue;
                                      }

                                  string drg_id = DicKit.GetString(jo, "drg_id");
                                  if(!long.TryParse(drg_id,out long _drgId))
                                  {
                                      continue;
                                  }
                                  DRGController.DRGCheckSubmit(_drgId,"",DicKit.GetString(DoctorMap,"uploadInsuId"))
                                         .ContinueWith(R1 =>
                                         {
                                             if (R1.Result.IsSuccess)
                                             {
                                                //调用医保接口
                                                DRGController.DRGDelete(_drgId)
                                                     .ContinueWith(R2 =>
                                                     {
                                                         if (R2.Result.IsSuccess)
                                                         {
                                                             // Status 0 marks the case as not submitted, so it
                                                             // can be uploaded again.
                                                             MutliParameterCmd.ExecuteAsyncAll(new string[] {"update diagnosis_info set drg_submit_status=0 where drg_id=@drg_id",}, //设置未提交
                                                            new Dictionary<string, object>[] { new Dictionary<string, object>()
                                                            {
                                                                {"drg_id",drg_id },
                                                            } });
                                                             ShowSuccessMsg("删除成功");
                                                         }
                                                       
                                                     });
                                             }
                                             else
                                             {
                                                 ShowErrorMsg("检验失败")
                                                 ;
                                             }
                                         });
                              }
                          }
                      }
                  }
               );
            ;
        }

        private static CachedDoctor FindDoctorInfoById(long? id)
        {
            if(!id.HasValue)
            {
                return null;
            }
            // The doctor list loads from the local cache on first use and is reused afterwards.
            if(HospDoctorList == null)
            {
                HospDoctorList = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode);
            }
            return HospDoctorList.Find((doctor) => id.Equals(doctor.Id));
        }

        private String FindDoctorCodeById(long? id)
        {
            if (!id.HasValue)
            {
                return null;
            }
            // If no cached doctor matches, the id itself is returned as text. For example, 1234
            // gives "1234".
            CachedDoctor jd = HospDoctorList.Find((doctor) => id.Equals(doctor.Id));
            if(jd == null)
            {
                return id + "";
            }
            return jd.JobCode;
        }

        private String FindDoctorCodeByName(String name)
        {
            foreach(var item in DoctorMap)
            {
                // The first DoctorMap entry whose value equals the name wins. Its key is cast to
                // long?, so it must be a boxed long or null.
                if (object.Equals(item.Value, name))
                {
                    return FindDoctorCodeById((long?)item.Key);
                }
            }
            // An empty string means no doctor has that name.
            return "";
        }

    }
}
