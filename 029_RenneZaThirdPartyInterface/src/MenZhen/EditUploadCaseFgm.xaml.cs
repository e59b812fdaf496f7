/*
 * A modal dialog: its view model sets a fixed title, and its constructor builds the XAML view,
 * then tags the model with MODULE_ID.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.MenZhen
{
    public class EditUploadCaseFgmVM : ModalViewModel
    {
        public EditUploadCaseFgmVM()
        {
            this.Title = "门诊病历医保上传";
        }
    }
    /// <summary>
    /// EditUploadCaseFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditUploadCaseFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditUploadCaseFgm()
        {
            InitializeComponent();
            // MODULE_ID is read at each construction, so changing it affects only dialogs created
            // afterwards.
            Model.ModuleId = MODULE_ID;
        }
    }
}
