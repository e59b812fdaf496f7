/*
 * Builds and submits prescriptions for the selected registration record. Create posts the current
 * drug list to rxCue/createRx and then reloads the record through QueryConvension. CaptureUpload
 * fetches the prescription's identity and pharmacist data and assembles an upload payload, which
 * it sends through CallService as rxAckRcvReq. When that call returns a result, it stores the
 * returned receipt id and data token with rxFileUpload/createLog and re-runs CommandQuery. Both
 * methods read SelMdtrtInfoItem and the shared hospital settings, and both gate on the record's
 * Status.
 */
namespace RenneZa.His.MenZhen.Fragments
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using RenneZa.Api.V2;
    using RenneZa.Common;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using Renneza.Service.Client;
    using RenneZa.His.Common.Helper;
    using RenneZa.His.Models.Db;
    using RenneZa.His.YiBao.Api;

    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        /// <summary>
        /// Runs only with a selected record, a non-empty drug list and a Status of 1 or less; for
        /// example, Status 2 is rejected here although CaptureUpload would still accept it. Nothing
        /// here catches the exception thrown for a failed response, so the success message and
        /// reload are reached only when the service reports success.
        /// </summary>
        public async void Create()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("未选中挂号信息");
                return;
            }

            if (DrugDetailList == null || DrugDetailList.Count == 0)
            {
                Messager?.Error("药品信息不能为空");
                return;
            }

            if (SelMdtrtInfoItem.Status > 1)
            {
                base.ShowErrorMsg("只能创建未拍摄的处方。", IconType.Warning);
                return;
            }

            // The body carries the record's RxNo, a list copy of DrugDetailList and the hospital
            // code.
            var responseEntity = await ServiceRequestV2.Post("rxCue/createRx").Json()
                .Add("rxNo", SelMdtrtInfoItem.RxNo)
                .Add("drugDetailList", DrugDetailList.ToList(), true)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
            if (!responseEntity.Status)
            {
                throw new Exception(responseEntity.Message);
            }

            Messager.Success("处方模板创建成功");
            QueryConvension(SelMdtrtInfoItem);
        }

        /// <summary>
        /// Status values of 4 and above count as finished and block a new capture. Checks before
        /// the try block return without showing the loading indicator. Every failure inside it,
        /// including service errors and the PDF check, becomes an error message, and the finally
        /// block hides the indicator on each of these paths.
        /// </summary>
        public async void CaptureUpload()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("未选中挂号信息");
                return;
            }

            if (SelMdtrtInfoItem.Status >= 4)
            {
                Messager?.Warning("处方已完成，不能再拍摄。");
                return;
            }

            try
            {
                Loading?.Show("正在验证身份");
                // The returned prescription supplies the trace code, the insurance prescription
                // number, the pharmacist fields, the signature digest and the InsuPlcNo later
                // passed to CallService.
                PwPrescription pwPrescription = await ServiceRequestV2.Get("rxFileUpload/queryIdentity")
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestOne<PwPrescription>();

                var data = new Dictionary<string, object>();
                data["copyFlag"] = pwPrescription.RxTraceCode;
                data["rxDistributionCode"] = pwPrescription.HiRxNo;
                data["mdtrtId"] = SelMdtrtInfoItem.MdtrtId;
                data["patnName"] = SelMdtrtInfoItem.PatnName;
                data["psnCertType"] = SelMdtrtInfoItem.PsnCertType;
                data["certno"] = SelMdtrtInfoItem.Certno;
                data["opterOrgName"] = RenneZa.His.Common.His.his.PointOrgName;
                data["opterOrg"] = RenneZa.His.Common.His.his.PointOrgCode;
                data["prscDocCode"] = SelMdtrtInfoItem.DrCode;
                data["prscDocName"] = SelMdtrtInfoItem.PrscDrName;
                data["dspnsDeptName"] = pwPrescription.PharDeptName;
                data["dspnsDeptCode"] = pwPrescription.PharDeptCode;
                data["dspnsProfttl"] = pwPrescription.PharProfttlCodg;
                data["dspnsProfttlName"] = pwPrescription.PharProfttlName;
                data["dspnsPharmcCode"] = pwPrescription.PharCode;
                data["dspnsCertType"] = pwPrescription.PharCertType;
                data["dspnsIdNo"] = pwPrescription.PharCertno;
                data["dspnsPhName"] = pwPrescription.PharName;
                data["maintRgstNo"] = pwPrescription.PharPracCertNo;
                // PharChkTime is parsed by DateTimeUtil.GetDateTime and then formatted with
                // DateFormatLong before sending.
                data["imgSigntrTime"] = DateTimeUtil.GetDateTime(pwPrescription.PharChkTime).ToString(DateTimeUtil.DateFormatLong);
                data["rxImg"] = pwPrescription.RxFile;
                // When the first entry of sysParam100272Arr equals "2", the server image is
                // replaced. A report for this module is exported to a PDF named after RxNo in the
                // application's PDF folder, and the file's bytes are sent Base64-encoded. For RxNo
                // R001 the file is BaseDirectory plus PDF\R001.pdf.
                if (string.Equals(sysParam100272Arr[0], "2"))
                {
                    var registerId = SelMdtrtInfoItem.RegisterId;
                    var rxNo = SelMdtrtInfoItem.RxNo;

                    var parameter = new Dictionary<string, object>
                    {
                        {"registrationID", registerId },
                        {"rxNo", rxNo }
                    };

                    var file = AppDomain.CurrentDomain.BaseDirectory + "PDF\\" + rxNo + ".pdf";
                    ReportHelper.ExportPdf(file, RenneZa.His.Common.HisModule.HisReport(ModuleId, _reptName), parameter, null);
                    // The export is judged only by whether the file exists; a missing file aborts
                    // the upload through the catch block.
                    if (!System.IO.File.Exists(file))
                    {
                        throw new Exception("生成PDF文件失败");
                    }
                    var imgbyte = System.IO.File.ReadAllBytes(file);
                    string base64String = Convert.ToBase64String(imgbyte);
                    data["rxImg"] = base64String;
                }

                data["signDigest"] = pwPrescription.SignDigest;
                data["signMsg"] = "";
                Loading?.Show("正在上传处方签创建请求");
                // CallService is not awaited here; a null result skips logging and refresh without
                // any message, leaving only the indicator to be hidden.
                var rxAckRcvReqDto = CallService(rxFileUpld, "rxAckRcvReq", data, pwPrescription.InsuPlcNo);
                if (rxAckRcvReqDto != null)
                {
                    Loading?.Show("创建请求成功,正在上传处方数据");
                    var rxAckRcvId = rxAckRcvReqDto.Value<string>("rxAckRcvId");
                    var dataToken = rxAckRcvReqDto.Value<string>("dataToken");
                    // The value 4 sent as setlStatus is the same value that the Status check above
                    // treats as finished.
                    var responseEntity = await ServiceRequestV2.Post("rxFileUpload/createLog").Json()
                        .Add("rxNo", SelMdtrtInfoItem.RxNo)
                        .Add("setlStatus", 4)
                        .Add("rxAckRcvId", rxAckRcvId)
                        .Add("dataToken", dataToken)
                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();
                    if (responseEntity.Status)
                    {
                        Messager?.Success("处方上传成功");
                    }
                    else
                    {
                        throw new Exception(responseEntity.Message);
                    }

                    // Reached only after a successful log, since a failed status throws first.
                    this.CommandQuery?.Execute(null);
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
