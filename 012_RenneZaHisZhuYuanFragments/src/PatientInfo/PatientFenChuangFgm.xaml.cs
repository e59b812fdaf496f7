/*
 * A modal dialog fragment whose constructor builds its XAML-defined layout and tags its model with
 * this module's identifier.
 */
namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    using System.Windows;
    using System.Windows.Controls;
    using RenneZa.Common.Fragments;
    using Renneza.Service.Client;
    using RenneZa.ThirdParty.Api;
    using RenneZa.Common;
    public partial class PatientFenChuangFgm : DialogFragmentModal
    {
        /// <summary>
        /// The constructor reads this mutable static field, so each new instance takes whatever
        /// value it holds at that moment.
        /// </summary>
        public static int MODULE_ID = 802002;
        
        public PatientFenChuangFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
