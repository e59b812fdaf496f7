#region

using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Extend;
using RenneZa.Emr.Models.Patient;
using RenneZa.Emr.Models.TobeWilljson;
using RenneZa.Emr.Views.NeuralFipos;
using RenneZa.Emr.Views.NeuralFipos.Models;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Action;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json;
using BribeFen;
using RenneZa.His.YiBao.Action;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Tools;
using RenneZa.Emr.Models;
using RenneZa.Emr.Views.NeuralFipos;
using RenneZa.Emr.Views.NeuralFipos.Models;
using RenneZa.Api.V2.Api;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using RenneZa.Service.Client.ServiceAgents.His;
using RenneZa.Service.Client.Mapper;
using RenneZa.Productive.Client.Soap;
using RenneZa.Productive.Client.Page;
using RenneZa.Productive.Client.Page.Cache;
using RenneZa.His.Models.YB;
using System.Dynamic;
using YjUploadMode = RenneZa.His.YiBao.Action.YjUploadMode;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Models.TobeWilljson;
using RenneZa.Api.V2.Api;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using RenneZa.Service.Client.ServiceAgents.His;
using RenneZa.Service.Client.Mapper;
using RenneZa.Productive.Client.Soap;
using RenneZa.Productive.Client.Page;
using RenneZa.Productive.Client.Page.Cache;
using RenneZa.His.Models.YB;
using RenneZa.His.Models.YB;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Views.NeuralFipos.Models;
using System.Web;
using RenneZa.Api.Endpoints.Privileges;
using RenneZa.Api.Export;
using RenneZa.Api.Export.Product;
using RenneZa.Api.Queries;
using RenneZa.Api.Queries.Extensions;
using RenneZa.Common.Authentication;
using RenneZa.Common.Fragments;
using RenneZa.Common.Tools;
using RenneZa.His.YiBao.Action;
using RenneZa.His.YiBao.Views;
using RenneZa.His.YiBao.Views.Tabs;
using RenneZa.Productive.Client.Basic;
using RenneZa.Productive.Client.Model;
using RenneZa.Productive.Client.Page;
using RenneZa.Productive.Client.Page.Form;
using RenneZa.Productive.Client.Page.Grid;
using RenneZa.Productive.Client.Page.Toolbar;
using RenneZa.Productive.Client.Soap;
#endregion

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    ///  上传项目明细贵州省
    ///</summary>

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {

        
    }
}
