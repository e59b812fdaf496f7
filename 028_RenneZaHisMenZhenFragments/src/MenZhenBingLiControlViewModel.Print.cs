/*
 * Prints an outpatient medical record from the current patient and the values held by this view
 * model. Print first runs the guards: the patient, a non-empty diagnosis list and CheckICDList. It
 * then picks the report template and fills a dictionary keyed by label strings. The last step
 * looks up the department name from the cached department list and passes the template and
 * dictionary to ReportHelper.Print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using System.Windows.Threading;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenBingLiControlViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Each guard that fails shows a warning or defers to CheckICDList and returns before any
        /// report is built, so nothing prints.
        /// </summary>
        private void Print(object obj)
        {
            if (patientInfo == null)
            {
                Messager.Warning("请选择患者！");
                return;
            }
            if (this.ICDList == null || this.ICDList.Count == 0)
            {
                Messager.Warning("诊断信息不能为空！");
                return;
            }

            if (!this.CheckICDList())
                return;

            // The built-in report id is the default; a non-blank SYS_PA_100127 parameter replaces
            // it.
            var report = HisModule.HisReport(this.ModuleId, "311SD016", "");
            if (!string.IsNullOrWhiteSpace(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100127)))
            {
                report = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100127);
            }

            Dictionary<string, object> arg = new Dictionary<string, object>();

            // The guard above means the list is non-empty here, so the joined names always replace
            // IcdName.
            string zhenduan = patientInfo.IcdName;
            StringBuilder sbZhenduan = new StringBuilder();
            if (this.ICDList.Count > 0)
            {
                foreach (MzDiagRecord d in this.ICDList)
                {
                    // The comma goes before every name but the first, so names A and B join as
                    // "A,B".
                    if (sbZhenduan.Length > 0)
                    {
                        sbZhenduan.Append(',');
                    }
                    sbZhenduan.Append(d.IcdName);
                }
                zhenduan = sbZhenduan.ToString();
            }

            arg["挂号日期"] = patientInfo.VisitDate;
            arg["医院名称"] = Common.His.his.HospitalName;
            arg["患者姓名"] = patientInfo.PatientName;
            arg["性别"] = patientInfo.Gender;
            arg["年龄"] = patientInfo.Age;
            arg["联系方式"] = patientInfo.MobileNo;
            arg["病历号"] = patientInfo.PatientNo;
            // Both the record number and the visit number print the same PatientNo.
            arg["门诊号"] = patientInfo.PatientNo;
            arg["身份证号"] = patientInfo.IdCardNo;
            arg["住址"] = patientInfo.Address;
            arg["职业"] = patientInfo.Occupation;
            arg["民族"] = patientInfo.Nation;
            arg["婚姻"] = patientInfo.Marriage;
            arg["工作单位"] = patientInfo.WorkUnit;
            arg["费别"] = patientInfo.FeeType;
            arg["病史询问"] = this.BingShi;
            arg["主诉"] = this.ZhuSu;
            // The flag prints as 有 when set and 无 otherwise, and the allergy text follows
            // separately.
            arg["过敏史"] = this.IsGuoMingShi ? "有" : "无";
            arg["过敏"] = this.GuoMingShi;
            arg["体温"] = this.TiWen;
            arg["脉搏"] = this.MaiBo;
            arg["呼吸"] = this.HuXi;
            // The field holds high then low, e.g. XueYaGao 120 and XueYaDi 80 print as "120/80".
            arg["血压高"] = this.XueYaGao + "/" + this.XueYaDi;
            arg["平均血压"] = this.PingJunYa;
            arg["血糖"] = this.XueYang;
            arg["随机血糖"] = this.XueTang;
            arg["空腹血糖"] = this.CanHouXueTang;
            arg["体检"] = this.TiJian;
            arg["处理"] = this.ChuLi;
            arg["既往史"] = this.JiWangShi;
            arg["身高"] = this.ShenGao;
            arg["体重"] = this.TiZhong;
            arg["意识状态"] = this.YiShiZhuangTai;
            arg["心率"] = this.XinLv;
            arg["随机血糖值"] = this.SuiJiXueTang;
            arg["BMI"] = this.BMI;
            arg["右眼视力"] = this.YouYanShiLi;
            arg["右眼校正视力"] = this.YouYanJiaoZhengShiLi;
            arg["右眼眼压"] = this.YouYanYanYa;
            arg["左眼视力"] = this.ZuoYanShiLi;
            arg["左眼校正视力"] = this.ZuoYanJiaoZhengShiLi;
            arg["左眼眼压"] = this.ZuoYanYanYa;

            arg["诊断2"] = zhenduan;
            // ToDictionary throws if two cached departments share a DeptId. The indexer below
            // throws KeyNotFoundException if the patient's department is not in the cache.
            var departs = CommDataCache.AllDeptList.ToDictionary(k => k.DeptId, v => v.DeptName);
            arg["就诊科室"] = departs[patientInfo.DeptId.ToString()];
            arg["就诊医生"] = patientInfo.DoctorName;
            arg["诊断编码"] = patientInfo.IcdCode;
            ReportHelper.Print(report, arg);
        }
    }
}
