/*
 * Modal fragment that stores insurance info and a hospital code at construction and hands both to
 * its model once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 医院医保信息页面
    /// </summary>
    public partial class HospitalYiBaoFragment : FragmentModal
    {
        dynamic hospitalYbInfo;
        string hospitalCode;
        public HospitalYiBaoFragment(object hospitalYbInfo,string hospitalCode)
        {
            InitializeComponent();
            this.hospitalYbInfo = hospitalYbInfo;
            this.hospitalCode = hospitalCode;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Set before InitDatas so the model already holds this fragment while it initializes.
            this.Model.Fragment = this;
            Model.InitDatas(hospitalYbInfo, hospitalCode);
        }

        protected override bool OnFocusMoveOutside()
        {
            // Focus moving outside sets the model's SelectBoxFocus flag.
            Model.SelectBoxFocus = true;
            return true;
        }
    }
}
