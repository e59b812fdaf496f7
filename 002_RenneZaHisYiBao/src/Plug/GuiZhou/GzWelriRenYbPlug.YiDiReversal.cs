/*
 * Sends a reversal request to the medical-insurance service for one visit and throws any error the
 * service call returns. The path depends on whether param carries the center-settlement property.
 * If it does, the code sends a message with CenterModels through the YBUpload.dll service call. If
 * not, it builds tagged elements from param fields, wraps them with inputFormat and sends them
 * through CallSvr as a 冲正 transaction.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Linq;
using System.IO.Compression;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.His.Models;


namespace RenneZa.His.YiBao.Plug.GuiZhou{
    /// <summary>
    /// 贵州银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void YiDiReversal(dynamic param)
        {
			// Only the property's presence is checked, not its value.
			if(DynamicUtil.IsPropertyExist(param, "中心端结算发送冲正时，不能进行异地冲正"))
			{
				var mdtrtId = param.挂号ID;
				string msg = "冲正成功";
				string sendZxdIds = context.ContainsKey("yerRegIsSendZxd") ? Convert.ToString(context["yerRegIsSendZxd"]) : "";
				// This is a substring test on the stored text, so the ID only has to appear
				// somewhere inside it. When it matches, the message also tells the user to cancel
				// the registration at the center.
				if (sendZxdIds.Contains(mdtrtId))
				{
					msg = "冲正成功, 请到中心端取消患者挂号";
				}
				Dictionary<string, object> callPramer = new Dictionary<string, object>();
                callPramer["CenterMapping"] = msg;
                callPramer["CenterModels"] = param.CenterModels;
                YBException err = null;
                string resultStr = null;
                string dll = "YBUpload.dll";
				err = GzOrgYbPlug.CallServiceYD(baseLineService.Context, dll, "YBUpload.YBControlToHis", "", ref resultStr, "", false, "", false, callPramer);
				// A non-null error stops the reversal by being thrown to the caller.
				if (err != null)
				{
					throw err;
				}
			}
			else
			{
				StringBuilder sb = new StringBuilder(500);
				sb.Append("<jylsh>").Append(param.交易流水号).Append("</jylsh>").AppendLine();
				sb.Append("<jzid>").Append(param.就诊ID).Append("</jzid>").AppendLine();
				sb.Append("<centermodels>").Append(param.CenterModels).Append("</centermodels>").AppendLine();
				sb.Append("<grbh>").Append(param.个人编号).Append("</grbh>").AppendLine();
				sb.Append("<jsid>").Append(param.结算ID).Append("</jsid>").AppendLine();
				sb.Append("<czlx>").Append(param.操作类型).Append("</czlx>").AppendLine();
				sb.Append("<ybjgbm>").Append(param.医保机构编码).Append("</ybjgbm>").AppendLine();
				string resultStr;
				YBException err;
				// ydbz is added only for a nonlocal plugin whose context holds 异地标志. An exact "1"
				// yields 异地, and any other value yields 本地.
				if (isNonlocal && context.ContainsKey("异地标志"))
				{
					string ydbz = object.Equals(context["异地标志"], "1") ? "异地" : "本地";
					sb.Append("<ydbz>").Append(ydbz).Append("</ydbz>").AppendLine();
				}
				// The element text fills the {0} placeholder of inputFormat, and the result is
				// also kept in the astr_jysr_xml field.
				astr_jysr_xml = string.Format(inputFormat, sb.ToString());
				resultStr = "";
				err = null;
				err = CallSvr(context, "YBUpload.YBControlToHis", "冲正", astr_jysr_xml, ref resultStr, false);
				if (err != null)
				{
					throw err;
				}
			}
            
        }
    }
}
