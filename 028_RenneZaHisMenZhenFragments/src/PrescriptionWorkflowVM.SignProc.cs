/*
 * Runs a chained prescription signing flow for the selected record. It loads the prescription with
 * its drug, visit and disease data and sends it through CallService with code "3201". The returned
 * certificate and signature are stored with /api/upload_chk as uploadType 2. It then exports the
 * prescription PDF and sends it with "3202" (uploadType 3), and finally calls "3204" (uploadType
 * 4) before refreshing the list. Each stage runs only if the previous CallService result is
 * non-null, a failed upload throws, and Loading is hidden in the finally block on every exit path.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using static RenneZa.His.Common.His;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {

        /// <summary>
        /// Because the method is async void, callers cannot await it or see its exceptions. Every
        /// failure is therefore caught below and shown through Messager instead of propagating.
        /// </summary>
        private async void SignProc()
        {
            // Every request below reads RegisterId, RxNo or MdtrtId from SelMdtrtInfoItem, so the
            // flow stops here with a warning when nothing is selected.
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("无选中项");
                return;
            }
            // 签名数据/处方日志信息签名
            try
            {
                // 查询处方信息
                Loading?.Show("查询处方信息");
                // A single GET returns four sections keyed by name. The next four lines pick them
                // out: two single objects and two lists.
                var res = await ServiceRequestV2.Get("/api/prescription")
                    .Arg("registerId", SelMdtrtInfoItem.RegisterId)
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg(SysConstant.HOSPITAL_CODE, his.HospitalCode)
                    .RequestAsync();
                var prescription = res.One<PwPrescription>("prescription");
                var mdtrtInfo = res.One<PwMdtrtInfo>("mdtrtInfo");
                // The two lists and mdtrtInfo are turned into the nested drugDetail, mdtrtInfo and
                // diseInfo entries of the 3201 payload by the GetDrugDetail, GetMdtrtInfo and
                // GetDiseInfo helpers.
                var drugDetailList = res.List<PwDrugDetail>("drugDetailList");
                var diseInfoList = res.List<PwDiseInfo>("diseInfoList");
                // 请求队列接口
                var param = new Dictionary<string, object>
                {
                    ["mdtrt_cert_type"] = prescription.MdtrtCertType ?? "",     // 就诊证件类型
                    ["mdtrt_cert_no"] = prescription.MdtrtCertNo ?? "",         // 就诊证件编号
                    ["card_sn"] = prescription.CardSn ?? "",         // 卡识别码
                    ["ec_token"] = prescription.EcToken ?? "",      // 加密数据令牌
                    ["auth_no"] = prescription.AuthNo ?? "",       // 授权码
                    ["biz_type_code"] = prescription.BizTypeCode ?? "",   // 业务类型代码
                    ["insuplc_no"] = prescription.InsuPlcNo ?? "",      // 参保地编号
                    ["mdtrtarea_no"] = prescription.MdtrtareaNo ?? "",    // 就诊地编号
                    ["rx_no"] = prescription.RxNo ?? "",
                    ["vali_no"] = prescription.InitRxNo ?? "",
                    ["rx_type_code"] = prescription.RxTypeCode ?? "",                        // 处方类型代码
                    ["prsc_time"] = prescription.PrscTime.ToString(DateTimeUtil.DateFormatLong),               // 处方时间
                    ["rx_drug_cnt"] = prescription.RxDrugCnt.ToString() ?? "",             // 处方药品总数量
                    ["rx_used_way_codg"] = prescription.RxUsedWayCodg ?? "",                    // 用药途径代码
                    ["rx_used_way_name"] = prescription.RxUsedWayName ?? "",                    // 用药途径名称   
                    ["rx_frqu_codg"] = prescription.RxFrquCodg ?? "",                        //  用药频次代码
                    ["rx_frqu_name"] = prescription.RxFrquName ?? "",                        //  用药频次名称
                    ["rx_dosunt"] = prescription.RxDosunt ?? "",                         //  剂量单位
                    ["rx_doscnt"] = (prescription.RxDoscnt == null ? "" : prescription.RxDoscnt.ToString()) ?? "",                         //  剂量数量
                    ["rx_drord_dscr"] = prescription.RxDrordDscr ?? "",                      //  特殊要求描述
                    ["vali_days"] = (prescription.ValiDays.ToString() ?? ""),                             //  有效天数
                    ["vali_end_time"] = prescription.ValiEndTime.ToString(DateTimeUtil.DateFormatLong),             //  有效截止日期
                    ["reptFlag"] = prescription.ReptFlag ?? "",                           //  重复处方标志
                    ["max_reptCnt"] = (prescription.MaxReptCnt == null ? "" : prescription.MaxReptCnt.ToString()) ?? "",                         //  最大重复次数
                    ["reptd_cnt"] = (prescription.ReptdCnt == null ? "" : prescription.ReptdCnt.ToString()) ?? "",                         //  已开具次数
                    ["mininrv_days"] = (prescription.MininrvDays == null ? "" : prescription.MininrvDays.ToString()) ?? "",                          //  最小间隔天数
                    ["rx_cotn_flag"] = prescription.RxCotnFlag ?? "",                           //  处方外配标志
                    ["longRxFlag"] = prescription.LongRxFlag ?? "",                           //  长期处方标志
                    ["drugDetail"] = GetDrugDetail(drugDetailList), // 药品明细
                    ["mdtrtInfo"] = GetMdtrtInfo(mdtrtInfo),      // 就诊记录信息
                    ["diseInfo"] = GetDiseInfo(diseInfoList),    // 疾病信息
                };

                Loading?.Show("处方日志签名");
                // CallService is called synchronously here. A null result skips every later stage
                // without a message of its own, and finally still hides Loading.
                var result = CallService(uploadChk, "3201", param);
                if (result != null)
                {
                    // crtInfo and signData are kept for the whole flow. They are sent in this
                    // stage's upload and copied into both pharmacist dictionaries built later.
                    var crtInfo = result.Value<string>("crt_info");
                    var signData = result.Value<string>("sign_data");
                    Loading?.Show("上传处方日志信息");
                    // The same endpoint serves all three uploads. uploadType 2, 3 and 4 tell the
                    // server which stage's values are being stored, always keyed by rxNo and
                    // hospital code.
                    res = await ServiceRequestV2.Post("/api/upload_chk")
                        .Json()
                        .Add("rxNo", SelMdtrtInfoItem.RxNo)
                        .Add("uploadType", 2)
                        .Add("crt_info", crtInfo)
                        .Add("signData", signData)
                        .Add(SysConstant.HOSPITAL_CODE, his.HospitalCode)
                        .RequestAsync();
                    // A failed status throws, so the catch shows the server message and later
                    // stages do not run. Anything already uploaded in earlier stages is not
                    // undone.
                    if (res.Status)
                        Messager?.Success("操作成功");
                    else
                        throw new Exception(res.Message);
                    // 查询处方信息
                    Loading?.Show("查询处方信息");
                    // The prescription is read again after the upload because the pharmacist
                    // fields (department, title code, certificate, check time) come from
                    // /api/prescription/one. They are not taken from the first query.
                    var p1 = await ServiceRequestV2.Get("/api/prescription/one")
                        .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                        .Arg(SysConstant.HOSPITAL_CODE, his.HospitalCode)
                        .RequestOne<PwPrescription>();

                    // 请求接口
                    param = new Dictionary<string, object>
                    {
                        ["crt_info"] = crtInfo,  // 数字证书信息
                        ["sign_data"] = signData,  // 数据签名信息
                        ["mdtrt_id"] = SelMdtrtInfoItem.MdtrtId,  // 就诊ID
                        ["psn_name"] = SelMdtrtInfoItem.PatnName,                    // 人员姓名
                        ["psn_cert_type"] = SelMdtrtInfoItem.PsnCertType,            // 人员证件类型
                        ["certno"] = SelMdtrtInfoItem.Certno,                       //  证件号码
                        ["fixmedins_name"] = his.PointOrgName,                 //  定点医药机构名称
                        ["fixmedins_code"] = his.PointOrgCode,                 //  定点医药机构编号
                        ["dr_code"] = SelMdtrtInfoItem.DrCode,                       // 医生编码
                        ["dr_name"] = SelMdtrtInfoItem.PrscDrName,                   // 医生姓名
                        ["phar_dept_name"] = p1.PharDeptName,                  // 药剂科室名称
                        ["phar_dept_code"] = p1.PharDeptCode,                  // 药剂科室编码
                        ["phar_profttl_codg"] = p1.PharProfttlCodg,               // 药剂人员专业技术职务代码
                        ["phar_dept_code2"] = p1.PharCode,                // 药剂人员编码
                        ["phar_cert_type"] = p1.PharCertType,                 // 药剂人员证件类型
                        ["phar_certno"] = p1.PharCertno,                 // 药剂人员证件号码
                        ["phar_name"] = p1.PharName,                     // 药剂人员姓名
                        ["phar_prac_cert_no"] = p1.PharPracCertNo,            // 药剂人员执业证书编号
                        ["phar_chk_time"] = DateTimeUtil.GetDateTime(p1.PharChkTime).ToString(DateTimeUtil.DateFormatLong),            // 药剂人员审核时间
                    };

                    // The dictionary just built in param is not sent directly. It becomes the
                    // Base64 source text of the 3202 request further down.
                    Loading?.Show("医疗机构处方签名");
                    // mdtrtId holds RegisterId, not MdtrtId. Together with rxNo it fills the
                    // report's "code" and "rxNo" arguments in param2.
                    var mdtrtId = SelMdtrtInfoItem.RegisterId;
                    var rxNo = SelMdtrtInfoItem.RxNo;
                    var param2 = new Dictionary<string, object>
                    {
                        { "code", mdtrtId },
                        { "rxNo", rxNo}
                    };

                    // 导出pdf
                    var pdfPath = $@"{AppDomain.CurrentDomain.BaseDirectory}temp\{rxNo}_{_reptName}.pdf";
                    // The PDF path is built from the application base directory, rxNo and
                    // _reptName. For example, rxNo "R1" and _reptName "X" give
                    // "<base>temp\R1_X.pdf". The existence check right after turns a silent export
                    // failure into an error.
                    ReportHelper.ExportPdf(pdfPath, HisModule.HisReport(ModuleId, _reptName), param2);
                    if (!File.Exists(pdfPath))
                        throw new Exception("处方pdf生成失败");
                    // 处方pdf base64
                    var signFile = Convert.ToBase64String(File.ReadAllBytes(pdfPath));
                    // 处方签名源信息
                    string psnRxsignoriText = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(param)));
                    // 请求队列接口
                    var param1 = new Dictionary<string, object>
                    {
                        ["fixmedins_code"] = his.PointOrgCode,
                        ["PsnRxsignoriText"] = psnRxsignoriText,  // 处方签名源信息
                        ["SignFile"] = signFile,      // 处方pdf base64
                    };

                    // param1 carries everything as strings. PsnRxsignoriText is the Base64 of the
                    // UTF-8 JSON of the pharmacist dictionary, and SignFile is the Base64 of the
                    // raw PDF bytes just read.
                    Loading?.Show("处方签名");
                    // result is reused for the second service call, and the same null check
                    // decides whether the third stage runs.
                    result = CallService(rxFixmedinsSign, "3202", param1);
                    if (result != null)
                    {
                        // auth_no  授权码
                        // ec_token 加密数据令牌
                        Loading?.Show("上传认证信息");
                        // authNo and ecToken are needed twice: once for the uploadType 3 upload
                        // and again as extra entries in the 3204 payload. rxsignCainfo and
                        // rxFixmedinsSignInfo are only uploaded.
                        var authNo = result.Value<string>("auth_no");
                        var ecToken = result.Value<string>("ec_token");
                        var rxsignCainfo = result.Value<string>("rxsignCainfo");
                        var rxFixmedinsSignInfo = result.Value<string>("rxFixmedinsSignInfo");
                        res = await ServiceRequestV2.Post("/api/upload_chk")
                            .Json()
                            .Add("rxNo", SelMdtrtInfoItem.RxNo)
                            .Add("uploadType", 3)
                            .Add("auth_no", authNo)
                            .Add("ec_token", ecToken)
                            .Add("rxsignCainfo", rxsignCainfo)
                            .Add("rxFixmedinsSignInfo", rxFixmedinsSignInfo)
                            .Add(SysConstant.HOSPITAL_CODE, his.HospitalCode)
                            .RequestAsync();
                        // A second success message may appear here. The user can therefore see up
                        // to three "操作成功" messages in one run, one per completed stage.
                        if (res.Status)
                            Messager?.Success("操作成功");
                        else
                            throw new Exception(res.Message);
                        // 查询处方信息
                        Loading?.Show("查询处方信息");
                        // The prescription is re-read once more so the 3204 payload uses the
                        // pharmacist data as it stands after the uploadType 3 upload.
                        p1 = await ServiceRequestV2.Get("/api/prescription/one")
                            .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                            .Arg(SysConstant.HOSPITAL_CODE, his.HospitalCode)
                            .RequestOne<PwPrescription>();
                        // 处方上传参数
                        param = new Dictionary<string, object>
                        {
                            ["crt_info"] = crtInfo, // 数字证书信息
                            ["sign_data"] = signData, // 数据签名信息
                            ["mdtrt_id"] = SelMdtrtInfoItem.MdtrtId, // 就诊ID
                            ["psn_name"] = SelMdtrtInfoItem.PatnName, // 人员姓名
                            ["psn_cert_type"] = SelMdtrtInfoItem.PsnCertType, // 人员证件类型
                            ["certno"] = SelMdtrtInfoItem.Certno, // 证件号码
                            ["fixmedins_name"] = his.PointOrgName,//  定点医药机构名称
                            ["fixmedins_code"] = his.PointOrgCode,//  定点医药机构编号
                            ["dr_code"] = SelMdtrtInfoItem.DrCode, // 医生编码
                            ["dr_name"] = SelMdtrtInfoItem.PrscDrName, // 医生姓名
                            ["phar_dept_name"] = p1.PharDeptName, // 药剂科室名称
                            ["phar_dept_code"] = p1.PharDeptCode, // 药剂科室编码
                            ["phar_profttl_codg"] = p1.PharProfttlCodg, // 药剂人员专业技术职务代码
                            ["phar_dept_code2"] = p1.PharCode, // 药剂人员编码
                            ["phar_cert_type"] = p1.PharCertType, // 药剂人员证件类型
                            ["phar_certno"] = p1.PharCertno, // 药剂人员证件号码
                            ["phar_name"] = p1.PharName, // 药剂人员姓名
                            ["phar_prac_cert_no"] = p1.PharPracCertNo, // 药剂人员执业证书编号
                            ["phar_chk_time"] = DateTimeUtil.GetDateTime(p1.PharChkTime).ToString(DateTimeUtil.DateFormatLong), // 药剂人员审核时间
                            ["auth_no"] = authNo, // 授权码
                            ["ec_token"] = ecToken, // 加密数据令牌
                        };

                        Loading?.Show("处方认领");
                        // result is reused a third time. As before, a null value ends the flow
                        // with no further upload or list refresh.
                        result = CallService(rxFileUpld, "3204", param);
                        if (result != null)
                        {
                            Loading?.Show("上传认领信息");
                            // upload_auth and ec_cert_info are the only values taken from the 3204
                            // result. They are stored with uploadType 4.
                            var uploadAuth = result.Value<string>("upload_auth");
                            var ecCertInfo = result.Value<string>("ec_cert_info");
                            res = await ServiceRequestV2.Post("/api/upload_chk")
                                .Json()
                                .Add("rxNo", SelMdtrtInfoItem.RxNo)
                                .Add("uploadType", 4)
                                .Add("upload_auth", uploadAuth)
                                .Add("ec_cert_info", ecCertInfo)
                                .Add(SysConstant.HOSPITAL_CODE, his.HospitalCode)
                                .RequestAsync();
                            // On success the list is refreshed through CommandQuery. This happens
                            // only after this last stage; runs that stop early leave the list as
                            // it was.
                            if (res.Status)
                                Messager?.Success("操作成功");
                            else
                                throw new Exception(res.Message);

                            // 刷新列表
                            CommandQuery?.Execute(null);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception from the requests, the PDF export or the checks above ends up
                // here. Only its message is shown, and the return leaves the method after finally
                // runs.
                Messager?.Error(e.Message);
                return;
            }
            finally
            {
                // Hiding Loading here covers all exits: full success, an early stop on a null
                // service result, and any exception.
                Loading?.Hide();
            }

        }
    }
}
