/*
 * Reads the yb attribute records of a patient registration and can turn them into a code-to-value
 * dictionary. ListPatientYbPropertyMap awaits ListPatientYbProperties, which queries a named
 * remote service. It then keeps only the records grouped under the given registerId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    /// <remarks>
    /// 点击右边按钮定义该类代码。
    /// <img alt="" src="ms-appx:///Assets/Images/ybtyscxx_api-z.png" />
    /// </remarks>
    public class YbTyScxxApi : YbTyScxxAutoApi
    {
        /// <summary>
        /// 查询属性列表数据
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="registerId">登记号</param>
        /// <param name="ybId">医保类型</param>
        /// <param name="ybRegisterId">医保登记号</param>
        /// <returns>{"type":"List","itemType":"YbTyScxx"}</returns>
        public async static Task<List<YbTyScxx>> ListPatientYbProperties(string hospCode, string registerId,int ybId, string ybRegisterId)
        {
            // All four filters go to the service as strings, with ybId converted from int.
            return (await ServiceRequestV2.Get("his_patient_yb_type_scxx_property")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .Arg("ybId", ybId.ToString())
                .Arg("ybRegisterId", ybRegisterId)
                .RequestAsync())
                .List<YbTyScxx>();
        }

        /// <summary>
        /// 查询属性MAP数据
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="registerId">登记号</param>
        /// <param name="ybId">医保类型</param>
        /// <param name="ybRegisterId">医保登记号</param>
        /// <returns>{"type":"Map","code":"Code","value":"ValueCode","mapType":"string,string"}</returns>
        public async static Task<Dictionary<string, string>> ListPatientYbPropertyMap(string hospCode, string registerId, int ybId, string ybRegisterId) {
            // 属性记录
            List<YbTyScxx> ybProperties = await ListPatientYbProperties(hospCode, registerId, ybId, ybRegisterId);
            // 属性字典
            Dictionary<string, string> mapYbts=new Dictionary<string, string>();
            // 根据属性记录生成属性字典
            ybProperties?.FindAll(p => registerId.Equals(p.GroupId))?.ForEach(p => { mapYbts[p.Code] = p.ValueCode; });
            // A null record list leaves the dictionary empty, and a null registerId throws when
            // Equals is called on it. When codes repeat, the later record wins: records (GroupId
            // R1, Code A, 1), (R1, A, 2) and (R2, B, 3) with registerId R1 give {A: 2}.
            return mapYbts;
        }

    }
}
