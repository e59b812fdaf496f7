/*
 * Modal fragment for editing a hospital equipment record. The constructor hands the record and a
 * back-reference to the model, and submit calls the model's SaveHospitalEquip.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class HospitalEquipEditFragment : FragmentModal, IComponentConnector
  {
    internal HospitalEquipEditFragment(HospitalEquip model)
    {
      this.InitializeComponent();
      // Unlike the sibling fragments, this setup runs in the constructor, right after
      // InitializeComponent, and not on load.
      this.Model.HospitalEquipModel = model;
      this.Model.fragment = this;
    }

    protected override void OnCommandSubmit(object obj)
    {
      this.Model.SaveHospitalEquip();
    }
  }
}
