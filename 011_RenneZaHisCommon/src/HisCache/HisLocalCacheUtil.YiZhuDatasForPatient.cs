/*
 * Returns cached order entries for outpatient, Hj or inpatient use, optionally narrowed to those
 * whose age and sex columns fit the patient. The cache is reloaded first when offline or under
 * stock-control type 2, and a "3" in an entry column accepts any patient.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Common.HisCache {
    public partial class HisLocalCacheUtil {

        [MethodImpl(MethodImplOptions.NoInlining)]//强制方法不进行内联
        public static List<dynamic> YiZhuDatasForPatient(string mzOrZy, string patientAge, string patientSex) {
            if (IsOutLineRuning || (SysConstant.IsControlKuFang && SysConstant.ControlKuFangType == 2)) {
                YiZhuDataCache(mzOrZy);
            }


            List<dynamic> cacheDatas;
            // Any other mzOrZy value, including null, selects the inpatient list.
            if (Mz_Flag.Equals(mzOrZy)) {
                cacheDatas = MzYiZhuCacheDatas;
            } else if (Hj_Flag.Equals(mzOrZy)) {
                cacheDatas = MzHjYzCacheDatas;
            } else {
                cacheDatas = ZyYiZhuCacheDatas;
            }

            // An empty age skips filtering and returns the cached list itself rather than a copy.
            if (string.IsNullOrEmpty(patientAge) && string.IsNullOrEmpty(patientAge)) {
                return cacheDatas;
            }


            int intAge;
            bool isAgeInt = int.TryParse(patientAge, out intAge);
            int intSex;
            // A failed parse leaves zero, so an empty sex later maps to flag "3".
            bool isSexInt = int.TryParse(patientSex, out intSex);

            if (!string.IsNullOrEmpty(patientAge) && !isAgeInt) {
                throw new Exception("患者年龄传入非数字类型");
            }

            if (!string.IsNullOrEmpty(patientSex) && !isSexInt) {
                throw new Exception("患者性别传入非数字类型");
            }


            List<dynamic> retDatas = new List<dynamic>();
            foreach (var yizhu in cacheDatas) {
                string patientAgeFlag;
                // For example, age 10 gives "2", age 0 gives "3", and age 14 or more gives "1".
                if (intAge >= 14) {
                    patientAgeFlag = "1";//成人
                } else if (intAge == 0) {
                    patientAgeFlag = "3"; //婴幼儿
                } else {
                    patientAgeFlag = "2";//青少年
                }//0-新生儿; 1-成人; 2-青少年; 3-婴幼儿


                string patientSexFlag;
                if (intSex == 1) {
                    patientSexFlag = "1"; //男
                } else if (intSex == 2) {
                    patientSexFlag = "2";//女
                } else {
                    patientSexFlag = "3";//两性
                }


                // For example, age 10 and sex 2 give flags "2" and "2", so an entry with age "3"
                // and sex "2" is kept but one with age "1" is dropped.
                if (patientAgeFlag.Equals(yizhu.HISYIZHUKU_AGE) && patientSexFlag.Equals(yizhu.HISYIZHUKU_SEX)) {
                    retDatas.Add(yizhu);
                } else if (patientAgeFlag.Equals(yizhu.HISYIZHUKU_AGE) && "3".Equals(yizhu.HISYIZHUKU_SEX)) {
                    retDatas.Add(yizhu);
                } else if ("3".Equals(yizhu.HISYIZHUKU_AGE) && patientSexFlag.Equals(yizhu.HISYIZHUKU_SEX)) {
                    retDatas.Add(yizhu);
                } else if ("3".Equals(yizhu.HISYIZHUKU_AGE) && "3".Equals(yizhu.HISYIZHUKU_SEX)) {
                    retDatas.Add(yizhu);
                }

            }
            return retDatas;
        }

    }
}
