using System.Dynamic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.His.Models.View;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using RenneZa.Lis.Models;
using Newtonsoft.Json;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using Newtonsoft.Json.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
    }

}
