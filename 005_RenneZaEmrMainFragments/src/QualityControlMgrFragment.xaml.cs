/*
 * Sets up the quality-control tab. It gives the base class its TabControl and links the model and
 * the embedded patient view back to this fragment. It then switches the patient view model into
 * QualityControl mode and loads its first page of data.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments
{
    public partial class QualityControlMgrFragment : TabControlFragment
    {

        public QualityControlMgrFragment()
        {
            InitializeComponent();
            base.TabControl = TabControl;
            this.Model.Fragment = this;
            this.HuanZheMgrView.ParentFragment = this;
            this.Model.HuanZheMgrVM = this.HuanZheMgrView.Model;
            this.Model.HuanZheMgrVM.Mode = BingLiEditMode.QualityControl;

            this.Model.HuanZheMgrVM.LoadData(0, null);
           
        }
    }
}
