/*
 * Sends a batch of lab-test request items to an external service through the native XTFW_JKHS call
 * and reports the outcome. A cached login XML block, a patient block, an encounter block and one
 * JYXX block per item are joined into a single MsgReq envelope. buzType 1 chooses the inpatient
 * business code, the admission block and the inpatient field mapping. Any other value chooses the
 * outpatient path.
 */
using Newtonsoft.Json.Linq;
using BribeFen;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    public partial class WnMCPlug : MCBase
    {
        /// <summary>
        /// 检验申请公共交互接口
        /// </summary>
        /// <param name="patient">病人</param>
        /// <param name="jyList">检验项目</param>
        /// <param name="buzType">交互类别</param>
        /// <returns></returns>
        public override bool PostJYItems(object patient, object jyList, int buzType = 0)
        {
            // Casting to dynamic lets any collection exposing Count be accepted. A null patient, a
            // null list or an empty list returns false before any XML is built, and no dialog is
            // shown.
            if ((dynamic)patient == null || ((dynamic)jyList)?.Count == null || ((dynamic)jyList).Count == 0)
            {
                return false;
            }

            try
            {
                //卫宁交互需要区分检验还是住院检验
                string buzCode = buzType == 1 ? WnBuzCode.CODE_JYXX_ZY : WnBuzCode.CODE_JYXX;

                string xmlStr = "";
                // LoginXML is built only on first use and then reused by later calls on the same
                // instance.
                if (string.IsNullOrWhiteSpace(LoginXML))
                {
                    var model = getLoginInfo();
                    LoginXML = getXMLstr(model);
                }

                // The same patient block is built for both paths; buzType is passed through so it
                // can differ per path.
                string ItemsMaster = getPatientInfoXML((dynamic)patient, 0, buzType);
                string CYTXX = "";
                string HJXX = "";
                // Exactly one encounter block is filled. Inpatients get admission XML, and
                // outpatients get a freshly constructed MZJZXX serialized with its default values.
                if (buzType == 1)
                {
                    HJXX  = getAdmissionInfoXML((dynamic)patient);
                }
                else
                {
                    MZJZXX m = new MZJZXX();
                    CYTXX = getXMLstr(m);
                }
                string ItemsDetail = "";
                if (buzType == 1)
                {
                    // Inpatient mapping: the serial number comes from YZID, and the insurance
                    // charge code is left blank.
                    foreach (dynamic t in (dynamic)jyList)
                    {
                        JYXX jyxx = new JYXX();
                        jyxx.JYLSH = t.YZID?.ToString();
                        jyxx.JYYNSFDM = t.HOS_CODE?.ToString();
                        jyxx.JYSFXMMC = t.SAMPLE_TYPE?.ToString();
                        jyxx.JYYBSFDM = "";
                        jyxx.JYPTZXSFDM = "";
                        jyxx.JYYNZTDM = t.JYYNZTDM?.ToString();
                        // Both the status code and the status name are taken from JYYNZTDM.
                        jyxx.JYYNZTMC = t.JYYNZTDM?.ToString();
                        jyxx.HRXMDM = "";
                        jyxx.HRXMMC = "";
                        // The amount is unit price times quantity, e.g. XMDJ 12.5 and XMSL 2 give
                        // XMJE 25.
                        jyxx.XMJE = t.XMDJ * t.XMSL;
                        jyxx.SQSJ = t.SQSJ;
                        jyxx.SQYLJGDM = His.Common.His.his.YBHospitalCode;
                        jyxx.SQYLJGMC = His.Common.His.his.YBName;
                        jyxx.YNSQKSBM = t.SQKS?.ToString();
                        jyxx.YNSQKSMC = His.Common.His.his.DepartmentName;
                        // The requesting department comes from the logged-in session, not from the
                        // item, so every item in the batch carries the same department and doctor.
                        jyxx.SQKSDM = HisUtils.FindDeptYBCodeById(His.Common.His.his.DepartmentId);
                        jyxx.SQKSMC = HisUtils.FindDeptYBNameById(His.Common.His.his.DepartmentId);
                        jyxx.SQYSGH = userId;
                        jyxx.SQYSXM = His.Common.His.his.UserName;

                        // Item XML is concatenated in list order with no separator.
                        ItemsDetail += getXMLstr(jyxx);
                    }
                }
                else
                {
                    foreach (dynamic t in (dynamic)jyList)
                    {
                        JYXX jyxx = new JYXX();
                        // Outpatient mapping: the serial number comes from R3490, and the
                        // insurance charge code comes from YB_CODE.
                        jyxx.JYLSH = t.R3490?.ToString();
                        jyxx.JYYNSFDM = (string)t.HOS_CODE;
                        jyxx.JYSFXMMC = t.SAMPLE_TYPE;
                        jyxx.JYYBSFDM = t.YB_CODE?.ToString();
                        jyxx.JYPTZXSFDM = "";
                        jyxx.JYYNZTDM = t.JYYNZTDM?.ToString();
                        jyxx.JYYNZTMC = t.JYYNZTDM?.ToString();
                        jyxx.HRXMDM = "";
                        jyxx.HRXMMC = "";
                        jyxx.XMJE = t.XMDJ * t.XMSL;
                        jyxx.SQSJ = t.SQSJ;
                        jyxx.SQYLJGDM = His.Common.His.his.YBHospitalCode;
                        jyxx.SQYLJGMC = His.Common.His.his.YBName;
                        jyxx.YNSQKSBM = t.SQKS?.ToString();
                        jyxx.YNSQKSMC = His.Common.His.his.DepartmentName;
                        jyxx.SQKSDM = HisUtils.FindDeptYBCodeById(His.Common.His.his.DepartmentId);
                        jyxx.SQKSMC = HisUtils.FindDeptYBNameById(His.Common.His.his.DepartmentId);
                        jyxx.SQYSGH = userId;
                        jyxx.SQYSXM = His.Common.His.his.UserName;

                        ItemsDetail += getXMLstr(jyxx);
                    }
                }
                if (buzType == 1)
                {
                    // Envelope order: the login block, then inside req the patient, encounter and
                    // item blocks.
                    xmlStr = "<MsgReq>" + LoginXML + "<req>" + ItemsMaster + HJXX + ItemsDetail + "</req></MsgReq>";
                }
                else
                {
                    xmlStr = "<MsgReq>" + LoginXML + "<req>" + ItemsMaster + CYTXX + ItemsDetail + "</req></MsgReq>";
                }
                // The native call returns a pointer to an ANSI string. That string is converted,
                // then deserialized into CHSS.
                CHSS returnModel = Utils.XmlHelper.Deserialize<CHSS>(Marshal.PtrToStringAnsi(XTFW_JKHS(new StringBuilder(buzCode), new StringBuilder(xmlStr))));
                // A status of "999" only shows a dialog with the returned MSG. The method still
                // returns true afterwards.
                if (returnModel.STATUS == "999")
                {
                    WdWinUtils.WinConfirm("批量检验交互信息失败，原因：" + returnModel.MSG + "。请检查后再交互", "提示通知");
                }

                return true;
            }
            catch (Exception ex)
            {
                // On any exception the user is told and false is returned.
                WdWinUtils.WinConfirm("处理有问题：" + ex.Message + "。请检查后再交互", "提示通知");
                return false;
            }

        }
    }
}
