/*
 * Modal fragment for project attributes, built either from an existing attribute or from a project
 * id. In the first case the attribute's stored fields are copied onto its companion properties
 * before the model takes it. The back-reference is set on load, and submit calls the model's
 * SaveProjectAttr.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class ProjectAttributeFragment : FragmentModal, IComponentConnector
  {
    /// <summary>
    /// Changes the passed object in place; the model receives that same instance.
    /// </summary>
    internal ProjectAttributeFragment(ProjectAttribute model)
    {
      this.InitializeComponent();
      // Sex, MinValue and MaxValue are wrapped as nullable values; for example, Sex 1 becomes
      // SexExt 1. The other fields are copied as they are.
      model.SexExt = new int?(model.Sex);
      model.AgeMin = model.MinAge;
      model.AgeMax = model.MaxAge;
      model.MinVal = new double?(model.MinValue);
      model.MaxVal = new double?(model.MaxValue);
      model.LowRemark = model.LowExplain;
      model.HightRemark = model.HighExplain;
      this.Model.ProjectAttrExtModel = model;
    }

    /// <summary>
    /// This path gives the model only the project id and no attribute object.
    /// </summary>
    internal ProjectAttributeFragment(string projectID)
    {
      this.InitializeComponent();
      this.Model.ProjectID = projectID;
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
      base.OnFragmentLoaded(sender, e);
      this.Model.fragment = this;
    }

    protected override void OnCommandSubmit(object obj)
    {
      this.Model.SaveProjectAttr();
    }
  }
}
