/*
 * Connects a dispensing screen to its view model. The constructor hands the model this fragment,
 * the module id and a callback for batch results. InitialCommand binds each toolbar and row-change
 * command to a method here or on the model. Data is first loaded by Model.InitData once the
 * fragment has loaded. On closing, the auto-print timer stops and the local-print choice is saved
 * to configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Prism.Commands;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using Res = RenneZa.His.YaoFang.Properties.Resources;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 门诊发药界面
    /// </summary>
	public partial class MenZhengFaYaoFragment : FragmentList
	{
		public static int MODULE_ID;

		static MenZhengFaYaoFragment()
		{
			MODULE_ID = 301000;
		}

		public MenZhengFaYaoFragment()
		{
			InitializeComponent();
			Model.Fragment = this;
			Model.ModuleId = MODULE_ID;
			// The model calls this after a batch submit, passing counts under the "success" and
			// "total" keys.
			Model.BatchFaYaoResult = (resultMap) =>
			{
				AfterBatchFaYaoSubmit(resultMap);
			};
		}



		protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
		{
			base.OnFragmentLoaded(sender, e);

			Model.InitData();
		}

		protected override void InitialCommand()
		{
			Model.CommandLoad = new ActionCommand(OnCommandLoad, 500);
			Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);
			Model.CommandSubmit = new ActionCommand(Model.OnCommandSubmit, 1000);
			Model.CommandTracingRebinding = new ActionCommand(Model.TracingRebinding, 1000);
			Model.CommandTotalSubmit = new ActionCommand(CommandTotalSubmit, 1000);
			Model.CommandGzHealthCodeVerify = new ActionCommand(Model.GzHealthCodeVerify, 500);
			Model.CommandYbQrCode = new ActionCommand(Model.YbQrCodeFaYao, 500);
			Model.CommandCfRowChanged = new DelegateCommand(async () => await Model.LoadFaYaoDatas());
			Model.CommandDetailRowChanged = new DelegateCommand(async () => await Model.LoadTracingCodeDetaill());
			
		}

		private void OnCommandLoad(object obj)
		{			
			Model.LoadYaoPinDatas("", "");
		}

		private void OnCommandPrint(object obj)
		{
			if (Model.PrescriptionRow == null)
			{
				WdWinUtils.Alert(Res.MsgNoSelectLog, Res.TipTitle);
				return;
			}
			var prescriptionRow = Model.PrescriptionRow;
			// With no FlowNo the method does nothing and shows no message.
			if (!string.IsNullOrEmpty(prescriptionRow.FlowNo))
			{
				var fragment = new MzSelectPrintWindow(null, prescriptionRow.FlowNo);
				FragmentStackPush(new FragmentHolder(fragment, false), -1);
			}
		}

		private async void CommandTotalSubmit(object obj)
		{
			if (Model.PrescriptionDatas == null || Model.PrescriptionDatas.Count == 0)
			{
				Model.ShowErrorMsg("没有可发药的数据");
				return;
			}

			if (WdWinUtils.AlertConfirm("确认批量直接发药：输入查询条件 点确认", Res.TipTitle))
				return;

			// The true argument marks a batch submit, whose counts come back through
			// BatchFaYaoResult.
			await Model.FaYaoSubmit(true);
		}

		private void AfterBatchFaYaoSubmit(Dictionary<string, object> resultMap)
		{
			// Both keys must be present and parse as integers, or this throws; with total 10 and
			// success 7 the alert reports 3 failures.
			var yesTotal = int.Parse(resultMap["success"].ToString());
			var total = int.Parse(resultMap["total"].ToString());

			if (Model.PrescriptionDatas?.Count > 0)
			{
				// Reselects the first prescription, if any, after the batch.
				Model.PrescriptionRow = Model.PrescriptionDatas[0];
			}

			WdWinUtils.Alert("批量发药结果，成功" + yesTotal + "条,失败" + (total - yesTotal) + "条", Res.TipTitle);
		}

		protected override bool OnFocusMoveOutside()
		{
			Model.BeginDateFocus = true;
			return true;
		}


		public override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			// The null check lets closing run even if no timer was created.
			Model.AutoPrintTimer?.Stop();
			HisConfiguration.SetConfig("LocalPrintYap", Model.IsLocalPrint.ToString());
		}
	}
}
