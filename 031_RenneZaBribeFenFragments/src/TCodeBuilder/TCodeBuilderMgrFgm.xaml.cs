/*
 * Constructs the modal fragment by loading its XAML view, then initializing its Model.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.BribeFen.Fragments.TCodeBuilder
{
    public partial class TCodeBuilderMgrFgm : FragmentModal
    {
        public TCodeBuilderMgrFgm()
        {
            InitializeComponent();
            // Called only after InitializeComponent, once the XAML content has been loaded.
            Model.Init();
        }
    }
}
