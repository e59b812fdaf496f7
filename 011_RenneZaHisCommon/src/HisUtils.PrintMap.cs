using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.Common
{
    public partial class HisUtils
    {
        /// <summary>
        /// 传入挂号Id: the patient's registration and bed, as the inpatient prints (day cost, fee list) read them.
        /// The keys are those of the other version's copy in HisUtils.ZhuYuanPatientPrintMap.cs; the values come from the program's
        /// registration record. type 0 adds the discharge keys.
        /// </summary>
        public async static Task<Dictionary<string, object>> ZhuYuanPatientPrintMap(string registerId,
            DateTime date, int type = 0, object chuFangInfo = null)
        {
            string loginName = His.his.UserName;
            var register = await ZyRegisterInfoApi.FindZyInfoById(registerId);

            Dictionary<string, object> map = new Dictionary<string, object>();
            map["签发人"] = register.ZyDoctorName;
            map["医院"] = His.his.HospitalName;
            map["姓名"] = register.Name;
            map["病案号"] = register.ZyCode;
            map["床位"] = $"{register.EnterDeptId}-{register.BedNo}";
            map["科室"] = register.EnterDeptName;
            map["性别"] = register.Sex;
            map["性别名称"] = register.SexName;
            map["联系电话"] = register.Telephone;
            map["电话"] = register.Telephone;
            map["医保类型"] = register.MedicalTypeName;
            map["身份证号码"] = register.IdNo;
            map["入院时间"] = register.EnterTime.ToString("yyyy-MM-dd HH:mm:ss");

            string medicalType = register.MedicalTypeName ?? "";
            var types = new List<string>(medicalType.Split(new string[] { ",", "，" }, StringSplitOptions.None)) { medicalType };
            foreach (string key in new[] { "自费", "公费", "农合保", "低保", "军免", "市医保", "省医保" })
                map[key] = types.Contains(key) ? "是" : "否";

            map["倾填写人"] = register.ZyDoctorName;
            map["住院号"] = register.ZyCode;
            map["挂号单号"] = register.RegisterId;
            map["日期"] = date.ToString("yyyy-MM-dd");
            map["病情日期"] = date.ToString("yyyy-MM-dd HH:mm:ss");
            map["医生"] = loginName;
            map["年龄"] = register.AgeInfo;
            map["过敏史"] = register.AllergyMedicine;
            map["病情"] = register.BingQingName;
            map["医师签名"] = loginName;
            map["入院诊断"] = register.EnterDiagName;
            map["床位序号"] = $"{register.BedNumber}";
            map["主管护士ID"] = register.BedNurseId;
            map["住院医师ID"] = register.ZyDoctorId;
            map["手术幻灯"] = "";
            if (type == 0)
            {
                map["病情填写"] = "否";
                map["出院日期"] = date.ToString("yyyy-MM-dd HH:mm:ss");
                map["出院时间"] = date.ToString("yyyy-MM-dd HH:mm:ss");
                map["出院方式"] = "";
                map["死亡否"] = false;
                map["诊断结果"] = "";
            }
            return map;
        }
    }
}
