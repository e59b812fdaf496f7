/*
 * Looks up a single yb visit record for a HIS registration by calling a named remote service
 * synchronously.
 */
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    /// <remarks>
    /// 点击右边按钮定义该类代码。
    /// <img alt="" src="ms-appx:///Assets/Images/ybzygrxx01_api-z.png" />
    /// </remarks>
    public class YbZyGrxx01Api : YbZyGrxx01AutoApi
    {
        /// <summary>
        /// 通过医保就诊ID，查询医保就诊记录
        /// </summary>
        /// <param name="hisRegCode"></param>
        /// <param name="hospitalCode"></param>
        /// <param name="medicalTypeCode"></param>
        /// <param name="hisBusType"></param>
        /// <returns></returns>
        public static YbZyGrxx01 GetByRegisterId(string hisRegCode, string hospitalCode, long medicalTypeCode,int hisBusType)
        {
            // Unlike the awaited calls elsewhere, Request blocks the calling thread until the
            // reply arrives. hisRegCode is sent under the name registerId, both numeric codes
            // travel as text, and One reads a single YbZyGrxx01 from the response entity.
            return ServiceRequestV2.Get("his_yb_type_xx_getJzxx_by_registerId")
                .Arg("registerId", hisRegCode)
                .Arg("hospitalCode", hospitalCode)
                .Arg("medicalTypeCode", medicalTypeCode.ToString())
                .Arg("hisBusType", hisBusType.ToString())
                .Request()
                .ResponseEntity
                .One<YbZyGrxx01>();
        }
    }
}
