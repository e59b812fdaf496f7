/*
 * Builds a text fragment from the fields of a dynamic settlement object. It turns the settlement's
 * zffsdm code into a one-digit flag, then writes an opening <extends> tag followed by settlement
 * values placed among fixed ]]></extend> markers. Each value is identified only by where it sits,
 * so the order of the Append calls is the layout of the output. The method only reads the
 * settlement, keeps no state, and returns the whole fragment as one string.
 */
using System;
using System.Linq;
using System.Text;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.Controls;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoicePlug : InvoiceBase
    {
        private string GetMzExtendInfos(dynamic settlement)
        {
            // The ?. keeps a null member from throwing on ToString; a null value is appended as "".
            var extendInfos = settlement.extendInfos?.ToString() ?? "";
            var yllxdm = settlement.yllxdm?.ToString() ?? "";
            var zffsdm = settlement.zffsdm;

            // An empty text means no flag: any zffsdm other than "1" to "6", including null,
            // leaves payType unchanged below.
            string text = "";
            if (string.Equals("1", zffsdm))
            {
                text = "1";
            }
            else if (string.Equals("2", zffsdm))
            {
                text = "2";
            }
            else if (string.Equals("3", zffsdm))
            {
                text = "3";
            }
            else if (string.Equals("4", zffsdm))
            {
                text = "4";
            }
            else if (string.Equals("5", zffsdm))
            {
                // Codes "1" to "4" keep their own digit; "5" becomes "0" and "6" becomes "5".
                text = "0";
            }
            else if (string.Equals("6", zffsdm))
            {
                text = "5";
            }

            dynamic exts = settlement.payType;
            if (!string.IsNullOrWhiteSpace(text))
            {
                // This closes a payType element and adds an insureZlbz element after it. For
                // example, payType "X" with zffsdm "5" gives
                // "X</payType><insureZlbz>0</insureZlbz>".
                exts = string.Format("{0}</payType><insureZlbz>{1}</insureZlbz>", exts, text);
            }

            StringBuilder sb = new StringBuilder();
            // Adding or removing a single Append or marker moves every later value into a
            // different slot.
            sb.Append("<extends>")
                .Append("]]></extend>").Append(settlement.kcjzjlh)
                .Append("]]></extend>").Append(exts)
                .Append("]]></extend>").Append(settlement.zfyj)
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>")
                .Append(settlement.fwzfjjzx).Append("]]></extend>")
                .Append(settlement.fycount).Append("]]></extend>")
                .Append(settlement.kpr).Append("]]></extend>")
                .Append(settlement.otherSumAmt).Append("]]></extend>")
                .Append(settlement.sureAmt).Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append(extendInfos).Append("]]></extend>")
                .Append(yllxdm).Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append(settlement.fyfl + "").Append("]]></extend>")
                .Append((NumberUtil.ToDecimal(settlement.sureAmt) - NumberUtil.ToDecimal(settlement.fycount)))
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append(settlement.otherPayway).Append("]]></extend>").Append("]]></extend>")
                .Append(settlement.jgdm).Append("]]></extend>").Append("]]></extend>")
                .Append(settlement.kpyslsh)
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>")
                .Append("]]></extend>").Append("]]></extend>").Append("]]></extend>").Append("]]></extend>");
            // Values are appended as they come, without escaping.
            return sb.ToString();
        }
    }
}
