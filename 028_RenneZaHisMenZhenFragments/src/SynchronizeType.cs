using System.Windows.Controls;
using RenneZa.ThirdParty.Api.Help;
using static RenneZa.Api.V2.Entity.GetRemoteTnoperationRequestForm;
using RenneZa.ThirdParty.Api.Model;
using RenneZa.Admin.Fragments;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models;
using WinUI.Windows;
using RenneZa.He.ConcreteByInterface;
using System.Windows;
using RenneZa.ThirdParty.Api.Services;
using RenneZa.Common;
using JalbeRio.Emr.Model;
using RenneZa.Common.WebApi;
using System.Data.Entity.Migrations;
using RenneZa.Common.Http;
using RenneZa.Api.V2.Api;
using RenneZa.Emr.Models;
using RenneZa.ThirdParty.Services;
using RenneZa.ThirdPartyConcrete;
using RenneZa.Admin;
using RenneZa.Api.V2.Enums;
using RenneZa.His.MenZhen.Controls;
using Newtonsoft.Json;
using static RenneZa.His.MenZhen.MenzhenLeftMenus2;
using RenneZa.Api.V2.Client.Request;
using RenneZa.Api.V2.Client;

using static RenneZa.Api.V2.Entity.Api.ShenHeResponse;
using static RenneZa.Models.Response.CommonResult;
using RenneZa.Api.V2.Entity.EleAndPaperPres;
using his.web.websocket;
using RenneZa.Common.Json;
using RenneZa.Api.V2.Entity.L2200801002;
using RenneZa.Extention.Services;
using RenneZa.Models.Response;
using RenneZa.Models;
using static RenneZa.Common.Win32.AxApi;
using RenneZa.His.MenZhen.Windows;

namespace RenneZa.His.MenZhen.Fragments
{
	/// <summary>
	/// Kinds of data synchronised between modules. Values are implicit, 0 to 3 in declaration
	/// order, so inserting or reordering members changes the number behind every later name.
	/// </summary>
	enum SynchronizeType
	{
		/// <summary>
		/// As value 0 this is also the default, so an unassigned SynchronizeType reads as GyCode.
		/// </summary>
		GyCode,
		YzPl,
		KDate,
		RecDept
	}
}
