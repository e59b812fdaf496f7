/*
 * Modal fragment for one equipment: the id it receives at construction is kept until load, when
 * the model initialises from it. Submit hands the work to the model's UpdateMachineNumber.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class EquipmentCodeFragment : FragmentModal, IComponentConnector
  {
    /// <summary>
    /// Filled only by the constructor and read on load.
    /// </summary>
    private string equipmentId;

    internal EquipmentCodeFragment(string equipmentId)
    {
      this.InitializeComponent();
      this.equipmentId = equipmentId;
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
      base.OnFragmentLoaded(sender, e);
      // The fragment passes itself along with the id, so the model gets its back-reference here,
      // not through a separate assignment.
      this.Model.InitDatas(this.equipmentId, this);
    }

    protected override void OnCommandSubmit(object obj)
    {
      this.Model.UpdateMachineNumber();
    }
  }
}
