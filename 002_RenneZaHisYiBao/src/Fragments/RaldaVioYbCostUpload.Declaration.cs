using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保接口：安装东软的医保修改后的费用
    /// </summary>
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
    }
}
