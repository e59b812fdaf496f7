/*
 * Code-behind for the ECG fragment: it connects the view to its Model and forwards patient loading
 * and the outpatient/inpatient flag to it. Hovering over an image scales it by 1.5 on enter and
 * back to 1.0 on leave.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RenneZa.His.YiJi.Fragments.ECG
{
    public partial class EcgControl : RenneZa.Common.Fragments.FragmentList
    {
        public EcgControl()
        {
            InitializeComponent();
            // Fragment and EcgResultImage are set before InitData, so initialisation can already
            // reach the view and the image.
            Model.Fragment = this;
            Model.EcgResultImage = EcgResultImage;
            Model.InitData();
        }

        public async Task LoadEcg(string patientCode)
        {
            // Loading runs in the Model; callers await it to know when the ECG data is in place.
            await Model.LoadEcg(patientCode);
        }

        public void MenZhenZhuYuanFlag(bool flag)
        {
            Model.MzZyFlag = flag;
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // If the sender is not an Image, image is null, and the exception that follows is
                // caught and ignored.
                Image image = sender as Image;
                ScaleTransform scaleTransform1 = new ScaleTransform();
                scaleTransform1.ScaleX = 1.0;
                scaleTransform1.ScaleY = 1.0;
                image.RenderTransform = scaleTransform1;
                // IsBigSizeImage is set to true when the image goes back to normal size and false
                // when it is enlarged.
                Model.IsBigSizeImage = true;
            }
            catch (Exception ex)
            {
            }
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Image image = sender as Image;
                ScaleTransform scaleTransform1 = new ScaleTransform();
                scaleTransform1.ScaleX = 1.5;
                scaleTransform1.ScaleY = 1.5;
                // Each hover replaces any existing RenderTransform with a new 1.5 scale.
                image.RenderTransform = scaleTransform1;
                Model.IsBigSizeImage = false;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
