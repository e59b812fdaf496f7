using RenneZa.Admin.Routine;
using RenneZa.Admin.Fragments;
using RenneZa.His.Common;

using RenneZa.ThirdParty.Api.Services;
using RenneZa.ThirdParty.Api.Help;
using RenneZa.His.Views;
using RenneZa.Common;
using System.Windows.Controls;
using RenneZa.His.Controller;
using RenneZa.His.ViewModel;
using RenneZa.Api.V2.Client;
using static RenneZa.Api.V2.Entity.MedicalRecords;
using RenneZa.His.Models;
using RenneZa.Api.V2.Entity;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.ThirdParty.Interface;
using RenneZa.Api.V2.Entity.EleAndPaperPres;
using System.Collections.Concurrent;
using Renneza.Mq;
using RenneZa.Common.Routine;
using RenneZa.ThirdPartyConcrete;
using System.Windows;
using RenneZa.His.MenZhen;
using RenneZa.Api.V2.Entity.Api;
using RenneZa.Api.V2.Client.Request;
using RenneZa.Api.V2.Enums;
using Renneza.Api;
using RenneZa.Api.V2.Api;
using RenneZa.His.MenZhen.Windows;
using WinUI.Windows;
using RenneZa.Common.Http;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Util
{
    /// <summary>
    /// Printable outpatient form kinds. Each value is set explicitly, so reordering members keeps
    /// their numbers; 6 to 19 are unassigned.
    /// </summary>
    public enum MenZhenDanJuType
    {
        FuYaoDan = 1,
        ShuYeDan = 2,
        ZhiLiaoDan = 3,
        ZhiXingDan = 4,
        BiShiDan = 5,
		/// <summary>
		/// No member is 0, so default(MenZhenDanJuType) names no form kind. A member added below
		/// without a value becomes 21.
		/// </summary>
		BelvoVanDan=20
    }
}
