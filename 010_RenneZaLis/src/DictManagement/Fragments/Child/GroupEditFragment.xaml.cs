/*
 * Modal fragment for editing a test group. The group given at construction is kept until load. On
 * load the model gets a back-reference to this fragment and is then initialised from the group.
 * Submit is handed to the model's SaveGroup.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class GroupEditFragment : FragmentModal, IComponentConnector
  {
    private readonly TestGroup groupModel;

    internal GroupEditFragment(TestGroup model)
    {
      this.InitializeComponent();
      this.groupModel = model;
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
      base.OnFragmentLoaded(sender, e);
      // Set before InitDatas, so the reference already exists while the group's data is loaded.
      this.Model.fragment = this;
      this.Model.InitDatas(this.groupModel);
    }

    protected override void OnCommandSubmit(object obj)
    {
      this.Model.SaveGroup();
    }
  }
}
