using System.ComponentModel;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Interaction logic for YaoPinChuKuFragment.xaml
    /// </summary>
    public partial class YaoPinChuKuFragment : FragmentList
    {
    }
}
