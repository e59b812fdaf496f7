/*
 * Builds a fixed list of named extension entries from a settlement object. Each key gets a member
 * read from the settlement, a formatted time or an empty string. The method uses no class state
 * and returns a new list on each call.
 */
#region
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api;
using RenneZa.Controls;
#endregion

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// The settlement is dynamic, so each member read below is bound at run time and the
        /// compiler does not check that BoxSn, ListId or the others exist.
        /// </summary>
        private List<ExtendInfo> GetMzExtendInfos(dynamic settlement)
        {

            // Entries are appended in a fixed order, 16 in all, and the returned list keeps that
            // order.
            List<ExtendInfo> list = new List<ExtendInfo>();
            ExtendInfo infoItem = new ExtendInfo();
            infoItem.InfoName = "BOXID";
            infoItem.InfoValue = settlement.BoxSn;
            list.Add(infoItem);
            // A new ExtendInfo is needed before each entry because the list stores references;
            // reusing one instance would leave every slot showing the last key and value written.
            infoItem = new ExtendInfo();
            infoItem.InfoName = "LISTID";
            infoItem.InfoValue = settlement.ListId;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "HOSGRDM";
            infoItem.InfoValue = settlement.HosGrDm;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "QUDADM";
            infoItem.InfoValue = settlement.QudaDm;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "XZQH";
            infoItem.InfoValue = settlement.Xzqh;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "JSDH";
            infoItem.InfoValue = settlement.JsDh;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "ZYHM";
            infoItem.InfoValue = settlement.ZyHm;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "SHENFZH";
            infoItem.InfoValue = settlement.ShenfZh;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "FPHM";
            // FPHM, FPDM, ZYKSSJ, ZYJSSJ, ISHOSSEND and KH are sent with empty values rather than
            // left out, so the set of keys is the same on every call.
            infoItem.InfoValue = "";
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "FPDM";
            infoItem.InfoValue = "";
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "ZYKSSJ";
            infoItem.InfoValue = "";
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "ZYJSSJ";
            infoItem.InfoValue = "";
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "ISHOSSEND";
            infoItem.InfoValue = "";
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "QTSR";
            infoItem.InfoValue = settlement.Qtsr;
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "TTL";
            // When Zyjssj is null, the null-conditional passes null to DateTimeUtil.GetDateTime.
            // The result uses a 24-hour clock, so 5 PM appears as 17 in the HH field.
            infoItem.InfoValue = DateTimeUtil.GetDateTime(settlement.Zyjssj?.ToString()).ToString("yyyy-MM-dd HH:mm:ss");
            list.Add(infoItem);
            infoItem = new ExtendInfo();
            infoItem.InfoName = "KH";
            infoItem.InfoValue = "";
            list.Add(infoItem);
            return list;
        }
    }
}
