using System.Windows;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.Lis.Udp;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.His.YiJi.ViewModel;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
    }
}
