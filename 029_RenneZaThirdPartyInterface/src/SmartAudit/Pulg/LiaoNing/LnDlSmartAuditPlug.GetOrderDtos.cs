/*
 * Turns a dynamic sequence of order detail records into a list of OrderDto objects for the
 * smart-audit request, one DTO per item in input order. Each field goes through helpers
 * (GetString, NumberUtil, the mapping methods, HisUtils lookups) that normalise it into a string.
 * The caller's trigger scenario and interface number are copied onto every DTO.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    internal partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// 将明细列表转为OrderDto
        /// </summary>
        private List<OrderDto> GetOrderDtos(dynamic dateilLst,string trigScen,string infno)
        {
            // An empty input sequence yields an empty list, and each item adds exactly one DTO in
            // enumeration order.
            List<OrderDto> dbLst = new List<OrderDto>();
            foreach (var item in dateilLst)
            {
                OrderDto dDto = new OrderDto();

                dDto.RxId = GetString(item.RxId);
                dDto.Rxno = GetString(item.Rxno);
                dDto.Grpno = GetString(item.Grpno);
                dDto.LongDrordFlag = NumberUtil.LessThanZero(item.LongDrordFlag).ToString();
                // The list type, charge type and level codes go to the mapping helpers as strings,
                // or as null when the property itself is null, because of the ?. operator.
                dDto.HilistType = GetHilistType(item.HilistType?.ToString());
                dDto.ChrgType = GetChrgType(item.ChrgType?.ToString());
                dDto.DrordBhvr = GetString(item.DrordBhvr);
                dDto.HilistCode = GetString(item.HilistCode);
                dDto.HilistName = GetString(item.HilistName);
                // The list dosage form, stop date and doctor title are always sent as empty
                // strings; the hospital's own dosage form is carried in HosplistDosform instead.
                dDto.HilistDosform = "";
                dDto.HilistLv = GetHilistLv(item.HilistLv?.ToString());
                // Prices, counts and amounts pass through NumberUtil.ToInt and are sent as
                // strings.
                dDto.HilistPric = NumberUtil.ToInt(item.HilistPric).ToString();
                dDto.Lv1HospItemPric = NumberUtil.ToInt(item.Lv1HospItemPric).ToString();
                dDto.Lv2HospItemPric = NumberUtil.ToInt(item.Lv2HospItemPric).ToString();
                dDto.Lv3HospItemPric = NumberUtil.ToInt(item.Lv3HospItemPric).ToString();
                dDto.HilistMemo = GetString(item.HilistMemo);
                dDto.HosplistCode = GetString(item.HosplistCode);
                dDto.HosplistName = GetString(item.HosplistName);
                dDto.HosplistDosform = GetString(item.HosplistDosform);
                dDto.Cnt = NumberUtil.ToInt(item.Cnt).ToString();
                dDto.Pric = NumberUtil.ToInt(item.Pric).ToString();
                dDto.Sumamt = Math.Round(NumberUtil.ToInt(item.Sumamt), 2).ToString();
                dDto.OwnpayAmt = NumberUtil.ToInt(item.OwnpayAmt).ToString();
                dDto.SelfpayAmt = NumberUtil.ToInt(item.SelfpayAmt).ToString();
                // Spec and its unit fall back to "无" when missing or whitespace; otherwise the raw
                // value is kept unchanged.
                dDto.Spec = string.IsNullOrWhiteSpace(item.Spec?.ToString()) ? "无" : item.Spec;
                dDto.SpecUnt = string.IsNullOrWhiteSpace(item.SpecUnt?.ToString()) ? "无" : item.SpecUnt;
                // The start date is parsed and then re-rendered with DateFormatLong.
                dDto.DrordBegnDate = DateTimeUtil.GetDateTime(item.DrordBegnDate).ToString(DateTimeUtil.DateFormatLong);
                dDto.DrordStopDate ="";
                // The department code is mapped through DeptFunc, but the department name on the
                // next line is looked up from the raw code. A new HuaXinYbPlug is built for
                // every item.
                dDto.DrordDeptCodg = new HuaXinYbPlug().DeptFunc(item.DrordDeptCodg?.ToString());
                dDto.DrordDeptName = HisUtils.FindDeptNameById(item.DrordDeptCodg?.ToString());
                // The doctor's job number and name both come from the same raw DrordDrCodg value.
                dDto.DrordDrCodg = HisUtils.FindJobNumberById(item.DrordDrCodg?.ToString());
                dDto.DrordDrName = HisUtils.FindDoctorNameById(item.DrordDrCodg?.ToString());
                dDto.DrordDrProfttl = "";
                dDto.CurrDrordFlag = NumberUtil.LessThanZero(item.CurrDrordFlag).ToString();
                // Both infno and trigScen are identical across the whole batch.
                dDto.Infno = infno;
                dDto.TrigScen = trigScen;
                dbLst.Add(dDto);
            }
            return dbLst;
        }
    }
}
