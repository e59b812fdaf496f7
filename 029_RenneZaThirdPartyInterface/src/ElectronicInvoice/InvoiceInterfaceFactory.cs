/*
 * Picks the electronic-invoice plugin for the current site from the module's system parameter
 * SYS_PA_100071. Only the text before the first ';' is used as the selector, and it must exactly
 * match one known code. For example, "HLJ_V1;other" yields HljElectronicInvoiceV1Plug. A blank
 * parameter or an unmatched code returns null, so callers must check the result.
 */
using System;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice
{
    public class InvoiceInterfaceFactory
    {
        public static Interface.IInvoiceInterface Create()
        {
            // The variable starts as null so that the blank-parameter exit and the default case
            // both return null.
            Interface.IInvoiceInterface invoice = null; 
            string items = RenneZa.His.Common.HisModule.HisParam(ModuleUtil.MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100071);
            if (string.IsNullOrWhiteSpace(items))
            {
                return invoice;
            }

            // Split always returns at least one element, so index 0 is safe here. "GZ" with no ';'
            // yields "GZ".
            string itemCode = items.Split(';')[0];
            // The match is ordinal and case-sensitive, so "gz" or " GZ" falls to the default case.
            switch (itemCode)
            {
                case "GZ":
                    {
                        invoice = new Plug.GuiZhou.GzElectronicInvoicePlug();
                        break;
                    }
                case "GZHX":
                    {
                        invoice = new Plug.GuiZhou.GzHxElectronicInvoicePlug();
                        break;
                    }
                case "GZBW":
                    {
                        invoice = new Plug.GuiZhou.GzBwElectronicInvoicePlug();
                        break;
                    }
                case "HLJ":
                    {
                        invoice = new Plug.HeiLongJiang.HljElectronicInvoicePlug();
                        break;
                    }
                case "HLJ_V1":
                    {
                        invoice = new Plug.HeiLongJiang.HljElectronicInvoiceV1Plug();
                        break;
                    }
                case "GXJGBZ":
                    {
                        invoice = new Plug.LiaoNing.DlElectronicInvoicePlug();
                        break;
                    }
                case "GXJGBZ_V1":
                    {
                        invoice = new Plug.LiaoNing.DlElectronicInvoiceV1Plug();
                        break;
                    }
                default:
                    break;
            }
            return invoice;
        }

    }
}
