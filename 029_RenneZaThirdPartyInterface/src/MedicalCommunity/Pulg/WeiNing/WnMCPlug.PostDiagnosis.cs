/*
 * Uploads an outpatient or inpatient patient's details, visit record and diagnoses to an external
 * service in a single call. It builds one XML request from cached login XML, patient XML, visit
 * XML and the diagnosis entries, then passes it to XTFW_JKHS with a business code chosen by
 * buzType. The reply is parsed as CHSS, and failures are reported to the user in confirm dialogs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    public partial class WnMCPlug : MCBase
    {
           /// <summary>
        /// 上传门（急）诊患者基本信息
        /// 上传门（急）诊患者就诊基本信息
        /// 上传门（急）诊患者诊断信息（门诊调用；单、多条，一条、多条均只需调用此方法）
        /// </summary>
        /// <param name="patient">患者信息</param>
        /// <param name="diagnosis">诊断信息</param>
        /// <param name="buzType">诊断类型0门诊1住院</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool PostDiagnosis(dynamic patient,dynamic diagnosis,int buzType=0)
        {
            // These checks run before the try, so an exception raised while reading
            // diagnosis.diagnosis is not caught here.
            if (patient == null || diagnosis.diagnosis == null || diagnosis.diagnosis == 0)
            {
                return false;
            }
            try
            {

                string methodName = buzType == 1 ? WnBuzCode.CODE_ZDXX_ZY: WnBuzCode.CODE_ZDXX;
                string xmlStr = "";
                // The login XML is built once and kept in LoginXML, so later uploads reuse it.
                if (string.IsNullOrWhiteSpace(LoginXML))
                {
                    DLSJ dlxx= getLoginInfo();
                    LoginXML = getXMLstr(dlxx);
                }
                String patientXml = getPatientInfoXML(patient, 1, buzType);
                String jzjbsjXML = "";

                if (buzType == 1)
                {
                    jzjbsjXML = getAdmissionInfoXML(patient);//住院
                }
                else
                {
                    // An outpatient visit is sent as a new MZJZXX whose fields this method never
                    // sets.
                    var outpatient= new MZJZXX();                          //门诊
                    jzjbsjXML = getXMLstr(outpatient);
                }

                List<ZDXX> diags= getZDXX(diagnosis, buzType);
                string zdxxXml = "";
                // Each diagnosis entry's XML is appended in list order; an empty list leaves the
                // diagnosis section empty.
                foreach (ZDXX item in diags) {
                    zdxxXml += getXMLstr(item);
                }

                if (buzType == 1)
                {
                    // The envelope holds the login XML, an empty yhqxzxx element, then grjbxx
                    // wrapping patient, visit and diagnosis XML in that order.
                    xmlStr = @"<?xml version='1.0' encoding='gb2312'?><Service><Input>" + LoginXML + @"<yhqxzxx /><grjbxx>" + patientXml + jzjbsjXML + zdxxXml + @"</grjbxx></Input></Service>";
                }
                else
                {
                    xmlStr = @"<?xml version='1.0' encoding='gb2312'?><Service><Input>" + LoginXML + @"<yhqxzxx /><grjbxx>" + patientXml + jzjbsjXML + zdxxXml + @"</grjbxx></Input></Service>";
                }

                // The native call returns a pointer, which is read back as an ANSI string.
                String retXML = Marshal.PtrToStringAnsi(XTFW_JKHS(new StringBuilder(methodName), new StringBuilder(xmlStr)));
                CHSS outxml = XmlHelper.Deserialize<CHSS>(retXML);
                // A STATUS of "100" only shows a dialog; the method still returns true afterwards.
                if (outxml.STATUS=="100"){
                    WdWinUtils.WinConfirm("http异常"+outxml.MSG+"操作终止", "错误");
                }

                return true;
            }
            catch (Exception e)
            {
                // The method returns whatever the confirm dialog returns, not a fixed false.
                return WdWinUtils.WinConfirm("操作发生错误"+ e.Message + "操作终止", "错误");
            }
        }

    }
}
