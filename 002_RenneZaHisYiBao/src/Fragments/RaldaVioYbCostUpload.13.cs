using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Service;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Models;
using RenneZa.His.Models.Api;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View.Bo;
using RenneZa.His.YiBao.RaldaVioYb.ApiImpl;
using RenneZa.His.YiBao.RaldaVioYb.Model;
using RenneZa.His.YiBao.Manager;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保接口：安装东软的医保修改后的费用
    /// </summary>
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
    }
}
