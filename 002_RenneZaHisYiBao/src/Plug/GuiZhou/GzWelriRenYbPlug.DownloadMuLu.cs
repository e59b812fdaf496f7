/*
 * Downloads catalog data for this insurance plug-in and handles catalog-mapping calls that mostly
 * work only on local state. DownloadMuLu builds an XML request from the hospital code and a local
 * download path, sends it through CallSvr, then picks a return value by type: the path itself, a
 * JSON list of doctors or nurses parsed from a tab-separated file, or a JSON dictionary list
 * parsed from the response XML. With a blank type it runs all five downloads one after another on
 * a background task. The mapping methods stamp, copy, store or return the given lists, and any
 * non-YBException failure is recorded on the shared context and rethrown as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using System.Web.Services.Protocols;
using System.IO;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using System.Xml.Linq;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        public override string DownloadMuLu(string type)
        {
            try
            {
                    // Everything lives under the application's base directory, and the folder is
                    // created first so later writes have somewhere to go.
                    string downloadPath = AppDomain.CurrentDomain.BaseDirectory + @"yibao\jzyb\" + "gzyb_download";
                    string packagePath = "", packageFileName = "";
                    if (!Directory.Exists(downloadPath))
                    {
                        Directory.CreateDirectory(downloadPath);
                    }
                    StringBuilder requestBuilder = new StringBuilder(500);
                    // A blank or null type skips the single download and goes to the batch branch
                    // below.
                    if (!String.IsNullOrWhiteSpace(type))
                    {
                        switch (type)
                        {
                            case "ServerInfo":
                            // Any unrecognised non-blank type falls into the same case as
                            // ServerInfo, so it gets the same package settings and ends up
                            // returning downloadPath.
                            default:
                                packagePath = ("YLSS");
                                packageFileName = "SCodeData.zip";
                                // downloadPath is extended with a subfolder name here and then
                                // used both as request data (with ".zip" added) and as the
                                // returned or parsed path, e.g. "...\gzyb_download\doctor" for
                                // type "doctor".
                                downloadPath = downloadPath + "\\SCodeData";
                                break;
                            case "DownloadUpdate":
                                packagePath = ("JBCTYGZDPZ");
                                packageFileName = "SCodeData.zip";
                                downloadPath = downloadPath + "\\SCodeData";
                                break;
                            case "doctor":
                                packagePath = ("YLFW");
                                packageFileName = "doctor.txt";
                                downloadPath = downloadPath + "\\doctor";
                                break;
                            case "matchdict":
                                packagePath = ("JBCTYGZDPZ");
                                packageFileName = "DictMatchData.xml";
                                downloadPath = downloadPath + "\\DictMatchData";
                                break;
                            case "nurse":
                                packagePath = ("YLFW");
                                packageFileName = "nurse.txt";
                                downloadPath = downloadPath + "\\nurse";
                                break;
                        }
                        // The request body holds two input elements: the hospital code first, then
                        // the target zip path.
                        requestBuilder.Append("<input>")
                                      .Append("<data>").Append(Common.His.his.YBHospitalCode).Append("</data>")
                                .Append("</input>");
                        requestBuilder.Append("<input>")
                                      .Append("<data>").Append(downloadPath).Append(".zip").Append("</data>")
                                .Append("</input>");
                        // The result goes into the shared astr_jysr_xml field, which CallSvr
                        // receives along with the response buffer passed by ref.
                        astr_jysr_xml = string.Format(inputFormat, requestBuilder);
                        string aastr_xml = "";

                        YBException yeussx = CallSvr(context, packagePath, packageFileName, astr_jysr_xml, ref aastr_xml, false);
                        // CallSvr reports failure by returning an exception rather than throwing,
                        // so a non-null result is thrown here and reaches the YBException catch
                        // unchanged.
                        if (yeussx != null)
                            throw yeussx;
                        switch (type)
                        {
                            case "ServerInfo":
                            case "DownloadUpdate":
                                return downloadPath;
                            case "doctor":
                                // The doctor and nurse files are read from downloadPath itself,
                                // with no ".zip" extension.
                                return GetDoctorJsonStr(downloadPath, false);
                            case "matchdict":
                                return GetMatchDictJsonStr(aastr_xml);
                            case "nurse":
                                return GetDoctorJsonStr(downloadPath, true);
                            default:
                                break;
                        }
                        return downloadPath;
                    }
                    else
                    {
                        // The task is not awaited, so the caller gets an empty string at once and
                        // never receives the results of these calls. Each call re-enters this
                        // method with a fixed type, and the five run in the order shown.
                        Task.Run(() =>
                        {
                            //1、服务器信息服务；
                            DownloadMuLu("ServerInfo");

                            //接下来下载最新基础字典；
                            DownloadMuLu("DownloadUpdate");

                            //医生信息
                            DownloadMuLu("doctor");

                            //游离字典
                            DownloadMuLu("matchdict");

                            //护士信息
                            DownloadMuLu("nurse");
                        });
                    }
                    return "";
               
            }
            catch (YBException)
            {
                // YBExceptions are rethrown as they are so their context is kept; all other
                // exceptions are stored on context and wrapped below.
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("异常" + ex.Message, context);
            }
        }

        /// <summary>
        /// 转换对照字典json
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        private string GetMatchDictJsonStr(string xml)
        {
            // Empty input gives an empty string instead of "[]".
            if (string.IsNullOrWhiteSpace(xml))
                return "";
            var root = XElement.Parse(xml);
            // Each child of the root's "output" element becomes one YbDict. If "output" is
            // missing, the method serializes an empty list as "[]", and missing fields become null
            // through the ?. checks. Malformed XML makes XElement.Parse throw, and the caller's
            // catch wraps that error.
            var dres = root.Element("output")?.Elements();
            var list = new List<YbDict>();
            if (dres != null)
            {
                foreach (var doc in dres)
                {
                    YbDict ybccs = new YbDict();
                    ybccs.TypeCode = doc.Element("YYLB")?.Value;
                    ybccs.TypeName = doc.Element("YYLBMC")?.Value;
                    ybccs.CodeValue = doc.Element("HISBM")?.Value;
                    ybccs.CodeName = doc.Element("HISMC")?.Value;
                    ybccs.PyCode = PyWbCode.getPyCode(doc.Element("HISMC")?.Value, 19);
                    ybccs.WbCode = PyWbCode.getWbCode(doc.Element("HISMC")?.Value, 19);
                    ybccs.YlType = ID.ToString();
                    list.Add(ybccs);
                }
            }
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>
        /// 转换医生json
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isNurse"></param>
        /// <returns></returns>
        private string GetDoctorJsonStr(string path, bool isNurse)
        {
            if (string.IsNullOrWhiteSpace(path))
                return "";
            // The file is decoded with Encoding.Default, the system code page, not UTF-8.
            var rows = File.ReadAllLines(path, Encoding.Default);
            var list = new List<YbCountryDoctor>();
            foreach (var row in rows)
            {
                // Each line must split into at least 14 tab-separated fields for nurses or 16 for
                // doctors, otherwise indexing throws. A blank line splits into one field and fails
                // at arr[1].
                var arr = row.Split('\t');
                YbCountryDoctor ccs = new YbCountryDoctor();
                ccs.DesignatedAgencyCode = arr[0];
                ccs.DesignatedAgencyName = arr[1];
                ccs.DoctorCode = arr[2];
                ccs.Name = arr[3];
                ccs.Sex = arr[4];
                ccs.IdentityType = arr[5];
                ccs.IdentityNo = arr[6];
                ccs.State = arr[7];
                ccs.StartDate = arr[8];
                ccs.EndDate = arr[9];
                ccs.CertificateNumber = arr[10];
                ccs.WorkHospitalName = arr[11];
                ccs.ProfessionalType = arr[12];
                // Nurse rows have no range or level columns, so column 13 holds the technical
                // position. Doctor rows use columns 13, 14 and 15.
                ccs.ProfessionalRang = isNurse ? "" : arr[13];
                ccs.ProfessionalLevel = isNurse ? "" : arr[14];
                ccs.TechnicalPosition = isNurse ? arr[13] : arr[15];
                ccs.HospitalCode = Common.His.his.HospitalCode;
                ccs.IsNurse = isNurse;
                ccs.YlType = ID.ToString();

                // PyCode and WbCode are derived from the name column through PyWbCode.
                ccs.PyCode = PyWbCode.getPyCode(arr[3], 19);
                ccs.WbCode = PyWbCode.getWbCode(arr[3], 19);
                list.Add(ccs);
            }
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>
        /// 院内费别
        /// </summary>
        /// <param name="chargeType"></param>
        /// <returns></returns>
        private string GetChargeType(string chargeType)
        {
            // Only the exact strings "1" and "2" are mapped. Anything else, including null, gives
            // "99".
            if (string.Equals(chargeType, "1"))//自费
                return "1";//自费
            else if (string.Equals(chargeType, "2"))//省医保
                return "03";//省医保
            return "99";
        }

        /// <summary>
        /// 医疗收费类型
        /// </summary>
        /// <param name="typeCode"></param>
        /// <returns></returns>
        private string GetYpType(string typeCode)
        {
            var zyyp = "1,2,3,4,5,6,7";
            var zcyp = "101,102,103,104,105,106,107,108,109,201,202";
            // Matching is exact on the split entries, e.g. "102" returns "3", while "8", "1010" or
            // null fall through to "2".
            if (zyyp.Split(',').Contains(typeCode))//基药
                return "1";//药物为甲类药物
            else if (zcyp.Split(',').Contains(typeCode))//乙类药物
                return "3";//药物为乙类药物
            return "2";//药物为丙类药物

        }

        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            // This check runs outside the try, so the exception reaches the caller without the
            // wrapping below.
            if (list == null || list.Count == 0)
                throw new YBException("请传入目录对照上传信息", context);
            try
            {
                // One new GUID is shared by every item, so a single call forms one batch. The same
                // list instance is returned after being changed in place.
                string uploadBatchId = Guid.NewGuid().ToString();
                list.ForEach(mapping =>
                {
                    mapping.UploadBatchId = uploadBatchId;
                });
                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("异常" + ex.Message, context);
            }
        }
        //银海科技为省平台所以无需目录对照
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
                throw new YBException("请传入查询对照上传记录信息", context);
            try
            {
                // The result has the same count as the input, but each entry is a new default
                // YBXiangMuMapping with no fields copied from the query.
                List<YBXiangMuMapping> mappings = new List<YBXiangMuMapping>();
                list.ForEach(query =>
                {
                    YBXiangMuMapping mapping = new YBXiangMuMapping();
                    mappings.Add(mapping);
                });
                return mappings;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("异常" + ex.Message, context);
            }
        }

        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
                throw new YBException("请传入待删除的审核信息", context);
            try
            {
                // The lambda has no body, so the input list is returned unchanged.
                list.ForEach(mapping =>
                {
                   
                });
                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("异常" + ex.Message, context);
            }
        }


        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
                throw new YBException("请传入待删除的审核信息", context);
            // The list is stored on context under DeleteApplyList for later reading. There is no
            // try block here, so a failure in SetOutput propagates unwrapped.
            context.SetOutput(OutputProperty.DeleteApplyList, list);
            return list;
        }

        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList)
        {
            // Always returns null, whatever patient and prescriptions are passed in.
            return null;
        }


    }
}
