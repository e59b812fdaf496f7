/*
 * Modal dialog view whose constructor builds its element tree from the matching XAML markup; the
 * class holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RenneZa.Common.Fragments;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments.RA
{
    /// <summary>
    /// Interaction logic for CommentAssistanceFragment.xaml
    /// </summary>
    public partial class CommentAssistanceFragment : DialogFragmentModal
    {
        public CommentAssistanceFragment()
        {
            InitializeComponent();
        }
    }
}
