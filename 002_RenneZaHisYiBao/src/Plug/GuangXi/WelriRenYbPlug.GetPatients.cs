using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
	{
        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
		public static readonly int ID;
        #endif
        #if false // repeat: context is built from WelriRenYbPlug.cs
		private YBContext context;
        #endif

		private static dynamic Com_yhYBClass = null;

        #if false // repeat: aint_appcode is built from WelriRenYbPlug.cs
		private static int aint_appcode;
        #endif

        #if false // repeat: astr_appmsg is built from WelriRenYbPlug.cs
		private static string astr_appmsg;
        #endif

        #if false // repeat: astr_jyctl_xml is built from WelriRenYbPlug.cs
		private static string astr_jyctl_xml;
        #endif

        #if false // repeat: astr_jysr_xml is built from WelriRenYbPlug.cs
		private static string astr_jysr_xml;
        #endif

        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
		private static string inputFormatA;
        #endif

        #if false // repeat: controlFormat is built from WelriRenYbPlug.FieldMaps.cs
		private static string controlFormat;
        #endif

        #if false // repeat: FieldValueMap is built from WelriRenYbPlug.FieldMaps.cs
		private static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap;
        #endif

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static YBException CallSvr(YBContext context, string str_name, string astr_jybh, string astr_jyctl_xml, string astr_jysr_xml, ref string astr_jysc_xml)
		{
			var sbReq = new StringBuilder();
			var sbRes = new StringBuilder();
			try
			{
				sbReq.AppendLine("交易输入数据集合字符串").AppendLine(astr_jyctl_xml);
				sbReq.AppendLine("交易输出数据集合字符串").AppendLine(astr_jysr_xml);

				// The code and message come back through the static aint_appcode and astr_appmsg
				// fields. Every call overwrites them, so read them straight after the call.
				Com_yhYBClass.YhYbSvrLink(
					astr_jybh,
					astr_jyctl_xml,
					astr_jysr_xml,
					ref astr_jysc_xml,
					ref aint_appcode,
					ref astr_appmsg);
				sbReq.AppendLine("交易输出数据集合字符串").AppendLine(astr_jysc_xml);
				sbReq.AppendLine("调用接口瞬态返回码 0表示成功、小于0表示失败").AppendLine(aint_appcode.ToString());
				sbReq.AppendLine("调用接口返回信息").AppendLine(astr_appmsg);
				YBLogger.Log(ID, str_name, sbReq.ToString(), sbRes.ToString());
				// A negative code is only turned into an error after the exchange is logged, so
				// failed calls are logged too. A code of 0 or more counts as success.
				if (aint_appcode < 0)
				{
					string msg = astr_appmsg;
					bool iscancel = false;
					// A message containing "您取消了操作" is kept as is and marked IsCancel, so callers
					// can tell a user cancellation from a service failure. Any other failure
					// message gets the transaction name and number added.
					if (astr_appmsg.IndexOf("您取消了操作") < 0)
					{
						msg = str_name + "(" + astr_jybh + ")失败:" + astr_appmsg + "请联系银海医保中心";
					}
					else
					{
						iscancel = true;
					}
					// Service failures are returned, not thrown, so the caller decides whether to
					// throw. Only exceptions raised during the call are caught and wrapped.
					return new YBException(msg, context)
					{
						IsCancel = iscancel
					};
				}
				return null;
			}
			catch (YBException)
			{
				throw;
			}
			catch (Exception e)
			{
				YBLogger.Log(ID, str_name, sbReq.ToString(), sbRes.AppendLine("---------异常信息-----------").Append(e.Message).ToString());
				context.Exception = e;
				return new YBException(e.Message, context);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetAstrJyctlXml(YBContext context, Dictionary<string, object> request)
		{
			var sb = new StringBuilder(500);
			// A missing request key yields an empty element rather than an error.
			sb.Append("<INPUT_NAME_DESC>业务名称</INPUT_NAME_DESC>").Append("<INPUT_NAME>").Append(request.ContainsKey("业务名称") ? request["业务名称"] : "").Append("</INPUT_NAME>");
			sb.Append("<CLIENTSYSNO_DESC>客户端系统号</CLIENTSYSNO_DESC>").Append("<CLIENTSYSNO>").Append(request.ContainsKey("客户端系统号") ? request["客户端系统号"] : "").Append("</CLIENTSYSNO>");
			sb.Append("<MOF_DIV_CODE_DESC>统筹区编号</MOF_DIV_CODE_DESC>").Append("<MOF_DIV_CODE>").Append(request.ContainsKey("统筹区编号") ? request["统筹区编号"] : "").Append("</MOF_DIV_CODE>");
			sb.Append("<USERID_DESC>操作员编号</USERID_DESC>").Append("<USERID>").Append(context.GetInput(InputProperty.UserId)).Append("</USERID>");
			sb.Append("<USERNAME_DESC>操作员姓名</USERNAME_DESC>").Append("<USERNAME>").Append(context.GetInput(InputProperty.UserName)).Append("</USERNAME>");
			sb.Append("<OPDATE_DESC>地市经办日期</OPDATE_DESC>").Append("<OPDATE>").Append(context.GetInput(InputProperty.OptDate)).Append("</OPDATE>");
			// controlFormat must contain a {0} placeholder for the control fields.
			return string.Format(controlFormat, sb.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int Id()
		{
			return ID;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Init(YBContext context)
		{
			this.context = context;
			try
			{
				// The COM object is created once per process and shared. Once it exists, later
				// Init calls return true without running YhYbInit again.
				if (Com_yhYBClass == null)
				{
					Com_yhYBClass = Activator.CreateInstance(Type.GetTypeFromProgID("YhYb.YhYbClass"));
				}
				else
				{
					return true;
				}
				Com_yhYBClass.YhYbInit(ref aint_appcode, ref astr_appmsg);
				if (aint_appcode < 0)
				{
					context.Exception = new Exception("初始化医保接口发生异常:" + astr_appmsg);
					// Clearing the instance lets the next Init call create it again and retry
					// initialisation.
					Com_yhYBClass = null;
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				context.Exception = e;
				Com_yhYBClass = null;
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override YBContext GetContext()
		{
			return context;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override List<YBPatient> GetPatients()
		{
			try
			{
				var inp = context.Input;
				var output = context.Output;
				astr_jysr_xml = string.Format(inputFormatA, "");
				var sb = new StringBuilder(500);
				sb.Append("<INPUT_NAME_DESC>业务名称</INPUT_NAME_DESC>").Append("<INPUT_NAME>").Append("</INPUT_NAME>");
				sb.Append("<CLIENTSYSNO_DESC>客户端系统号</CLIENTSYSNO_DESC>").Append("<CLIENTSYSNO>").Append("</CLIENTSYSNO>");
				sb.Append("<USERID_DESC>操作员编号</USERID_DESC>").Append("<USERID>").Append(inp["USERID"]).Append("</USERID>");
				sb.Append("<USERNAME_DESC>操作员姓名</USERNAME_DESC>").Append("<USERNAME>").Append(inp["USERNAME"]).Append("</USERNAME>");
				astr_jyctl_xml = string.Format(controlFormat, sb.ToString());

				string resxml = "";
				var er = CallSvr(context, "获取参保人员人员基本信息", "2205", astr_jyctl_xml, astr_jysr_xml, ref resxml);
				YBLogger.Log(ID, "CallSvr", astr_jysr_xml, resxml);
				if (er != null)
				{
					throw er;
				}

				// Each element under 内部数据 becomes a group named 分组1, 分组2 and so on. The top-level
				// fields then make one more group named 分组. Exactly one patient is returned.
				XElement xel =XElement.Parse(resxml);
				var grps = xel.Element("内部数据")?.Elements();
				var p = new YBPatient();
				int index = 1;

				if (grps!=null)
				{
					foreach (var g in grps)
					{
						var grp = new YBPatientGroup()
						{
							Name = string.Format("分组{0}", index),
							Id = g.Element("医保注册号")?.Value,
						};
						p.Groups.Add(grp);
						AddGroupProperty<YBProperty>(grp, "医保注册号", g.Element("医保注册号")?.Value);
						AddGroupProperty<YBProperty>(grp, "医保证件类型", g.Element("医保证件类型")?.Value);
						AddGroupProperty<YBProperty>(grp, "医保证件号码", g.Element("医保证件号码")?.Value);
						AddGroupProperty<YBProperty>(grp, "姓名", g.Element("姓名")?.Value);
						AddGroupProperty<YBProperty>(grp, "性别", g.Element("性别")?.Value);
						AddGroupProperty<YBProperty>(grp, "人员民族", g.Element("人员民族")?.Value);
						AddGroupProperty<YBProperty>(grp, "操作员类别", g.Element("操作员类别")?.Value);
						AddGroupProperty<YBProperty>(grp, "医疗证凭证编码", g.Element("医疗证凭证编码")?.Value ?? "");
						index++;
					}
				}

				p.Id = xel.Element("医保注册号")?.Value;
				p.IDType = xel.Element("医保证件类型")?.Value;
				p.IDNo = xel.Element("医保证件号码")?.Value;
				p.Name = xel.Element("姓名")?.Value;
				// Any value other than "1", including a missing one, becomes "2".
				p.Sex = "1".Equals(xel.Element("性别")?.Value) ? "1" : "2";
				p.EthnicGroupCode = xel.Element("人员民族")?.Value;
				// If 出生日期 is missing or unparsable, this throws. The catch below turns it into a
				// YBException.
				p.BirthDay = DateTime.Parse(xel.Element("出生日期")?.Value);
				p.Balance = xel.Element("医保账户余额")?.Value;
				p.Age = xel.Element("年龄")?.Value;
				p.CenterCode = xel.Element("人员医保中心编码")?.Value;
				p.CardCode = xel.Element("医疗证凭证编码")?.Value;

				string operId = xel.Element("操作员类别")?.Value ?? "";
				// Codes found in FieldValueMap are mapped. Unknown codes pass through unchanged,
				// and a missing one becomes an empty string.
				if (!string.IsNullOrEmpty(operId) && FieldValueMap["操作员类别"].ContainsKey(operId))
				{
					p.PoorObject = FieldValueMap["操作员类别"][operId];
				}
				else
				{
					p.PoorObject = operId;
				}

				p["医保注册号"] = xel.Element("医保注册号")?.Value;
				p["医保证件类型"] = xel.Element("医保证件类型")?.Value;
				p["医保证件号码"] = xel.Element("医保证件号码")?.Value;
				p["姓名"] = xel.Element("姓名")?.Value;
				p["性别"] = xel.Element("性别")?.Value;
				p["人员民族"] = xel.Element("人员民族")?.Value;
				p["出生日期"] = xel.Element("出生日期")?.Value;
				p["医保账户余额"] = xel.Element("医保账户余额")?.Value;
				p["年龄"] = xel.Element("年龄")?.Value;
				p["人员医保中心编码"] = xel.Element("人员医保中心编码")?.Value;
				p["医疗证凭证编码"] = xel.Element("医疗证凭证编码")?.Value;

				var grp2 = new YBPatientGroup()
				{
					Name = "分组",
					Id = p.Id,
				};
				p.Groups.Add(grp2);
				AddGroupProperty<YBProperty>(grp2, "医保注册号", xel.Element("医保注册号")?.Value);
				AddGroupProperty<YBProperty>(grp2, "医保证件类型", xel.Element("医保证件类型")?.Value);
				AddGroupProperty<YBProperty>(grp2, "医保证件号码", xel.Element("医保证件号码")?.Value);
				AddGroupProperty<YBProperty>(grp2, "姓名", xel.Element("姓名")?.Value);
				AddGroupProperty<YBProperty>(grp2, "性别", xel.Element("性别")?.Value);
				AddGroupProperty<YBProperty>(grp2, "人员民族", xel.Element("人员民族")?.Value);
				AddGroupProperty<YBProperty>(grp2, "出生日期", xel.Element("出生日期")?.Value);
				AddGroupProperty<YBProperty>(grp2, "医保账户余额", xel.Element("医保账户余额")?.Value);
				AddGroupProperty<YBProperty>(grp2, "年龄", xel.Element("年龄")?.Value);
				AddGroupProperty<YBProperty>(grp2, "人员医保中心编码", xel.Element("人员医保中心编码")?.Value);
				AddGroupProperty<YBProperty>(grp2, "医疗证凭证编码", xel.Element("医疗证凭证编码")?.Value);

				return new List<YBPatient>() { p };
			}
			catch (YBException)
			{
				throw;
			}
			catch (Exception e)
			{
				// The YBException is rethrown unchanged above, so only other exceptions are
				// wrapped here.
				throw new YBException(" " + e.Message, context);
			}
		}
	}
}
