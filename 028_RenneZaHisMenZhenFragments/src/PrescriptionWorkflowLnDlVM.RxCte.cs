/*
 * Runs the prescription upload and e-signature flow for the visit selected in the left list, as a
 * chain of remote calls that each depend on the one before. It loads the stored prescription data,
 * sends it through CallService under "2200", and records the returned pwdataId and verifiedData
 * with CommonOperateRxAuditPw. It then renders the prescription report to a PDF and, unless the
 * first entry of sysParam100272Arr is "0", gets signature links under "100666". Last, it sends the
 * file data under "1404" and stores the returned file ids. Each stage saves with its own saveType,
 * 2, 3 and 4.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Helper;
using RenneZa.His.MenZhen.Fragments;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 门诊-处方流转->处方上传、取药电子签名
    /// </summary>
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        /// <summary>
        /// Because this method is async void, its caller cannot await it or see its exceptions, so
        /// every failure is reported through Messager in the catch below.
        /// </summary>
        public async void RxCte()
        {
            // Every later request reads RegisterId, RxNo and other fields from SelMdtrtInfoItem,
            // so nothing runs without a selection.
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请先在左侧列表中选择一个就诊记录!");
                return;
            }

            try
            {
                Loading?.Show("正在获取数据中...");
                // One query returns four named sections, read below: the prescription header, the
                // visit info, the drug detail list and the diagnosis list.
                var response = await ServiceRequestV2.Get("CommonQueryMdtrtPrescriptionInfoV2")
                    .Arg("registerId", SelMdtrtInfoItem.RegisterId)
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync("");

                var pwPrscripion = response.One<PwPrescription>("pwPrscripionInfo");
                var mdtrtInfo = response.One<PwMdtrtInfo>("mdtrtInfo");
                var drugDetailDataList = response.List<PwDrugDetail>("drugDetailDataList");
                var diseInfoDataList = response.List<PwDiseInfo>("diseInfoDataList");

                // Builds the request body for "2200". Each nullable text field falls back to "",
                // so the key is always present with a string value.
                var parameter = new Dictionary<string, object>();
                parameter["mdtrtCertType"] = pwPrscripion.MdtrtCertType ?? "";//就诊凭证类型
                parameter["mdtrtCertNo"] = pwPrscripion.MdtrtCertNo ?? "";//医疗证号
                parameter["cardSn"] = pwPrscripion.CardSn ?? "";//卡识别码
                parameter["ecToken"] = pwPrscripion.EcToken ?? "";//电子凭证令牌
                parameter["authno"] = pwPrscripion.AuthNo ?? "";//授权码
                parameter["bizTypeCode"] = pwPrscripion.BizTypeCode ?? "";//交易类型代码
                parameter["insuPlcNo"] = pwPrscripion.InsuPlcNo ?? "";//参保地编号
                parameter["mdtrtareaNo"] = pwPrscripion.MdtrtareaNo ?? "";//就诊地区编号
                parameter["rxNo"] = pwPrscripion.RxNo ?? "";//处方编号
                parameter["initRxNo"] = pwPrscripion.InitRxNo ?? "";//原始处方编号
                parameter["rxTypeCode"] = pwPrscripion.RxTypeCode ?? "";//处方类型代码
                // prscTime and valiEndTime are sent as text formatted with
                // DateTimeUtil.DateFormatLong, not as DateTime values.
                parameter["prscTime"] = pwPrscripion.PrscTime.ToString(DateTimeUtil.DateFormatLong);
                parameter["rxDrugCnt"] = pwPrscripion.RxDrugCnt.ToString() ?? "";//处方药品数量
                parameter["rxUsedWayCodg"] = pwPrscripion.RxUsedWayCodg ?? "";//处方用法代码
                parameter["rxUsedWayName"] = pwPrscripion.RxUsedWayName ?? "";//处方用法名称
                parameter["rxFrquCodg"] = pwPrscripion.RxFrquCodg ?? "";//处方频次代码
                parameter["rxFrquName"] = pwPrscripion.RxFrquName ?? "";//处方频次名称
                parameter["rxDosunt"] = pwPrscripion.RxDosunt ?? "";//处方剂量单位

                // RxDoscnt becomes "" when it is null or prints as blank; otherwise it is its text
                // form, so 2.5 gives "2.5".
                parameter["rxDoscnt"] = string.IsNullOrWhiteSpace(pwPrscripion.RxDoscnt?.ToString()) ? "" : pwPrscripion.RxDoscnt + "";//处方剂量数值


                parameter["rxDrordDscr"] = pwPrscripion.RxDrordDscr ?? "";//处方医嘱说明
                parameter["validDays"] = pwPrscripion.ValiDays.ToString() ?? "";//处方有效天数
                parameter["valiEndTime"] = pwPrscripion.ValiEndTime.ToString(DateTimeUtil.DateFormatLong);
                parameter["reptFlag"] = pwPrscripion.ReptFlag ?? "";//重复处方标志
                // The nullable counts follow the same rule: a MaxReptCnt of null gives "", and 3
                // gives "3".
                parameter["maxReptCnt"] = pwPrscripion.MaxReptCnt == null ? "" : pwPrscripion.MaxReptCnt + "";//最大重复次数
                parameter["reptdCnt"] = pwPrscripion.ReptdCnt == null ? "" : pwPrscripion.ReptdCnt + "";//已重复次数
                parameter["mininrvDays"] = pwPrscripion.MininrvDays == null ? "" : pwPrscripion.MininrvDays + "";//最小间隔天数
                parameter["rxCotnFlag"] = pwPrscripion.RxCotnFlag ?? "";//处方中药标志
                parameter["longRxFlag"] = pwPrscripion.LongRxFlag ?? "";//长处方标志

                // The nested sections are built by GetDrugDetail, GetMdtrtInfo and GetDiseInfo
                // from the first query's data. This same dictionary is later serialized for the
                // "100666" request.
                parameter["drugdetailInfo"] = GetDrugDetail(drugDetailDataList);//药品明细信息
                parameter["mdtrtInfo"] = GetMdtrtInfo(mdtrtInfo);//就诊信息
                parameter["diseinfoInfo"] = GetDiseInfo(diseInfoDataList);//疾病信息

                Loading?.Show("正在上传处方信息...");
                // CallService is given the prescription's InsuPlcNo. A null result ends the method
                // quietly here, and finally still hides the loading overlay.
                var jo = CallService(uploadChk, "2200", parameter, pwPrscripion.InsuPlcNo);
                if (jo == null) return;

                // pwdataId and verifiedData are kept in locals because the "1404" request at the
                // end sends them back.
                var pwdataId = jo.Value<string>("pwdataId");
                var verifiedData = jo.Value<string>("verifiedData");//客户端数据校验

                // saveType 2 stores the upload result against RxNo. A failed status is turned into
                // an exception, so the catch block shows the server message and no later step
                // runs.
                Loading?.Show("正在保存文件...");
                //记录处方到数据库
                response = await ServiceRequestV2.Post("CommonOperateRxAuditPw")
                    .Json()
                    .Add("rxNo", SelMdtrtInfoItem.RxNo)
                    .Add("saveType", 2)
                    .Add("pwdataId", pwdataId)
                    .Add("verifiedData", verifiedData)
                    .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync("");

                if (response.Status)
                {
                    Messager?.Success("处方上传信息保存成功!");
                }
                else
                {
                    throw new Exception(response.Message);
                }


                //打印PDF


                string DrEsgnUrl = "", DrEsgnMd5 = "";
                // The PDF report takes the register id and the prescription number as parameters,
                // under the keys "registerid" and "rxNo".
                string registerId = SelMdtrtInfoItem.RegisterId,
                    _rxNo = SelMdtrtInfoItem.RxNo;

                Dictionary<string, object> _para1 = new Dictionary<string, object>
                {
                    { "registerid", registerId },
                    { "rxNo", _rxNo },
                };
                // The path is built from the prescription number: RxNo "R001" gives BaseDirectory
                // + "config/R001.pdf". Exporting again for the same prescription uses the same
                // path.
                string file = AppDomain.CurrentDomain.BaseDirectory + "config/" + _rxNo + ".pdf";
                ReportHelper.ExportPdf(file, HisModule.HisReport(ModuleId, _reptName), _para1);
                // A file still missing after export is reported to the user as a printer that
                // needs setting up.
                if (!File.Exists(file))
                {
                    throw new Exception("请先设置打印机");
                }
                // base64 holds the PDF bytes. base642 holds the upload dictionary as JSON, encoded
                // to UTF-8 and then to Base64, with the nested drug, visit and diagnosis sections
                // included.
                byte[] byData = System.IO.File.ReadAllBytes(file);
                string base64 = Convert.ToBase64String(byData);
                string base642 = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(parameter)));

                // When the first entry of sysParam100272Arr is anything other than "0", the
                // signature step runs. With "0" it is skipped, and DrEsgnUrl and DrEsgnMd5 stay
                // empty.
                if (!string.Equals(sysParam100272Arr[0], "0"))
                {


                Loading?.Show("正在获取数据中...");
                // The prescription is read again by RxNo, and only its InsuPlcNo is used, as the
                // CallService argument.
                var response100666 = await ServiceRequestV2.Get("CommonQueryPrescriptionInfo")
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestOne<PwPrescription>("pwPrscripionInfo");
                var _pwPrscripion = response100666;

                // The "100666" request carries the organisation code from the His settings plus
                // both Base64 strings built above.
                var parameter100666 = new Dictionary<string, object>();
                parameter100666["phorgNo"] = RenneZa.His.Common.His.his.PointOrgCode;
                parameter100666["prescriptionData"] = base642;
                parameter100666["pdfData"] = base64;

                Loading?.Show("正在调用医保医师电签接口...");
                var jo2 = CallService(rxFixmedinsSign, "100666", parameter100666, _pwPrscripion.InsuPlcNo);
                if (jo2 == null) return;
                Loading?.Show("正在上传加了电子签名的处方基础数据。。。");

                string PharEsgnUrl = "", PharEsgnMd5 = "";
                // DrEsgnUrl and DrEsgnMd5 are declared outside this block so the "1404" request
                // below can send them. The pharmacist values are used only in the saveType 3
                // record.
                DrEsgnUrl = jo2.Value<string>("drEsgnUrl");
                DrEsgnMd5 = jo2.Value<string>("drEsgnMd5");
                PharEsgnUrl = jo2.Value<string>("pharEsgnUrl");
                PharEsgnMd5 = jo2.Value<string>("pharEsgnMd5");


                // saveType 3 records the four signature values. A failed status stops the flow
                // through the catch block.
                response = await ServiceRequestV2.Post("CommonOperateRxAuditPw")
                   .Json()
                   .Add("rxNo", SelMdtrtInfoItem.RxNo)
                   .Add("saveType", 3)
                   .Add("drEsgnUrl", DrEsgnUrl)
                   .Add("drEsgnMd5", DrEsgnMd5)
                   .Add("pharEsgnUrl", PharEsgnUrl)
                   .Add("pharEsgnMd5", PharEsgnMd5)
                   .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                   .RequestAsync("");

                if (response.Status)
                {
                    Messager?.Success("处方上传信息保存成功!");
                }
                else
                {
                    throw new Exception(response.Message);
                }



                }

                //1404
                Loading?.Show("正在获取数据中...");
                // The pharmacist, department and InsuPlcNo values for "1404" come from this fresh
                // read. The patient and doctor values come from SelMdtrtInfoItem.
                var response1404 = await ServiceRequestV2.Get("CommonQueryPrescriptionInfo")
                    .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestOne<PwPrescription>("pwPrscripionInfo");
                var pwPrscripion1404 = response1404;

                var parameter1404 = new Dictionary<string, object>();
                parameter1404["pwdataId"] = pwdataId;
                parameter1404["verifiedData"] = verifiedData;
                parameter1404["mdtrtId"] = SelMdtrtInfoItem.MdtrtId;
                parameter1404["patnName"] = SelMdtrtInfoItem.PatnName;
                parameter1404["psnCertType"] = SelMdtrtInfoItem.PsnCertType;
                parameter1404["certNo"] = SelMdtrtInfoItem.Certno;
                parameter1404["phorgName"] = RenneZa.His.Common.His.his.PointOrgName;
                parameter1404["phorgNo"] = RenneZa.His.Common.His.his.PointOrgCode;
                parameter1404["prscDrCode"] = SelMdtrtInfoItem.DrCode;
                parameter1404["prscDrName"] = SelMdtrtInfoItem.PrscDrName;
                parameter1404["prscDeptName"] = pwPrscripion1404.PharDeptName;
                parameter1404["prscDeptCode"] = pwPrscripion1404.PharDeptCode;
                parameter1404["prscDrProfttlTypeName"] = pwPrscripion1404.PharProfttlCodg;
                parameter1404["pharProfttlName"] = pwPrscripion1404.PharProfttlName;
                parameter1404["pharCode"] = pwPrscripion1404.PharCode;
                parameter1404["pharCertType"] = pwPrscripion1404.PharCertType;
                parameter1404["pharCertNo"] = pwPrscripion1404.PharCertno;
                parameter1404["pharName"] = pwPrscripion1404.PharName;
                parameter1404["pharPracCertNo"] = pwPrscripion1404.PharPracCertNo;
                // PharChkTime is converted with DateTimeUtil.GetDateTime before formatting, so it
                // is sent in the same long format as the other times.
                parameter1404["pharChkTime"] = DateTimeUtil.GetDateTime(pwPrscripion1404.PharChkTime).ToString(DateTimeUtil.DateFormatLong);
                parameter1404["drEsgnUrl"] = DrEsgnUrl;

                // With the value "0" no signature URL was fetched. The Base64 PDF itself is then
                // sent in drEsgnUrl, replacing the empty string set just above, and drEsgnMd5
                // stays empty.
                if (string.Equals(sysParam100272Arr[0], "0"))
                {
                parameter1404["drEsgnUrl"] = base64;
                }
                parameter1404["drEsgnMd5"] = DrEsgnMd5;
                parameter1404["drProfttlTypeName"] = "";//无


                Loading?.Show("正在生成处方单电签...");
                // As with the earlier calls, a null result ends the method before saveType 4 is
                // saved.
                var jo120023 = CallService(rxFileUpld, "1404", parameter1404, pwPrscripion1404.InsuPlcNo);
                if (jo120023 == null) return;
                Loading?.Show("正在上传加了电子签名的处方单。。。");
                // ossFileId and fileQury from the reply are the values that the saveType 4 record
                // stores.
                var ossFileId = jo120023.Value<string>("ossFileId");
                var fileQury = jo120023.Value<string>("fileQury");

                response = await ServiceRequestV2.Post("CommonOperateRxAuditPw")
                    .Json()
                    .Add("rxNo", SelMdtrtInfoItem.RxNo)
                    .Add("saveType", 4)
                    .Add("ossFileId", ossFileId)
                    .Add("fileQury", fileQury)
                    .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync("");

                if (response.Status)
                {
                    Messager?.Success("处方上传信息保存成功!");
                }
                else
                {
                    throw new Exception(response.Message);
                }




                //刷新列表
                CommandQuery?.Execute(null);

                // Drops the references to the request data and the Base64 strings once the flow
                // has finished.
                parameter = null;
                parameter1404 = null;
                pwdataId = null;
                verifiedData = null;
                DrEsgnUrl = null;
                DrEsgnMd5 = null;
                base64 = null;
                base642 = null;
            }
            catch (Exception e)
            {
                // Shows any thrown message as an error, including the server messages raised after
                // failed saves. Records saved by earlier steps are not undone.
                Messager?.Error(e.Message);
            }
            finally
            {
                // Runs after success, after failure and after the early returns on null
                // CallService results alike.
                Loading?.Hide();
            }
        }
    }
}
