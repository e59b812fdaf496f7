/*
 * Moves the selected patient's prescription through two server steps in the prescription workflow
 * view. One step checks the selected patient and the loaded drug details, posts them to turn the
 * record into an outpatient prescription, then reloads the details. The other looks up the stored
 * prescription and sends its patient, doctor, pharmacist and signature fields to an upload call.
 * It then writes the returned file path and digest back with status code 4 and re-runs the list
 * query. Both read SelMdtrtInfoItem and the shared hospital settings, and report through Messager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Server;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.His.Models.View;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 处方流程
    /// </summary>
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// 转处方流转表
        /// </summary>
        private async void TransToOutpatientPrescFlow()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("未选择病人或病人信息异常");
                return;
            }

            if (DrugDetailList == null || DrugDetailList.Count == 0)
            {
                Messager?.Error("处方明细不能为空，请点击刷新按钮");
                return;
            }

            // Only statuses 0 and 1 pass here; a status of 2 or more is rejected before any
            // request is sent.
            if (SelMdtrtInfoItem.Status > 1)
            {
                ShowErrorMsg("只有已就诊/转处方状态的患者执行转处方方法");

                return;
            }
            
            // The drug detail list is sent as a new list together with the prescription number and
            // the hospital code.
            var res = await ServiceRequestV2
                .Post("PrescriptionService.TransferPresc4OutPatient.SPI.S").Json()
                .Add("RxNo", SelMdtrtInfoItem.RxNo, false)
                .Add("PwDrugDetail", DrugDetailList.ToList(), true)
                .Add("HospCode", RenneZa.His.Common.His.his.HospitalCode, false)
                .RequestAsync();
            // A failed response stops the method before the success message and the reload, and
            // the server message becomes the exception text.
            if (!res.Status)
            {
                throw new Exception(res.Message);
            }

            Messager.Success("转处方成功, 开具完成.");

            // Reloading refreshes the drug details for the same patient so the view shows the
            // converted prescription.
            LoadDrugDetails(SelMdtrtInfoItem);
        }

        /// <summary>
        /// 子设备上传
        /// </summary>
        private async void FileUpl()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("未选择病人或病人信息异常");
                return;
            }

            // A status of 4 or more blocks the upload, while 3 still goes ahead.
            if (SelMdtrtInfoItem.Status >= 4)
            {
                Messager?.Warning("患者已发药完成，无法重结");
                return;
            }

            try
            {
                Loading?.Show($"查询处方信息");

                // The stored prescription gives the trace code, pharmacist details, review time,
                // file and signature digest that the upload needs.
                var pre = await ServiceRequestV2
                    .Get(PrescriptionDefine.Prescription.QryPrescInfo)
                    .Arg("RxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("HospCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestOne<PwPrescription>("处方信息");

                var param = new Dictionary<string, object>();
                param["RxTraceCode"] = pre.RxTraceCode;//处方流转码
                param["HiRxNo"] = pre.HiRxNo;//医保处方编号
                           
                param["HospitalMdtrtId"] = SelMdtrtInfoItem.MdtrtId;//就诊ID

                param["HospitalPatientName"] = SelMdtrtInfoItem.PatnName;//姓名

                param["HospitalCertificateType"] = SelMdtrtInfoItem.PsnCertType;//证件类型

                param["HospitalPatientID"] = SelMdtrtInfoItem.Certno;//证件号码

                param["HospitalName"] = RenneZa.His.Common.His.his.PointOrgName;//医院名称 
                param["HospitalCode"] = RenneZa.His.Common.His.his.PointOrgCode;//医院编码 
                      
                param["DoctorCode"] = SelMdtrtInfoItem.DrCode; //开具医师工号

                param["DoctorName"] = SelMdtrtInfoItem.PrscDrName; //开具医师姓名

                param["HospitalDeptName"] = pre.PharDeptName; //开具科室名称
                param["HospitalDeptCode"] = pre.PharDeptCode; //开具科室代码  

                param["HospitalPharProfttlCode"] = pre.PharProfttlCodg;//开具药师专业技术职务代码
                param["HospitalPharCode"] = pre.PharCode;//开具药师工号
                param["HospitalPharCertType"] = pre.PharCertType;//开具药师证件类型
                param["HospitalPharCertNo"] = pre.PharCertno;//开具药师证件号码
                param["HospitalPharName"] = pre.PharName;//开具药师姓名
                param["HospitalPharPracCertNo"] = pre.PharPracCertNo;//开具药师执业医师证/执业药师证编号
                // The review time is parsed and then written out in the long date format, not
                // passed as stored.
                param["HospitalChkTime"] = DateTimeUtil.GetDateTime(pre.PharChkTime).ToString(DateTimeUtil.DateFormatLong); //审核时间
                param["HospitalRxFile"] = pre.RxFile;//处方文件json字符串
                param["HospitalSignDigest"] = pre.SignDigest;//处方摘要
                Loading?.Show($"调到第三方进行处方上传");
                var data = CallService(rxFileUpld, "rxFileUpld", param);
                // A null result ends the method with no message, and the finally block still hides
                // the loading indicator.
                if (data == null)
                {
                    return;
                }
                Loading?.Show($"处方结算完成");
                // These two returned values are written back with the status update below.
                var fileUpldPath = data.Value<string>("fileUpldPath");
                var signDigest = data.Value<string>("signDigest");

                // The update marks the prescription with code 4 and stores the upload path and
                // digest under the same prescription number.
                var resp = await ServiceRequestV2
                    .Post(PrescriptionDefine.Prescription.UpdPrescStsCd).Json()
                    .Add("RxNo", SelMdtrtInfoItem.RxNo, false)
                    .Add("PrescStsCd", 4, false)
                    .Add("fileUpldPath", fileUpldPath, false)
                    .Add("signDigest", signDigest, false)
                    .Add("HospCode", RenneZa.His.Common.His.his.HospitalCode, false)
                    .RequestAsync();

                if (resp.Status)
                {
                    Messager?.Success("子设备上传处方信息成功，处方发药完成.");
                }
                else
                {
                    throw new Exception(resp.Message);
                }

                // The list query runs again only after a successful update, because a failed one
                // throws first.
                CommandQuery?.Execute(null);
            }
            catch (Exception ex)
            {
                // A failure in the lookup, the upload or the update is shown as an error message
                // and does not leave the method.
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

    }
}
