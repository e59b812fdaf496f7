using System.Dynamic;
using System.Windows;
using Microsoft.Practices.Unity;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Components.MessageDialog;
using RenneZa.Controls.Components.MessageDialog.MessageBox;
using RenneZa.Controls.Components.MessageDialog.Bubble;
using RenneZa.His.Common.Util;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Json;
using RenneZa.MessageService;
using RenneZa.ServiceClient;
using RenneZa.His.Common.Value;
using RenneZa.His.Common.Business;
using RenneZa.His.Models.View;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using RenneZa.Controls.Utils;
using RenneZa.Common.Key;
using RenneZa.His.Models.SearchNo;
using RenneZa.Lis.Value;
using RenneZa.Models.Values;
using RenneZa.Lis.Models;
using Newtonsoft.Json;
using RenneZa.His.ZhuYuan.Order;
using RenneZa.His.ZhuYuan.Main;
using RenneZa.His.YiBao.Response.TreatmentRegistration;
using RenneZa.WindowsUtil;
using RenneZa.His.Models;
using RenneZa.His.ZhuYuan.OrdersExecuted;
using RenneZa.Baidu.Voice;
using RenneZa.His.YiBao;
using RenneZa.His.ZhuYuanYuFang.Model;
using RenneZa.His.YiBao.Request.SettlementTreatment;
using RenneZa.His.YiBao.Request.SettlementTreatment.JiShiHua;
using RenneZa.His.YiBao.Response.SettlementTreatment.JiShiHua;
using RenneZa.His.ZhuYuan.Fragments.Search;
using RenneZa.His.ZhuYuan.FeiYongShenBao;
using RenneZa.His.ZhuYuan.MessageScoket;
using RenneZa.His.Dip.Api;
using RenneZa.His.Dip.Model;
using RenneZa.His.YiBaoHubei;
using RenneZa.His.YiJi.Request.ExchangeNumber;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiJi.Request;
using RenneZa.His.Common.Show;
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
