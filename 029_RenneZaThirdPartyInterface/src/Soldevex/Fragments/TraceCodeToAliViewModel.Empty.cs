using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty;
using Renneza.Service.Client;
using RenneZa.Controls;
using RenneZa.His.Common.HisCache;
using RenneZa.BribeFen;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
    }
}
