/*
 * A view model for printing a patient's medical record documents. It builds on the document view
 * model, keeps the editor read-only, and exposes bindable print settings such as page-break text,
 * start page, page format, trace, header, footer and page range. It also exposes commands whose
 * handlers are wired in the constructor. Init is called to create the EmrDomain and run
 * KeShiMapInit. LoadData(type) then appends one dynamic row per child document of the given
 * DocTypeNode to DocList. Most setters raise a property-change notification with the property's
 * own name so bound views refresh; ShowDocItems, DocType and EmrDomain do not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows.Input;
using HC.View;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Dao;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBingLiDocPrintEmrVM : PatientBingLiDocumentEmrVM
    {
        #region DocList

        /// <summary>
        /// Holds the rows built by LoadData, each an ExpandoObject typed as object. The constructor
        /// starts it empty, and assigning a new collection raises DocList so a bound list rebinds
        /// to it.
        /// </summary>
        private ObservableCollection<object> _DocList;
        /// <summary>
        /// 列表
        /// </summary>
        public ObservableCollection<object> DocList
        {
            get { return _DocList; }
            set
            {
                _DocList = value;
                RaisePropertyChanged("DocList");
            }
        }
        #endregion
        #region ShowPrintCommand

        private ICommand _ShowPrintCommand;
        /// <summary>
        /// 打印PDF
        /// </summary>
        public ICommand ShowPrintCommand
        {
            get { return _ShowPrintCommand; }
            set
            {
                _ShowPrintCommand = value;
                RaisePropertyChanged("ShowPrintCommand");
            }
        }
        #endregion
        #region MoveDocCommand
        private ICommand _MoveDocCommand;
        /// <summary>
        /// 病历上移下移
        /// </summary>
        public ICommand MoveDocCommand
        {
            get { return _MoveDocCommand; }
            set
            {
                _MoveDocCommand = value;
                RaisePropertyChanged("MoveDocCommand");
            }
        }
        #endregion
        #region PageBreak
        #region InsertPageBreak

        private bool _InsertPageBreak;
        /// <summary>
        /// 打印分页
        /// </summary>
        public bool InsertPageBreak
        {
            get { return _InsertPageBreak; }
            set
            {
                _InsertPageBreak = value;
                RaisePropertyChanged("InsertPageBreak");
            }
        }
        #endregion
        #region PageBreakText

        private string _PageBreakText;
        /// <summary>
        /// 分页符号
        /// </summary>
        public string PageBreakText
        {
            get { return _PageBreakText; }
            set
            {
                _PageBreakText = value;
                RaisePropertyChanged("PageBreakText");
            }
        }
        #endregion
        #region PageStart

        private int _PageStart;
        /// <summary>
        /// 开始页码
        /// </summary>
        public int PageStart
        {
            get { return _PageStart; }
            set
            {
                _PageStart = value;
                RaisePropertyChanged("PageStart");
            }
        }
        #endregion
        #region PageFormat

        private string _PageFormat;
        /// <summary>
        /// 页码格式
        /// </summary>
        public string PageFormat
        {
            get { return _PageFormat; }
            set
            {
                _PageFormat = value;
                RaisePropertyChanged("PageFormat");
            }
        }
        #endregion

        #endregion
        #region PrintTrace
        private bool _PrintTrace;
        /// <summary>
        /// 打痕迹
        /// </summary>
        public bool PrintTrace
        {
            get { return _PrintTrace; }
            set
            {
                _PrintTrace = value;
                RaisePropertyChanged("PrintTrace");
            }
        }
        #endregion
        #region SelectedDocIndex

        /// <summary>
        /// Not set by the constructor, so it starts at the int default of 0.
        /// </summary>
        private int _SelectedDocIndex;
        public int SelectedDocIndex
        {
            get { return _SelectedDocIndex; }
            set
            {
                _SelectedDocIndex = value;
                RaisePropertyChanged("SelectedDocIndex");
            }
        }
        #endregion

        #region ShowPrinting

        private bool _ShowPrinting;
        /// <summary>
        /// 打印完成提示
        /// </summary>
        public bool ShowPrinting
        {
            get { return _ShowPrinting; }
            set
            {
                _ShowPrinting = value;
                RaisePropertyChanged("ShowPrinting");
            }
        }
        #endregion
        #region ShowDocItems

        /// <summary>
        /// Only the constructor assigns this, through the private setter, and the setter raises no
        /// notification.
        /// </summary>
        private List<object> _ShowDocItems;
        public List<object> ShowDocItems
        {
            get { return _ShowDocItems; }
            private set { _ShowDocItems = value; }
        }
        #endregion

        #region PrintPageStart

        /// <summary>
        /// Unlike PageStart, which the constructor sets to 1, this and PrintPageEnd are left at
        /// their default of 0.
        /// </summary>
        private int _PrintPageStart;
        /// <summary>
        /// 开始页码
        /// </summary>
        public int PrintPageStart
        {
            get { return _PrintPageStart; }
            set
            {
                _PrintPageStart = value;
                RaisePropertyChanged("PrintPageStart");
            }
        }
        #endregion
        #region PrintPageEnd

        private int _PrintPageEnd;
        /// <summary>
        /// 结束页码
        /// </summary>
        public int PrintPageEnd
        {
            get { return _PrintPageEnd; }
            set
            {
                _PrintPageEnd = value;
                RaisePropertyChanged("PrintPageEnd");
            }
        }
        #endregion

        #region PrintHeader

        private bool _PrintHeader;
        /// <summary>
        /// 打印页眉
        /// </summary>
        public bool PrintHeader
        {
            get { return _PrintHeader; }
            set
            {
                _PrintHeader = value;
                RaisePropertyChanged("PrintHeader");
            }
        }
        #endregion
        #region PrintFooter

        private bool _PrintFooter;
        /// <summary>
        /// 打印页脚
        /// </summary>
        public bool PrintFooter
        {
            get { return _PrintFooter; }
            set
            {
                _PrintFooter = value;
                RaisePropertyChanged("PrintFooter");
            }
        }
        #endregion

        #region DocType

        /// <summary>
        /// Assigned by LoadData before any rows are built, so it keeps the new node even if
        /// building the rows fails. The private setter raises no notification.
        /// </summary>
        private DocTypeNode _DocType;
        public DocTypeNode DocType
        {
            get { return _DocType; }
            private set { _DocType = value; }
        }
        #endregion

        #region EmrDomain

        /// <summary>
        /// A plain auto-style property with no change notification; Init replaces it with a fresh
        /// instance on each call.
        /// </summary>
        private EmrDomain _EmrDomain;
        public EmrDomain EmrDomain
        {
            get { return _EmrDomain; }
            set { _EmrDomain = value; }
        }
        #endregion

        #region SelectAllCommand

        private ICommand _SelectAllCommand;
        /// <summary>
        /// 全选
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return _SelectAllCommand; }
            set
            {
                _SelectAllCommand = value;
                RaisePropertyChanged("SelectAllCommand");
            }
        }
        #endregion

        public PatientBingLiDocPrintEmrVM(WDEmrView view) : base(view)
        {
            ShowToolBar = false;
            InsertPageBreak = false;
            // Holds two composite-format placeholders. Formatted as string.Format(PageBreakText,
            // 3, 10), it would read 第 3/10 页 between the dash runs.
            PageBreakText = "------------------第 {0}/{1} 页------------------";
            PageStart = 1;
            // Also uses {0} and {1}; with 3 and 10, string.Format gives 第3页/共10页.
            PageFormat = "第{0}页/共{1}页";
            // Read-only is applied here at construction and again in LoadData's finally block, so
            // the editor is read-only both before and after loading.
            SetReadOnly(true, true, true);//默认必须只读
            DocList = new ObservableCollection<object>();
            //当前列表需要编辑的项
            ShowDocItems = new List<object>();
            ShowPrinting = false;
            ShowPrintCommand = new ActionCommand(ShowPrintWindow);
            MoveDocCommand = new ActionCommand(OnMoveDocCommand);
            // Print's result is discarded, so the command returns without waiting for it to
            // finish.
            PrintCommand = new ActionCommand(_ => _ = Print());
            SelectAllCommand = new ActionCommand(OnSelectAllCommand);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            try
            {
                // A new domain is created on every call. If KeShiMapInit throws, the message goes
                // only to the console and EmrDomain keeps the instance whose map step failed.
                EmrDomain = new EmrDomain();
                EmrDomain.KeShiMapInit();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
        }
        /// <summary>
        /// 加载病历数据
        /// </summary>
        public void LoadData(DocTypeNode type)
        {
            try
            {
                //今日病程从新保存病历时有未保存的问题提示
                EmrView.IsChanged = false;
                // Setting DocType before the loop means it reflects this call even when the loop
                // throws partway.
                DocType = type;
                // Every child is listed, starting at Children[0], so a type with zero children
                // adds nothing. Rows are appended to whatever DocList already holds.
                for (int i = 0; i < type.Children.Count; i++)
                {
                    var doc = type.Children[i].Info;
                    // The ExpandoObject is used through IDictionary so the document's keys, known
                    // only at run time, can be added as members that a bound view can read by
                    // name.
                    IDictionary<string, object> obj = new ExpandoObject();
                    // The document's key/value pairs are copied first. The three fixed keys
                    // written after the loop overwrite any same-named key that came from
                    // KeyValues.
                    foreach (var d in doc.KeyValues)
                    {
                        obj[d.Key] = d.Value;
                    }
                    //IsChecked
                    obj["IsChecked"] = false;
                    //更新状态
                    obj["CaseDateChange"] = doc.NowPageType == 2;
                    obj["IsPrint"] = doc.IsPrint;
                    DocList.Add(obj);
                }
            }
            catch (Exception err)
            {
                // Rows already added before the exception stay in DocList, so a failure partway
                // through leaves a partial list alongside the error message.
                FragmentVM.ShowErrorMsg("保存病历数据出错:请联系开发维护人员排查！" + err.Message, IconType.Error);
            }
            finally
            {
                // Runs whether loading succeeded or failed, so the view always ends up read-only.
                SetReadOnly(true, true, true);//默认必须只读
            }
        }
    }
}
