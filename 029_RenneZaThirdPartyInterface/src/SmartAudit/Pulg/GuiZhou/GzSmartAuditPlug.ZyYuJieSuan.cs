/*
 * Runs the pre-settlement smart-audit check for an inpatient. It builds a request header from the
 * patient's insured region, sends the cost details to the audit service, and decides whether
 * settlement may go ahead. When the service returns violation data, it shows that data in a modal
 * dialog, reports the user's choice back through FeedbackReq, and returns the choice.
 */
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

using HisDb = RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
    public partial class GzSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// 贵州省智能审核接口
        /// </summary>
        /// <param name="patient">人员信息</param>
        /// <param name="costList">项目信息</param>
        /// <returns>true 进入结算区 false 中断返回窗口</returns>
        public override bool ZyYuJieSuan(dynamic patient, dynamic costList)
        {
            // Missing input halts settlement by returning false.
            if (patient == null || costList == null) return false;
            // costList is dynamic, so a missing grxx01, simpleList, payList or yljszbExtList
            // member throws at runtime rather than at compile time.
            HisDb.YbZyGrxx01 grxx = (HisDb.YbZyGrxx01)costList.grxx01;
            dynamic simpleList = costList.simpleList;
            dynamic payList = costList.payList;
            dynamic yljszbExtList = costList.yljszbExtList;
            ReqHeader reqHeader = InitReqHeader(grxx.InsuplcAdmdvs);
            string signNo = GetSignNo();
            var wdMSISSClient = new DefaultWdMSISSClient
            (
                serverUrl,
                apiKey,
                reqHeader,
                signNo
            );

            BelviVexMSISSDetailApproveBeforeRequest req = new BelviVexMSISSDetailApproveBeforeRequest
            {
                Data = GetDAData(grxx, simpleList, payList, yljszbExtList, "", 2)
            };

            var resp = wdMSISSClient.Execute(req);

            // An error only raises an alert and does not return, so an error response with null
            // Datas still lets settlement proceed.
            if (resp.IsError)
            {
                WdWinUtils.Alert(resp.ErrMsg, "失败");
            }

            // With no violation data there is nothing to review, so settlement continues.
            if (resp.Datas == null)
            {
                return true;
            }
            else
            {
                ViolationInfoShowFrg frg = new ViolationInfoShowFrg(resp.Datas);
                FragmentDialogWindow dialog = new FragmentDialogWindow(frg, null);
                var r = dialog.ShowDialog();
                // Runs after ShowDialog so DspoWayRea holds the reason the user entered; the flag
                // is "1" when the dialog was confirmed and "0" when it was cancelled or closed.
                FeedbackReq(resp.Datas, grxx.InsuplcAdmdvs, "0", r == true ? "1" : "0", frg.Model.DspoWayRea);
                // ShowDialog returns bool?, so a null result counts as false.
                return r == true ? true : false;
            }
        }
    }
}
