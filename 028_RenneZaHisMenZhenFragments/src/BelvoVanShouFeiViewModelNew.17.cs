using System.Net.Http;
using System.Net.Http.Headers;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Controls;
using RenneZa.Api.V1.Models;
using RenneZa.Api.V1;
using RenneZa.His.Controls;
using RenneZa.Admin.Fragments;
using System.Dynamic;
using Newtonsoft.Json;
using RenneZa.His.MenZhen.Pages;
using RenneZa.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
    }
}
