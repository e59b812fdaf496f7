/*
 * Uploads a patient's examination requests through the native XTFW_JKHS call and reports whether
 * the platform accepted them. PostJCItems builds one XML request: a cached login block under
 * BaseInfo, then under BusiData the patient info, either admission info or an outpatient visit
 * block, and one JCXX fragment per list item. The reply is parsed into CHSS, whose STATUS decides
 * the boolean result. Failures show a confirm dialog before false is returned.
 */
using Microsoft.Win32;
using System;
using System.Text;
using System.Runtime.InteropServices;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.BribeFen;
using System.Windows;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing;
using RenneZa.Api.V2;
using RenneZa.Controls;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    /// <summary>
    /// 卫宁医共体插件
    /// </summary>
    public partial class WnMCPlug : MCBase
    {
        /// <summary>
        /// Returns true only when a request was sent and the reply's STATUS is not "-1"; buzType 1
        /// means inpatient, and any other value follows the outpatient path.
        /// </summary>
        public override bool PostJCItems(dynamic patient, dynamic jcList, int buzType = 0)
        {
            // A null patient or an empty list returns false before any login XML is built or any
            // call is made.
            if (patient == null || jcList.Count == null || jcList.Count == 0)
            {
                return false;
            }
            try
            {
                // Only buzType 1 picks the inpatient request code; 0, 2 or any other value sends
                // CODE_JCXX.
                var reqCode = buzType == 1 ? WnBuzCode.CODE_JCXX_ZY : WnBuzCode.CODE_JCXX;//检查申请接口编码
                var msg = "";
                if (string.IsNullOrWhiteSpace(LoginXML))
                {
                    // LoginXML is built once, with namespaces stripped, and is reused by later
                    // calls while it stays non-blank.
                    LoginXML = XmlHelper.RemoveXMLNamespaces(XmlHelper.Serialize(getLoginInfo(), false));
                }

                string Check_ApplyInfo = getPatientInfoXML(patient, 0, buzType);
                string modelXml = "";
                string modelXml2 = "";
                if (buzType == 1)
                {//住院申请是必填：申请入院号、病区代码、床位号、申请人及 申请时间
                    // Only one of modelXml and modelXml2 gets filled, so the request body carries
                    // either the admission block or the visit block, never both.
                    modelXml2 = getAdmissionInfoXML(patient);
                }
                else
                {
                    var itemInfo = new MZJZXX();
                    // The visit block is an MZJZXX serialized with none of its fields set.
                    modelXml = getXMLstr(itemInfo);
                }
                var checkItem = "";
                if (buzType == 1)
                {
                    foreach (var item in jcList)
                    {
                        var jcItem = new JCXX();

                        // Inpatient items take their serial number from PName, while outpatient
                        // items use id.
                        jcItem.JCLSH = item.PName?.ToString();
                        jcItem.JCYNXMDM = item.XmCode;
                        jcItem.JCXMMC = item.BodyName;
                        jcItem.JCPTZXXMDM = "";
                        jcItem.HRXMDM = "";
                        jcItem.HRXMMC = "";
                        // The amount is unit price times quantity, read from Price here and from
                        // UnitPrice on the outpatient path; for example Price 12.5 and Num 2 give
                        // 25.
                        jcItem.XMJE = (decimal)(item.Price * item.Num);
                        jcItem.SQSJ = item.Date;
                        jcItem.JCBWDM = "";
                        jcItem.JCBWMC = "";
                        jcItem.SQYLJGDM = His.Common.His.his.YBHospitalCode;
                        jcItem.SQYLJGMC = His.Common.His.his.YBName;
                        jcItem.YNSQKSBM = item.DeptId?.ToString();
                        // Department name, insurance code and insurance name are all looked up
                        // from the same DeptId string, so a null DeptId feeds null into all three
                        // lookups.
                        jcItem.YNSQKSMC = HisUtils.FindDeptNameById(jcItem.YNSQKSBM);
                        jcItem.SQKSDM = HisUtils.FindDeptYBCodeById(jcItem.YNSQKSBM);
                        jcItem.SQKSMC = HisUtils.FindDeptYBNameById(jcItem.YNSQKSBM);
                        jcItem.SQYSGH = userId;
                        jcItem.SQYSXM = His.Common.His.his.UserName.ToString();
                        // Item fragments are appended in list order with no enclosing element, so
                        // they sit directly inside BusiData.
                        checkItem += getXMLstr(jcItem);
                    }
                }
                else
                {
                    foreach (var item in jcList)
                    {
                        var jcItem = new JCXX();
                        jcItem.JCLSH = item.id;
                        jcItem.JCYNXMDM = item.XmCode;
                        jcItem.JCXMMC = item.BodyName;

                        jcItem.JCPTZXXMDM = "";
                        jcItem.HRXMDM = "";
                        jcItem.HRXMMC = "";
                        jcItem.XMJE = (decimal)(item.UnitPrice * item.Num);
                        jcItem.SQSJ = item.Date;
                        jcItem.JCBWDM = "";
                        jcItem.JCBWMC = "";
                        jcItem.SQYLJGDM = His.Common.His.his.YBHospitalCode;
                        jcItem.SQYLJGMC = His.Common.His.his.YBName;
                        jcItem.YNSQKSBM = item.DeptId?.ToString();
                        jcItem.YNSQKSMC = HisUtils.FindDeptNameById(jcItem.YNSQKSBM);
                        jcItem.SQKSDM = HisUtils.FindDeptYBCodeById(jcItem.YNSQKSBM);
                        jcItem.SQKSMC = HisUtils.FindDeptYBNameById(jcItem.YNSQKSBM);
                        jcItem.SQYSGH = userId;
                        jcItem.SQYSXM = His.Common.His.his.UserName.ToString();

                        checkItem += getXMLstr(jcItem);
                    }
                }
                if (buzType == 1)
                {
                    // Element order is patient info, then admission info, then the items.
                    msg = "<Request><BaseInfo>" + LoginXML + "</BaseInfo>" +
                    "<BusiData>" + Check_ApplyInfo + modelXml2 + checkItem + "</BusiData></Request>";
                }
                else
                {
                    msg = "<Request><BaseInfo>" + LoginXML + "</BaseInfo>" +
                    "<BusiData>" + Check_ApplyInfo + modelXml + checkItem + "</BusiData></Request>";
                }


                // The request code and message go to the native function as StringBuilders, and
                // the returned pointer is read as an ANSI string before deserializing.
                CHSS model = XmlHelper.Deserialize<CHSS>(Marshal.PtrToStringAnsi(XTFW_JKHS(new StringBuilder(reqCode), new StringBuilder(msg))));
                // A STATUS of "-1" shows a warning and returns false, so callers can tell this
                // failure from a successful upload.
                if (model.STATUS == "-1")
                {
                    WdWinUtils.WinConfirm("医保平台登记失败!" + model.MSG + "，无法在医保上传检查项目，请及时电话联系医保中心!", "成功");
                    return false;
                }
                // Any STATUS other than "-1", including an empty one, counts as success.
                return true;
            }
            catch (Exception e)
            {
                // Any exception lands here. The method shows the confirm dialog and then returns
                // false.
                WdWinUtils.WinConfirm("登记失败：" + e.Message + "，无法在医保上传检查项目，请及时电话联系医保中心!", "成功");
                return false;
            }
        }
    }
}
