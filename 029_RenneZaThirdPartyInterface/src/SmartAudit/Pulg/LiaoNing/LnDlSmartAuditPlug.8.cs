using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using RenneZa.Common.IO;
using RenneZa.Common.Log;
using RenneZa.Common.Security;
using RenneZa.Common.Util;
using RenneZa.Common.Win32;
using RenneZa.Controls.Tree;
using RenneZa.His.Common;
using RenneZa.His.Common.Data;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Common;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.Service.Client;
using RenneZa.Service.Interface;
using RenneZa.Service.Model;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Model.LiaoNing;
using RenneZa.ThirdParty.Model.SmartAudit.LiaoNing;
using RenneZa.Ui.Controls.Data;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    internal partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// 将明细列表转为OrderDto
        /// </summary>
        private List<OrderDto> GetOrderDtos(dynamic dateilLst,string trigScen,string infno)
        {
            // An empty detail list returns an empty list, never null.
            List<OrderDto> dbLst = new List<OrderDto>();
            // Members of each item are bound at runtime, so a renamed field is not caught at
            // compile time.
            foreach (var item in dateilLst)
            {
                OrderDto dDto = new OrderDto();

                dDto.RxId = ObjToStr(item.RxId);
                dDto.Rxno = ObjToStr(item.Rxno);
                dDto.Grpno = ObjToStr(item.Grpno);
                dDto.LongDrordFlag = NumberUtil.LessThanZero(item.LongDrordFlag).ToString();
                // The ?. passes null to the mapper when the field is null.
                dDto.HilistType = GetHilistType(item.HilistType?.ToString());
                dDto.ChrgType = GetChrgType(item.ChrgType?.ToString());
                dDto.DrordBhvr = ObjToStr(item.DrordBhvr);
                dDto.HilistCode = ObjToStr(item.HilistCode);
                dDto.HilistName = ObjToStr(item.HilistName);
                // Dosage form, stop date and doctor title are always sent as empty strings.
                dDto.HilistDosform = "";
                dDto.HilistLv = GetHilistLv(item.HilistLv?.ToString());
                dDto.HilistPric = NumberUtil.Int(item.HilistPric).ToString();
                dDto.Lv1HospItemPric = NumberUtil.Int(item.Lv1HospItemPric).ToString();
                dDto.Lv2HospItemPric = NumberUtil.Int(item.Lv2HospItemPric).ToString();
                dDto.Lv3HospItemPric = NumberUtil.Int(item.Lv3HospItemPric).ToString();
                dDto.HilistMemo = ObjToStr(item.HilistMemo);
                dDto.HosplistCode = ObjToStr(item.HosplistCode);
                dDto.HosplistName = ObjToStr(item.HosplistName);
                dDto.HosplistDosform = ObjToStr(item.HosplistDosform);
                dDto.Cnt = NumberUtil.Int(item.Cnt).ToString();
                dDto.Pric = NumberUtil.Int(item.Pric).ToString();
                dDto.Sumamt = Math.Round(NumberUtil.Int(item.Sumamt), 2).ToString();
                dDto.OwnpayAmt = NumberUtil.Int(item.OwnpayAmt).ToString();
                dDto.SelfpayAmt = NumberUtil.Int(item.SelfpayAmt).ToString();
                // A null, empty or whitespace-only spec is sent as "无" rather than blank. SpecUnt
                // below follows the same rule.
                dDto.Spec = string.IsNullOrWhiteSpace(item.Spec?.ToString()) ? "无" : item.Spec;
                dDto.SpecUnt = string.IsNullOrWhiteSpace(item.SpecUnt?.ToString()) ? "无" : item.SpecUnt;
                dDto.DrordBegnDate = DateTimeUtil.GetDateValue(item.DrordBegnDate).ToString(DateTimeUtil.DateFormatLong);
                dDto.DrordStopDate ="";
                // The department code is mapped through DeptFunc, but the department name on the
                // next line is looked up from the raw code. A new VelsaToYbPlug is built for
                // every item.
                dDto.DrordDeptCodg = new VelsaToYbPlug().DeptFunc(item.DrordDeptCodg?.ToString());
                dDto.DrordDeptName = HisUtils.GetDeptName(item.DrordDeptCodg?.ToString());
                // Doctor code and doctor name are both derived from the same raw DrordDrCodg
                // value.
                dDto.DrordDrCodg = HisUtils.GetEmpCode(item.DrordDrCodg?.ToString());
                dDto.DrordDrName = HisUtils.GetEmpName(item.DrordDrCodg?.ToString());
                dDto.DrordDrProfttl = "";
                dDto.CurrDrordFlag = NumberUtil.LessThanZero(item.CurrDrordFlag).ToString();
                // Every entry carries the same infno and trigScen given by the caller.
                dDto.Infno = infno;
                dDto.TrigScen = trigScen;
                dbLst.Add(dDto);
            }
            return dbLst;
        }
    }
}
