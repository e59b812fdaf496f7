/*
 * Runs the outpatient audit check before settlement. It sends the patient's insurance info,
 * prescriptions, prescription details and diagnoses to the remote audit service. Any violations
 * that come back are shown in a dialog. The user's choice and reason are reported back to the
 * service, and the method returns whether settlement may go on.
 */
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
    /// <summary>
    /// 贵州智能审核插件
    /// </summary>
    public partial class GzSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// 门诊看病调用审核服务
        /// 出参：true通过；false不通过
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="costList"></param>
        public override bool MzJieSuan(dynamic patient, dynamic costList)
        {
            // Missing input blocks settlement without calling the service.
            if (patient == null || costList == null)
            {
                return false;
            }
            // costList must expose these four members; a cast throws if a member has another type.
            YbTyGrxx01 model_insuinfo = (YbTyGrxx01)costList.InsuInfo;
            dynamic cfDetailList = costList.CfDetailList;
            dynamic cfList = costList.CfList;
            List<MzDiagRecord> disList = (List<MzDiagRecord>)costList.DiseaseInfo;
            // The insured area code is also sent with the feedback call below.
            ReqHeader header = InitReqHeader(model_insuinfo.InsuplcAdmdvs);
            string signNo = GetSignNo();
            //进行客户端请求初始化
            DefaultWdMSISSClient client = new DefaultWdMSISSClient(serverUrl, apiKey, header, signNo);
            BelviVexMSISSDetailApproveHalfwayRequest request = new BelviVexMSISSDetailApproveHalfwayRequest()
            {
                Data = GetDAData(model_insuinfo, cfDetailList, cfList, disList, "", 1)
            };

            BelviVexMSISSDetailApproveHalfwayResponse response = client.Execute(request);
            // An error is only shown to the user; the result is still decided by Datas below.
            if (response.IsError)
            {
                WdWinUtils.Alert(response.ErrMsg, "智能审核服务异常");
            }
            if (response.Datas == null) 
            {
                //没有返回值，表示通过
                return true;
            }
            ViolationInfoShowFrg fragment = new ViolationInfoShowFrg(response.Datas);
            FragmentDialogWindow window = new FragmentDialogWindow(fragment, null);
            // A dialog closed without a result (null) counts as not passed.
            bool? dialogResult = window.ShowDialog();

            //反馈智能审核服务 记录反馈结果
            this.FeedbackReq(response.Datas, model_insuinfo.InsuplcAdmdvs, "0", dialogResult.GetValueOrDefault() ? "1" : "0", fragment.Model.DspoWayRea);
            return dialogResult.GetValueOrDefault();
        }
    }
}
