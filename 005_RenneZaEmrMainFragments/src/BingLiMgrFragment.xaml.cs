/*
 * Hosts the case-record tab fragment. The constructor wires the patient manager view and this
 * fragment into the view model. Focus events keep CaseDocFinder pointed at the selected editable
 * document, or at nothing. Model.Init runs only once the fragment has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Controls;
using RenneZa.Emr.Main.Fragments.BingLi;

namespace RenneZa.Emr.Main.Fragments
{
    /// <summary>
    /// 病历
    /// </summary>
    public partial class BingLiMgrFragment : TabControlFragment
    {
        public static readonly int MODULE_ID = 901000;

        public BingLiMgrVM ViewModel { get { return Model; } }
        public BingLiMgrFragment() : this(true)
        {
            
        }
        /// <summary>
        /// autoLoadPatient is copied to Model.IsAutoLoadPatient; the parameterless constructor
        /// passes true.
        /// </summary>
        public BingLiMgrFragment(bool autoLoadPatient = true)
        {
            InitializeComponent();
            GotFocus += FragmentGotFocus;
            // Losing focus always clears the shared document, so no editor stays registered after
            // focus moves elsewhere.
            LostFocus += (s, e) => { CaseDocFinder.Instance.SetDoc(null); };
            Model.ModuleId = MODULE_ID;
            Model.IsAutoLoadPatient = autoLoadPatient;
            base.TabControl = TabControl;
            HuanZheMgrView.ParentFragment = this;
            Model.HuanZheMgrVM = HuanZheMgrView.Model;
            Model.Fragment = this;
        }

        /// <summary>
        /// Registers a document only when the selected tab is a SelfCloseTabItem holding an
        /// EditPatientBLDocFgm whose editor is not read-only; every other case clears the
        /// registration.
        /// </summary>
        private void FragmentGotFocus(object sender, RoutedEventArgs e)
        {
            if (TabControl.SelectedItem == null)
            {
                CaseDocFinder.Instance.SetDoc(null);
                return;
            }
            SelfCloseTabItem tabItem = TabControl.SelectedItem as SelfCloseTabItem;
            if (tabItem == null)
            {
                CaseDocFinder.Instance.SetDoc(null);
                return;
            }
            EditPatientBLDocFgm doc = tabItem.Content as EditPatientBLDocFgm;
            if (doc == null)
            {
                CaseDocFinder.Instance.SetDoc(null);
                return;
            }
            
            if (doc.Model.EmrVM.EmrView.ReadOnly)
            {
                CaseDocFinder.Instance.SetDoc(null);
                return;
            }
            CaseDocFinder.Instance.SetDoc(doc.Model);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.Init();
        }
    }
}
