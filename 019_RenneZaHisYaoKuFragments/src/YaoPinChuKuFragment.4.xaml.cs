using System.ComponentModel;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls.DgTemplates;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.ViewModel;
using RenneZa.His.YaoKu.Datas;
using RenneZa.ThirdParty.Interface;
using static RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Interaction logic for YaoPinChuKuFragment.xaml
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class YaoPinChuKuFragment : FragmentList
    {
    }
}
