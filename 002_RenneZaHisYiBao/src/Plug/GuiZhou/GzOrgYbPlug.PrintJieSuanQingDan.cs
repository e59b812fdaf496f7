using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : Interface.YBBase
    {
#if false // repeat: context is built from GzOrgYbPlug.QueryZhuYuanCostDetail.cs
        protected YBContext context;
#endif

        internal void PrintJieSuanQingDan(YBUploadCostDetail detail)
        {
            try
            {
                YBException exception = null;
                string result = null;
                string method = "";

                //获取医保患者信息
                context.Messager?.ShowLoading("获取医保患者信息");
                dynamic caseInfo = detail.CaseInfo;
                dynamic fixmedins_code = caseInfo.fixmedins_code;
                dynamic fixmedins_name = caseInfo.fixmedins_name;
                dynamic mdtrt_id = caseInfo.mdtrt_id;


                string patientName = context[AttachOptions.PatientName]?.ToString();
                string patientCode = context[AttachOptions.PatientCode]?.ToString();
                // A missing IsDownload value makes this unboxing throw, which the general catch
                // wraps into a YBException.
                bool isDownload = (bool)context[AttachOptions.IsDownload];
                string title = $"{patientName}的费用清单报告单";

                dynamic ipt_otp_no = "" + fixmedins_code + "" + fixmedins_name + "" + mdtrt_id + "" + fixmedins_code + "" + mdtrt_id + "";

                Dictionary<string, object> clinic_params =
                new Dictionary<string, object>() {
                    { "ipt_otp_no",ipt_otp_no},
                    { "used_flag",true}
                };

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["output"] = clinic_params;

                exception = null;
                result = null;
                method = "2002";
                // CallService reports failure by returning the exception rather than throwing, so
                // it must be checked before result is parsed.
                exception = CallService(context, method, "住院费用清单明细查询", parameters, ref result);
                if (exception != null)
                {
                    throw exception;
                }
                // The reply nests "output" twice: the outer object carries returncode and
                // err_message, and its inner "output" carries the Base64 PDF in pdfsrc.
                JObject resultObject = JsonConvert.DeserializeObject<JObject>(result).Value<JObject>("output");
                if (resultObject.Value<int>("returncode") != 0)
                {
                    string resultstring = resultObject.Value<string>("err_message");
                    throw new YBException("获取医保住院费用清单明细查询失败：" + resultstring, context);
                }

                byte[] pdfBytes = Convert.FromBase64String(
                    resultObject.Value<JObject>("output").Value<string>("pdfsrc")
                );



                // 临时保存路径
                var pdfPath = System.IO.Path.GetTempFileName();
                // GetTempFileName has already created an empty file, which this overwrites; the
                // file is left in place for the print window to use.
                File.WriteAllBytes(pdfPath, pdfBytes);

                context.Messager?.ShowLoading("文件已生成，地址为" + pdfPath);

                // 在UI线程中创建并显示对话框 
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Dispatcher.Invoke blocks until the dialog call returns on the UI thread.
                    RenneZa.His.Common.Util.Pdf.WdPdfViewer.OpenPdfViewer(title, pdfPath);
                });
            }
            catch (YBException)
            {
                // Rethrown as is so service errors are not wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the context because only its message goes into
                // the new YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
            finally
            {
                context.Messager?.ShowLoading(null);
            }
        }


    }
}
