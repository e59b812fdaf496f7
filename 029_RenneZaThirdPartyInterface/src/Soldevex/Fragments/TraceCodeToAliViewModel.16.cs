using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Services.Description;
using System.Windows;
using System.Web.Services;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Tools;
using RenneZa.ThirdParty;
using Renneza.Service.Client;
using RenneZa.Controls;
using BribeFen.Cache;
using RenneZa.Common.Err;
using RenneZa.His.Common.HisCache;
using RenneZa.Security;
using RenneZa.BribeFen;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<object>
    {
    }
}
