using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.Common
{
    public partial class HisUtils
    {
#if false // repeats HisUtils.cs's fields, built there once
        private static List<object> DEPT_LIST;

        private static List<HisCache.CachedDoctor> DoctorList;
#endif

        public static async Task<DateTime> ServiceDateTime()
        {
            return DateTime.Now;
        }

        public static string Sha1Sign(string content, Encoding encode = null)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] bytes_in = (encode ?? Encoding.UTF8).GetBytes(content);
            byte[] bytes_out = sha1.ComputeHash(bytes_in);
            sha1.Dispose();
            return BitConverter.ToString(bytes_out);
        }

        public static string AesEncrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str))
                return null;
            Byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);
            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            ICryptoTransform cTransform = rm.CreateEncryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }


        public static int GetAgeByBirthdate(DateTime birthdate)
        {
            DateTime now = DateTime.Now;
            int age = now.Year - birthdate.Year;            
            if (now.Month < birthdate.Month || (now.Month == birthdate.Month && now.Day < birthdate.Day))
                age--;
            return age >= 0 ? age : 0;
        }


        /// <summary>
        ///     计算年月日算法
        /// </summary>
        /// <param name="dtBirth"></param>
        /// <returns></returns>
        public static string GetAgeInfoByBirthdate(DateTime dtBirth)
        {
            DateTime dtNow = DateTime.Now;

            //计算天数
            int days = dtNow.Day - dtBirth.Day;
            while (days < 0)
            {
                dtNow = dtNow.AddMonths(-1);
                days += DateTime.DaysInMonth(dtNow.Year, dtNow.Month);
            }

            //计算月数
            int months = dtNow.Month - dtBirth.Month;
            if (months < 0)
            {
                months += 12;
                dtNow = dtNow.AddYears(-1);
            }


            //计算周岁
            int years = dtNow.Year - dtBirth.Year;
            string ageText = "";
            if (years > 0)
            {
                ageText = years + "岁";
            }
            if (months > 0)
            {
                ageText += months + "月";
            }
            if (days > 0)
            {
                ageText += days + "天";
            }
            return ageText;
        }



        /// <summary>
        /// 提供领域对象的code，转为对应name
        /// </summary>
        public static string FindUseNameById(object idCode)
        {
            string id = idCode == null ? null : idCode.ToString();
            if (string.IsNullOrEmpty(id))
                return "";
            if (DoctorList == null)
                DoctorList = HisLocalCacheUtil.LoadDoctorList(His.his.HospitalCode);            
            var doctor = DoctorList.Find(x => x.Id.ToString() == id);
            if (doctor != null)
                return doctor.Name;
            return id; //找不到则打印Id;
        }

        /// <summary>
        /// 提供领域对象的code，转为对应的领域对象YBCode
        /// </summary>
        public static string FindDeptYBCodeById(object idCode)
        {
            string id = idCode == null ? null : idCode.ToString();
            if (string.IsNullOrWhiteSpace(id))
                return "";
            if (DEPT_LIST == null)
                DEPT_LIST = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            dynamic item = DEPT_LIST?.Find(x => ((dynamic)x).Id == id);
            if (item != null)
                return item.YBCode?.ToString();
            return id;
        }

        /// <summary>
        /// 提供领域对象的code，转为对应的领域对象YBName
        /// </summary>
        public static string FindDeptYBNameById(object idCode)
        {
            string id = idCode == null ? null : idCode.ToString();
            if (string.IsNullOrWhiteSpace(id))
                return "";
            if (DEPT_LIST == null)
                DEPT_LIST = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            dynamic item = DEPT_LIST?.Find(x => ((dynamic)x).Id == id);
            if (item != null)
                return item.YBName?.ToString();
            return id;
        }

        /// <summary>
        /// 提供领域对象的code，转为对应的领域对象Name
        /// </summary>
        public static string FindDeptNameById(object idCode)
        {
            string id = idCode == null ? null : idCode.ToString();
            if (string.IsNullOrWhiteSpace(id))
                return "";
            if (DEPT_LIST == null)
                DEPT_LIST = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            dynamic item = DEPT_LIST.Find(x => ((dynamic)x).Id == id);
            if (item != null)
                return item.Name?.ToString();
            return id;
        }

