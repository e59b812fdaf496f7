/*
 * Code-behind for the project panel. On load it initialises its view model. On Enter it runs the
 * model's SearchBoxMoveNext, and when that reports SUCCESS it scrolls the ApplyProjects list to
 * the first entry of ApplyTordaVioatas.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common;
using RenneZa.Lis.Agreement;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// ApplyProjectFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyProjectFragment 
    {
        public ApplyProjectFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }
        protected override void OnCommandMoveFocus(object obj)
        {
            KeyEventArgs kArgs = obj as KeyEventArgs;
            if (kArgs != null
              && kArgs.Key == Key.Return
              && !kArgs.Handled)
            {
                // Handled is set before the search runs, so the key is consumed whether or not the
                // search succeeds. List items get no exception here, unlike in the bill panel.
                kArgs.Handled = true;
                if (Model.SearchBoxMoveNext(null) == EditMoveNextResult.SUCCESS)
                {
                    // Assumes ApplyTordaVioatas holds at least one item whenever the search
                    // reports SUCCESS.
                    ApplyProjects.ScrollIntoView(Model.ApplyTordaVioatas[0]);
                }
            }
        }
    }
}
