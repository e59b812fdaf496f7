/*
 * Converts a loosely typed local patient record into a JBXX record for the WeiNing interface. The
 * field names read from the input depend on buzType and type. Department, sex and certificate-type
 * names are then filled in from HIS lookups and cached dictionaries, and fixed card-type codes are
 * set. Any exception is shown to the user in a dialog instead of being thrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using RenneZa.His.Common;
using log4net;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using System.Windows.Forms;
using System.Linq;
using RenneZa.His.Common.HisCache;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    public partial class WnMCPlug : MCBase
    {

        /// <summary>
        /// 本地ICard信息转微宁信息
        /// 福州市健康服务云服务平台统一对外数据接口定义 (二)慢病门诊处方单（4401b-ccaa-0001-dev）接口规范
        /// </summary>
        /// <param name="patientInfo">本地患者ICard信息</param>
        /// <param name="type">info type</param>
        /// <param name="buzType"></param>
        /// <returns></returns>
        private JBXX getPatientInfo(dynamic patientInfo, int type = 0, int buzType = 0)
        {
            JBXX baseinfo = new JBXX();
            try
            {
                // buzType == 1 is checked before type, so a call with buzType 1 and type 1 reads
                // this branch's fields.
                if (buzType==1)
                {
                    baseinfo.HZID = patientInfo.extagr_data?.ToString();
                    baseinfo.KH = patientInfo.extagr_data?.ToString();
                    baseinfo.YNZJLXDM = patientInfo.certificateNo?.ToString();
                    baseinfo.ZJHM = patientInfo.idcard?.ToString();
                    baseinfo.XM = patientInfo.xm?.ToString();
                    baseinfo.YNXBDM = patientInfo.sex?.ToString();
                    // JZRQ is assigned directly without ToString, so it takes whatever runtime
                    // value the input field holds.
                    baseinfo.JZRQ = patientInfo.jzrq;
                    baseinfo.YNJZKSDM = patientInfo.blmanageno?.ToString();
                    baseinfo.JZLSH = patientInfo.extagr_data?.ToString();

                }
                else if ( type == 1)
                {
                    baseinfo.HZID = patientInfo.extagr_data?.ToString();
                    baseinfo.KH = patientInfo.extagr_data?.ToString();
                    baseinfo.YNZJLXDM = patientInfo.certificateTypeCode?.ToString();
                    baseinfo.ZJHM = patientInfo.certificateNumber?.ToString();
                    baseinfo.XM = patientInfo.patientName?.ToString();
                    baseinfo.YNXBDM = patientInfo.sex?.ToString();
                    baseinfo.JZRQ = patientInfo.visitDate;
                    baseinfo.YNJZKSDM = patientInfo.deptCode?.ToString();
                    baseinfo.JZLSH = patientInfo.visitNo?.ToString();
                }
                else
                {
                    // The default branch handles type 0 and any other value apart from 1.
                    baseinfo.HZID = patientInfo.blcode?.ToString();
                    baseinfo.KH = patientInfo.blcode?.ToString();
                    baseinfo.YNZJLXDM = patientInfo.certificateno?.ToString();
                    baseinfo.ZJHM = patientInfo.idcardno?.ToString();
                    baseinfo.XM = patientInfo.name?.ToString();
                    baseinfo.YNXBDM = patientInfo.sexcode?.ToString();
                    baseinfo.JZRQ = patientInfo.jzdate;
                    baseinfo.YNJZKSDM = patientInfo.deptid?.ToString();
                    baseinfo.JZLSH = patientInfo.jzlsh?.ToString();

                }

                // Both lookups run even when YNJZKSDM is null, which is the case when the input
                // lacks the department field.
                baseinfo.YNJZKSMC = HisUtils.FindDeptNameById(baseinfo.YNJZKSDM);
                baseinfo.JZKSDM = HisUtils.FindDeptYBCodeById(baseinfo.YNJZKSDM);
                // The indexer throws if the code is not a key in the dictionary, and ToDictionary
                // throws on duplicate Ids. The catch block then returns baseinfo with the later
                // fields still unset.
                if (baseinfo.YNXBDM != null) baseinfo.YNXBMC = HisLocalCacheUtil.LoadBaseDict("CD2006").ToDictionary(t => (dynamic)t.Id, t => t.Name)[baseinfo.YNXBDM];
                if (baseinfo.YNZJLXDM != null) baseinfo.YNZJLXMC = HisLocalCacheUtil.LoadBaseDict("CD0004").ToDictionary(t => (dynamic)t.Id, t => t.Name)[baseinfo.YNZJLXDM];
                // JZLXDM becomes "6" when buzType is 1 and "2" otherwise.
                baseinfo.JZLXDM = buzType == 1 ? "6" : "2";
                baseinfo.KLXDM = "01";
                baseinfo.YNKLXDM = "0100";
                baseinfo.YNKLXMC = "就诊卡";
                var res = ThirdDictUtils.getDictValueInfo("CD0004", baseinfo.YNZJLXDM);
                // If the third-party lookup returns null, ZJLXDM stays null.
                baseinfo.ZJLXDM = res?.code;
                // XBDM and JZKSMC reuse the local values unchanged rather than separately mapped
                // codes.
                baseinfo.XBDM = baseinfo.YNXBDM; baseinfo.JZKSMC = baseinfo.YNJZKSMC;
                baseinfo.SFZH = baseinfo.ZJHM;
            }
            catch (Exception e)
            {
                // The dialog only reports the error, and execution then falls through to return
                // the partially filled object.
                WdWinUtils.WinConfirm("系统异常" + e.Message + "", "异常信息");
            }
            return baseinfo;
        }
    }
}
