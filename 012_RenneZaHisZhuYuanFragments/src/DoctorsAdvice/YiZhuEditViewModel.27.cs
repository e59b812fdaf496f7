using System.Windows;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Model.Const;
using RenneZa.Common.Model.Util;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.Lis.Udp;
using RenneZa.Api.V2.Interface;
using RenneZa.Api.V2.Impl;
using RenneZa.ThirdParty.Interface.Impl;
using RenneZa.Api.V2.ViewModel;
using RenneZa.His.Common.Mem;
using RenneZa.His.Common.Services;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Model;
using RenneZa.His.Common.Model.Const;
using RenneZa.His.Common.Model.View;
using RenneZa.His.Common.Resources;
using RenneZa.His.Models;
using RenneZa.His.Models.Const;
using RenneZa.His.Models.Enums;
using RenneZa.His.Models.View;
using RenneZa.His.YiJi.ViewModel;
using RenneZa.His.YaoFang.ViewModel;
using RenneZa.His.ZhuYuan.Records.YiZhu;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
    }
}
