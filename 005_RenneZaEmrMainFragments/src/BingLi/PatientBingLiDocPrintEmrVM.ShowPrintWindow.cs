/*
 * Prints the documents shown in the EMR view and then reports the print to the server. It stops
 * when nothing is shown, and asks for confirmation when normal-scene items carry more than one
 * scene name. The command argument picks the print mode. When a system setting is "2", a record of
 * the shown items is built before the printer dialog and sent through CaseInfoApi.UpdatePrintDate
 * after printing.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Network;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
	public partial class PatientBingLiDocPrintEmrVM : PatientBingLiDocumentEmrVM
	{
		private async void ShowPrintWindow(object arg)
		{
			if (ShowDocItems.Count == 0)
			{
				return;
			}
			// Keeps only items whose scene id equals DocSceneAttribute.Normal. If they span two or
			// more scene names, any answer but Yes cancels printing.
			if (ShowDocItems.FindAll(delegate(dynamic x)
			{
				bool result;
				if (x.mr_doc_scene != null)
				{
					int? modelEnumVal = x.mr_doc_scene.ModelEnumVal;
					int valueOrDefault = DocSceneAttribute.Normal.Id().GetValueOrDefault();
					result = (modelEnumVal.GetValueOrDefault() == valueOrDefault && modelEnumVal != null);
				}
				else
				{
					result = false;
				}
				return result;
			}).GroupBy((dynamic x) => x.mr_doc_scene_name).Count<System.Linq.IGrouping<object, object>>() > 1 && WdWinUtils.AskYesNo("请确认住院/门诊的正常病历没有分开存放，是否继续？", null) != MessageBoxResult.Yes)
			{
				return;
			}
			DocPrintType docPrintType = DocPrintType.ALL;
			// Any argument that is not a DocPrintType, including null, leaves the mode as ALL.
			if (arg is DocPrintType)
			{
				docPrintType = (DocPrintType)arg;
			}
			string text = null;
			try
			{
				// Entries are joined as "scene-template-url," and the last comma is trimmed.
				// Otherwise text stays null and the later sync is skipped.
				if ("2".Equals(EmrSystem.EmrIsFinishWithPrint))
				{
					StringBuilder stringBuilder = new StringBuilder();
					foreach (dynamic docItem in ShowDocItems)
					{
						stringBuilder.Append(string.Format("{0}-{1}-{2},", docItem.mr_doc_scene_name, docItem.mr_doc_template_name, docItem.url));
					}
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Length--;
					}
					text = stringBuilder.ToString();
				}
			}
			catch (ServerException ex)
			{
				// A ServerException ends the method. Other exceptions are shown and printing goes
				// on.
				base.FragmentVM.ShowErrorMsg("打印函数调用失败：" + ex.Message, IconType.Error);
				return;
			}
			catch (Exception ex2)
			{
				base.FragmentVM.ShowErrorMsg("打印函数调用失败：" + ex2.Message, IconType.Error);
			}
			PrintDialog printDialog = new PrintDialog();
			printDialog.MaxPage = (uint)base._view.PageCount;
			if (printDialog.ShowDialog() != true)
			{
				return;
			}
			string printerName = printDialog.PrintQueue.FullName;
			switch (docPrintType)
			{
			case DocPrintType.ALL:
				base.EmrView.Print(printerName, 1);
				break;
			case DocPrintType.RANGE:
			{
				// Clamps the range to the view's pages and makes it zero-based, so pages 2 to 5
				// print as indexes 1 to 4.
				if (base.PrintPageStart < 1)
				{
					base.PrintPageStart = 1;
				}
				if (base.PrintPageEnd > base.EmrView.PageCount)
				{
					base.PrintPageEnd = base.EmrView.PageCount;
				}
				base.EmrView.Print(printerName, base.PrintPageStart - 1, base.PrintPageEnd - 1, 1);
				break;
			}
			case DocPrintType.ODD:
				base.EmrView.PrintOdd(printerName);
				break;
			case DocPrintType.EVEN:
				base.EmrView.PrintEven(printerName);
				break;
			case DocPrintType.LINE:
				base.EmrView.PrintCurPageByActiveLine(printerName, base.PrintHeader, base.PrintFooter);
				break;
			case DocPrintType.LINE_TO_END:
				base.EmrView.PrintCurPageByActiveLine(printerName, base.PrintHeader, base.PrintFooter);
				// With 5 pages and active index 2, indexes 3 to 4 follow. Nothing more prints when
				// the active page is last.
				if (base.EmrView.ActivePageIndex < base.EmrView.PageCount - 1)
				{
					base.EmrView.Print(printerName, base.EmrView.ActivePageIndex + 1, base.EmrView.PageCount - 1, 1);
				}
				break;
			case DocPrintType.SELECTED:
				base.EmrView.PrintCurPageSelected(printerName, base.PrintHeader, base.PrintFooter);
				break;
			}
			try
			{
				// Sync failures are shown but the print has already gone out.
				if (text != null)
				{
					await CaseInfoApi.UpdatePrintDate(text);
				}
			}
			catch (ServerException ex3)
			{
				base.FragmentVM.ShowErrorMsg("同步打印状态失败：" + ex3.Message, IconType.Error);
			}
			catch (Exception ex4)
			{
				base.FragmentVM.ShowErrorMsg("同步打印状态失败：" + ex4.Message, IconType.Error);
			}
		}
	}
}
