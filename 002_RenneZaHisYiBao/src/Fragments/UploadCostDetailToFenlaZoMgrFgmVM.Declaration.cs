#region

using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json;
using BribeFen;
using RenneZa.His.YiBao.Model;
using RenneZa.Emr.Models;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using System.Dynamic;
using Newtonsoft.Json.Linq;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using RenneZa.Common.Fragments;
#endregion

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    ///  上传项目明细贵州省
    ///</summary>

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>
    {

        
    }
}
