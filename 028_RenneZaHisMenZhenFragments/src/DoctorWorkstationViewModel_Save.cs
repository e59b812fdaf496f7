/*
 * Manages the doctor's Pw drug list: commands for saving, adding and deleting rows, and a per-drug
 * usage history kept on disk. Saving sends PwDrugDetailList for the current Register through
 * DoctorService. The save callback then folds the saved rows into PwDrugHistoryDatas and rewrites
 * the history file. SumitPW then checks the submission configuration and fetches the submit data
 * for that prescription number. The history file holds one JSON object per line.
 * InitPwDrugHistoryData reads it back, and SaveFileDatas rewrites it ordered by UseCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Fragments.Model;
using System.Threading.Tasks;
using System.Windows;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Copies dosage units, item type code and spec from the picked row into the form. The row
        /// is dynamic, so a missing member fails only at runtime. Tips are shown only when they
        /// have visible text.
        /// </summary>
        private void AddSelectedRow(dynamic rowItem)
        {
            PwSinDosunt = rowItem.SinDosunt;
            PwDrugDosunt = rowItem.DrugDosunt;
            RxItemTypeCode = rowItem.rxItemTypeCode.ToString();
            PwDrugSpec = rowItem.Spec;
            if (!string.IsNullOrWhiteSpace(rowItem.Tips))
            {
                Messager.Info(rowItem.Tips);
            }
        }

        public void InitPwCommand()
        {
            CommandPwSave = new ActionCommand(OnCommandPwSave);
            CommandDeletePwDrug = new ActionCommand(OnCommandDeletePwDrug);
            CommandAddPwDrug = new ActionCommand(OnCommandAddPwDrug);
            CommandDelPwDrugHistoryRow = new ActionCommand(OnCommandDelPwDrugHistoryRow);
        }

        /// <summary>
        /// Being async void, exceptions here cannot be awaited or caught by the command's caller.
        /// Indexing [0] throws when the detail list is empty.
        /// </summary>
        internal async void OnCommandPwSave(object obj)
        {
            // The prescription number is read before the save, whose callback clears PwDrugDetailList.
            string rxNo = PwDrugDetailList[0].RxNo;
            // Inside the callback, the history update must run before Clear, because
            // OnSavedRewriteFile walks the rows still in PwDrugDetailList.
            await DoctorService.AddDrugRecordByRegister(PwDrugDetailList.ToList(), (object)Register, () =>
            {
                OnSavedRewriteFile();
                PwDrugDetailList.Clear();
                ClearPwDrugView();

            });

            var registerId = Register.registerId;
            InsertProcess process = new InsertProcess
            {
                itemCode = "",
                itemName = "处方提交",
                memo = "完成患者处方提交",
                operType = "处方提交",
                registerId = registerId,
                operOperNo = EmployeeID,
                operOperName = EmployeeName,
            };
            string json = JsonConvert.SerializeObject(process);

            // Submission uses the rxNo captured before the list was cleared.
            await SumitPW(registerId, rxNo);
        }

        #region 药物翻译配置

        /// <summary>
        /// The first element of sysParam100272Arr picks the mode. Any missing element or null entry
        /// is replaced by one generic exception, which drops the original error.
        /// </summary>
        private void VerifyParam()
        {
            string[] paramArr = sysParam100272Arr;
            try
            {
                if (string.Equals(paramArr[0], "数据库模式"))
                {
                    // RemoveEmptyEntries drops empty pieces, so "a==b" yields two entries, not
                    // three. With fewer than seven pieces, paramCfg[2..6] throws and ends up in
                    // the catch below.
                    string[] paramCfg = paramArr[1].Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    epc_url = paramCfg[0];
                    uploadChk = paramCfg[1];
                    rxFixmedinsSign = paramCfg[2];
                    rxFileUpld = paramCfg[3];
                    rxUndo = paramCfg[4];
                    rxChkInfoQuery = paramCfg[5];
                    rxSetlInfoQuery = paramCfg[6];
                    appId = paramArr[2];
                    appSecret = paramArr[3];
                    privateKey = paramArr[4];
                    publicKey = paramArr[5];
                    API_KEY = paramArr[6];
                }
                else if (string.Equals(paramArr[0], "内存模式"))
                {

                    // In this mode only the endpoint paths are fixed; epc_url, appId and the keys
                    // keep whatever values they already had.
                    uploadChk = "/v1/rx/uploadCheckInfo";
                    rxFixmedinsSign = "/v1/rx/fixmedinsSign";
                    rxFileUpld = "/v1/rx/uploadFile";
                    rxUndo = "/v1/rx/undo";
                    rxChkInfoQuery = "/v1/rx/rxChkInfoQuery";
                    rxSetlInfoQuery = "/v1/rx/settleInfoQuery";
                }
                else
                {
                    // Any other mode takes the URL and keys by position and leaves the endpoint
                    // paths unchanged.
                    epc_url = paramArr[1];
                    appId = paramArr[2];
                    appSecret = paramArr[3];
                    privateKey = paramArr[4];
                    publicKey = paramArr[5];
                }
            }
            catch (Exception)
            {
                throw new Exception("处方药配置参数异常");
            }
        }

        /// <summary>
        /// (新增/签名/提交）远程接口
        /// </summary>
        /// <param name="registerId"></param>
        /// <param name="rxNo"></param>
        public async Task SumitPW(string registerId, string rxNo)
        {
            // A missing platform address is reported to the user and the method returns without
            // throwing.
            if (string.IsNullOrEmpty(epc_url))
            {
                MessageBox.Show("未配置处方流转平台地址，无法提交处方药");
                return;
            }
            //验证配置信息
            VerifyParam();
            // The service is resolved lazily if it was not injected.
            if (DoctorService == null) DoctorService = this.GetService<IDoctorService>();
            //根据就诊ID获取医保就诊编号
            var insured = await DoctorService.GetMedInsuranceInfoByRegisterID(registerId);
            // Without an insurance record or transaction id, an empty string is passed on.
            var TransactionId = "";
            if (insured != null && !string.IsNullOrEmpty(insured.TransactionId))
            {
                TransactionId = insured.TransactionId;
            }
            //根据来源系统代码，传入内容，获取返回数据，社保的话，需要传入医保就诊ID，igIfSubmit是否提交(提交的话需要执行，其它为暂存)
            var rxList = await DoctorService.GetRxSubmitInfoByRxNo("WestPW", rxNo, TransactionId);
            if (rxList == null || rxList.Count <= 0)
            {
                MessageBox.Show("无待提交处方信息数据！");
                return;
            }
            // Only a single pending prescription passes these checks; zero or several stop here
            // with a message.
            if (rxList.Count > 1)
            {
                MessageBox.Show("一次只允许提交一份处方！");
                return;
            }
        }

        #endregion

        public void OnSavedRewriteFile()
        {
            // 保存后写入记录文件,对齐对象
            foreach (var PwDrugRow in PwDrugDetailList)
            {
                try
                {
                    // The dynamic result is converted to PwDrugRecordModel at runtime. Failures
                    // for one row are swallowed, so the other rows are still counted.
                    PwDrugRecordModel item = PwDrugHistoryDatas.FirstOrDefault<dynamic>(m => m.FixmedinsHilistId == PwDrugRow.FixmedinsHilistId);
                    if (item != null)
                    {
                        item.UseCount += 1;
                    }
                    else
                    {
                        // The JSON round trip copies the matching properties of the detail row
                        // into a separate history object.
                        item = JsonConvert.DeserializeObject<PwDrugRecordModel>(JsonConvert.SerializeObject(PwDrugRow));
                        item.UseCount = 1;
                        PwDrugHistoryDatas.Add(item);
                    }
                }
                catch
                {

                }
            }
            SaveFileDatas();
        }

        private void SaveFileDatas()
        {
            var listRow = new List<string>();
            // OrderByDescending is stable, so drugs with equal counts keep their previous relative
            // order.
            PwDrugHistoryDatas = new ObservableCollection<PwDrugRecordModel>(PwDrugHistoryDatas.OrderByDescending(m => m.UseCount));
            foreach (var item in PwDrugHistoryDatas)
            {
                var row = JsonConvert.SerializeObject(item);
                listRow.Add(row);
            }
            // Overwrites the whole file with one serialized record per line.
            File.WriteAllLines(SysConstant.SettingPath + FileName, listRow);
        }

        private void InitPwDrugHistoryData()
        {
            var path = SysConstant.SettingPath + FileName;
            if (!File.Exists(path))
            {
                // Close releases the handle from File.Create so ReadAllLines can open the file
                // next.
                File.Create(path)?.Close();
            }

            var listRow = File.ReadAllLines(path);

            PwDrugHistoryDatas = new ObservableCollection<PwDrugRecordModel>();

            foreach (var row in listRow)
            {
                // Json.NET returns null for an empty line, so blank lines are skipped. A malformed
                // line throws and stops the load.
                var item = JsonConvert.DeserializeObject<PwDrugRecordModel>(row);
                if (item != null)
                {
                    PwDrugHistoryDatas.Add(item);
                }
            }
        }

        internal void LoadSaveRecord()
        {
            // With no history row selected, nothing is added.
            if (PwDrugHistoryRow == null)
            {
                return;
            }
            // 依次添加非空内容到界面
            var row = PwDrugHistoryRow;
            PwDrugDetailList.Add(row);
        }
    }
}
