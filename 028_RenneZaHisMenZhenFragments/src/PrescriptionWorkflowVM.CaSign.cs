#pragma warning disable 4014
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// 查看电子签名
        /// </summary>
        public async void ShowImage()
        {
            if (SelMdtrtInfoItem == null) {
                Messager?.Warning(Lang.SelectFirst);
                return;
            }

            // Only items whose Status is 4 or higher can be queried, so a prescription that has
            // not finished receiving is refused here.
            if (SelMdtrtInfoItem.Status < 4) {
                Messager?.Warning(Lang.ReceiveMustBeCompleted);
                return;
            }

            try {
                // The query identifies the prescription by its external number and the visit, and
                // adds patient identity fields and the facility code from the shared His settings.
                var param = new Dictionary<string, object>
                {
                    { "hiRxNo", SelMdtrtInfoItem.HiRxNo },
                    { "fixmedinsCode", RenneZa.His.Common.His.his.PointOrgCode },
                    { "mdtrtId", SelMdtrtInfoItem.MdtrtId },
                    { "psnName", SelMdtrtInfoItem.PatnName },
                    { "psnCertType", SelMdtrtInfoItem.PsnCertType },
                    { "certno", SelMdtrtInfoItem.Certno },
                };

                Loading?.Show(Lang.SyncNow);
                // A null reply ends the method. The return sits inside try, so the finally block
                // still hides the loading overlay, and no further message is shown.
                var rsp = CallService(rxChkInfoQuery, "处方审核结果查询", param);
                if (rsp == null) return;

                Loading?.Show(Lang.SyncComplete);
                var hiRxNo = rsp.Value<string>("hiRxNo");
                var pharName = rsp.Value<string>("pharName");
                var pharCode = rsp.Value<string>("pharCode");
                var chkRstFlag = rsp.Value<string>("chkRstFlag");
                var chkRstPdfFileId = rsp.Value<string>("chkRstPdfFileId");
                var chkRstJpgFileId = rsp.Value<string>("chkRstJpgFileId");
                var psnAppeRst = rsp.Value<string>("psnAppeRst");
                var chkRstPdfFileBam = rsp.Value<string>("chkRstPdfFileBam");
                var chkRstJpgFileBam = rsp.Value<string>("chkRstJpgFileBam");

                // The alert text pairs each localized label with one reply field, one per line,
                // including both base64 payloads as raw text.
                var sb = new StringBuilder();
                sb.Append(Lang.PrescreviewResult).Append("：").AppendLine(hiRxNo);
                sb.Append(Lang.PhysicianApproval).Append("：").AppendLine(pharName);
                sb.Append(Lang.DoctorApproval).Append("：").AppendLine(pharCode);
                sb.Append(Lang.Result).Append("：").AppendLine(chkRstFlag);
                sb.Append(Lang.PDFFileNumber).Append("：").AppendLine(chkRstPdfFileId);
                sb.Append(Lang.PatientApproval).Append("：").AppendLine(chkRstJpgFileId);
                sb.Append(Lang.PDFFileBase64).Append("：").AppendLine(chkRstPdfFileBam);
                sb.Append(Lang.JPG文件base64).Append("：").AppendLine(chkRstJpgFileBam);

                WdWinUtils.Alert(sb.ToString(), "");

                // Only a check flag of "2" writes anything back, saving auditStatus 5 with the
                // patient result and PDF payload. Any other flag is only displayed.
                if ("2".Equals(chkRstFlag)) {
                    var rspInner = await ServiceRequestV2.Post("rx/workflow/saveRxCheck")
                        .Json()
                        .Add("rxNo", SelMdtrtInfoItem.RxNo)
                        .Add("auditStatus", 5)
                        .Add("psnAppeRst", psnAppeRst)
                        .Add("chkRstPdfFileBam", chkRstPdfFileBam)
                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();

                    if (rspInner.Status) {
                        Messager.Success(Lang.Success);
                    }

                    // The list reloads after the save call whatever its Status was.
                    CommandQuery?.Execute(null);
                }
            } catch (Exception e) {
                // Any exception, from the query or the save, is shown in a modal alert rather than
                // through Messager.
                WdWinUtils.Alert(e.Message, "");
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 电子签名
        /// </summary>
        public async void CaSign()
        {
            if (SelMdtrtInfoItem == null) {
                Messager?.Warning(Lang.SelectFirst);
                return;
            }

            // Signing is allowed only below Status 3. A successful sign saves auditStatus 3, so
            // after the reload the same item is refused here.
            if (SelMdtrtInfoItem.Status >= 3) {
                Messager?.Warning(Lang.OperationNotAllowed);
                return;
            }

            try {
                Loading?.Show(Lang.ReadingData);

                // The full prescription record is read because the pharmacist fields sent for
                // signing come from it, not from the list row.
                var rx = await ServiceRequestV2.Get("rx/workflow/getRxByRxNo")
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestOne<PwPrescription>("");

                // The signing payload mixes record fields (trace code, external number, pharmacist
                // data) with list-row fields (visit, patient, prescribing doctor). The check time
                // is reformatted with DateTimeUtil.DateFormatLong.
                var param = new Dictionary<string, object>
                {
                    {"rxTraceCode", rx.RxTraceCode},
                    {"hiRxNo", rx.HiRxNo},
                    {"mdtrtId", SelMdtrtInfoItem.MdtrtId},
                    {"psnName", SelMdtrtInfoItem.PatnName},
                    {"psnCertType", SelMdtrtInfoItem.PsnCertType},
                    {"certno", SelMdtrtInfoItem.Certno},
                    {"fixmedinsName", RenneZa.His.Common.His.his.PointOrgName},
                    {"fixmedinsCode", RenneZa.His.Common.His.his.PointOrgCode},
                    {"presDocCode", SelMdtrtInfoItem.DrCode},
                    {"presDocName", SelMdtrtInfoItem.PrscDrName},

                    {"pharDeptName", rx.PharDeptName},
                    {"pharDeptCode", rx.PharDeptCode},
                    {"pharTechProfttlRaturCode", rx.PharProfttlCodg},
                    {"pharCode", rx.PharCode},
                    {"pharCertType", rx.PharCertType},
                    {"pharCertNo", rx.PharCertno},
                    {"pharName", rx.PharName},
                    {"pharPracCertNo", rx.PharPracCertNo},
                    {"pharChkTime", DateTimeUtil.GetDateTime(rx.PharChkTime).ToString(DateTimeUtil.DateFormatLong)}
                };

                var registerId = SelMdtrtInfoItem.RegisterId;
                var rxNo = SelMdtrtInfoItem.RxNo;

                // These two values are the report parameters that pick which prescription the PDF
                // report renders.
                var pars = new Dictionary<string, object> {
                    {"registerId",registerId},
                    {"rxNo",rxNo}
                };
                // The PDF is written to a Reports folder under the application base directory and
                // is named after the prescription number.
                var fileName = AppDomain.CurrentDomain.BaseDirectory + "\\Reports\\" + rxNo + ".pdf";
                ReportHelper.ExportPdf(fileName, HisModule.HisReport(ModuleId, _reptName), pars);

                // A missing file is the only sign here that the export failed. The exception goes
                // to the catch block and is shown through Messager.Error.
                if (!File.Exists(fileName)) {
                    throw new Exception("PDF文档生成失败");
                }
                var bam = Convert.ToBase64String(File.ReadAllBytes(fileName));
                // The payload is serialized to JSON, encoded as UTF-8 and then as base64. For
                // example, an empty object "{}" gives the bytes 7B 7D, which encode to "e30=".
                var reqJsonBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(param)));

                // Despite its name, this dictionary is the outgoing request body: the facility
                // code, the base64 JSON and the base64 PDF.
                var rspInner = new Dictionary<string, object>();
                rspInner["fixmedinsCode"] = RenneZa.His.Common.His.his.PointOrgCode;
                rspInner["reqJsonBase64"] = reqJsonBase64;
                rspInner["pdfFileBam"] = bam;

                Loading?.Show(Lang.PendingSignature);
                // As in ShowImage, a null reply returns early and the finally block hides the
                // overlay.
                var rsp = CallService(rxFixmedinsSign, "处方签名上传", rspInner);
                if (rsp == null) return;

                Loading?.Show(Lang.SyncComplete);
                var chkRstPdfFileId = rsp.Value<string>("chkRstPdfFileId");
                var chkRstJpgFileId = rsp.Value<string>("chkRstJpgFileId");
                var chkRstPdfBam = rsp.Value<string>("chkRstPdfBam");
                var chkRstJpgBam = rsp.Value<string>("chkRstJpgBam");

                // The file identifiers and base64 contents from the signing reply are stored with
                // auditStatus 3, which marks the prescription as signed for the Status check
                // above.
                var rspIn = await ServiceRequestV2.Post("rx/workflow/saveRxCheck")
                    .Json()
                    .Add("rxNo", SelMdtrtInfoItem.RxNo)
                    .Add("auditStatus", 3)
                    .Add("chkRstPdfFileId", chkRstPdfFileId)
                    .Add("chkRstJpgFileId", chkRstJpgFileId)
                    .Add("chkRstPdfBam", chkRstPdfBam)
                    .Add("chkRstJpgBam", chkRstJpgBam)
                    .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();

                if (rspIn.Status) {
                    Messager?.Success(Lang.Success);
                } else {
                    // A failed save is turned into an exception, so its message reaches
                    // Messager.Error and the list reload below is skipped.
                    throw new Exception(rspIn.Message);
                }

                CommandQuery?.Execute(null);
            } catch (Exception e) {
                Messager?.Error(e.Message);
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 打回
        /// </summary>
        public async void ReceiveReject()
        {
            if (SelMdtrtInfoItem == null) {
                Messager?.Warning(Lang.SelectFirst);
                return;
            }

            // Rollback is allowed only while Status is 0 or 1. The refusal goes through
            // ShowErrorMsg with an error icon instead of Messager.
            if (SelMdtrtInfoItem.Status > 1) {
                ShowErrorMsg(Lang.OperationNotAllowed, IconType.Error);
                return;
            }

            // This call has no try block and no loading overlay, unlike the two actions above.
            var rsp = await ServiceRequestV2.Post("rx/workflow/rxRollback")
                .Json()
                .Add("mdtrtId", SelMdtrtInfoItem.MdtrtId)
                .Add("registerId", SelMdtrtInfoItem.RegisterId)
                .Add("rxNo", SelMdtrtInfoItem.RxNo)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();

            // A failed rollback throws with the server message before the reload and the clearing
            // of details run.
            if (!rsp.Status) throw new Exception(rsp.Message);

            CommandQuery?.Execute(null);
            // The drug details are cleared after the reload so that lines of the rolled-back
            // prescription do not stay on screen.
            DrugDetailList?.Clear();
        }
    }
}
