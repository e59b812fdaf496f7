/*
 * Wires a window to its Model, passing the static module id, the window and a fixed title, then
 * loads Model's data once the fragment loads.
 */
using System.Windows;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class MzHonZhenResetWindow
    {
        /// <summary>
        /// Copied into Model only in the constructor, so it must be set before a window is created.
        /// </summary>
        public static int MODULE_ID=-1;

        public MzHonZhenResetWindow()
        {
            InitializeComponent();           
            Model.ModuleId = MODULE_ID;
            Model.Window = this;
            Model.Title = "门诊混诊患者";

        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

    }
}
