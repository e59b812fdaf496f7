/*
 * Builds a settlement print request for the insurance service and sends it. YBQingSuanPrint
 * assembles one labelled line per value from the YBQingSuanResult, with every label taken from
 * StringTable by number, wraps the text with inputFormat into the shared astr_jysr_xml field and
 * passes it to CallSvr, raising any error that call returns. YBQingSuanPrintBaseLine runs that
 * same method on the thread pool and shows any failure in an alert.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Each line is a label prefix, a value, a label suffix and a newline; which lines appear
        /// depends on InsureType, so the request body differs between the two branches.
        /// </summary>
        public override void YBQingSuanPrint(YBQingSuanResult param)
        {
            StringBuilder sb_text = new StringBuilder(500);
            // When InsureType equals this looked-up value, the longer layout with hospital code
            // and ClrNumber is used; any other value, including null, takes the short layout
            // below.
            if (string.Equals(param.InsureType, StringTable.StringLookup.Lookup(125682)))
            {
                sb_text.Append(StringTable.StringLookup.Lookup(310194)).Append(param.ClrYbSerialNumber).Append(StringTable.StringLookup.Lookup(310222)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(302104)).Append(param.InsureType).Append(StringTable.StringLookup.Lookup(302132)).AppendLine();
                // Some lines carry fixed looked-up values rather than fields of param.
                sb_text.Append(StringTable.StringLookup.Lookup(310268)).Append(StringTable.StringLookup.Lookup(804)).Append(StringTable.StringLookup.Lookup(310296)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(292190)).Append(StringTable.StringLookup.Lookup(128328)).Append(StringTable.StringLookup.Lookup(292218)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(306280)).Append(param.YBHospitalCode).Append(StringTable.StringLookup.Lookup(306308)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(301988)).Append(StringTable.StringLookup.Lookup(310326)).Append(StringTable.StringLookup.Lookup(302016)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(309676)).Append(param.ClrNumber).Append(StringTable.StringLookup.Lookup(309704)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(310334)).Append(param.ClrApplyUserName).Append(StringTable.StringLookup.Lookup(310362)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(292422)).Append(param.ClrApplyUserName).Append(StringTable.StringLookup.Lookup(292450)).AppendLine();
            }
            else
            {
                sb_text.Append(StringTable.StringLookup.Lookup(310194)).Append(param.ClrYbSerialNumber).Append(StringTable.StringLookup.Lookup(310222)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(310334)).Append(param.ClrApplyUserName).Append(StringTable.StringLookup.Lookup(310362)).AppendLine();
                sb_text.Append(StringTable.StringLookup.Lookup(292422)).Append(param.ClrApplyUserName).Append(StringTable.StringLookup.Lookup(292450)).AppendLine();
                // An area line is added only for one of two AreaClassify values; any other value,
                // or null, adds nothing after the name lines.
                if (string.Equals(param.AreaClassify, StringTable.StringLookup.Lookup(804)) || string.Equals(param.AreaClassify, StringTable.StringLookup.Lookup(125596)))
                {
                    // The first value maps to one name and the second to another; the check above
                    // ensures one of the two matched.
                    string areaClassifyName = string.Equals(param.AreaClassify, StringTable.StringLookup.Lookup(804)) ? StringTable.StringLookup.Lookup(163478) : StringTable.StringLookup.Lookup(158960);
                    sb_text.Append(StringTable.StringLookup.Lookup(300992)).Append(areaClassifyName).Append(StringTable.StringLookup.Lookup(301020)).AppendLine();
                }
            }

            // The built text fills placeholder 0 of inputFormat; string.Format throws a
            // FormatException if inputFormat refers to any higher index.
            astr_jysr_xml = string.Format(inputFormat, sb_text.ToString());
            string ls_return = string.Empty;
            // CallSvr reports failure by returning an exception rather than throwing it, so a null
            // result means the request went through.
            YBException ybs = CallSvr(context, StringTable.StringLookup.Lookup(310392), StringTable.StringLookup.Lookup(142088), astr_jysr_xml, ref ls_return, false);
            if(ybs != null)
            {
                // Thrown so the caller, or the alert in YBQingSuanPrintBaseLine, sees the service
                // error.
                throw ybs;
            }
        }

        public async void YBQingSuanPrintBaseLine(YBQingSuanResult param)
        {
            // Runs the print on the thread pool, so the caller returns before the request
            // completes.
            // A failure cannot reach the caller here, so it is shown to the user instead.
            try
            {
                await Task.Run(() => YBQingSuanPrint(param));
            }
            catch (Exception e)
            {
                RenneZa.His.Common.WdWinUtils.Alert(e.Message, "提示");
            }
        }
    }
}
