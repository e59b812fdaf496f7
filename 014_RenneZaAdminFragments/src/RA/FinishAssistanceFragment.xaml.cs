/*
 * Modal dialog view; construction loads the element tree defined in the matching XAML, and nothing
 * else happens here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RenneZa.Common.Fragments;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments.RA
{
    /// <summary>
    /// Interaction logic for FinishAssistanceFragment.xaml
    /// </summary>
    public partial class FinishAssistanceFragment : DialogFragmentModal
    {
        public FinishAssistanceFragment()
        {
            InitializeComponent();
        }
    }
}
