namespace RenneZa.His.MenZhen.Fragments
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using RenneZa.Admin;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Pagination;
    using RenneZa.Common.Prints;
    using RenneZa.Common.Util;
    using RenneZa.Controls;
    using RenneZa.His.Common;
    using RenneZa.His.Deal;
    using RenneZa.His.Exceptions;
    using RenneZa.His.Interface;
    using RenneZa.His.MenZhen.Dialog;
    using RenneZa.His.Models;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;
    using RenneZa.His.MenZhen.Extensions;
    using System.IO.Ports;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.MenZhen.ViewModel;
    using RenneZa.His.YiBao.Dialog;
    using RenneZa.His.YiBao.Model;
    using RenneZa.DocView.Entity;
    using RenneZa.Admin.Components;
    using RenneZa.Common.Prints.PrintJobs;
    using RenneZa.Common.Prints.Model;
    using AxGregn6Lib;
    using RenneZa.His.MenZhen.Dialog.Prints;
    using RenneZa.ThirdParty.Api.DouYinScan.Request;
    using RenneZa.Api.V2.Models.Dtos;
    using RenneZa.Printing;
    using RenneZa.Printing.Model;
    using RenneZa.His.YiBao.Components;
    using RenneZa.Api.V2.ViewModel.Connectors;
    using RenneZa.Api.V2.WebApi;
    using RenneZa.Api.V2.Models;
    using Microsoft.Win32;
    using RenneZa.ThirdParty.Api.TaiWan;                                    
    using RenneZa.His.MenZhen.Plugins;
    using RenneZa.Common.Button;
    using RenneZa.His.Enums;
    using RenneZa.His.Components;
    using RenneZa.His.MenZhen.Enums;
    using System.Windows.Controls;
    using RenneZa.ThirdParty.Api.NanfangJiancha.Dto;
    using RenneZa.ThirdParty.Api.NanfangJiancha;
    using RenneZa.His.MenZhen.Dialog.HeYi;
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
            // As an async void method, an exception escaping here would go unhandled instead of
            // reaching a caller, so every failure in the lookup chain is caught below and shown as
            // a warning.
            try
            {
                // Only the first tab does the health-code lookup; other tabs do nothing.
                if (TabIndex == 0)
                {
                    var result = await HealthCodeUtil.HealthCodeVerify("33010019910521254X");
                    // Runs only after verification completes, since it needs the verified code's
                    // ID; a null result throws here and ends in the catch.
                    var PatCaseKey = await HealthCodeUtil.FindGzHealthCodeCaseKey(result.GzCodeID, "M0176");
                    // A null or empty case key is treated as an invalid QR code.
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
                // Without a Messager, the error is dropped silently.
                Messager?.Warning(ex.Message);
            }
        }
    }
}
