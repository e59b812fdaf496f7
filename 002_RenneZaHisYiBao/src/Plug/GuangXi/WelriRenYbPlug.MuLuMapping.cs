using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using log4net;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using System.Runtime.CompilerServices;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
        public static readonly int ID;
        #endif
        #if false // repeat: context is built from WelriRenYbPlug.cs
        YBContext context;
        #endif

        #if false // repeat: astr_jyctl_xml is built from WelriRenYbPlug.cs
        static string astr_jyctl_xml;
        #endif
        #if false // repeat: astr_jysr_xml is built from WelriRenYbPlug.cs
        static string astr_jysr_xml;
        #endif
        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
        static string inputFormatA;
        #endif
        
        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            // An empty or null list is rejected before any service call is made.
            if (list == null || list.Count == 0)
            {
                throw new YBException(_YBReturnCode.Upload_YB_Parame_Null.THIS_TEXT, context);
            }
            try
            {
                UploadMappingUpdater updater = new UploadMappingUpdater();
                //信息类别	 5.1.8中心药品目录对照上传
                //业务控制字段
                Dictionary<string, object> input = context.Input;
                // The control XML is rebuilt from the context on every call, which overwrites the
                // static field shared by all instances.
                astr_jyctl_xml = GetAstrJyctlXml(context, input);//只有从系统参数表取出相关信息
                StringBuilder ab_jysr_xml = new StringBuilder(500);
                ab_jysr_xml.Append("<DATASET  name=\"DS_DYSC\">");
                foreach (YBXiangMuMapping mapping in list)
                {
                    ab_jysr_xml.Append("<ROW>");
                    //中心编码
                    ab_jysr_xml.Append("<COL name=\"zxdm\">").Append(mapping.Code).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"zxmc\">").Append(mapping.Name).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.LocalHospitalCertificate + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"sfdj\">").Append(mapping.YBCode).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"dw\">").Append(mapping.YBName).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"ybdm\">").Append(mapping.YBType).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"sfdj\">").Append(mapping.Price).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.YBOrgNo + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.CenterOrgNo + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"dw\">").Append(mapping.Unit).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.CenterCommonDescription + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"cd_pzwh\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.RecordNo + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.MedicalInsuranceFormula + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.ProductionName + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.ProductionEnglishName + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.ProductionDrugban + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.SpecificationName + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.SpecificationBanben + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.ProductionSafetyNo + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.ActiveIngredientClass + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.BasicDrugFlag + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"by1\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"sy_gg\">").Append(mapping.Spec).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"cd_pzwh\">").Append(mapping.Producer).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"by2\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"by3\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"by4\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"by5\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"dw\">").Append(mapping.PZWH).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.DrugflagExt2Name + "\">").Append("").Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.DrugflagExt3Name + "\">").Append(mapping.JiXing).Append("</COL>");
                    ab_jysr_xml.Append("</ROW>");

                }
                ab_jysr_xml.Append("</DATASET>");
                // The DATASET text fills the {0} placeholder of inputFormatA. Values are appended
                // as they are, without XML escaping.
                astr_jysr_xml = string.Format(inputFormatA, ab_jysr_xml.ToString());

                string as_sr_xml = "";
                YBException errorInfo = null;
                // CallSvr returns its error instead of throwing. The exchange is logged before the
                // error is rethrown, so failed requests are logged too.
                errorInfo = CallSvr(context, "0100", "5.1.8", astr_jyctl_xml, astr_jysr_xml, ref as_sr_xml);
                YBLogger.Log(ID, "目录上传", astr_jysr_xml, as_sr_xml);
                if (errorInfo != null)
                {
                    throw errorInfo;
                }

                //加载夹答的XML数据 
                XElement xml = XElement.Parse(as_sr_xml.ToString());
                // A reply without a yylsh element throws a NullReferenceException here, which the
                // general catch wraps as a YBException. The batch number is copied onto every
                // mapping in the list.
                updater.uploadBatchId = xml.Element("yylsh").Value;
                // Mappings are updated only after the whole batch was accepted, so when the call
                // fails none of them change.
                list.ForEach(updater.ApplyMapping);
                return list;
            }
            catch (YBException)
            {
                // YBExceptions pass through unchanged. Only other exceptions are recorded on the
                // context and wrapped with the interface message.
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("医保金蝶接口错误！" + ex.Message, context);
            }

        }
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException(_YBReturnCode.Upload_YB_Parame_Null.THIS_TEXT, context);
            }
            try
            {

                //信息类别	5.1.9查询对照审核结果
                //业务控制字段
                Dictionary<string, object> input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, input);//只有从系统参数表取出相关信息

                string txtFIleFullPath = "";
                // GetTempFileName creates an empty file and returns its path. The path goes to the
                // service in the filename column, and the audit results are read back from that
                // file after the call.
                txtFIleFullPath = Path.GetTempFileName();
                StringBuilder ab_jysr_xml = new StringBuilder(500);

                ab_jysr_xml.Append("<COL name=\"zxdm\">").Append("").Append("</COL>");
                ab_jysr_xml.Append("<COL name=\"filename\">").Append(txtFIleFullPath).Append("</COL>");
                astr_jysr_xml = string.Format(inputFormatA, ab_jysr_xml.ToString());

                string as_sr_xml = "";
                YBException errorInfo = null;
                errorInfo = CallSvr(context, "0100", "5.1.9", astr_jyctl_xml, astr_jysr_xml, ref as_sr_xml);
                YBLogger.Log(ID, "查询中心上传的目录对照结果", astr_jysr_xml, as_sr_xml);
                if (errorInfo != null)
                {
                    throw errorInfo;
                }


                //加载夹答的XML数据 
                List<YBXiangMuMapping> uploadResult = new List<YBXiangMuMapping>();
                // Encoding.Default is the machine's ANSI code page, so the file is decoded the
                // same way on every call from this machine.
                var dataList = File.ReadLines(txtFIleFullPath, Encoding.Default);
                foreach (var c in dataList)
                {
                    if (string.IsNullOrEmpty(c)) continue;
                    // Each line has tab-separated fields: code, audit date, audit result, apply
                    // date, upload id, and an optional remark. Lines with fewer than five fields,
                    // or with result "0", are skipped. Result "1" or "3" maps to Status "2" and
                    // any other result to "3". For example, "X1\td\t3\ta\t77" gives Code X1,
                    // UploadId 77, Status "2".
                    string[] arr = c.Split('\t');
                    //第四个为中心返回数据时间，第五个为uploadid
                    if (arr.Length >= 5 && !"0".Equals(arr[2]))
                        uploadResult.Add(new YBXiangMuMapping
                        {
                            Code = arr[0],
                            AuditDate = arr[1],
                            AuditResult = arr[2],
                            ApplyDate = arr[3],
                            UploadId = arr[4],
                            AuditRemark = arr.Length > 5 ? arr[5] : "",//审核时备注可以没有
                            Status = "1".Equals(arr[2]) || "3".Equals(arr[2]) ? "2" : "3"
                        });
                }
                return uploadResult;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("医保金蝶接口错误！" + ex.Message, context);
            }


        }

        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException(_YBReturnCode.DeleteAuditMuLu.THIS_TEXT, context);
            }
            try
            {
                //信息类别	 5.1.10删除对照审核结果
                //业务控制字段
                Dictionary<string, object> input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, input);//只有从系统参数表取出相关信息

                StringBuilder ab_jysr_xml = new StringBuilder(500);
                ab_jysr_xml.Append("<DATASET  name=\"DS_DYSC\">");
                foreach (YBXiangMuMapping mapping in list)
                {
                    ab_jysr_xml.Append("<ROW>");
                    // Column contents differ from the upload. Here zxdm and zxmc take YBCode and
                    // YBName, and the hospital Code goes under HospitalGeneralCode.
                    ab_jysr_xml.Append("<COL name=\"zxdm\">").Append(mapping.YBCode).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"zxmc\">").Append(mapping.YBName).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.HospitalGeneralCode + "\">").Append(mapping.Code).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"ybdm\">").Append(mapping.YBType).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"" + YBKEY.Name + "\">").Append(mapping.Name).Append("</COL>");
                    ab_jysr_xml.Append("</ROW>");
                }
                ab_jysr_xml.Append("</DATASET>");
                astr_jysr_xml = string.Format(inputFormatA, ab_jysr_xml.ToString());

                string as_sr_xml = "";
                YBException errorInfo = null;
                errorInfo = CallSvr(context, "0100", "5.1.10", astr_jyctl_xml, astr_jysr_xml, ref as_sr_xml);
                YBLogger.Log(ID, "删除医保目录上传的对照关系", astr_jysr_xml, as_sr_xml);
                if (errorInfo != null)
                {
                    throw errorInfo;
                }
                string yylsh = XElement.Parse(as_sr_xml.ToString()).Element("yylsh").Value;


                // Statuses change only after the service accepted the whole batch, and all items
                // change together.
                list.ForEach(DelegateCache.Instance.SetMappingStatus);
                return list;
            }
            catch (YBException)
            {
            
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("医保金蝶接口错误！" + ex.Message, context);
            }


        }

        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException(_YBReturnCode.DeleteApplyList.THIS_TEXT, context);
            }
            var ret = new System.Collections.Generic.List<YBXiangMuMapping>();
            try
            {
                //信息类别	 5.1.11删除使用申请对照关系
                //业务控制字段
                Dictionary<string, object> input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, input);//只有从系统参数表取出相关信息

                StringBuilder ab_jysr_xml = new StringBuilder(500);
                foreach (var item in list)
                {
                    // Clears the builder so each request carries only the current item's two
                    // columns. Each item gets its own 5.1.11 call.
                    ab_jysr_xml.Length = 0;

                    // shzt carries the UploadId, which QueryUploadMuLuMapping fills from the fifth
                    // field of the audit result file.
                    ab_jysr_xml.Append("<COL name=\"shzt\">").Append(item.UploadId).Append("</COL>");
                    ab_jysr_xml.Append("<COL name=\"zxdm\">").Append(item.Code).Append("</COL>");
                    astr_jysr_xml = string.Format(inputFormatA, ab_jysr_xml.ToString());

                    String as_sr_xml = "";
                    var errorInfo  = CallSvr(context, "0100", "5.1.11", astr_jyctl_xml, astr_jysr_xml, ref as_sr_xml);
                    YBLogger.Log(ID, "删除医保审核通过的对照关系", astr_jysr_xml, as_sr_xml);
                    // A service error for one item is not thrown. That item is left out of the
                    // result and the loop goes on with the rest.
                    if (errorInfo == null)
                    {
                       ret.Add(item);
                    }
                }
                return ret;
               
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("医保金蝶接口错误！" + ex.Message, context);
            }
            finally
            {
                // Runs on every exit, including exceptions, so the caller always receives the
                // items whose deletion the service accepted, even if a later item throws.
                context.SetOutput(OutputProperty.DeleteApplyList, ret);
            }


        }
    }
}
