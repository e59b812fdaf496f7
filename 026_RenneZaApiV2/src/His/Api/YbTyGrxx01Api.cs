/*
 * Fetches one YbTyGrxx01 record with a blocking Request call, unlike the async calls elsewhere,
 * and sends the two numeric codes as strings.
 */
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
	public class YbTyGrxx01Api : YbTyGrxx01AutoApi
  {
      /// <summary>
      /// 根据挂号码查看统一支付挂号信息
      /// </summary>
      /// <param name="hisRegCode">his挂号码</param>
      /// <param name="hospitalCode">医院代码</param>
      public static YbTyGrxx01 GetByRegisterId(string hisRegCode, string hospitalCode, long medicalTypeCode,
          int hisBusType)
      {
          var ret = ServiceRequestV2.Get(UrlConsts.YbTyGrxx01.GetByRegisterId)
              .Arg("KSLSH", hisRegCode)
              .Arg("KSDWBM", hospitalCode)
              .Arg("YLTYPE", medicalTypeCode.ToString())
              .Arg("HISYDLX", hisBusType.ToString())
              .Request();
          // One reads a single entity from the part of the response named by Consts.ALL_DATA, not
          // from the data field the list methods read.
          return ret.ResponseEntity.One<YbTyGrxx01>(Consts.ALL_DATA);
      }

  }
}
