using System.Dynamic;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Extensions;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.API;
using RenneZa.Common.Model.DBQuery;
using RenneZa.Common.Model.Db;
using RenneZa.Common.Model.View;
using RenneZa.Common.Utils;
using RenneZa.Common.Windows;
using RenneZa.Controls;
using RenneZa.Emr.Main;
using RenneZa.His.Common;
using RenneZa.His.Common.Prints;
using RenneZa.His.Dip;
using RenneZa.His.Models;
using RenneZa.His.Models.API;
using RenneZa.His.Models.Constants;
using RenneZa.His.Models.Constants.ZhuYuan;
using RenneZa.His.Models.Constants.ZhuYuan.YiZhu;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Interface;
using RenneZa.His.Models.View;
using RenneZa.His.Models.View.ZhuYuan.BingAn.Shou;
using RenneZa.His.SAL;
using RenneZa.His.ZhuYuan;
using RenneZa.His.YiBao;
using RenneZa.His.ZhuYuan.Fragments.Common;
using RenneZa.His.ZhuYuan.Fragments.DischargedSettlement;
using RenneZa.His.ZhuYuan.Fragments.MedicalOrders;
using RenneZa.Lis.Agreement;
using Newtonsoft.Json;
using Renneza.Service.Client.Interface;
using Common = RenneZa.Common;
using RenneZa.His.ZhuYuan.Fragments.Prints;
using RenneZa.Emr.Models.Paper;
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
