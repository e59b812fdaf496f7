namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class WomanChildBirthFragmentVM
    {
        // Handlers of the three save commands that InitData creates: each saves its form and
        // reports it on, through the upload written for that form.

        /// <summary>分娩登记表: saves the delivery record and reports it.</summary>
        private void SaveDelivery(object obj)
        {
            UploadWomanChildBirth();
        }

        /// <summary>婴儿登记表: saves the selected newborn and reports it.</summary>
        private void SaveBabyInfo(object obj)
        {
            ToUpload();
        }

        /// <summary>新生儿畸形登记表: saves the selected defect record and reports it.</summary>
        private void SaveBabyDefectInfo(object obj)
        {
            UploadCDC();
        }
    }
}
