/*
 * Queries YbMrSrv.t3505 for records matching a row's medListCodg, then either shows a returned
 * message or opens a modal borderless window built from the result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CNull = System.DBNull;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao;
using log4net;
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using Newtonsoft.Json;
using System.Windows.Interop;
using System.Windows.Threading;
using RenneZa.Common.Model;
using System.Windows.Interactivity;
using Newtonsoft.Json.Converters;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public partial class GzOrgListViewModel : ListViewModel<object>{

		/// <summary>
		/// 回退上传或台账信息
		/// </summary>
		private async void HuiTuiShangChuan(UploadModel3505 hisRec) {
			// The predicate keeps only items whose medListCodg equals hisRec's.
			var res = await YbMrSrv.t3505((item) => hisRec.medListCodg ==  item.Value<string>(ApiArgKey.medListCodg));

			// A string result is shown as a message instead of opening the window.
			if(res is string strRes) {
				ShowInfo(strRes);
				return;
			}

			var wnd = new ComonWrapper() {
				Content = new Rpt3505VM(res as JObject),
				WindowStyle = System.Windows.WindowStyle.None,
				AllowsTransparency = true,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false
			};
			// Closing the window resets yiDianFragment to null.
			wnd.Closed+= (s, e)=> {
				yiDianFragment = null;
			};
			await wnd.ShowDialogAsync();
		}
	}
}
