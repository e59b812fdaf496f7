using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Services;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Models;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Dialogs;
using RenneZa.His.YiBao.WsSrv;
using RenneZa.Models;
using RenneZa.His.YiBao.MrSrv;
using RenneZa.Common.Components;
using CNull = System.DBNull;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao;
using log4net;
using RenneZa.His.Model;
using RenneZa.YiBao.Services;
using Newtonsoft.Json.Linq;
using RenneZa.YiBao.Core.GuiZhou.GzOrg.Models.Input;
using RenneZa.Common;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.WraperServices.Impl;
using RenneZa.YiBao.Core.GuiZhou.GzOrg;
using Newtonsoft.Json;
using System.Windows.Interop;
using DORRITEC.His.Renneza.YiKa.Card;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.WsSrv;
using RenneZa.His.YiBao.MrSrv31_;
using AidcWrap.C;
using RenneZa.Models.Bean;
using LisCommon;
using RenneZa.YiBao.Models;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Dialogs.PatientDialog;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Dialogs.Setting;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Dialogs.Volume;
using System.Windows.Threading;
using AidcWrap;
using RenneZa.YiBao.Core.GuiZhou.GzOrg.Models.Output;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Dialogs.Out;
using RenneZa.Common.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Dialogs.TaiZhang;
using System.Windows.Interactivity;
using Newtonsoft.Json.Converters;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Comm;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public partial class GzOrgListViewModel : ListViewModel<object>{

		/// <summary>
		/// 回退上传或台账信息
		/// </summary>
		private async void HuiTuiShangChuan(UploadModel3505 hisRec) {
			// Only insurer records whose catalogue code equals this record's medListCodg are kept.
			var res = await YbMrSrv.t3505((item) => hisRec.medListCodg ==  item.Value<string>(ApiArgKey.medListCodg));

			// A string result is error text from the insurer query, so it is shown and no dialog
			// opens.
			if(res is string strRes) {
				ShowInfo(strRes);
				return;
			}

			// The dialog has no border or title bar and stays out of the taskbar.
			var wnd = new ComonWrapper() {
				Content = new Rpt3505VM(res as JObject),
				WindowStyle = System.Windows.WindowStyle.None,
				AllowsTransparency = true,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false
			};
			// The handler is attached before the dialog is shown, so yiDianFragment is cleared
			// however the dialog closes.
			wnd.Closed+= (s, e)=> {
				yiDianFragment = null;
			};
			await wnd.ShowDialogAsync();
		}
	}
}
