/*
 * Shows the stored history of one patient document read-only in an editor view, and prints it.
 * Init checks that PatientId and DocId are set, then LoadData fills DocRecordList. Setting
 * DocRecord to a non-null entry starts LoadDocContent, which fetches that record's content, loads
 * it into the view, resets the print range to the whole document and pages forward. OnPrintCommand
 * reads PrintPageStart, PrintPageEnd, PrintHeader and PrintFooter to decide what the chosen
 * printer receives. Both loaders are async void, so callers return before data arrives and
 * failures are shown as messages, not thrown.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Emr.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientBLDocRecordEmrVM : PatientBingLiDocumentEmrVM
    {
        private List<object> _DocRecordList;
        /// <summary>
        /// 历次病历记录集合
        /// </summary>
        public List<object> DocRecordList { get => _DocRecordList; set { _DocRecordList = value; RaisePropertyChanged(); } }

        private object _DocRecord;
        /// <summary>
        /// 历次病历记录
        /// </summary>
        public object DocRecord { get => _DocRecord; set { _DocRecord = value; RaisePropertyChanged();
                // Assigning null only updates the property and leaves the loaded document in the
                // view.
                if (this._DocRecord is not null) LoadDocContent();
            } }

        private int _PrintPageStart;
        /// <summary>
        /// 起始打印页码
        /// </summary>
        public int PrintPageStart { get => _PrintPageStart; set { _PrintPageStart = value; RaisePropertyChanged(); } }
        private int _PrintPageEnd;
        /// <summary>
        /// 结束打印页码
        /// </summary>
        public int PrintPageEnd { get => _PrintPageEnd; set { _PrintPageEnd = value; RaisePropertyChanged(); } }

        private bool _PrintHeader;
        /// <summary>
        /// 是否打印页眉
        /// </summary>
        public bool PrintHeader { get => _PrintHeader; set { _PrintHeader = value; RaisePropertyChanged(); } }

        private bool _PrintFooter;
        /// <summary>
        /// 是否打印页脚
        /// </summary>
        public bool PrintFooter { get => _PrintFooter; set { _PrintFooter = value; RaisePropertyChanged(); } }

        /// <summary>
        /// 病人ID
        /// </summary>
        public long PatientId { get; set; }
        /// <summary>
        /// 病历ID
        /// </summary>
        public int DocId { get; set; } = -1;

        public Dictionary<object, object> ModifyTypeMap { get; set; }

        public PatientBLDocRecordEmrVM(WDEmrView view) : base(view)
        {
            ShowToolBar = false;
            // The view starts fully read-only; LoadDocContent lifts this only while it writes
            // content into the view.
            SetReadOnly(true, true, true);
            PrintCommand = new ActionCommand(OnPrintCommand);

            ModifyTypeMap = new Dictionary<object, object>
            {
                { "New", "emr-m-new" },
                { "AddContent", "emr-m-add" },
                { "RevisionAddContent", "emr-m-revision-add" },
                { "DeleteContent", "emr-m-del" },
                { "RevisionDeleteContent", "emr-m-revision-del" },
                { "ReplaceContent", "emr-m-replace" },
                { "RevisionReplaceContent", "emr-m-revision-replace" },
                { "FormatContent", "emr-m-format" },
                { "RevisionFormatContent", "emr-m-revision-format" }
            };
        }

        private string _SelectedDocContent;
        /// <summary>
        /// 已选择的病历的内容
        /// </summary>
        public string SelectedDocContent { get => _SelectedDocContent; set => _SelectedDocContent = value; }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Init()
        {
            // DocId defaults to -1, so Init throws unless the caller assigned it first; a
            // PatientId of 0 passes this check.
            if (PatientId < 0 || DocId == -1)
            {
                throw new System.Management.Instrumentation.InstrumentationException("获取病历列表失败！未指定病人ID或者病历Id(DocId)");
            }
            LoadData();
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public async void LoadData()
        {
            try
            {
                // If the call fails, DocRecordList keeps its previous value.
                DocRecordList = await CaseHistoryApi.List(PatientId, DocId);
            }
            catch (Exception ex)
            {
                FragmentVM.ShowErrorMsg("载入历史病历错误:" + ex.Message);
            }
            finally
            {
                // 加载数据后，所有文档都是只读病历
                SetReadOnly(true, true, true);
            }
        }

        private async void LoadDocContent()
        {
            if (DocRecord == null) return;
            try
            {
                // Entries are untyped, so each must expose an Id at runtime; if one lacks it, the
                // binder exception is caught below and shown as a load error.
                var doc = await CaseHistoryApi.GetContent(PatientId, DocId, ((dynamic)DocRecord).Id);
                SelectedDocContent = doc.GetContent();
                // Read-only is lifted here so that LoadFromBase64String can write into the view;
                // the finally block restores it whether or not loading succeeds.
                SetReadOnly(false, false, false);
                LoadFromBase64String(SelectedDocContent);
            }
            catch (Exception ex)
            {
                // Clearing the content stops text from a previously selected record from remaining
                // after a failed load.
                SelectedDocContent = null;
                FragmentVM.ShowErrorMsg("载入病历内容错误:" + ex.Message);
            }
            finally
            {
                // 1.内容加载完成，禁止编辑
                SetReadOnly(true, true, true);
                // 2.打印设置
                PrintPageStart = 1;
                // The range is reset to the whole document on every load, including a failed one.
                PrintPageEnd = EmrView.PageCount;
                // 3.定位到有内容的第一页
                int i = EmrView.PagePreviewFirst > EmrView.PageCount ? EmrView.PageCount : EmrView.PagePreviewFirst;
                while (i > 0)
                {
                    EmrView.PageDown();
                    --i;
                }
            }
        }

        protected override void OnPrintCommand(object obj)
        {
            DocPrintType printType = DocPrintType.ALL;
            // A null parameter or any other type falls back to printing everything.
            if (obj is DocPrintType) printType = (DocPrintType)obj;

            System.Windows.Controls.PrintDialog pd = new();
            pd.MaxPage = (uint)EmrView.PageCount;

            // Only the printer name is taken from the dialog. Cancelling returns false or null,
            // and nothing prints.
            if (pd.ShowDialog() != true) return;
            string printer = pd.PrintQueue.FullName;
            switch (printType)
            {
                case DocPrintType.ALL:  // 打印全部
                    EmrView.Print(printer);
                    break;
                case DocPrintType.RANGE:  // 指定打印范围
                    // PrintPageStart and PrintPageEnd are 1-based and are clamped to the document,
                    // then passed zero-based. Example: 0 to 10 on a 4-page document becomes pages
                    // 1 to 4, printed as indices 0 to 3.
                    if (PrintPageStart < 1)
                        PrintPageStart = 1;
                    if (PrintPageEnd > EmrView.PageCount)
                        PrintPageEnd = EmrView.PageCount;
                    EmrView.Print(printer, PrintPageStart - 1, PrintPageEnd - 1);
                    break;
                case DocPrintType.ODD:  // 打印奇数页
                    EmrView.PrintOdd(printer);
                    break;
                case DocPrintType.EVEN:  // 打印偶数页
                    EmrView.PrintEven(printer);
                    break;
                case DocPrintType.LINE:  // 打印当前页起始行所在
                    EmrView.PrintCurPageByActiveLine(printer, PrintHeader, PrintFooter);
                    break;
                case DocPrintType.LINE_TO_END:  // 打印当前页起始行到文档结尾
                    EmrView.PrintCurPageByActiveLine(printer, PrintHeader, PrintFooter);
                    // Example: with ActivePageIndex 1 and PageCount 4, page 1 prints from the
                    // active line, then indices 2 to 3 follow. On the last page only the first
                    // call prints.
                    if (EmrView.ActivePageIndex < (EmrView.PageCount - 1))
                        EmrView.Print(printer, EmrView.ActivePageIndex + 1, EmrView.PageCount - 1);
                    break;
                case DocPrintType.SELECTED:  // 打印当前选中内容
                    EmrView.PrintCurPageSelected(printer, PrintHeader, PrintFooter);
                    break;
            }
        }
    }
}
