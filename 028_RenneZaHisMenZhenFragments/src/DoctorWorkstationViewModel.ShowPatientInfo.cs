#pragma warning disable 0618
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.Fragments.Surgery;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's ShowPatientInfo: nothing calls it; it names GetAge, YbTyGrxx01Api.YbQzCx, SurgeryApplyMgrFgm.LoadMy, which no part has
        private async void ShowPatientInfo(dynamic pateint)
        {
            if (pateint == null)
                return;

            // Without the type dictionary nothing is filled, and the previous patient's details
            // stay on screen.
            if (BrlxDict == null)
                return;

            // Keys are compared as strings, so a numeric key matches a string patient type.
            // FindIndex gives -1 when nothing matches.
            SelBrlxIndex = BrlxDict.ToList().FindIndex(i => Convert.ToString(i.Key) == Convert.ToString(pateint.BingRenLeiXing));

            YiLiaoZhenHao = pateint.JiuZhenHao;
            SickName = pateint.XingMing;
            SickAge = string.Format("{0}{1}", pateint.NianLing, GetAge(pateint.ChuShengRiQi.ToString()));
            SelSexIndex = SexDict.ToList().FindIndex(i => pateint.XingBieDaiMa.Equals(i.Key));
            LianXiRen = pateint.LianXiRen;
            LianXiDianHua = pateint.LianXiDianHua;
            LianXiDiZhi = pateint.LianXiDiZhi;
            SelZjlxIndex = ZjlxDict.ToList().FindIndex(i => i.Key.Equals(pateint.ZhengJianLeiXing));

            ZhenJianHaoMa = pateint.ZhengJianHaoMa;
            IsFuZhen = string.Equals(pateint.ShiFouFuZhen, "1");
            IsJiZhen = string.Equals(pateint.ShiFouJiZhen, "1");

            YiLiaoZhenHao = pateint.YiLiaoZhenHao;
            PatientInfoDatas = string.Format("{0} {1}{2}", pateint.XingMing, pateint.XingBie, string.IsNullOrEmpty(pateint.BeiZhu) ? "" : " " + pateint.BeiZhu);

            if (YBCommUtil.IsYbPatient((int)pateint.FeiYongLeiXing))
            {
                var logs = new List<object>();
                // This reads SelBrlxValue, so it must run after SelBrlxIndex is set above.
                var ybBasicInfo = await YbTyGrxx01Api.YbQzCx(pateint.ShenFenZhengHao.ToString(), ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, NumberUtil.ToLong(SelBrlxValue, 0L), 1);
                logs.Add(ybBasicInfo);

                PatientInfoDatas += $"\r\n{YBService.ShowPropertiesString((int)pateint.FeiYongLeiXing, logs, " ")}";
            }

            // This waits for the insurance query, so insured patients' surgery applications load
            // only after the service replies.
            SurgeryApplyControl?.LoadMy(long.Parse(pateint.BingRenId.ToString()));
        }
#endif
    }
}
#pragma warning restore 0618
