/*
 * Code-behind of a modal image-print dialog: the parameterless constructor gives the view model
 * the dialog's picture box, and the other constructor passes it the base64 image and printer name.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// ImageShowPrintFgm.xaml 的交互逻辑
    /// </summary>
    public partial class ImageShowPrintFgm : DialogFragmentModal
    {

        string base64Img { get; set; }
        string printerName { get; set; }

        public ImageShowPrintFgm()
        {
            InitializeComponent();
            Model.mPictureBox = this.mPictureBox;
        }

        public ImageShowPrintFgm(string base64Img,string printerName= "")
            : this()
        {
            this.base64Img = base64Img;
            this.printerName = printerName;
            // this() has already set the picture box that Init draws into.
            Model.Init(base64Img, printerName);
        }
    }
}
