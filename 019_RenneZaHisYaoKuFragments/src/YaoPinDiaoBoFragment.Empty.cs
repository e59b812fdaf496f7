using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Windows;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
    }
}
