/*
 * A modal dialog whose constructor only loads its markup content; all other behaviour comes from
 * DialogFragmentModal.
 */
using System.Windows;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
   public partial class EditPHFFragment : DialogFragmentModal
    {
        public EditPHFFragment()
        {
            InitializeComponent();
        }
    }
}
