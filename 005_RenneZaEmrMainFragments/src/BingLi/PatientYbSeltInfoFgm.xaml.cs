/*
 * Code-behind for a modal fragment; its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientYbSeltInfoFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientYbSeltInfoFgm : FragmentModal
    {
        public PatientYbSeltInfoFgm()
        {
            InitializeComponent();
        }
    }
}
