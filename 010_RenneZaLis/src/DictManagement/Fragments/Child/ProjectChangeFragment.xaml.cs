/*
 * Modal fragment for project result changes. It starts either from an existing change record or
 * from just a project id, and that choice sets which model property is filled. On load the model
 * gets a back-reference, and submit calls the model's SaveProjectChange.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class ProjectChangeFragment : FragmentModal, IComponentConnector
  {
    internal ProjectChangeFragment(ProjectResultChange model)
    {
      this.InitializeComponent();
      this.Model.ProjectResultModel = model;
    }

    /// <summary>
    /// Only ProjectID is set here; ProjectResultModel stays as the model leaves it.
    /// </summary>
    internal ProjectChangeFragment(string projectID)
    {
      this.InitializeComponent();
      this.Model.ProjectID = projectID;
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
      base.OnFragmentLoaded(sender, e);
      // This is set on load, after construction, for both constructor paths.
      this.Model.fragment = this;
    }

    protected override void OnCommandSubmit(object obj)
    {
      this.Model.SaveProjectChange();
    }
  }
}
