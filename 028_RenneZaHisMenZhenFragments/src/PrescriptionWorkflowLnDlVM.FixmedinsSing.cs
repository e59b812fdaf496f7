/*
 * Signs the selected prescription and issues it to a designated pharmacy institution. It checks
 * the selection, fetches the prescription's trace and pharmacist details from the server, and
 * exports a PDF report to disk. It then sends the JSON details and the PDF, both Base64-encoded,
 * to an external signing call. When that call returns a result, the returned identifiers are
 * posted back to the server and the list query runs again. Once the loading indicator is shown,
 * the finally block always hides it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using Renneza.Service.Client;
using RenneZa.ThirdParty;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 处方流转-连接市定点医药机构
    /// </summary>
    public partial class PrescriptionWorkflowLnDlVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// 补充提取信息打印
        /// </summary>
        internal async void FixmedinsSing()
        {
            // These guards run before the try block, so returning early here never shows the
            // loading indicator.
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("未选择处方");
                return;
            }
            else if (SelMdtrtInfoItem.Status >= 3)
            {
                // Any Status of 3 or higher blocks printing; for example, Status 3 shows this
                // warning and exits.
                Messager?.Warning("无法打印，取药后无法操作");
                return;
            }
            try
            {
                Loading?.Show("开始打印");
                // Fetches the parent prescription record, whose trace code, insurance prescription
                // number and pharmacist fields fill the signing payload.
                var data = await ServiceRequestV2.Get("api/PrescriptionPrint/GetParentInfo")
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("hospitalCode", Common.His.his.HospitalCode)
                    .RequestOne<PwPrescription>("数据返回失败");

                // Combines fields from the server record, patient and doctor values from the
                // selected row, and organisation codes from the global HIS settings; PharChkTime
                // is reformatted to the long date format.
                var callData = new Dictionary<string, object>
                {
                    { "RxTraceCode", data.RxTraceCode },
                    { "HiRxNo", data.HiRxNo },
                    { "MdtrtId", SelMdtrtInfoItem.MdtrtId },
                    { "PatnName", SelMdtrtInfoItem.PatnName },
                    { "PsnCertType", SelMdtrtInfoItem.PsnCertType },
                    { "Certno", SelMdtrtInfoItem.Certno },
                    { "PointOrgName", Common.His.his.PointOrgName },
                    { "PointOrgCode", Common.His.his.PointOrgCode },
                    { "DrCode",  SelMdtrtInfoItem.DrCode},
                    { "PrscDrName",  SelMdtrtInfoItem.PrscDrName},
                    { "PharDeptName", data.PharDeptName },
                    { "PharDeptCode", data.PharDeptCode },
                    { "PharProfttlCodg", data.PharProfttlCodg },
                    { "PharCode", data.PharCode },
                    { "PharCertType", data.PharCertType },
                    { "PharCertno", data.PharCertno },
                    { "PharName", data.PharName },
                    { "PharPracCertNo", data.PharPracCertNo },
                    { "PharChkTime", DateTimeUtil.GetDateTime(data.PharChkTime).ToString(DateTimeUtil.DateFormatLong) },
                };

                var visitNo = SelMdtrtInfoItem.RegisterId;
                var rxNo = SelMdtrtInfoItem.RxNo;
                var reptData = new Dictionary<string, object> {
                    { "registerId", visitNo},
                    { "rxNo", rxNo}
                };
                // The PDF is named after the prescription number under the application base
                // directory, so printing the same prescription again writes to the same path.
                var reportPath = AppDomain.CurrentDomain.BaseDirectory + "FastReport/MenZhen/PlReport/" + rxNo + ".pdf";

                ReportHelper.ExportPdf(reportPath, HisModule.HisReport(ModuleId, _reptName), reptData, null);
                // Checking for the file after export turns a missing export into an exception,
                // which the catch block below reports.
                if (!File.Exists(reportPath))
                {
                    throw new Exception("未查询到打印路径");
                }
                var reportData = Convert.ToBase64String(File.ReadAllBytes(reportPath));

                // The JSON payload is UTF-8 encoded and then Base64 encoded, the same text form as
                // the image data sent beside it.
                var callParam = Convert.ToBase64String(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(callData)));
                var parm = new Dictionary<string, object> {
                    { "HospitalCode", Common.His.his.PointOrgCode},
                    { "ParamData", callParam},
                    { "ImgData", reportData}
                };

                Loading?.Show("处方正在签发，请稍后...");
                // This call is not awaited, and data.InsuPlcNo is passed along with the
                // parameters.
                var result = CallService(rxFixmedinsSign, "FixmedinsSign", parm, data.InsuPlcNo);

                // A null result exits quietly with no success or error message, while the finally
                // block still hides the loading indicator.
                if (result == null) return;

                Loading?.Show("签发成功，正在保存结果...");
                var IdrNo = result.Value<string>("IdrNo");
                var RxCirlCnt = result.Value<string>("RxCirlCnt");
                var RxUseorgSn = result.Value<string>("RxUseorgSn");
                var Mdtrtid = result.Value<string>("Mdtrtid");

                // Saves the four identifiers returned by the signing call against this
                // prescription, with flushResultNum sent as 3.
                var postData = await ServiceRequestV2.Post("api/PrescriptionPrint/UpdateFormatTwo")
                    .Json()
                    .Add("rxNo", SelMdtrtInfoItem.RxNo)
                    .Add("flushResultNum", 3)
                    .Add("IdrNo", IdrNo)
                    .Add("RxCirlCnt", RxCirlCnt)
                    .Add("RxUseorgSn", RxUseorgSn)
                    .Add("Mdtrtid", Mdtrtid)
                    .Add("hospitalCode", Common.His.his.HospitalCode)
                    .RequestAsync();
                // A false status becomes an exception, so the server's message appears through the
                // shared error handler and the list refresh is skipped.
                if (postData.Status)
                {
                    Messager?.Success("签发成功");
                }
                else
                {
                    throw new Exception(postData.Message);
                }
                // 刷新列表
                CommandQuery?.Execute(null);

            }
            catch (Exception ex)
            {
                // Because the method is async void, catching here keeps exceptions from escaping
                // to the caller.
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
