/*
 * Builds and sends prescription data as one XML request, and handles sign-in and sign-out with the
 * same service. PostPrescription joins a login block, patient info, either admission info (buzType
 * 1) or an outpatient visit block, the prescription detail blocks and platform info. It passes
 * that XML with a business code to XTFW_JKHS and reads the reply into CHSS. The login block is
 * kept in LoginXML and built only while it is blank. SignIn returns true without calling anything.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.BribeFen;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.ThirdParty.Interface.Utils;
using System.Net.Http;
using System.Net.Http.Headers;
using RenneZa.ThirdParty.Api;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    /// <summary>
    /// 区域医疗平台-crm3.0
    /// </summary>
    public partial class WnMCPlug : MCBase
    {
        /// <summary>
        /// 医生站-开具处方时调用
        /// patient和dictData是动态属性，需要提前序列化good
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="dictData"></param>
        /// <returns></returns>
        public override bool PostPrescription(dynamic patient, dynamic dictData, int buzType = 0)
        {
            // With no patient or an empty dictData, nothing is built or sent and the caller gets
            // false.
            if (patient == null || dictData.Count == null || dictData.Count == 0)
            {
                return false;
            }
            try
            {
                //业务功能代码(处方写入，保存后调用)                  
                string YWGNDM = buzType == 1 ? WnBuzCode.CODE_CFXX_ZY : WnBuzCode.CODE_CFXX;
                string YWXML = "", MZGHXMLstr = "", BRJBXXXMLstr = "";

                //登录信息标签
                if (string.IsNullOrWhiteSpace(LoginXML))
                {
                    // Built only on the first call while LoginXML is blank; later calls reuse the
                    // stored block.
                    DLSJ DLSJXML = getLoginInfo();
                    LoginXML = getXMLstr(DLSJXML);
                }

                //业务主要数据信息   
                string BRJBXX = getPatientInfoXML(patient, 0, buzType);

                #region 区分业务获取处方信息
                if (buzType == 1)
                {
                    BRJBXXXMLstr = getAdmissionInfoXML(patient);
                }
                else
                {
                    // The outpatient branch serializes a new MZJZXX whose fields are never set
                    // here.
                    MZJZXX MZJZXXXMLstr = new MZJZXX();
                    MZGHXMLstr = getXMLstr(MZJZXXXMLstr);
                }

                //获取处方明细--多条处方明细
                List<ZDXX> doctorAdvices = getZDXX(dictData["PresDetails"], buzType);
                string CFMXmxXMLstr = "";
                // Each detail is serialized and appended in list order; an empty list leaves this
                // part of the request empty.
                foreach (ZDXX med in doctorAdvices)
                {
                    CFMXmxXMLstr += getXMLstr(med);
                }
                #endregion

                //给平台提交信息
                string platformXML = getPrescriptionXML(dictData["HospPlatform"], patient, buzType);

                if (buzType == 1)
                {
                    // Blocks go in this order: login, SFYYJB flag 1, patient, admission, details,
                    // platform; the outpatient form below swaps in the visit block.
                    YWXML = "<Root>" + LoginXML + "<SFYYJB>1</SFYYJB>" + BRJBXX + BRJBXXXMLstr + CFMXmxXMLstr + platformXML + "</Root>";
                }
                else
                {
                    YWXML = "<Root>" + LoginXML + "<SFYYJB>1</SFYYJB>" + BRJBXX + MZGHXMLstr + CFMXmxXMLstr + platformXML + "</Root>";
                }

                // The service returns a pointer to an ANSI string, which is read and then
                // deserialized as a CHSS reply.
                CHSS RET_INFO = XmlHelper.Deserialize<CHSS>(Marshal.PtrToStringAnsi(XTFW_JKHS(new StringBuilder(YWGNDM), new StringBuilder(YWXML))));
                // A reported error only shows a dialog; the method still returns true.
                if (RET_INFO.STATUS == WebApiStatus.ERROR)
                {
                    WdWinUtils.WinConfirm("调用医保数据处方接口异常，原因：" + RET_INFO.MSG + "，请联系管理员。", "提示");
                }
                return true;
            }
            catch (Exception ex)
            {
                // The result is whatever WinConfirm returns for the exception dialog.
                return WdWinUtils.WinConfirm("调用数据接口异常，原因：" + ex.Message + "，请联系管理员。", "提示");
            }
        }

        /// <summary>
        /// 卫宁四川医疗机构统一交接口-签到功能
        /// </summary>
        public override bool SignIn()
        {
            //很多厂商已接入区域平台，因此无需进行数据上传，待和厂商沟通一致后进行操作。
            return true;//直接返回成功,按装置纳入的现状已对接
        }

        /// <summary>
        /// 四川医疗机构统一交接口-签退功能
        /// </summary>
        public override bool SignOut()
        {
            try
            {
                // Sign-out sends CODE_LOGOUT with empty business XML and no login block.
                CHSS RET_INFO = XmlHelper.Deserialize<CHSS>(Marshal.PtrToStringAnsi(XTFW_JKHS(new StringBuilder(WnBuzCode.CODE_LOGOUT), new StringBuilder(""))));
                if (RET_INFO.STATUS == WebApiStatus.ERROR)
                {
                    WdWinUtils.WinConfirm("调用医保数据签退接口异常，原因：" + RET_INFO.MSG + "，请联系管理员。", "提示");
                }
                // As in PostPrescription, true is returned even after an error reply.
                return true; ;
            }
            catch (Exception ex)
            {
                return WdWinUtils.WinConfirm("调用数据接口异常，原因：" + ex.Message + "，请联系管理员。", "提示");
            }
        }
    }
}