#if false // calls an API layer that stands nowhere in the project (Api.Query, Api.ZhuYuan.*, His.his.UserInfo/OrgName, HisWindow); `Api` here is the namespace RenneZa.His.Common.Api, so the method cannot bind; the program's copy is in HisUtils.PrintMap.cs
        /// <summary>
        /// 传入挂号Id
        /// </summary>
        public async static Task<Dictionary<string, object>> ZhuYuanPatientPrintMap(string registerId,
            DateTime date, int type = 0, object chuFangInfo = null)
        {
            string LoginYGName = His.his.UserInfo.用户名;
            dynamic register = await Api.Query(new
            {
                挂号ID = registerId
            });
            dynamic registerBind = await Api.ZhuYuan.QueryBinding(new
            {
                挂号ID = register.挂号ID,
            });

            Dictionary<string, object> map = new Dictionary<string, object>();
            //2021-02-24，院方要求出院证明的‘签发人’为此短时间内，拿到的最近一次查房的医生；
            dynamic inspect = null;
            try
            {
                var tempOut = await Api.ZhuYuan.PageInspect(1, int.MaxValue, new
                {
                    挂号ID = register.挂号ID,
                });
                var tempIns = (tempOut.Item2 as IEnumerable<dynamic>).OrderByDescending(x => x.开始时间).FirstOrDefault();
                if (tempIns != null && Convert.ToDateTime(tempIns.开始时间) > DateTime.Now.AddDays(-1))
                    inspect = tempIns;
            }
            catch (Exception exp) { }
            map["签发人"] = inspect == null ? registerBind.住院医师 : inspect.主治医师;

            map["医院"] = His.his.OrgName;
            map["姓名"] = register.姓名;
            map["病案号"] = register.病案号;
            map["床位"] = $"{register.科室_ID}-{registerBind.床位}";
            map["科室"] = registerBind.科室.科室名;
            map["性别"] = register.性别;
            map["联系电话"] = register.联系电话;
            map["电话"] = register.电话;
            map["联系人电话"] = register.联系人电话;
            map["联系人信息"] = $"{register.联系人} {register.联系人电话}";

            map["医保类型"] = register.医保类型;
            map["是否有医保"] = register.是否有医保? "是" : "否";
            map["身份证号码"] = register.证件号码;
            map["地址"] = register.地址;
            map["单位"] = register.单位;
            map["单位地址"] = register.单位地址;
            map["单位联系人"] = register.单位联系人;
            map["单位电话"] = register.单位联系电话;
            map["入院时间"] = register.入院时间.ToDateTime().ToString("yyyy-MM-dd");

            string[] insuranceTypes = ("" + (register.医保类型 ?? "")).Split(new string[] { ",", "，", "," }, StringSplitOptions.None);
            map["自费"] = "否";
            map["公费"] = "否";
            map["农合保"] = "否";
            map["低保"] = "否";
            map["军免"] = "否";
            map["市医保"] = "否";
            map["省医保"] = "否";
            foreach (string insuranceType in insuranceTypes)
            {
                switch (insuranceType)
                {
                    case "自费":
                        map["自费"] = "是";
                        break;
                    case "农合保":
                        map["农合保"] = "是";
                        break;
                    case "低保":
                        map["低保"] = "是";
                        break;
                    case "军免":
                        map["军免"] = "是";
                        break;
                    case "市医保":
                        map["市医保"] = "是";
                        break;
                    case "省医保":
                        map["省医保"] = "是";
                        break;
                }
            }
            switch (register.医保类型)
            {
                case "自费":
                    map["自费"] = "是";
                    break;
                case "公费":
                    map["公费"] = "是";
                    break;
                case "农合保":
                    map["农合保"] = "是";
                    break;
                case "低保":
                    map["低保"] = "是";
                    break;
                case "军免":
                    map["军免"] = "是";
                    break;
                case "市医保":
                    map["市医保"] = "是";
                    break;
                case "省医保":
                    map["省医保"] = "是";
                    break;
            }
            dynamic doctor = await Api.Query(new
            {
                ID = registerBind.住院医师_ID
            });
            map["倾填写人"] = doctor == null ? null : doctor.姓名;
            map["住院号"] = register.病人ID;
            map["挂号单号"] = register.挂号单号;
            map["日期"] = date.ToString("yyyy-MM-dd");
            map["病情日期"] = date.ToString("yyyy-MM-dd HH:mm:ss");
            map["医生"] = LoginYGName;
            map["身高"] = register.身高;
            map["体重"] = register.体重;
            map["年龄"] = register.年龄;
            map["过敏史"] = register.过敏史;
            map["婚姻状况"] = register.婚姻状况;
            map["民族"] = register.民族;
            map["职业"] = register.职业;
            map["文化程度"] = register.文化程度;
            map["性别名称"] = register.性别名称;
            map["单位性质"] = register.单位性质;
            map["出生年月"] = register.出生日期.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss");
            map["出生日期"] = register.出生日期;
            map["国籍"] = register.国籍;
            map["医疗证号"] = register.医疗证号;
            map["出生地"] = register.出生地;
            map["籍贯"] = register.籍贯;           
            map["病区"] = register.病区名称;
            map["邮编"] = register.邮编;
            map["职务"] = register.职务;
            map["病情"] = register.病情;
            map["医师签名"] = LoginYGName;
            map["入院诊断"] = register.入院初步诊断;
            map["备注"] = register.备注;
            map["病史及治疗经过"] = register.病史记录;
            map["最后更新时间"] = $"{register.最后更新时间}";
            map["入院时间"] = $"{register.入院时间}";
            map["入院体温"] = $"{register.入院体温}";
            map["入院血压"] = $"{register.入院血压}";
            map["入院脉率"] = $"{register.入院脉率}";
            map["入院呼吸率"] = $"{register.入院呼吸率}";
            map["怀孕周"] = $"{register.怀孕周}";
            map["登记序号"] = $"{register.登记序号}";
            map["床位序号"] = $"{register.床位序号}";
            map["入院方式"] = $"{register.入院方式}";
            map["就诊科室"] = $"{register.就诊科室}";
            map["就诊科室ID"] = $"{register.就诊科室ID}";
            map["病区ID"] = $"{register.病区ID}";
            map["区域ID"] = $"{register.区域ID}";
            map["区域名称"] = $"{register.区域名称}";
            map["门诊号"] = $"{registerBind.门诊号}";
            map["病床ID"] = $"{registerBind.病床ID}";
            map["主管护士ID"] = $"{registerBind.主管护士ID}";
            map["主管医师ID"] = $"{registerBind.主管医师ID}";
            map["床位医生ID"] = $"{registerBind.床位医生ID}";
            map["主治医师ID"] = $"{registerBind.主治医师ID}";
            map["住院医师ID"] = $"{registerBind.住院医师ID}";
            map["手术幻灯"] = "";
            if (type == 0)
            {
                HisWindow.outHospitalProof = map;

                map["病情填写"] = "否";
                map["出院日期"] = date.ToString("yyyy-MM-dd HH:mm:ss");
                map["出院时间"] = date.ToString("yyyy-MM-dd HH:mm:ss");
                map["出院方式"] = "";//出院医嘱             
                map["死亡否"] = false;
                map["诊断结果"] = "";

                //查询本次住院的检验报告；
                var checkReports = await Api.ZhuYuan.SearchCheckReports(registerBind.住院号,
                    DateTime.Now.AddDays(-90).ToString("yyyy-MM-dd"),
                    DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"),
                    registerBind.科室_ID.ToString());
                map["检验报告"] = checkReports.Item2 as IEnumerable<dynamic>;
                //2021-02-24，院方要求出院证明的‘签发人’为此短时间内，拿到的最近一次查房的医生；
                if (inspect != null)
                    map["出院诊断"] = new[] { inspect.诊断结果 };
            }
            return map;
        }
#endif
    }
}
