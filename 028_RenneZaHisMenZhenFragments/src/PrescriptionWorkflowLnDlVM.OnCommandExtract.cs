using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Emr;
using RenneZa.His.Common;
using RenneZa.His.Common.Views;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生工作站-长期带量处方
    /// </summary>
    public partial class PrescriptionWorkflowLnDlVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        public PrescriptionWorkflowLnDlVM()
        {                     
            // These defaults stay in effect when the setting cannot be read, and in the final
            // branch, which sets no paths.
            uploadChk = "/uploadChk";
            rxFixmedinsSign = "/rxFixmedinsSign";
            rxFileUpld = "/rxFileUpld";
            rxUndo = "/rxUndo";
            rxChkInfoQuery = "/rxChkInfoQuery";
            rxSetlInfoQuery = "/rxSetlInfoQuery";

            // The text ends inside an open string literal, so the drug code and the closing quote
            // must be appended before the query runs.
            strSql = "select fd.name as DrugName,drugspec as drugspec,c.name as pharmName,dosunt,b.name||'用'||d.name as medUsevalue,dosageform,regno,prdAddr,gennme from pw_drugfukz a left join wd_prescription b  on a.prztypcd = b.code " +
                    "left join py_sldryunit c on a.pharmcode = c.code and c.status = 1 left join pd_medusetype d on a.sintypcd = d.code left join pd_fidic fd on a.fidicode = fd.code and fd.status = 1 where a.code = '";

            try
            {
                IsShowView = true;
                // The setting is split on "&" with empty fields dropped, so an empty field shifts
                // every later field one place left. Any index beyond the field count throws into
                // the catch below, and fields already assigned stay set.
                sysParam100272Arr = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100272).Split(new[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
                
                if (string.Equals(sysParam100272Arr[0], "1"))
                {
                    // In mode "1", field 1 holds the URL followed by six paths separated by "^",
                    // and fields 2 to 6 hold the app id, secret, key pair and API key.
                    string[] datas = sysParam100272Arr[1].Split(new[] { "^" }, StringSplitOptions.RemoveEmptyEntries);

                    epc_url = datas[0];
                    uploadChk = datas[1];
                    rxFixmedinsSign = datas[2];
                    rxFileUpld = datas[3];
                    rxUndo = datas[4];
                    rxChkInfoQuery = datas[5];
                    rxSetlInfoQuery = datas[6];
                    appId = sysParam100272Arr[2];
                    appSecret = sysParam100272Arr[3];
                    privateKey = sysParam100272Arr[4];
                    publicKey = sysParam100272Arr[5];
                    API_KEY = sysParam100272Arr[6];
                }
                else if (string.Equals(sysParam100272Arr[0], "2"))
                {
                    // Mode "2" always uses the fixed chronic-gateway paths, reads no keys, and
                    // hides the view.
                    uploadChk = "/open-gate/chronic/uploadChk";
                    rxFixmedinsSign = "/open-gate/chronic/rxFixmedinsSign";
                    rxFileUpld = "/open-gate/chronic/rxFileUpld";
                    rxUndo = "/open-gate/chronic/rxUndo";
                    rxChkInfoQuery = "/open-gate/chronic/rxChkInfoQuery";
                    rxSetlInfoQuery = "/open-gate/chronic/rxSetlInfoQuery";
                    IsShowView = false;
                }
                else
                {
                    // Any other mode takes the URL and keys from the setting but keeps the default
                    // paths.
                    epc_url = sysParam100272Arr[1];
                    appId = sysParam100272Arr[2];
                    appSecret = sysParam100272Arr[3];
                    privateKey = sysParam100272Arr[4];
                    publicKey = sysParam100272Arr[5];
                }
                
            }
            catch
            {
                Messager?.Error("交换URL连接异常，请联系系统管理员");
            }

            RxTypeDict = new Dictionary<object, object>();
            RxTypeDict.Add("1", "普通门诊处方");
            RxTypeDict.Add("2", "外伤诊处方");
            RxTypeDict.Add("3", "急诊处方");
            RxTypeDict.Add("4", "慢病处方");
            RxTypeDict.Add("5", "儿童处方");
            RxTypeDict.Add("6", "精神处方");
            RxTypeDict.Add("7", "麻精处方");
            RxTypeDict.Add("8", "毒剧处方");
            RxTypeDict.Add("9", "急诊留观处方");
            RxTypeDict.Add("10", "门慢门特处方");
            RxTypeDict.Add("11", "其他处方");

            RxItemTypeDatas = new Dictionary<object, object>();
            RxItemTypeDatas.Add("1", "西药");
            RxItemTypeDatas.Add("2", "中药");
            RxItemTypeDatas.Add("3", "中成药");

        }

#if false // another version's start-up: a gate check through RenneZa.Api.V3, which no part has; the fragment starts the page's own initialized() (.10)
        public async void Init()
        {
            // This overwrites the visibility chosen in the constructor with the gateway result.
            bool flagV3 = IsShowView = await new Api.V3.RenneZaApiV3().YbChkXzFkGate();
        }

#endif
        //获取医保病人信息
        internal void OnCommandExtract(object obj)
        {
            try
            {
                // Expiry is reset to 180 seconds from now before anything else, even if reading
                // the patient then fails.
                tokenExpiresTime = DateTime.Now.AddSeconds(180);

                // Key "0" means no population group is chosen. A non-numeric key throws and is
                // reported by the general catch.
                int num = int.Parse(((dynamic)BingRenTypeItem).Key);
                if (num == 0)
                {
                    Messager?.Warning("请选择病人人群类型");
                    return;
                }
                else
                {
                    ybService = YBService.New((int)num, true);
                }

                var builder = ybService
                    .Input(InputProperty.OP_MDTRT_CERT_NO, "1")
                    .Input(InputProperty.BaseGetPatient_ISREADIDENTITY, true);

                // 获取医保病人信息
                this.ybPatientInfo = builder.GetPatient(null, null);

                if (this.ybPatientInfo == null)
                {
                    // Reported through the general catch as a failed insurance read.
                    throw new Exception("请返回HIS系统重试");
                }

                PatientName = ybPatientInfo.Name;
                ShenFenZhengCode = ybPatientInfo.IDNo;
                BingRenAge = ybPatientInfo.Age;
                SelSexValue = ybPatientInfo.Sex;

                ChronicDiseaseCode = ybPatientInfo.ChronicDiseaseCode;
                ChronicDiseaseName = ybPatientInfo.ChronicDiseaseName;

                return;

            }
            catch (YBException e)
            {
                // A cancelled read is dropped silently. Otherwise the inner context error is added
                // on a new line.
                if (!e.IsCancel)
                {
                    string message = e.Message == null ? "" : e.Message;
                    if (e.Context.Exception != null)
                    {
                        message += "\n" + e.Context.Exception.Message;
                    }
                    WdWinUtils.Alert(message, "诊断写入错误");
                }

            }
            catch (Exception exception)
            {
                Messager.Warning("获取医保信息失败：" + exception.Message);
            }
        }

        private void AddSelectedRow(dynamic rowItem)
        {
            SinDosunt = rowItem.SinDosunt;
            DrugDosunt = rowItem.DrugDosunt;
            // Stored as a string because the keys in RxItemTypeDatas are the strings "1" to "3".
            RxItemTypeCode = rowItem.RxItemTypeCode.ToString();
            DrugSpec = rowItem.DrugSpec;
            
        }


#if false // another version's save: a gate check through RenneZa.Api.V2.RenneZaApiV2/Request.XzYgYbMedicalCheck and Program.State, which no part has; the save command runs the page's own YsSaveDrugInterface (.16)
        /// <summary>
        /// 上传并查看处方详细信息
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandSave(object obj)
        {
            int num = int.Parse(((dynamic)BingRenTypeItem).Key);
            if (num == 0)
            {
                Messager?.Warning("请选择病人人群类型");
                return;
            }

            try
            {
                var assister = new Api.V2.RenneZaApiV2();
                // If no patient has been read, ybPatientInfo is null and the warning in the catch
                // shows the error.
                var ret = await assister.YbChkXzFkGate(new Api.V2.Request.XzYgYbMedicalCheck
                {
                    UserId = Program.State.User.Id,
                    TimeStamp = DateTimeOffset.Now.ToUnixTimeSeconds().ToString(),

                    ModuleCode = "701001",
                    psn_no = ybPatientInfo.Code,
                    PrescriptionWorkflowLnDlVM = this
                });
            }
            catch(Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }

#endif
        /// <summary>
        /// 清除病人信息
        /// </summary>
        private void ClearPatientView()
        {
            ShenFenZhengCode = "";
            PatientName = "";
            BingRenAge = "";

            ZhenDuanCode = "";
            TextZhenDuan = "";
            ZhenDuanRowItem = null;

            // Cleared in place rather than replaced, so the bound list keeps the same instance.
            DrugDetailList.Clear();
        }

        //重新录入
        internal void OnCommandAgain(object obj)
        {
            // Patient fields are cleared first, then the drug fields.
            ClearPatientView();
            ClearDrugView();
        }

    }
}
