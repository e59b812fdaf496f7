/*
 * Runs the electronic-voucher identity check and maps the reply into a YBEcBaseInfo. EcQuery
 * builds a request from the logged-in HIS user, department and local address. It adds a voucher
 * type and a new snowflake id only for the scan types, wraps the request under "BodyParam" and
 * sends it through OltpReadPSNInfo as transaction LN-HX-YB-014.02 with code 1101. Token, identity
 * and insurance fields are then read from the reply's "extendedParam" object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 辽宁长城电子凭证的身份认证(LN-HX-YB-014.02）
    /// 进行人员身份识别，获取电子凭证token，电子凭证类型需要指定
    //        编码 说明
    //        51 阿里云人脸识别信用医疗电子凭证（扫码枪电子凭证类型需要指定）
    //        54 微保人脸识别信用医疗电子凭证（扫码枪电子凭证类型需要指定）
    /// 
    /// 交易编码：LN-HX-YB-014.02
    /// </summary>
    public class HuaXinReadEc
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static YBEcBaseInfo EcQuery(string ecType = "")
        {
            YBEcBaseInfo resdy = new YBEcBaseInfo();
            //1. 组装入参
            IDictionary<string, object> args = new Dictionary<string, object>();
            args["com"] = HuaXinConst.YB_CA_CONFIG_TYPE_AUTO;
            args["msgid"] = "";
            // The first address from NetworkUtil.LocalIPAddress, or null when it returns none.
            args["mac"] = System.Linq.Enumerable.FirstOrDefault(NetworkUtil.LocalIPAddress());
            args["opter"] = RenneZa.His.Common.His.his.UserId.ToString();
            args["opter_name"] = RenneZa.His.Common.His.his.UserName;
            args["deptid"] = RenneZa.His.Common.His.his.DepartmentId;
            args["deptname"] = RenneZa.His.Common.His.his.DepartmentName;            
            // 电子凭证类型
            // 需要扫码的医保结算需要传此字段
            if (!string.IsNullOrEmpty(ecType)) {
                // Only "51" and "54" add ecpc_type and id; any other non-empty value is sent like
                // an empty one, without them.
                if (string.Equals("51", ecType) || string.Equals("54", ecType))
                {
                    args["ecpc_type"] = ecType;
                    args["id"] = SnowflakeTool.NextId().ToString();
                }
            }

            IDictionary<string, object> param = new Dictionary<string, object>();
            param["BodyParam"] = args;
            JObject obj = (JObject)((JObject)JsonConvert.DeserializeObject(new HuaXinYbPlug()
            .OltpReadPSNInfo(param, "LN-HX-YB-014.02", "1101")))["extendedParam"];

            // True only for "51": "54" still sends a voucher type but leaves IsFaceScan false.
            resdy.IsFaceScan = string.Equals("51", ecType);
            // Value returns null for a key the reply lacks, so these fields may be null; if
            // extendedParam is missing, obj is null and this line throws.
            resdy.EcToken = obj.Value<string>("eleToken");
            resdy.IdType = obj.Value<string>("idType");
            resdy.IdNo = obj.Value<string>("idno");
            resdy.UserName = obj.Value<string>("name");
            resdy.InsuOrg = obj.Value<string>("insuorg");
            resdy.AuthNo = obj.Value<string>("authno");
            resdy.OutBizNo = obj.Value<string>("id");
            return resdy;
        }
    }
}
