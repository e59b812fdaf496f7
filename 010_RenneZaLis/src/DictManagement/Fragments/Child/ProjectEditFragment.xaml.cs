/*
 * Modal fragment for editing an examine project. The project passed at construction is kept until
 * load. On load the model gets a back-reference to this fragment and is then initialised from the
 * project. Submit is handed to the model's SaveProject.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class ProjectEditFragment : FragmentModal, IComponentConnector
  {
    private readonly ExamineProject projetcModel;

    internal ProjectEditFragment(ExamineProject model)
    {
      this.InitializeComponent();
      this.projetcModel = model;
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
      base.OnFragmentLoaded(sender, e);
      this.Model.fragment = this;
      // This runs after the back-reference is set, in the same order GroupEditFragment uses.
      this.Model.InitDatas(this.projetcModel);
    }

    protected override void OnCommandSubmit(object obj)
    {
      this.Model.SaveProject();
    }
  }
}
