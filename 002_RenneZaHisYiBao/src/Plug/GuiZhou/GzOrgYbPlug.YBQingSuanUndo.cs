/*
 * Undoes an earlier medical-insurance settlement, using one of two request formats depending on
 * the settlement kind. Outpatient registration and charging, and inpatient admission and
 * discharge, send a hand-built XML "会话撤销" request through CallServiceYD. Every other kind sends a
 * nested dictionary to "verifySettlement" through CallService, after InitBuss selects the area
 * mode. Either path throws the returned YBException or else reports true. A separate helper copies
 * child values of an XML row onto a dynamic object.
 */
using System.Xml.Linq;
using System.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using BribeFen;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
	public partial class GzOrgYbPlug : YBBase {

		public override bool YBQingSuanUndo(YBQingSuanResult param) {
			// The four kinds are compared by exact string match, and a null QingSuanType throws
			// here before any request is built.
			if (param.QingSuanType.Equals("门诊挂号")
				|| param.QingSuanType.Equals("门诊收费")
				|| param.QingSuanType.Equals("住院入院登记")
				|| param.QingSuanType.Equals("住院出院办理")
				) {
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				strBuilder.AppendLine("<data>");
				strBuilder.AppendLine("<baseinfo>");
				strBuilder.AppendLine("</baseinfo>");
				strBuilder.Append("<xsfyh>").Append(param.ClrYbSerialNumber).AppendLine("</xsfyh>");
				strBuilder.Append("<orgid>").Append(Common.His.his.PointOrgCode).AppendLine("</orgid>");
				strBuilder.Append("<bus_seqno>").Append(param.ClrNumber).AppendLine("</bus_seqno>");
				strBuilder.Append("<opter>").Append(Common.His.his.UserName).AppendLine("</opter>");

				// Admission sends yw_type 2 and discharge sends 3, following the code list in the
				// inline XML comment. Outpatient registration sends an empty yw_type element, and
				// outpatient charging sends no yw_type at all.
				if (param.QingSuanType == "住院入院登记" || param.QingSuanType == "住院出院办理") {
					strBuilder.Append("<!--yw_type:0预结算、1结算、2登记、3出院-->").Append("<yw_type>").Append(param.QingSuanType == "住院入院登记" ? "2" : "3").AppendLine("</yw_type>");
				} else if (string.Equals(param.QingSuanType, "门诊挂号")) {
					strBuilder.Append("<!--yw_type:0预结算、1结算、2登记、3出院-->").Append("<yw_type>").AppendLine("</yw_type>");
				}

				strBuilder.AppendLine("<bus_cont>");
				strBuilder.AppendLine("<bus_data>");
				strBuilder.AppendLine("</bus_data>");
				strBuilder.AppendLine("</bus_cont>");
				strBuilder.AppendLine("</data>");

				YBException ybError = null;
				string outMsg = null;
				// Outpatient charging uses transaction 3100, and the other three kinds share 3300.
				string type = param.QingSuanType.Equals("门诊收费") ? "3100" : "3300";
				ybError = CallServiceYD(context, type, "会话撤销", strBuilder.ToString(), ref outMsg);

				if (ybError != null) {
					throw ybError;
				}
			} else {
				var input = new Dictionary<string, object>();
				var jy_Data = new Dictionary<string, object>();
				// The settlement serial number is sent as jylsh, nested under the "input" key.
				jy_Data["jylsh"] = param.ClrYbSerialNumber;
				input["input"] = jy_Data;
				YBException ybError = null;
				string outMsg = null;
				string type = "3199";
				// An AreaClassify of exactly "2" selects mode 2, and any other value, including
				// null, selects 0.
				InitBuss(param.AreaClassify == "2" ? 2 : 0);
				ybError = CallService(context, type, "verifySettlement", input, ref outMsg);
				if (ybError != null) {
					throw ybError;
				}
			}

			return true;
		}

		/// <summary>
		/// Each property is read from a named child element of the row, and a missing element
		/// yields an empty string. The @ prefix lets the C# keyword class be used as a property
		/// name.
		/// </summary>
		private object CreateYdQingSuanDetailObject(XElement xeleRow) {
			dynamic obj = new System.Dynamic.ExpandoObject();
			obj.fysbz = this.GetXElementValue(xeleRow, "sfxm_jj", "");
			obj.hzxm = this.GetXElementValue(xeleRow, "fy_bus_seqno", "");
			obj.jylsh = this.GetXElementValue(xeleRow, "fy_bus_seqno", "");
			obj.cdywbz = this.GetXElementValue(xeleRow, "fy_bus_seqno", "");
			obj.djlsh = this.GetXElementValue(xeleRow, "scjzjlh", "");
			obj.@class = this.GetXElementValue(xeleRow, "xkzbm", "");
			obj.sfzh = this.GetXElementValue(xeleRow, "sfzh", "");
			obj.ggxh = this.GetXElementValue(xeleRow, "fysbz", "");
			obj.fysbzmc = this.GetXElementValue(xeleRow, "ybflbm", "");
			obj.ypbm = this.GetXElementValue(xeleRow, "sfxmm", "");
			obj.ypmc = this.GetXElementValue(xeleRow, "sfxmmc", "");
			obj.ypslzh = this.GetXElementValue(xeleRow, "ggxh", "");
			obj.ypsl = this.GetXElementValue(xeleRow, "hzxm", "");
			obj.wyzq = this.GetXElementValue(xeleRow, "jylsh", "");
			obj.wyzqmc = this.GetXElementValue(xeleRow, "jylsh", "");
			obj.ysqybm = this.GetXElementValue(xeleRow, "jylsh", "");
			obj.ysqymc = this.GetXElementValue(xeleRow, "jylsh", "");

			return obj;
		}
	}
}
