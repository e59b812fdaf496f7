/*
 * Runs a smart-audit check on outpatient charges against a remote service. Init reads the server
 * address and key from a system parameter and picks the operator id. MzShouFeiRegister then sends
 * the patient's insurance, charge and diagnosis data for a pre-approval check. Any flagged results
 * are shown in a dialog, and the operator's decision is reported back through FeedbackReq.
 */
using System;
using System.Collections.Generic;
using log4net;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
    using His = RenneZa.His.Common.His;
    public partial class GzSmartAuditPlug : SmartAuditBase
    {
        private string serverUrl;
        private string apiKey;
        private string userId;
        private int ID;
        private string sysCode;
        private static Dictionary<string, BelviVexMSISSSignInResponse> dictSign;

        public override void Init()
        {
            BiiLogger.RegisterLog(ID, LogManager.GetLogger("SmartAudit"));
            var hisParam = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100250, "", false);
            var arr = hisParam.Split(';');
            // The parameter is split on ';' and must have at least four parts, or indexing throws;
            // parts 2 and 3 hold the URL and key.
            serverUrl = arr[2];
            apiKey = arr[3];
            // The job number is preferred, and the numeric user id is the fallback when it is
            // blank.
            userId = string.IsNullOrWhiteSpace(His.his.JobNumber) ? His.his.UserId.ToString() : His.his.JobNumber;
        }

        public override bool MzShouFeiRegister(dynamic patient, dynamic costList)
        {
            // Missing input returns false, which rejects the charge.
            if (patient == null || costList == null)
                return false;
            YbTyGrxx01 patientInsu = (YbTyGrxx01)costList.YbInfo;
            dynamic penList = costList.PenData;
            dynamic recdataList = costList.RecdataList;
            List<MzDiagRecord> diagList = (List<MzDiagRecord>)costList.DiagList;
            var header = InitReqHeader(patientInsu.InsuplcAdmdvs);
            var key = GetSignNo();
            var client = new DefaultWdMSISSClient(serverUrl, apiKey, header, key);
            var req = new BelviVexMSISSDetailApproveBeforeRequest();
            req.Data = GetDAData(patientInsu, penList, recdataList, diagList, "0", 1);

            var response = client.Execute<BelviVexMSISSDetailApproveBeforeResponse>(req);
            // An error only raises an alert; the flow goes on to the Datas check.
            if (response.IsError) WdWinUtils.Alert(response.ErrMsg, "提示");
            if (response.Datas == null) return true;
            //返回null，表示审核通过
            var vm = new ViolationInfoShowFrg(response.Datas);
            var sd = new FragmentDialogWindow(vm, null);
            // ShowDialog returns a nullable bool, so a closed or cancelled dialog counts the same
            // as a rejection.
            var rst = sd.ShowDialog();
            // The same decision and reason are reported for every flagged result: "1" if the
            // operator accepted, "0" otherwise.
            FeedbackReq(response.Datas, patientInsu.InsuplcAdmdvs, "1", rst == true ? "1" : "0", vm.Model.DspoWayRea);
            return rst == true;
        }

        private void FeedbackReq(List<DAResultResp> datas, string insuplcAdmdvs, string warnType, string dspoWay, string dspoWayRea)
        {
            // Every exception is swallowed, so a failed feedback call never changes the charge
            // result already decided by the caller.
            try
            {
                var header = InitReqHeader(insuplcAdmdvs);
                var key = GetSignNo();
                var client = new DefaultWdMSISSClient(serverUrl, apiKey, header, key);
                var req = new BelviVexMSISSFeedbackRequest();
                req.Data = new DAFeedback();
                req.Data.WarnType = warnType;
                List<DAWarn> warns = new List<DAWarn>();
                // Each result's JrId becomes one warning, and an empty list sends no warnings.
                foreach (var r in datas)
                {
                    DAWarn warn = new DAWarn();
                    warn.WarnRsltId = r.JrId;
                    warn.DspoWay = dspoWay;
                    warn.DspoWayRea = dspoWayRea;
                    warns.Add(warn);
                }
                req.Data.Warns = warns;
                client.Execute<BelviVexMSISSFeedbackResponse>(req);
            }
            catch
            {
            }
        }
    }
}
