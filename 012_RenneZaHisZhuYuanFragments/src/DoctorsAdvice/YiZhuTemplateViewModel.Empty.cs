using System.Dynamic;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Emr.Main;
using RenneZa.His.Common;
using RenneZa.His.Dip;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan;
using RenneZa.His.YiBao;
using RenneZa.Lis.Agreement;
using Newtonsoft.Json;
using Common = RenneZa.Common;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱模板-休息性
    /// </summary>
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {

    }
}
