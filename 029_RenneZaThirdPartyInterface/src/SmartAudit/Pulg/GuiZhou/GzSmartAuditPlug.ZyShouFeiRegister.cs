/*
 * Sends inpatient fee details to an MSISS audit service for pre-approval, shows any returned
 * violations in a dialog, and reports the user's decision back. The insured-person record, project
 * items, hospital code and statements come from the dynamic cost list. GetDAData builds the
 * request data, and the header is keyed by the insured area code.
 */
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request;
using RenneZa.His.Models.Db;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
    public partial class GzSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// Returns false on null input and true when no violation data comes back. Otherwise it
        /// returns whether the dialog was confirmed.
        /// </summary>
        public override bool ZyShouFeiRegister(dynamic patient, dynamic costList)
        {
            if (patient == null)
            {
                return false;
            }

            if (costList == null)
            {
                return false;
            }

            // The cast throws at runtime if Grxx01 is not a YbZyGrxx01.
            YbZyGrxx01 grxx01 = (YbZyGrxx01)costList.Grxx01;
            var projectBeans = costList.ProjectBeans;
            var hospitalCode = costList.HospitalCode;
            var statements = costList.Statements;
            ReqHeader reqHeader = InitReqHeader(grxx01.InsuplcAdmdvs);
            String signNo = this.GetSignNo();
            DefaultWdMSISSClient belviVex = new DefaultWdMSISSClient(serverUrl, apiKey, reqHeader, signNo);
            BelviVexMSISSDetailApproveBeforeRequest wdRequest = new BelviVexMSISSDetailApproveBeforeRequest();
            wdRequest.Data = GetDAData(grxx01, projectBeans, hospitalCode, statements, YbConstant.MedType.ZY, 2);
            BelviVexMSISSDetailApproveBeforeResponse response = belviVex.Execute(wdRequest);
            // An error is only alerted, and execution still goes on to check Datas.
            if (response.IsError)
            {
                WdWinUtils.Alert(response.ErrMsg,"碳酸钠");
            }
            if (response.Datas == null)
            {
                return true;

            }

            ViolationInfoShowFrg frg = new ViolationInfoShowFrg(response.Datas);
            FragmentDialogWindow dig = new FragmentDialogWindow(frg, null);
            // A dialog closed without a result counts as false through GetValueOrDefault.
            bool? result = dig.ShowDialog();
           // The dialog outcome is sent as one of two status strings, along with the reason held
           // in the fragment's model.
           FeedbackReq(response.Datas,grxx01.InsuplcAdmdvs, "通过", result.GetValueOrDefault() ? "通过" : "不通过",frg.Model.DspoWayRea);
            return result.GetValueOrDefault();
        }
    }
}
