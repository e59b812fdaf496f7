/*
 * Shows the saved history versions of one patient document in a read-only EMR view and prints the
 * selected version. Init checks that PatientId and DocId are set, then LoadData fetches the
 * version list from DocHistoryApi into DocRecordList. Setting DocRecord to a non-null record calls
 * LoadDocContent, which fetches that version's content and loads it into EmrView. It then relocks
 * the view, resets the print range to the whole document and pages back toward the page that was
 * being previewed. OnPrintCommand asks for a printer and prints according to the DocPrintType
 * passed as the command parameter.
 */
using System;
using System.Collections.Generic;
using System.Management.Instrumentation;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Api;
using RenneZa.DocView.Models;
using RenneZa.Emr.View;

namespace RenneZa.DocView.Fragments
{
	public class PatientBLDocRecordEmrVM : PatientDocumentVM
	{
		public PatientBLDocRecordEmrVM(WDEmrView view, string parentModule) : base(view, parentModule)
		{
			// DocId starts at -1, which Init rejects, so callers must set DocId and PatientId
			// before calling Init.
			this.DocId = -1;
			base.ShowToolBar = false;
			this.SetReadOnly(true, true, true);
			base.PrintCommand = new ActionCommand(new Action<object>(this.OnPrintCommand), 500L, null);
			// The keys are strings, so a lookup with an integer such as 1 will not match "1".
			this.ModifyTypeMap = new Dictionary<object, object>
			{
				{
					"1",
					"R"
				},
				{
					"2",
					"D"
				},
				{
					"3",
					"I"
				},
				{
					"4",
					"A"
				},
				{
					"5",
					"O"
				},
				{
					"6",
					"N"
				},
				{
					"7",
					"P"
				},
				{
					"8",
					"S"
				},
				{
					"9",
					"C"
				}
			};
		}

		public string ParentModule
		{
			get
			{
				return this.parentModule;
			}
			set
			{
				this.parentModule = value;
			}
		}

		public List<object> DocRecordList
		{
			get
			{
				return this._DocRecordList;
			}
			set
			{
				this._DocRecordList = value;
				base.RaisePropertyChanged("DocRecordList");
			}
		}

		public dynamic DocRecord
		{
			get
			{
				return this._DocRecord;
			}
			set
			{
				this._DocRecord = value;
				base.RaisePropertyChanged("DocRecord");
				// Clearing the selection with null does not reload, so the view keeps the last
				// loaded content.
				if (value != null)
				{
					this.LoadDocContent();
				}
			}
		}

		public int PrintPageStart
		{
			get
			{
				return this._PrintPageStart;
			}
			set
			{
				this._PrintPageStart = value;
				base.RaisePropertyChanged("PrintPageStart");
			}
		}

		public int PrintPageEnd
		{
			get
			{
				return this._PrintPageEnd;
			}
			set
			{
				this._PrintPageEnd = value;
				base.RaisePropertyChanged("PrintPageEnd");
			}
		}

		public bool PrintHeader
		{
			get
			{
				return this._PrintHeader;
			}
			set
			{
				this._PrintHeader = value;
				base.RaisePropertyChanged("PrintHeader");
			}
		}

		public bool PrintFooter
		{
			get
			{
				return this._PrintFooter;
			}
			set
			{
				this._PrintFooter = value;
				base.RaisePropertyChanged("PrintFooter");
			}
		}

		/// <summary>
		/// Unlike the print and record properties, this property and the three after it raise no
		/// change notification, so bound controls will not see later updates.
		/// </summary>
		public long PatientId
		{
			get
			{
				return this.patientId;
			}
			set
			{
				this.patientId = value;
			}
		}

		public int DocId
		{
			get
			{
				return this.docId;
			}
			set
			{
				this.docId = value;
			}
		}

		public Dictionary<object, object> ModifyTypeMap
		{
			get
			{
				return this.modifyTypeMap;
			}
			set
			{
				this.modifyTypeMap = value;
			}
		}

		public string SelectedDocContent
		{
			get
			{
				return this.selectedDocContent;
			}
			set
			{
				this.selectedDocContent = value;
			}
		}

		public void Init()
		{
			// Only negative ids fail here, so a PatientId of 0 is accepted.
			if (this.PatientId < 0L || this.DocId == -1)
			{
				throw new InstrumentationException("未实现创建病历操作");
			}
			this.LoadData();
		}

