/*
 * Shows a modal dialog with a returned code, an error message and a list of field violations, and
 * lets the user copy the violations to the clipboard as JSON. ShowErrorWindow builds the fragment,
 * fills its model and shows it wrapped in a FragmentDialogWindow. The copy command reads the
 * ViolationItems set there.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.ThirdParty.Interface.KeDong.Fragments
{
	public class KeDongResultFgmVM : ModalViewModel
	{
		public KeDongResultFgmVM()
		{
			CopyCommand = new ActionCommand(OnCopyCommand, 500);
		}
		public string Code
		{
			get { return GetString(nameof(Code)); }
			set { SetValue(value, nameof(Code)); }
		}

		public string ErrMessage
		{
			get { return GetString(nameof(ErrMessage)); }
			set { SetValue(value, nameof(ErrMessage)); }
		}

		public List<ViolationItem> ViolationItems
		{
			get { return (List<ViolationItem>)GetValue(nameof(ViolationItems)); }
			set { SetValue(value, nameof(ViolationItems)); }
		}

		public ICommand CopyCommand
		{
			get { return (ICommand)GetValue(nameof(CopyCommand)); }
			set { SetValue(value, nameof(CopyCommand)); }
		}

		private void OnCopyCommand(object obj)
		{
			// With a null or empty list, an info message is shown and the clipboard is left
			// unchanged.
			if (this.ViolationItems == null || this.ViolationItems.Count == 0)
			{
				ShowErrorMsg("错误信息为空，请联系供应商!", IconType.Info);
				return;
			}
			try
			{
				// The JSON uses the JsonProperty names "field", "message" and "name". Any failure
				// here is caught and only written to the console, so the success message is then
				// not shown.
				Clipboard.SetText(JsonConvert.SerializeObject(this.ViolationItems, Formatting.Indented));
				ShowErrorMsg("复制成功!", IconType.Success);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

		}
	}

	/// <summary>
	/// ViolationItem
	/// </summary>
	public class ViolationItem
	{
		/// <summary>
		/// 字段
		/// </summary>
		[Newtonsoft.Json.JsonProperty("field")]
		public string Field { get; set; }
		/// <summary>
		/// 消息
		/// </summary>
		[Newtonsoft.Json.JsonProperty("message")]
		public string Message { get; set; }
		/// <summary>
		/// 字段名
		/// </summary>
		[Newtonsoft.Json.JsonProperty("name")]
		public string FieldName { get; set; }
	}

	/// <summary>
	/// KeDongResultFgm.xaml 的交互逻辑
	/// </summary>
	public partial class KeDongResultFgm : DialogFragmentModal
	{
		public KeDongResultFgm()
		{
			InitializeComponent();
		}

		public static void ShowErrorWindow(string title,  string api, string code, string message, List<ViolationItem> violationItems)
		{
			// Invoke runs the block on the UI thread, so callers on other threads can use this
			// method. Because ShowDialog blocks, the method returns only after the dialog closes.
			Application.Current.Dispatcher.Invoke(() =>
			{
				KeDongResultFgm wnd = new KeDongResultFgm();
				// The title gets the "返回信息 : " label and the api name appended, e.g. title "X" and
				// api "Y" give "X返回信息 : Y".
				wnd.Model.Title = title + "返回信息 : " + api;
				wnd.Model.Code = code;
				wnd.Model.ErrMessage = message;
				wnd.Model.ViolationItems = violationItems;
				FragmentDialogWindow wndFragment = new FragmentDialogWindow(wnd);
				wndFragment.ShowDialog();
			});
		}
	}
}
