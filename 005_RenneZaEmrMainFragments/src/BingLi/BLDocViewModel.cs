/*
 * Saves and restores the editor state of one record document so the shared editor of the given
 * view model can switch between documents. HiddenDoc copies the editor's read-only flag, changed
 * flag and content (as a Base64 string) into private properties. ReShowDoc loads that content back
 * into the editor and reapplies both flags. So ReShowDoc needs an earlier HiddenDoc to have filled
 * DocContent. Both calls do nothing while IsEnable is false.
 */
using EMRView;
using HC.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class BLDocViewModel
    {
        public BLDocViewModel(EditPatientBLDocFgmVM vm)
        {
            DocFgmVm = vm;
        }

        ~BLDocViewModel()
        {
        }

        /// <summary>
        /// 显示病历
        /// </summary>
        internal void ReShowDoc()
        {
            if (!IsEnable) return;
            // The stored Base64 text is decoded to bytes and then read as UTF-8 before it is
            // passed to SetContent.
            DocFgmVm.EmrVM.SetContent(
                System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(DocContent)), null, null);
            // The changed flag is set after SetContent, so loading the content does not leave the
            // saved flag overwritten.
            DocFgmVm.EmrVM.EmrView.IsChanged = IsChanged;
            DocFgmVm.EmrVM.ReadOnly = IsReadOnly;
            IsHidden = false;
        }

        /// <summary>
        /// 隐藏病历
        /// </summary>
        internal void HiddenDoc()
        {
            if (!IsEnable) return;
            IsReadOnly = DocFgmVm.EmrVM.ReadOnly;
            IsChanged = DocFgmVm.EmrVM.EmrView.IsChanged;
            DocContent = DocFgmVm.EmrVM.SaveBase64String();
            IsHidden = true;
        }

        #region 病历切换记录的变量
        /// <summary>
        /// 是否有修改
        /// </summary>
        private bool IsChanged { get; set; }
        /// <summary>
        /// 病历内容Base64
        /// </summary>
        private string DocContent { get; set; }
        /// <summary>
        /// 是否只读
        /// </summary>
        private bool IsReadOnly { get; set; }
        /// <summary>
        /// 病历Vm
        /// </summary>
        public EditPatientBLDocFgmVM DocFgmVm { get; set; }
        /// <summary>
        /// 是否隐藏显示
        /// </summary>
        public bool? IsHidden { get; private set; }

        /// <summary>
        /// Gates both ReShowDoc and HiddenDoc. While it is false, IsHidden stays null if neither
        /// call has taken effect yet.
        /// </summary>
        public bool IsEnable { get; set; }

        #endregion

    }
}
