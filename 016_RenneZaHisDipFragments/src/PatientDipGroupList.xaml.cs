/*
 * Builds the paged list fragment's UI, offers page sizes from 20 to 1000 rows, and points its
 * model back at it.
 */
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Dip.Fragments
{
	public partial class PatientDipGroupListFgm : FragmentList
    {
     
        public PatientDipGroupListFgm()
        {
            this.InitializeComponent();
            this.pageStatus.PageSizies = new int[] { 20, 30, 50, 100, 200, 300, 500, 1000 };
            // Runs after InitializeComponent, so the model's back-reference is set only once the
            // UI exists.
            this.Model.Fragment = this;
        }
	}
}
