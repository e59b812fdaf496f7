using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Admin.Fragments;
using RenneZa.Admin.Models;
using RenneZa.Admin.Util;
using RenneZa.Admin.ViewModel;
using RenneZa.Api.V2.Request;
using RenneZa.Calling.Core;
using RenneZa.Calling.Core.Model;
using RenneZa.Calling.Core.ViewModel;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.CunstomControl;
using RenneZa.Common.Extern;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.Controls.GlobalMessageWindow;
using RenneZa.DocView;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Extern;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Config;
using RenneZa.His.Models.MenZhen;
using RenneZa.His.Models.MenZhen.Dto;
using RenneZa.His.Models.MenZhen.Dto.View;
using RenneZa.His.Models.MenZhen.Entity;
using RenneZa.His.MenZhen.Extern;
using RenneZa.His.MenZhen.IdCardSocialCardRead;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.JieSuan.Dto;
using RenneZa.His.Models.YiBao.Request;
using RenneZa.His.Models.YiBao.Response;
using RenneZa.His.Models.YiJi;
using RenneZa.Models.CardRecord;
using RenneZa.Service.Client;
using RenneZa.Service.Client.Commands;
using System.Windows.Controls;
using System.Timers;
using Newtonsoft.Json;
using HKCloudCardUtilCs.Call;
using static HKCloudCardUtilCs.Call.CardCallSHBOperation;
using RenneZa.His.YiBao;
using static RenneZa.His.Common.HisEmrButton.HisEmrCaseHistoryButton;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<dynamic>
    {
        #region Constructor
        #endregion

        #region 属性
        #endregion
    }
}
