/*
 * Reads a card through the HuaXin plug and turns the JSON reply into a HuaXinCardInfo. ReadCard
 * nests the port setting in a request body, calls OltpReadPSNInfo with the read-card bill and API
 * codes, takes the output object from the reply and copies five strings from it. The finally block
 * logs each call, whether it returns or throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
	/// <summary>
	/// 激活读卡（长城版）
	/// 
    /// 返回参数
    ///    "insuplcAdmdvs": ---参保地
    ///    "psnName": ---姓名
    ///    "cardNo": ---卡号
    ///    "cardSn": ---卡识别码
    ///    "certno": ---证件号
    ///
	/// </summary>
	public class HuaXinReadCard
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HuaXinCardInfo ReadCard(string com = "AUTO") {

            StringBuilder signParams = new StringBuilder();

            try {
                IDictionary<string, object> args = new Dictionary<string, object>();
                IDictionary<string, object> param1 = new Dictionary<string, object>();
                // The port argument, "AUTO" by default, is the only input and sits in an inner
                // dictionary that becomes the request body.
                param1.Add(HuaXinConst.YB_FIXED_PARAM_FROM_SELF, com);

                args[HuaXinConst.YB_SERVICE_API_1101_INVOKE_BODY_TAG] = param1;
                
                // A reply root that is not a JSON object throws InvalidCastException here; a
                // missing output entry leaves obj null, so the next statement throws
                // NullReferenceException.
                JObject obj = (JObject)((JObject)JsonConvert.DeserializeObject(new HuaXinYbPlug().OltpReadPSNInfo(args,
                HuaXinConst.YB_BILLCODE_FROM_SELF, HuaXinConst.YB_API_READCARD_CODE)))[HuaXinConst.YB_PARAM_OUTPUT];

                return new HuaXinCardInfo() {
                    CardSn = obj.Value<string>(HuaXinConst.YB_CAxx_ENABLED_COM_AUTO),
                    InsuplcAdmdvs = obj.Value<string>(HuaXinConst.YB_PARAM_INSUPLC_ADMDVS),
                    CardNo = obj.Value<string>(HuaXinConst.YB_API_PARAM_CARD_NO),
                    Certno = obj.Value<string>(HuaXinConst.YB_API_PARAM_CERTNO),
                    PsnName = obj.Value<string>(HuaXinConst.YB_API_PARAM_PSN_NAME)
                };
                
            }
            catch(Exception ex) {
                // Rethrows with the original stack trace; the finally block still writes the log.
                throw;
            }
            finally {
                YBLogger.Log(HuaXinYbPlug.ID, HuaXinConst.YB_API_READCARD_CODE, "", signParams.ToString());
            }
		}
	}
}
