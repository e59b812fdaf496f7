/*
 * Builds and sends one medical-insurance case upload for each patient loaded from the given
 * registration ids. QueryPatients fills this.Models, which the loop then reads, so it must run
 * first. For each patient the loop turns the case's diagnoses, surgeries, costs, transfer
 * indicators and, for most hospitals, attachments into request objects. A patient is skipped when
 * it has no case, when a diagnosis check fails (a message box is shown), or when CreatePreCost
 * returns false. Each upload is started without waiting for its result, and OnButtonChanged runs
 * in that upload's Finally callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 确定按钮被点击
        /// </summary>
        public void OnOkClicked(string[] regIds)
        {
            // 查询病人列表
                this.QueryPatients(regIds);
                // 医院医生字典
                List<CachedDoctor> hospDoctorList = HisCacheUtil.GetHosDocCache();

                //提取地区编码
                string ybAreaCode = YBManager.Client.YbAreaCode;
                // A null area code stays null, so the Guiyang comparison below is made against
                // null.
                if (ybAreaCode != null)
                {
                    // Keeps the first CODE_YBAREACODE_LENGTH characters and appends "0000";
                    // Substring throws if the code is shorter than that length.
                    ybAreaCode = ybAreaCode.Substring(0, YbConstants.CODE_YBAREACODE_LENGTH) + "0000";
                }

                foreach (PatientModel p in this.Models)
                {
                    if (p.Case == null)
                    {
                        continue;
                    }
                    //省医保病案参数
                    Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
                    // If two properties share a Code, the later one's ValueCode replaces the
                    // earlier one.
                    new PatientCaseDAO().GetYbCostProperty(p.Hospital, p.Reg.Id).ForEach(delegate(YbZyJsxx02 prop)
                    {
                        ybCostProperties[prop.Code] = prop.ValueCode;
                    });
                    // 转换调用医保接口需要的输入参数
                    YBBasicInfo caseInfo = new YBBasicInfo();
                    // 医保就诊类型, 0: 门诊挂号, 1: 急诊, 2：住院
                    caseInfo.Type = "2";
                    // 将外部数据中的诊断信息数据转换成服务端接口要求的数据结构
                    List<YBDiagnosis> diagnoses = new List<YBDiagnosis>();
                    // An empty string means the patient has passed the diagnosis checks; any other
                    // text makes the patient be skipped after the loop.
                    string zdError = "";
                    /*诊断分类（医保侧），
                     * 0（其他）
                     * 1（门诊慢性病）必须通过此项，才会有医保特殊病统计表上报数据，否则无法上报
                     * 2（门诊特定病）
                     * 3（住院）
                     * 4（生育）
                     */

                    List<YbZyJsxx02> diagList = ZyManager.GetInter().GetYbZyJsxx02List(p.Hospital.Code, p.Case.Id, "YB_CUSTOM_MICKYE_DIA");
                    for (int i = 0; i < p.DiagnosisModel.RealCount; i++)
                    {
                        TabRowData trd = p.DiagnosisModel.GetRow(i);
                        YBDiagnosis diag = new YBDiagnosis();
                        diag.Code = trd.GetCell(DiagnosisInfo.DIAG_CODE);
                        diag.Name = trd.GetCell(DiagnosisInfo.DIAG_NAME);
                        
                        //诊断分类
                        diag.DiaCat = 3;
                        // Only the first custom diagnosis entry is read; a ValueCode of "1" puts
                        // every diagnosis of this patient in category 1 instead of 3.
                        if(diagList.Count > 0)
                        {
                            if (diagList[0].ValueCode=="1")
                            {
                                
                                diag.DiaCat = 1;

                            }
                        }
                       
                        // SortNo is one-based and follows row order, so row 0 becomes 1.
                        diag.SortNo = i + 1;
                        // Only the first character of the admission condition is sent. An empty
                        // cell is sent as it is.
                        string admCon = trd.GetCell(DiagnosisInfo.DIAG_ADM_CON);
                        diag.AdmCondition = string.IsNullOrEmpty(admCon) ? admCon : admCon.Substring(0, 1);
                        // For the Guiyang county area only, a diagnosis with an empty name is
                        // accepted only when its code is in YbIchItemCache.
                        if (ybAreaCode == YbAreaCodes.GUIYANG_XIAN)
                        {
                            if (string.IsNullOrEmpty(diag.Name))
                            {
                                if (YbIchItemCache.Instance().Get(diag.Code) == null)
                                {
                                    zdError = "诊断名称不可为空，请重新点击【维护】按钮！";
                                    // Stops reading rows; the partly filled diagnosis list is
                                    // dropped because the patient is skipped below.
                                    break;
                                }
                            }
                        }
                        diagnoses.Add(diag);
                    }
                    // The message is shown once for each failing patient, and the remaining
                    // patients are still processed.
                    if (!string.IsNullOrEmpty(zdError))
                    {
                        MessageBox.Show(zdError);
                        continue;
                    }
                    //操作
                    bool isMainSurgery = true;
                    List<YBSurgery> surgeries = new List<YBSurgery>();
                    // Surgeries keep the order of p.Surgerys; only the first one is marked as the
                    // main surgery.
                    foreach (PatientSurgeryRecModel s in p.Surgerys)
                    {
                        YBSurgery surgery = new YBSurgery();
                        // The insurance code and name are used when present; an empty one falls
                        // back to the hospital's own value.
                        surgery.Code = (string.IsNullOrEmpty(s.YbCode)) ? s.Code : s.YbCode;
                        surgery.Name = (string.IsNullOrEmpty(s.YbName)) ? s.Name : s.YbName;
                        surgery.Date = s.SurgeryDate;
                        surgery.Type = isMainSurgery ? "1" : "2";//手术类型：1=主要手术，2=其他手术
                        surgery.DoctorName = s.Doctor;
                        //因为医保手术主要医生ID必传（已确认），因此这里需要医院和医保医生信息表通过人名关联后取id
                        foreach (var item in UserMap)
                        {
                            // Looks up the insurance doctor id by an exact, ordinal match on the
                            // doctor's name; the first match wins, and with no match DoctorId is
                            // not set.
                            if (string.Equals(item.Value, s.Doctor))
                            {
                                surgery.DoctorId = item.Key;
                                break;
                            }
                        }
                        surgery.AnesthesiaType = s.AnesthesiaType;//麻醉方式
                        surgery.AnesthesiaDoctorName = s.AnesthesiaDoctor;//麻醉医师
                        //因为医保手术主要医生ID必传（已确认），因此这里需要医院和医保医生信息表通过人名关联后取id
                        foreach (var item in UserMap)
                        {
                            // Same lookup for the anesthetist; with no matching name,
                            // AnesthesiaDoctorId is not set.
                            if (string.Equals(item.Value, s.AnesthesiaDoctor))
                            {
                                surgery.AnesthesiaDoctorId = item.Key;
                                break;
                            }
                        }
                        surgeries.Add(surgery);
                        isMainSurgery = false;
                    }

                    // 转换明细列表
                    YBCostList costList = this.GetItemList(p);
                    caseInfo.CostList = costList;

                    // Runs before the upload; a false result skips this patient, and no message is
                    // shown here.
                    bool costSuccess = this.CreatePreCost(p, costList);
                    if (costSuccess == false)
                    {
                        continue;
                    }
                    // Only an empty-string Suffix skips the conversion; a null Suffix still goes
                    // on to ConvertHisCase.
                    if (p.Suffix != "")
                    {
                        //转换成业务订单编号
                        caseInfo.TempId = this.ConvertHisCase(p);
                    }
                    // A second request object that carries the patient details, while caseInfo
                    // carries the costs and temp id.
                    YBBasicInfo ybBasicInfo = new YBBasicInfo();
                    ybBasicInfo.CostList = costList;
                    ybBasicInfo.Diagnoses = diagnoses;
                    ybBasicInfo.InNum = this.GetInhNoByPatientCase(p);
                    ybBasicInfo.MedType = "41";
                    ybBasicInfo.Type = "2";
                    // Defaults to the current time and is replaced by the registration's MedTime
                    // when registration info exists.
                    ybBasicInfo.Date = DateTime.Now;
                    if (p.registInfo != null)
                    {
                        ybBasicInfo.Date = p.registInfo.MedTime;
                    }
                    ybBasicInfo.Surgerys = surgeries;
                    YBExtInfoManager.SetExtInfo(ybBasicInfo, p);

                    //转入
                    ybBasicInfo.TransInIndi = this.GetInTransInd(p);

                    //转出
                    ybBasicInfo.TransOutIndi = this.GetOutTransInd(p);

                    /*图片数据 JSON 数组 黔东南，思南，铜仁不给上传*/
                    if (this.Hospital.Code != YbAreaCodes.QIANDONGNAN_ZHOU &&
                        this.Hospital.Code != YbAreaCodes.SINAN_XIAN &&
                        this.Hospital.Code != YbAreaCodes.TONGREN_SHI &&
                        this.Hospital.Code !=  YbAreaCodes.ZUNYI_SHI_HUICHUAN_QU)
                    {
                        // Attachments are added unless the hospital code equals one of the four
                        // listed area codes; this check uses this.Hospital.Code, not the shortened
                        // area code.
                        this.GetAttachment(p, ybBasicInfo);
                    }


                    // bill wraps caseInfo and is then stored in caseInfo.BillParam, so caseInfo
                    // holds a bill built from caseInfo itself.
                    YBParamBill bill = new YBParamBill(caseInfo);

                    YBParam param = new YBParam(ybBasicInfo);
                    // 病案首页
                    caseInfo.BillParam = bill;
                    // 患者基本信息
                    caseInfo.PersonParam = param;
                    // 医保交易名
                    caseInfo.TradeName = YBConstants.TRADE_YB_ZY_BINGAN_UPLOAD;
                    // The upload is not awaited, so the loop moves on to the next patient at once.
                    var def = YBManager.Client.UploadCaseHomeToYB(caseInfo);
                    def.Finally(delegate ()
                    {
                        // Runs once for every upload that was started, after that upload's result
                        // arrives.
                        this.OnButtonChanged();
                    });

                }
        }
    }
}