		/// <summary>
		/// This method is async void, so Init returns before the list arrives and load errors are
		/// shown as a message instead of being thrown to the caller.
		/// </summary>
		public async void LoadData()
		{
			try
			{
				List<object> result = await WdDocViewApiFactory.Get(this.ParentModule).DocHistoryApi.List(this.PatientId, this.DocId);
				this.DocRecordList = result;
			}
			catch (Exception ex)
			{
				this.FragmentVM.ShowErrorMsg("加载失败：" + ex.Message, IconType.Error);
			}
			finally
			{
				// Runs on success and on failure, so the view is left read-only in both cases.
				this.SetReadOnly(true, true, true);
			}
		}

		private async void LoadDocContent()
		{
			if (this.DocRecord == null)
			{
				return;
			}
			// The preview page is captured before the new content replaces the document.
			int page = this.EmrView.PagePreviewFirst;
			try
			{
				int version = (int)this.DocRecord.Id;
				DocHistoryContent result = await WdDocViewApiFactory.Get(this.ParentModule).DocHistoryApi.GetContent(this.PatientId, this.DocId, version);
				this.SelectedDocContent = result.GetContent();
				// The view is unlocked only while content is written into it; the finally block
				// locks it again.
				this.SetReadOnly(false, false, false);
				this.LoadFromBase64String(this.SelectedDocContent, null, null);
			}
			catch (Exception ex)
			{
				this.SelectedDocContent = null;
				this.FragmentVM.ShowErrorMsg("加载失败：" + ex.Message, IconType.Error);
			}
			finally
			{
				this.SetReadOnly(true, true, true);
				this.PrintPageStart = 1;
				this.PrintPageEnd = this.EmrView.PageCount;
				// The saved page is capped at the new page count. For example, if page 5 was being
				// previewed and the new version has 3 pages, PageDown is called 3 times. A page of
				// 0 or less causes no paging.
				page = ((page > this.EmrView.PageCount) ? this.EmrView.PageCount : page);
				while (page > 0)
				{
					this.EmrView.PageDown();
					page--;
				}
			}
		}

		protected override void OnPrintCommand(object obj)
		{
			// Any parameter that is not a DocPrintType prints the whole document.
			DocPrintType docPrintType = DocPrintType.ALL;
			if (obj is DocPrintType)
			{
				docPrintType = (DocPrintType)obj;
			}
			PrintDialog printDialog = new PrintDialog();
			printDialog.MaxPage = (uint)this._view.PageCount;
			// A cancelled dialog, or one that returns null, prints nothing.
			if (!printDialog.ShowDialog().GetValueOrDefault())
			{
				return;
			}
			string printName = printDialog.PrintQueue.FullName;
			switch (docPrintType)
			{
			case DocPrintType.ALL:
				this.EmrView.Print(printName, 1);
				return;
			case DocPrintType.RANGE:
				// The range is clamped to 1..PageCount and then converted to zero-based indexes.
				// For example, pages 2 to 4 are printed as indexes 1 to 3.
				if (this.PrintPageStart < 1)
				{
					this.PrintPageStart = 1;
				}
				if (this.PrintPageEnd > this.EmrView.PageCount)
				{
					this.PrintPageEnd = this.EmrView.PageCount;
				}
				this.EmrView.Print(printName, this.PrintPageStart - 1, this.PrintPageEnd - 1, 1);
				return;
			case DocPrintType.ODD:
				this.EmrView.PrintOdd(printName);
				return;
			case DocPrintType.EVEN:
				this.EmrView.PrintEven(printName);
				return;
			case DocPrintType.LINE:
				this.EmrView.PrintCurPageByActiveLine(printName, this.PrintHeader, this.PrintFooter);
				return;
			case DocPrintType.LINE_TO_END:
				this.EmrView.PrintCurPageByActiveLine(printName, this.PrintHeader, this.PrintFooter);
				// The active page is printed from the active line onward, followed by every later
				// page. For example, with 5 pages and active index 1, indexes 2 to 4 are printed.
				// Nothing more prints when the active page is the last page.
				if (this.EmrView.ActivePageIndex < this.EmrView.PageCount - 1)
				{
					this.EmrView.Print(printName, this.EmrView.ActivePageIndex + 1, this.EmrView.PageCount - 1, 1);
					return;
				}
				return;
			case DocPrintType.SELECTED:
				this.EmrView.PrintCurPageSelected(printName, this.PrintHeader, this.PrintFooter);
				return;
			default:
				return;
			}
		}

		private string parentModule;

		private List<object> _DocRecordList;

		private dynamic _DocRecord;

		private int _PrintPageStart;

		private int _PrintPageEnd;

		private bool _PrintHeader;

		private bool _PrintFooter;

		private long patientId;

		private int docId;

		private Dictionary<object, object> modifyTypeMap;

		private string selectedDocContent;
	}
}
