using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using log4net;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 住院病人病历信息采集查询界面 UploadCaseHomeToYBMgrPageViewModel
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
    }
}
