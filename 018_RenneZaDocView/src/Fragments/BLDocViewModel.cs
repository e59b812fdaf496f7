/*
 * Keeps a copy of one document's editor state while it is hidden, working through the EmrVM held
 * by the EditPatientDocFgmVM. HiddenDoc captures the read-only flag, the changed flag and the
 * content as a Base64 string, and ReShowDoc puts them back, so ReShowDoc relies on content
 * captured by an earlier HiddenDoc. Both methods do nothing unless IsEnable is true.
 */
using EMRView;
using System;
using System.Text;
using System.Windows;
using RenneZa.Common;

namespace RenneZa.DocView.Fragments
{
    public class BLDocViewModel
    {
        bool isChanged;
        string docContent = null;
        bool isReadOnly = false;
        EditPatientDocFgmVM docFgmVm;
        /// <summary>
        /// Stays null until HiddenDoc or ReShowDoc first runs while enabled, so null can be told
        /// apart from a document that was shown again.
        /// </summary>
        bool? isHidden;
        bool isEnable;

        public BLDocViewModel(EditPatientDocFgmVM vm)
        {
            this.docFgmVm = vm;
        }

        ~BLDocViewModel()
        {
        }

        /// <summary>
        /// 重新展示当前文档
        /// </summary>
        internal void ReShowDoc()
        {
            if (!this.IsEnable)
            {
                return;
            }
            // Reverses the captured Base64 string and reads its bytes as UTF-8 text before loading
            // it into the editor; the two flags are restored after the content.
            this.DocFgmVm.EmrVM.SetContent(Encoding.UTF8.GetString(Convert.FromBase64String(this.DocContent)), null, null);
            this.DocFgmVm.EmrVM.EmrView.IsChanged = this.IsChanged;
            this.DocFgmVm.EmrVM.ReadOnly = this.IsReadOnly;
            this.IsHidden = false;
        }

        /// <summary>
        /// 隐藏文档
        /// </summary>
        internal void HiddenDoc()
        {
            if (!this.IsEnable)
            {
                return;
            }
            // Captures the flags before the content, so the values restored later are the ones the
            // editor held when it was hidden.
            this.IsReadOnly = this.DocFgmVm.EmrVM.ReadOnly;
            this.IsChanged = this.DocFgmVm.EmrVM.EmrView.IsChanged;
            this.DocContent = this.DocFgmVm.EmrVM.SaveBase64String();
            this.IsHidden = true;
        }

        private bool IsChanged { get => isChanged; set => isChanged = value; }
        private string DocContent { get => docContent; set => docContent = value; }
        private bool IsReadOnly { get => isReadOnly; set => isReadOnly = value; }
        public EditPatientDocFgmVM DocFgmVm { get => docFgmVm; set => docFgmVm = value; }
        public bool? IsHidden { get => isHidden; private set => isHidden = value; }
        public bool IsEnable { get => isEnable; set => isEnable = value; }
    }
}
