/*
 * Shows a list fragment for base groups: once the base load handling has run, it links the model
 * back to this fragment, sets the title and then has the model load its data.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Controls;

namespace RenneZa.Lis.DictManagement.Fragments.Child
{
  public partial class BaseGroupFragment : FragmentList, IComponentConnector
  {
    public BaseGroupFragment()
    {
      this.InitializeComponent();
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
      base.OnFragmentLoaded(sender, e);
      // The back-reference and the title are set before InitDatas, so both are already in place
      // while the data loads.
      this.Model.fragment = this;
            Model.Title = UtilEx.GetControlStringValue("BaseGroupFragment", "Title", "");
      this.Model.InitDatas();
    }
  }
}
