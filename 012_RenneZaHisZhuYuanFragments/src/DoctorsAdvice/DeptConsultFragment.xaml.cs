/*
 * Modal dialog for picking a consultation department and an optional doctor. On load it asks Model
 * to fill its department list. On submit it requires a department, awaits the caller's callback
 * with the chosen codes, then closes itself through its parent. If the callback throws, the
 * message is shown and the dialog stays open.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// DeptConsultFragment.xaml 的交互逻辑
    /// </summary>
    public partial class DeptConsultFragment : FragmentModal
    {
        /// <summary>
        /// Receives the department code and the nullable doctor code; when it is null, submit only
        /// closes the dialog.
        /// </summary>
        public Func<long, long?, Task> ActionSubmited { get; set; }
        public DeptConsultFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }
        protected async override void OnCommandSubmit(object obj)
        {
            // A code of 0 counts as no department chosen; returning here keeps the dialog open.
            if (Model.DeptCode == 0)
            {
                WdWinUtils.Alert("请选择一个会诊科室","提示");
                return;
            }
            try
            {
                if (ActionSubmited != null)
                {
                    await ActionSubmited(Model.DeptCode, Model.DoctorCode);
                }
                // Reached only after the callback finishes without throwing.
                ParentFragment?.FragmentClose(this);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
    }
}
