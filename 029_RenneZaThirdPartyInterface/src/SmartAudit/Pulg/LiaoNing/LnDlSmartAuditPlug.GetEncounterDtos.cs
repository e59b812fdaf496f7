/*
 * Builds one FsiEncounterDtos for an audit request out of the dynamic patient, visit, fee-detail
 * and diagnosis inputs, tagging the encounter and each diagnosis with the caller's trigScen and
 * infno. Institution fields come from the shared global His.Common.His.his settings rather than
 * from the arguments. The mzOrZy switch picks how diagnosis records are read. Order entries come
 * from GetOrderDtos. MedfeeSumamt is the decimal sum of every detail's total_amt, which requires
 * dateilLst to be a List<dynamic>; for example, 12.50 and 7.50 give "20.00".
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net.NetworkInformation;

using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Plug.LiaoNing;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// 获取就诊交易信息
        /// </summary>
        /// <param name="ybPatientInfo"></param>
        /// <param name="jiuZhenInfo"></param>
        /// <param name="dateilLst"></param>
        /// <param name="diagRecLst"></param>
        /// <param name="trigScen"></param>
        /// <param name="infno"></param>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        private FsiEncounterDtos GetEncounterDtos(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst, dynamic diagRecLst, string trigScen, string infno, int mzOrZy)
        {
            var fsiEncounterDtos = new FsiEncounterDtos();

            // The status is concatenated with "" before comparing, so only a value whose text is
            // exactly "0" gives OutSetlFlag "0". Any other value gives "1".
            fsiEncounterDtos.OutSetlFlag =
                string.Equals(ybPatientInfo.mdtrt_stas + "", "0") ? "0" : "1";

            // RegTime is reused below as the diagnosis date in the mzOrZy == 1 branch, so both
            // dates always match for that path.
            fsiEncounterDtos.AdmDate = DateTimeUtil.GetDateTime(jiuZhenInfo.RegTime).ToString(DateTimeUtil.DateFormatLong);
            fsiEncounterDtos.DscgDeptName =
                RenneZa.His.Common.HisUtils.FindDeptNameById(jiuZhenInfo.DeptId?.ToString());
            // A new HuaXinYbPlug is created for each mapping, here and for the admission
            // department. The null-conditional passes null when DeptId is null.
            fsiEncounterDtos.DscgDeptCodg =
                new HuaXinYbPlug().GetDeptCode(jiuZhenInfo.DeptId?.ToString());
            // CardNo goes through NumberUtil.ToInt before ToString, so the value is sent as an
            // integer's text.
            fsiEncounterDtos.SetlTotlnum = NumberUtil.ToInt(jiuZhenInfo.CardNo).ToString();

            fsiEncounterDtos.DscgDate = DateTimeUtil.GetDateTime(jiuZhenInfo.OutTime).ToString(DateTimeUtil.DateFormatLong);
            fsiEncounterDtos.Wardno = GetString(jiuZhenInfo.WbltNo);
            fsiEncounterDtos.MdtrtId = GetString(jiuZhenInfo.MdtrtId);
            fsiEncounterDtos.AdmDeptName = RenneZa.His.Common.HisUtils.FindDeptNameById(jiuZhenInfo.InDeptId?.ToString());
            fsiEncounterDtos.AdmDeptCodg = new HuaXinYbPlug().GetDeptCode(jiuZhenInfo.InDeptId?.ToString());

            fsiEncounterDtos.TrigScen = trigScen;

            fsiEncounterDtos.OwnpayAmt = NumberUtil.ToDecimal(jiuZhenInfo.JsFwdjTcJe).ToString();

            fsiEncounterDtos.FsiOperationDtos = new List<object>();

            // Only the stored value "10" is remapped, to "1". Every other value is sent unchanged.
            fsiEncounterDtos.MedinsType = His.Common.His.his.MedinsTypeValue == "10" ? "1" : His.Common.His.his.MedinsTypeValue;
            fsiEncounterDtos.MedinsName = His.Common.His.his.PointOrgName;
            fsiEncounterDtos.MedMdtrtType = jiuZhenInfo.MedMdtrtType;//医疗类别

            fsiEncounterDtos.HifpPayamt = NumberUtil.ToDecimal(jiuZhenInfo.JsTcDte06).ToString();//医保基金支付金额
            fsiEncounterDtos.MaAmt = NumberUtil.ToDecimal(jiuZhenInfo.JsTcJe).ToString(); //医疗救助金额
            fsiEncounterDtos.DscgMainDiseName = GetString(jiuZhenInfo.MainDiag); //出院主诊断名称

            fsiEncounterDtos.DscgMainDiseCodg = GetString(jiuZhenInfo.MainDiagCode); //出院主诊断代码
            fsiEncounterDtos.MedinsAdmdvs = His.Common.His.his.YBCenterCode;
            fsiEncounterDtos.Infno = infno;
            fsiEncounterDtos.AcctPayamt = NumberUtil.ToDecimal(jiuZhenInfo.JsFwdjZh).ToString(); //帐户支付金额
            fsiEncounterDtos.MedType = GetMedType(GetString(jiuZhenInfo.MedType)); //病种
            var diagnoseDtoList = new List<DiagnoseDto>();

            // Each record is numbered in order from 1, and InoutDiseType is fixed at "1".
            // MaindiseFlag is "1" only when Ord is 1. For example, records with Ord 1, 2, 3 get
            // DiseId "1", "2", "3" and flags "1", "0", "0".
            if (mzOrZy == 1)
            {
                var index = 1;
                foreach (dynamic diag in diagRecLst)
                {
                    // The cast throws if an item is not an MzDiagRecord, which aborts building the
                    // whole encounter.
                    var mid = (MzDiagRecord)diag;
                    var diagnoseDto = new DiagnoseDto();
                    diagnoseDto.DiseId = index.ToString();

                    diagnoseDto.InoutDiseType = "1";
                    diagnoseDto.MaindiseFlag = mid.Ord.ToString() + "" == "1" ? "1" : "0";
                    diagnoseDto.DiasSrtNo = mid.Ord.ToString();
                    diagnoseDto.DiseCodg = mid.Icd;
                    diagnoseDto.DiseName = mid.IcdName;
                    diagnoseDto.DiseDate = DateTimeUtil.GetDateTime(jiuZhenInfo.RegTime).ToString(DateTimeUtil.DateFormatLong); //诊断时间
                    diagnoseDto.Infno = infno;
                    diagnoseDto.TrigScen = trigScen;
                    diagnoseDtoList.Add(diagnoseDto);

                    index++;
                }
            }

            else
            {
                // Every other mzOrZy value copies the diagnosis fields as given, with no
                // renumbering or flag derivation. The date comes from InTime instead of RegTime.
                foreach (var diag in diagRecLst)
                {
                    var diagnoseDto = new DiagnoseDto();
                    diagnoseDto.DiseId = diag.DiseId;
                    diagnoseDto.InoutDiseType = diag.InoutDiseType;
                    diagnoseDto.MaindiseFlag = diag.MaindiseFlag;
                    diagnoseDto.DiasSrtNo = diag.DiasSrtNo;
                    diagnoseDto.DiseCodg = diag.DiseCodg;
                    diagnoseDto.DiseName = diag.DiseName;
                    diagnoseDto.DiseDate = DateTimeUtil.GetDateTime(jiuZhenInfo.InTime).ToString(DateTimeUtil.DateFormatLong); //诊断时间
                    diagnoseDto.Infno = infno;
                    diagnoseDto.TrigScen = trigScen;
                    diagnoseDtoList.Add(diagnoseDto);
                }
            }
            fsiEncounterDtos.FsiDiagnoseDtos = diagnoseDtoList;


            fsiEncounterDtos.Insutype = GetString(ybPatientInfo.insutype); //险种类型

            // dateilLst feeds both the order list here and the fee total computed further down.
            fsiEncounterDtos.FsiOrderDtos = GetOrderDtos(dateilLst, trigScen, infno);

            fsiEncounterDtos.DrCodg = RenneZa.His.Common.HisUtils.FindJobNumberById(jiuZhenInfo.Doctor?.ToString()); //住院医师编码

            fsiEncounterDtos.SelfpayAmt = NumberUtil.ToDecimal(jiuZhenInfo.JsZfy).ToString(); //个人自费金额

            fsiEncounterDtos.ReimFlag = GetString(jiuZhenInfo.ReimFlag);

            //根据明细计算医疗费总额
            fsiEncounterDtos.MedfeeSumamt = ((List<dynamic>)dateilLst).Select(r => (decimal)r.total_amt).Sum(r => r).ToString();

            fsiEncounterDtos.MedinsLv = GetMedinsLv();

            // MedinsId, MedinsName, MedinsAdmdvs and MedinsType are read from the same global
            // settings object, so every encounter built in the process carries the same
            // institution values.
            fsiEncounterDtos.MedinsId = His.Common.His.his.PointOrgCode;

            fsiEncounterDtos.WardareaCodg = GetString(jiuZhenInfo.BedAreaCode);//病床区域code

            fsiEncounterDtos.Bedno = GetString(jiuZhenInfo.BedNo);

            fsiEncounterDtos.MatnStas = jiuZhenInfo.MatnStas; //孕产状态

            // FsiOperationDtos is still the empty list set earlier, since nothing in this method
            // adds operations.
            return fsiEncounterDtos;
        }


    }
}
