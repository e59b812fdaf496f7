/*
 * Backs a paged search of settlement records. Running SearchCommand calls OnSearchCommand, which
 * sends the settlement month, page and optional settlement id to the plugin's Call3607. It then
 * stores the returned page count in PageTotal and the records in RecList.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
	public class Mgr3607VM : ListViewModel<object>
	{
		readonly System.Windows.Input.ICommand icm;
		public Mgr3607VM()
		{
			setl_ym = DateTime.Now;
			setl_id = "";
			// PageIndex is zero-based here; the request converts it to the service's one-based
			// page number.
			PageIndex = 0;
			PageSize = 100;
			this.icm = new RenneZa.Common.Command.ActionCommand(OnSearchCommand, 500);; // 黑龙江结构调整，搜索加时间间隔
		}

		//结算月份
		public DateTime setl_ym
		{
			get { return (DateTime)this.GetValue(); }
			set { this.SetValue(value); }
		}

		public String setl_id
		{
			get { return this.GetString(); }
			set { this.SetValue(value); }
		}

		public JArray RecList
		{
			get { return (JArray)this.GetValue(); }
			set { this.SetValue(value); }
		}
		/// <summary>
		/// 被选择的行
		/// </summary>
		public dynamic SelectedRec
		{
			get { return this.GetValue(); }
			set { this.SetValue(value, nameof(SelectedRec)); }
		}
		/// <summary>
		///  下载等待框
		/// </summary>
		public ModalViewModel MgrPanelVm
		{
			get { return (ModalViewModel)this.GetValue(); }
			set { this.SetValue(value); }
		}
		public System.Windows.Input.ICommand SearchCommand { get { return icm; } }
		private void OnSearchCommand(object ojb)
		{
			try
			{
				// With PageIndex 0 and PageSize 100, the request asks for page_no 1 with 100 rows,
				// and setl_ym becomes a six-digit year-month string.
				Dictionary<string, dynamic> param = new Dictionary<string, dynamic>(){
					{"setl_ym",setl_ym.ToString("yyyyMM")}, {"page_no", PageIndex+1}, {"page_size", PageSize}, {"setl_id", setl_id}};
				JObject jobj = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call3607(param);
				// A null reply clears both the list and the page count, so results from an earlier
				// search are not left on screen.
				if (jobj != null)
				{
					PageTotal = jobj.Value<int>("total_page");
					RecList = jobj.Value<JArray>("recList");
				}
				else
				{
					PageTotal = 0;
					RecList = null;
				}
			}
			catch (Exception ex)
			{
				this.ShowErrorMsg("获取列表失败:" + ex.Message);
			}
		}
	}
}
