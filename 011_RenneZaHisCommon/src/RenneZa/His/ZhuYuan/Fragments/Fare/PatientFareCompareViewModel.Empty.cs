using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.DB.SQLite;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareCompareViewModel : ListViewModel<ExpandoObject>
    {
		
    }
}
