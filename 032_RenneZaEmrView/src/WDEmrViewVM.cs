using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Input;
using EMRView;
using HC.View;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.View
{
    /// <summary>
    /// View model of a record view (WDEmrView): read-only state, toolbar, printing, inserting
    /// elements and groups, walking the elements, and the document as stream or Base64 text.
    /// The Base64 text (SaveBase64String) is the Base64 of the UTF-8 of the Base64 of the document
    /// stream; LoadFromBase64String takes the inner Base64 (the caller has decoded the outer one).
    /// </summary>
    public class WDEmrViewVM : ModalViewModel
    {
        protected WDEmrBaseView _view;

        private bool _showToolBar = true;
        private ICommand _printCommand;

        public WDEmrViewVM(WDEmrView view)
        {
            _view = view.HCEmrView;
            PrintCommand = new ActionCommand(OnPrintCommand);
            view.DataContext = this;
        }

        /// <summary>The record view.</summary>
        public WDEmrBaseView EmrView => _view;

        // Kept as object so that the class loads without WPF (its static members serve tests under Mono).
        private object _fragmentModal;

        /// <summary>The fragment that shows the view.</summary>
        public FragmentModal FragmentModal
        {
            get => (FragmentModal)_fragmentModal;
            set => _fragmentModal = value;
        }

        /// <summary>Raised by the view's save button (and when closing asks to save).</summary>
        public EventHandler OnSave { get; set; }

        public bool ReadOnly
        {
            get => _view.ReadOnly;
            set
            {
                _view.ReadOnly = value;
                RaisePropertyChanged(nameof(ReadOnly));
            }
        }

        public bool ShowToolBar
        {
            get => _showToolBar;
            set
            {
                _showToolBar = value;
                RaisePropertyChanged(nameof(ShowToolBar));
            }
        }

        public ICommand PrintCommand
        {
            get => _printCommand;
            set
            {
                _printCommand = value;
                RaisePropertyChanged(nameof(PrintCommand));
            }
        }

        private string _selectedSpecialChar;

        /// <summary>A special character picked from the character panel: it is inserted at the caret.</summary>
        public string SelectedSpecialChar
        {
            get => _selectedSpecialChar;
            set
            {
                _selectedSpecialChar = value;
                if (!string.IsNullOrEmpty(value))
                {
                    _view.InsertText(value);
                }
                RaisePropertyChanged(nameof(SelectedSpecialChar));
            }
        }

        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>Prints the whole document on the printer chosen in the print dialog.</summary>
        protected virtual void OnPrintCommand(object obj)
        {
            var dialog = new System.Windows.Controls.PrintDialog { MaxPage = (uint)Math.Max(_view.PageCount, 1) };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            var result = _view.Print(dialog.PrintQueue.FullName);
            if (result != PrintResult.prOk)
            {
                ShowErrorMsg("打印未完成：" + result);
            }
        }

        /// <summary>The document has unsaved edits and may be saved.</summary>
        public bool NeedSave()
        {
            return !ReadOnly && _view.IsChanged;
        }

        /// <summary>
        /// Inserts a data element at the caret: its id in DeProp.Index, its name in DeProp.Name,
        /// the given properties, and the text (the name when no text is given).
        /// </summary>
        /// The trailing flag of the formula insert has no element kind of its own in the engine.
        public DeItem InsertDeItem(string id, string name, IDictionary<string, string> props, string text = null, bool isFormula = false)
        {
            var item = new DeItem(text ?? name);
            item[DeProp.Index] = id;
            item[DeProp.Name] = name;
            if (props != null)
            {
                foreach (var kv in props)
                {
                    item[kv.Key] = kv.Value;
                }
            }
            return _view.InsertItem(item) ? item : null;
        }

        /// <summary>Inserts an empty element group (id in DeProp.Index, name in DeProp.Name) and puts the caret inside it.</summary>
        public DeGroup InsertDeGroup(string id, string name, IDictionary<string, string> props)
        {
            var all = new Dictionary<string, string> { [DeProp.Index] = id, [DeProp.Name] = name };
            if (props != null)
            {
                foreach (var kv in props)
                {
                    all[kv.Key] = kv.Value;
                }
            }
            return _view.InsertDeGroup(all, null);
        }

        /// <summary>Calls proc for every item of the areas (table cells included).</summary>
        public void TraverseElement(TraverseItemEventHandle proc, HashSet<SectionArea> areas, int tag = 0)
        {
            _view.TraverseItem(new WDItemTraverse { Areas = areas, Tag = tag, Process = proc });
        }

        public void BeginUpdateView()
        {
            _view.BeginUpdate();
        }

        public void CancelUpdateView()
        {
            _view.EndUpdate();
        }

        /// <summary>Shows the document again.</summary>
        public void RefreshView()
        {
            _view.BeginUpdate();
            _view.EndUpdate();
        }

        public void SaveToStream(Stream stream)
        {
            _view.SaveToStream(stream);
        }

        public void LoadFromStream(Stream stream)
        {
            _view.LoadFromStream(stream);
        }

        /// <summary>
        /// Loads the document (inner Base64, see the class), unless content is null; then the header
        /// of the header document and the footer of the footer document, when given, replace the
        /// header and footer of every section.
        /// </summary>
        public void LoadFromBase64String(string content, string header = null, string footer = null)
        {
            if (content != null)
            {
                if (content.Length == 0)
                {
                    _view.Clear();
                }
                else
                {
                    LoadBase64(_view, content);
                }
            }
            foreach (var section in _view.Sections)
            {
                if (!string.IsNullOrEmpty(header))
                {
                    MoveItems(LoadBase64(new HCEmrView(), header).Sections[0].Header, section.Header);
                }
                if (!string.IsNullOrEmpty(footer))
                {
                    MoveItems(LoadBase64(new HCEmrView(), footer).Sections[0].Footer, section.Footer);
                }
            }
        }

        private static HCView LoadBase64(HCView view, string base64)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(base64)))
            {
                view.LoadFromStream(ms);
            }
            return view;
        }

        private static void MoveItems(HCCustomData source, HCCustomData target)
        {
            target.Items.Clear();
            foreach (var item in source.Items)
            {
                item.OwnerData = target;
                target.Items.Add(item);
            }
            target.SelectLastItemAfterWithCaret();
        }

        private static string InnerBase64(HCView view)
        {
            using (var ms = new MemoryStream())
            {
                view.SaveToStream(ms);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>The document as the Base64 text kept by the server.</summary>
        public string SaveBase64String()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(InnerBase64(_view)));
        }

        /// <summary>The bytes of the document's Base64 (sent as Base64 by JSON, so it equals SaveBase64String).</summary>
        public byte[] GetContentBytes()
        {
            return Encoding.UTF8.GetBytes(InnerBase64(_view));
        }

        /// <summary>An empty document as the decoded server content (the inner Base64, see the class).</summary>
        public static string EmptyTemplateContent => InnerBase64(new HCEmrView());

        /// <summary>An empty document, as SaveBase64String gives it.</summary>
        public static string GetEmptyTemplateBase64String()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(InnerBase64(new HCEmrView())));
        }
    }
}
