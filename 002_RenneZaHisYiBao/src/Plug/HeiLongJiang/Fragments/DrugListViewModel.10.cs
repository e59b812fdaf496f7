using System;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Models;
using RenneZa.His.YiBao.Plug.Sheared.YiBaoMgr;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Unit;
using RenneZa.Common.Constant;
using RenneZa.Controls.Models;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Core.Models;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Core.Commands;
using RenneZa.His.YiBao.Plug.MingNiao.Common;
using RenneZa.Common.Helper;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Plug.Sheared;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Async void command handler: everything sits inside the try because the caller cannot
        /// catch an escaping exception.
        /// </summary>
        private async void OnCommit(object obj)
        {
            try
            {
                // Thrown so the catch reports it as a failure.
                if (Patient == null)
                {
                    throw new Exception(@"无病人就诊医保信息");
                }
                var scParams = new Dictionary<string, object>
                {
                    {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                    { "admID", Patient.AdmID },
                    { "patientID", Patient.PatientID }
                };
                var result = await RaldaVioYbApi.UpdatePatientXiaoShouStatus(scParams);
                // The returned value overwrites the AdmID that was just sent, so any later commit
                // sends this new number.
                Patient.AdmID = result;
                ShowInfoMsg(@"医保处理成功");
            }
            catch (Exception ex)
            {
                ShowErrorMsg(@"医保处理失败：" + ex.Message, IconType.Error);
            }
        }
    }
}
