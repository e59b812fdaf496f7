using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using RenneZa.His.Models;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 执行方式表扩充类
    /// </summary>
    public class GyDrugWayExt : GyDrugWay
    {
		/// <summary>
        /// 查询选中
        /// </summary>
        public bool IsSelected { get { return GetBool(nameof(IsSelected)); } set { SetValue(value, nameof(IsSelected)); } }
		
    }
}
