/*
 * Code-behind for the PACS viewer modal; it only builds the XAML-defined content.
 */
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    public partial class PacsViewer : FragmentModal
    {
        public PacsViewer()
        {
            InitializeComponent();
        }
    }
}
