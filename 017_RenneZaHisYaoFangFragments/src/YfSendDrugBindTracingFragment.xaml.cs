using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YaoFang.Service;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// Interaction logic for YfSendDrugBindTracingFragment.xaml
    /// </summary>
    public partial class YfSendDrugBindTracingFragment : DialogFragmentModal
    {
    }
}
