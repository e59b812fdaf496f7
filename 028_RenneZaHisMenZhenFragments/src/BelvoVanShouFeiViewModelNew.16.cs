using System.Dynamic;
using System.Windows;
using RenneZa.Admin.Common;
using RenneZa.Api.IService;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Domains;
using RenneZa.His.MenZhen.View;
using RenneZa.Service.Client;
using RenneZa.Controls;
using Axgregn6Lib;
using RenneZa.His.YiBao;
using System.Windows.Forms;
using RenneZa.Models;
using RenneZa.Admin;
namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
    }
}
