/*
 * Converts patient data into XML strings for the community platform with namespace declarations
 * removed. getPatientInfoXML builds a JBXX object through getPatientInfo and serializes it, while
 * getXMLstr serializes any object it is given. On an exception, both show a confirmation dialog
 * and return an empty string instead of throwing.
 */
using System;
using System.Windows;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    public partial class WnMCPlug : MCBase
    {
        /// <summary>
        /// 根据项目患者基本信息转化成社区平台所需的XML格式
        /// </summary>
        /// <param name="patientInfo">患者基本信息</param>
        /// <param name="type"></param>
        /// <param name="buzType">0 挂号 1出诊</param>
        /// <returns>社区平台所需的XMl格式</returns>
        private string getPatientInfoXML(dynamic patientInfo, int type = 0, int buzType = 0)
        {
            string XML = "";
            try
            {
                JBXX xml = new JBXX();
                //代表病人基本信息 
                xml = getPatientInfo(patientInfo, type, buzType);
                XML = XmlHelper.Serialize<JBXX>(xml, false).RemoveXMLNamespaces();
            }
            catch (Exception e)
            {
                WdWinUtils.WinConfirm("患者基本信息转化社区转化异常：" + e.Message + "请联系技术支持人员！", "异常");
                // Callers get the empty string here, so they must treat an empty result as a
                // failed conversion.
                return XML;
            }



            return XML;
        }



        #region 公共模块
        /// <summary>
        /// 返回XMl的转化字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string getXMLstr(dynamic data)
        {
            string requestXML = "";
            // Null input returns the empty string without showing a dialog.
            if (data == null) { return requestXML; }
            try
            {
                // The cast is needed because a dynamic argument makes the call result dynamic, and
                // extension methods such as RemoveXMLNamespaces cannot be called on a dynamic
                // value.
                requestXML = ((string)XmlHelper.Serialize(data)).RemoveXMLNamespaces();
            }
            catch (Exception e)
            {
                WdWinUtils.WinConfirm("XML转化XML字符串异常：" + e.Message + "请联系技术支持人员！", "异常");
                return requestXML;
            }


            return requestXML;
        }
        #endregion



        public WnMCPlug()
        {
        }

    }


}
