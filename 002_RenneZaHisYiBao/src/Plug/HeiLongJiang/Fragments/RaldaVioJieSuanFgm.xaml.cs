/*
 * Settlement dialog and its view model. The model holds the personal settlement options, a flag
 * for using them, and the chosen option, which must be non-empty.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
	/// <summary>
	/// 东软医保结算界面视图模型
	/// </summary>
	public class RaldaVioJieSuanFgmVM : ModalViewModel
    {

		public RaldaVioJieSuanFgmVM()
		{
			Title = "东软医保结算";
		}

		public Dictionary<string, string> GeRenJieSuanTypeMap
		{
			get { return (Dictionary<string, string>)this.GetValue(); }
			set { this.SetValue(value); }
		}

		public bool IsUseGeRen
		{
			get { return this.GetBool(); }
			set { this.SetValue(value); }
		}
		
		[RenneZa.Common.Model.ValidateAttribute]
		public string GeRenJieSuanType
		{
			get { return this.GetString(); }
			set
			{
				this.SetValue(value);
				// The value is stored before it is checked, so an empty choice is kept but flagged
				// with a prompt to pick a settlement method.
				this.Validate(() => !string.IsNullOrEmpty(value), "请选择个人结算方式");
			}
		}
	}

	/// <summary>
	/// 东软医保结算界面
	/// </summary>
	public partial class RaldaVioJieSuanFgm : DialogFragmentModal
    {

		/// <summary>
		/// Read once per construction, so it must be assigned before the dialog is created.
		/// </summary>
		public static int MODULE_ID = -1;

		public RaldaVioJieSuanFgm()
		{
			InitializeComponent();
			Model.ModuleId = RaldaVioJieSuanFgm.MODULE_ID;
		}
	}
}
