/*
 * Verifies a health code and, when it resolves to a patient case key, loads that patient for
 * settlement in the outpatient charging view; failures reach the user only as warnings through
 * Messager.
 */
namespace RenneZa.His.MenZhen.Fragments
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using RenneZa.Admin;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.Controls;
    using RenneZa.His.Common;
    using RenneZa.His.Models;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;
    using System.IO.Ports;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.MenZhen.ViewModel;
    using RenneZa.His.YiBao.Model;
    using Microsoft.Win32;
    using System.Windows.Controls;
    using RenneZa.ThirdParty.Api.GzHealthCode.Request;
    using RenneZa.ThirdParty.Api.GzHealthCode;
    using RenneZa.ThirdParty.Api.GzHealthCode.Response;
    using Newtonsoft.Json;

    /// <summary>
    /// 门诊收费
    /// </summary>
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 健康码校验并加载结算病人
        /// </summary>
        async void Init()
        {
            // Init is async void, so callers cannot await it; this catch keeps a failed
            // verification or lookup from escaping and shows its message instead.
            try
            {
                // Only tab 0 runs the check; on any other tab Init does nothing.
                if (TabIndex == 0)
                {
                    var result = await HealthCodeUtil.HealthCodeVerify("33010019910521254X");
                    // The verified code's GzCodeID is turned into a case key; a null or empty key
                    // means no patient matched.
                    var PatCaseKey = await HealthCodeUtil.FindGzHealthCodeCaseKey(result.GzCodeID, "M0176");
                    if (!string.IsNullOrEmpty(PatCaseKey))
                    {
                        await LoadSettlementPatient(0, PatCaseKey);
                    }
                    else
                    {
                        Messager?.Warning("无效二维码!");
                    }
                }
            }
            catch (System.Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
    }
}
