/*
 * Builds an audit request from a patient and their drug cost lines, registers the patient, and
 * hands everything to the smart-audit check, returning pass or fail. Each PwDrugDetail becomes a
 * loosely typed ExpandoObject row that shares one order number. The registration reply decides
 * whether the check runs at all. Any exception is turned into a yes/no prompt, so the caller
 * always gets a bool.
 */
using log4net; 
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.SmartAudit.Dao;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.Controls;
using System.Dynamic;
using RenneZa.Common.Util;
using System.Text;


namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    /// <summary>
    /// API实现层
    /// </summary>
    public partial class SmartAuditService
    {
        /// <summary>
        /// 调用智能审核进行智能审核
        /// </summary>
        public async Task<bool> CallSmartAuditByDyn(dynamic patientInfo, List<PwDrugDetail> yzCostList) {
            //审核状态：True-通过，False-不通过
            bool flag = true;
            // Everything up to the audit call runs inside this try, so a bad field or a failed
            // registration reaches the user prompt instead of the caller.
            try
            {
                //患者ID
                string ptId = patientInfo.Id;
                //患者姓名
                string ptName = patientInfo.Name;
                //医生ID
                string ptDoctorId = patientInfo.DoctorId + "";
                List<dynamic> pwDrugDetailList = new List<dynamic>();
                //订单号
                string oderId = SnowflakeTool.NextId().ToString(); ;
                // An empty yzCostList leaves pwDrugDetailList empty, but registration and the
                // audit call still go ahead.
                foreach (PwDrugDetail yzCost in yzCostList)
                {
                    //药品使用明细
                    dynamic pwDrugDetail = new ExpandoObject();
                    pwDrugDetail.PW_DRUG_ID = SnowflakeTool.NextId().ToString();  //药品ID
                    pwDrugDetail.PW_ORDER_ID = oderId; //订单号
                    pwDrugDetail.PW_ORDER_ITEM_ID = "";//订单项号
                    pwDrugDetail.PW_DRUG_TYPE_ID = "120";//药品类型120-药品；117-诊疗项目 同项目管理字典表GGXM001
                    pwDrugDetail.PW_ITEM_CATEGORY = "CATEGORY_CODE";
                    pwDrugDetail.PW_ITEM_CLASS = "CLASS_CODE";
                    pwDrugDetail.PW_ITEM_FLAG = "FLAG_CODE";
                    pwDrugDetail.PW_ITEM_CODE = yzCost.MedListCodg;//项目代码
                    pwDrugDetail.PW_ITEM_NAME = yzCost.DrugGenname;//项目名称
                    pwDrugDetail.PW_ITEM_DESC = "";
                    pwDrugDetail.PW_ITEM_SOURCE = "SOURCE_CODE";
                    pwDrugDetail.PW_ITEM_TYPE_ID = "120";
                    pwDrugDetail.PW_ITEM_EXT1 = "";
                    pwDrugDetail.PW_ITEM_EXT2 = "";
                    pwDrugDetail.PW_ITEM_EXT3 = "";
                    pwDrugDetail.PW_ITEM_EXT4 = "";
                    pwDrugDetail.PW_DRUG_CODE = yzCost.MedListCodg;//药品代码
                    pwDrugDetail.PW_DRUG_NAME = yzCost.DrugGenname;//药品名称
                    pwDrugDetail.PW_DRUG_FORM = yzCost.DrugDosForm;//药品剂型
                    pwDrugDetail.PW_DRUG_QUANTITY = yzCost.DrugCnt;//药品数量
                    // If DrugPric or DrugSumamt has no value, .Value throws and control jumps to
                    // the catch prompt. Math.Round defaults to banker's rounding, so 12.345m
                    // becomes 12.34, not 12.35.
                    pwDrugDetail.PW_DRUG_PRICE = Math.Round(yzCost.DrugPric.Value, 2);//药品单价
                    pwDrugDetail.PW_DRUG_AMOUNT = Math.Round(yzCost.DrugSumamt.Value, 2);//药品总价
                    pwDrugDetail.PW_DRUG_FREQUENCY = 0;//药品频率
                    pwDrugDetail.PW_DRUG_DURATION = 0;//药品持续时间
                    pwDrugDetail.PW_DRUG_SPEC = yzCost.DrugSpec;//药品规格
                    pwDrugDetail.PW_DRUG_UNIT = yzCost.DrugDosunt;//药品剂量单位
                    pwDrugDetail.PW_DRUG_START_TIME = DateTimeUtil.DateFormatString(yzCost.MedcBegntime, DateTimeUtil.DateFormatLong); //记录日期格式为2023-06-06 00:00:00
                    pwDrugDetail.PW_DRUG_END_TIME = null; //暂不提供，可以传None
                    pwDrugDetail.PW_DOCTOR_ID = ptDoctorId;  //医生ID
                    pwDrugDetail.PW_DOCTOR_NAME = "";
                    pwDrugDetail.PW_ROOM_ID = His.Common.His.his.DoctorIdString;
                    pwDrugDetail.PW_ROOM_NAME = "";
                    pwDrugDetail.PW_UPLOAD_TIME = null;//时间格式为2023-11-01 20:23:17
                    pwDrugDetail.PW_DRUG_FLAG = "FLAG_CODE";
                    pwDrugDetailList.Add(pwDrugDetail);
                }

                StringBuilder json = new StringBuilder();
                json.Append("'WS_SCGXGZJ'");
                //登记患者信息
                var re = await SmartAuditDao.MzSmartAuditRegisterInfo(ptName, ptId, json.ToString());
                dynamic serverResult = new ExpandoObject();
                serverResult.ObdResult = re.One<YbTyGrxx01>("ObdResult", true);
                // A missing ObdResult, or one whose StateMessage is empty, skips the audit and
                // counts as a pass.
                if (serverResult.ObdResult == null || string.IsNullOrEmpty(serverResult.ObdResult.StateMessage))
                {
                    return true;
                }
                // PatientInfo and MzDiagRecords come from the registration reply, while the drug
                // rows come from the loop above. All three are bundled so the audit call gets them
                // together.
                serverResult.PatientInfo = re.One<object>("PatientInfo", true);
                serverResult.PwDrugDetailList = pwDrugDetailList;
                serverResult.MzDiagRecords = re.List<MzDiagRecord>("MzDiagRecords", true);
                flag = Interface.SmartAuditInterface(patientInfo, serverResult);
            }
            catch (Exception ex)
            {
                // The user's answer becomes the result: confirming returns true so saving
                // continues, and declining returns false.
                flag = WdWinUtils.WinConfirm("调用审核接口异常 原因：" + ex.Message + "是否继续保存并提交?", "提示");
            }
            return flag;
        }
    }
}
