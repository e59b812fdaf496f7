/*
 * Converts a loosely typed list of order records into DAFsiOrder objects. Each field is read by
 * dynamic member access and stored as a string. Coded fields go through this class's
 * GetHilistType, GetChrgType and GetHilistLv helpers, and department and doctor IDs are resolved
 * through HisUtils lookups.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
	public partial class GzSmartAuditPlug : SmartAuditBase
	{
		/// <summary>
		/// yzLst must be an IEnumerable at runtime or the cast fails, and an empty sequence gives
		/// an empty list.
		/// </summary>
		private List<DAFsiOrder> GetMzOrderDtos(object yzLst)
		{
			List<DAFsiOrder> list = new List<DAFsiOrder>();
			// Elements are dynamic, so a missing member fails only when it is read.
			foreach (dynamic yz in ((IEnumerable)yzLst))
			{
				DAFsiOrder DAFsiOrder = new DAFsiOrder();
				// A new snowflake ID is made on each call, so converting the same order twice
				// gives different RxId values.
				DAFsiOrder.RxId = SnowflakeTool.NextId().ToString();
				DAFsiOrder.RxNo = yz.医嘱ID;
				DAFsiOrder.GrpNo = yz.医嘱组号;
				DAFsiOrder.LongDrordFlag = NumberUtil.ToInt(yz.长期医嘱标志).ToString();
				DAFsiOrder.HilistType = this.GetHilistType(yz.项目类型?.ToString());
				DAFsiOrder.ChrgType = this.GetChrgType(yz.收费类别?.ToString());
				DAFsiOrder.DrordBhvr = yz.医嘱行为;
				DAFsiOrder.HilistCode = yz.医保编码;
				DAFsiOrder.HilistName = yz.医保名称;
				DAFsiOrder.HilistDosForm = "";
				DAFsiOrder.HilistLv = this.GetHilistLv(yz.收费等级?.ToString());
				DAFsiOrder.HilistPric = NumberUtil.ToDouble(yz.医保价格).ToString();
				DAFsiOrder.Lv1HospItemPric = NumberUtil.ToDouble(yz.一级医院价格).ToString();
				DAFsiOrder.Lv2HospItemPric = NumberUtil.ToDouble(yz.二级医院价格).ToString();
				DAFsiOrder.Lv3HhospItemPric = NumberUtil.ToDouble(yz.三级医院价格).ToString();
				// A null or empty memo becomes "" rather than null.
				DAFsiOrder.HilistMemo = string.IsNullOrEmpty(yz.医保备注?.ToString()) ? "" : yz.医保备注.ToString();
				DAFsiOrder.HosplistCode = yz.项目编码;
				DAFsiOrder.HosplistName = yz.项目名称;
				DAFsiOrder.HosplistDosform = string.IsNullOrEmpty(yz.剂型?.ToString()) ? "" : yz.剂型.ToString();
				DAFsiOrder.Cnt = NumberUtil.ToDouble(yz.数量).ToString();
				DAFsiOrder.Pric = NumberUtil.ToDouble(yz.价格).ToString();
				// The amount is rounded to two decimals, e.g. 10.126 becomes "10.13".
				DAFsiOrder.SumAmt = Math.Round(NumberUtil.ToDouble(yz.实收金额), 2).ToString();
				// An empty source value stays "" instead of "0", so a missing amount is kept apart
				// from a zero one.
				DAFsiOrder.OwnpayAmt = string.IsNullOrEmpty(yz.自负费用?.ToString()) ? "" : NumberUtil.ToDouble(yz.自负费用).ToString();
				DAFsiOrder.SelfpayAmt = string.IsNullOrEmpty(yz.自费费用?.ToString()) ? "" : NumberUtil.ToDouble(yz.自费费用).ToString();
				DAFsiOrder.Spec = string.IsNullOrWhiteSpace(yz.规格?.ToString()) ? "" : yz.规格;
				DAFsiOrder.SpecUnt = string.IsNullOrWhiteSpace(yz.规格单位?.ToString()) ? "" : yz.规格单位;
				DAFsiOrder.DrordBegnDate = DateTimeUtil.GetDateTime(yz.开嘱时间).ToString(DateTimeUtil.DateFormatLong);
				DAFsiOrder.DrordStopDate = "";
				// The code and the name come from separate lookups on the same department ID.
				DAFsiOrder.DrordDeptCodg = HisUtils.FindDeptYBCodeById(yz.开嘱科室ID?.ToString());
				DAFsiOrder.DrordDeptName = HisUtils.FindDeptNameById(yz.开嘱科室ID?.ToString());
				DAFsiOrder.DrordDrCodg = HisUtils.FindJobNumberById(yz.开嘱医生ID?.ToString());
				DAFsiOrder.DrordDrName = HisUtils.FindDoctorNameById(yz.开嘱医生ID?.ToString());
				DAFsiOrder.DrordDrProfttl = "";
				DAFsiOrder.CurrDrordFlag = NumberUtil.ToInt(yz.医嘱状态).ToString();
				list.Add(DAFsiOrder);
			}
			return list;
		}
	}
}
