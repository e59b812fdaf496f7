using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.Calling.Core;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.Api.V2;
using System.Windows;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 医生工作站的视图
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
#if false // another version's SetInHospInfo: nothing calls it; it names ServiceRequestV2.AddQueryParameter, which no part has
        /// <summary>
        /// 获取用户住院申请信息
        /// </summary>
        internal async Task SetInHospInfo(dynamic patientInfo)
        {
            // Deposit and Enjoin are blanked before the request so the previous patient's values
            // are not shown while it is pending; ApplyTime and InWay keep theirs until the reply.
            Deposit = "";
            Enjoin = "";
            dynamic mzHzxx = patientInfo.MZhzxx14;
            var retValue = await ServiceRequestV2.Get("/MenZhen/qryInHospApply")
                .AddQueryParameter("hzszd", mzHzxx)
                .AddQueryParameter("yybm", RenneZa.His.Common.His.his.HospitalCode).GetAsync<MzInHospApplyRec>();
            if (retValue != null)
            {
                // Concatenating with "" turns Ysjj into text; a null Ysjj gives an empty string.
                Deposit = retValue.Ysjj + "";
                Enjoin = retValue.Dsysqywz;
                ApplyTime = retValue.Tjsj;
                InWay = retValue.Ryfs;
                IsHasZhuYuanShenQing = true;
            }
            else
            {
                // With no application every field becomes null, including the two blanked to ""
                // above.
                this.Deposit = null;
                this.Enjoin = null;
                this.ApplyTime = null;
                this.InWay = null;
                this.IsHasZhuYuanShenQing = false;
            }
        }
#endif
    }
}
