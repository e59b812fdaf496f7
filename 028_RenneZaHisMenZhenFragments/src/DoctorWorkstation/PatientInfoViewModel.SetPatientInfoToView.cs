/*
 * Copies a dynamically typed patient record into this view model's bound properties, turning coded
 * fields into list indices, and reports any failure as a warning.
 */
using System;
using System.Linq;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Assignments run in order, so if one throws, those before it stay applied and the rest
        /// are skipped.
        /// </summary>
        private void SetPatientInfoToView(dynamic patientRecInfo)
        {
            try
            {
                SickName = patientRecInfo.SickName;
                SickAge = patientRecInfo.Age;
                // FindIndex yields -1 when no entry matches; the age unit matches on the
                // dictionary value, while the other lookups below match on the key.
                SelNldwIndex = NldwDict.ToList().FindIndex(kv => kv.Value == patientRecInfo.Nldw);
                SelSexIndex = SexDict.ToList().FindIndex(kv => kv.Key == patientRecInfo.SexId);
                SelZjlxIndex = ZjlxDict.ToList().FindIndex(kv => kv.Key == patientRecInfo.Zjlx);
                Zjhm = patientRecInfo.Sfzh;
                Lxr = patientRecInfo.Lxr;
                Jtdz = patientRecInfo.Jtdz;
                SelWorkUnit = patientRecInfo.Gzdw;
                Lxdh = patientRecInfo.Lxdh;
                NativePlace = patientRecInfo.Jg;
                SelHunYinIndex = HunYinDict.ToList().FindIndex(kv => kv.Key == patientRecInfo.HyCode);
                ChuLiYiJian = patientRecInfo.CfYj;
                ZhenDuanMiaoSu = patientRecInfo.ZhendaoMs;
                ZhuYaoZhengZhuang = patientRecInfo.Zhusu;
                BingShi = patientRecInfo.Jwdj;
                EthnicGroupCode = patientRecInfo.NationCode;
                SelZhiYeValue = patientRecInfo.CodeZhiye;
                // The occupation code is kept both as its raw value and as a list index.
                SelZhiYeIndex = ZhiYeDict.ToList().FindIndex(kv => kv.Key == patientRecInfo.CodeZhiye);
                GesoVal = patientRecInfo.Geso;
                JiWangShi = patientRecInfo.Jws;
                TiJian = patientRecInfo.TijianBh;
            }
            catch (Exception Ex)
            {
                // When Messager is null, the failure is swallowed without any message.
                this.Messager?.Warning(Ex.Message);
            }
        }
    }
}
