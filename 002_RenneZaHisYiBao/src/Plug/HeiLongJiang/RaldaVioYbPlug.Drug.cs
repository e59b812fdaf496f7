using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// The centre calls of the 3505 tab (drug sale and trace-code uploads), written from the tab's
    /// callers (DrugListViewModel .cs, .4, .11); each goes through the plug-in's CallService.
    /// </summary>
    public partial class RaldaVioYbPlug
    {
        /// <summary>
        /// 2204 (费用明细上传): sends a sale record's cost lines. Answers the centre's reply text; a
        /// refusal answers the refusal's message, so the caller's success test ("成功") fails and it
        /// takes its failure branch.
        /// </summary>
        public async Task<string> Upload2204(object feedetail)
        {
            var input = new Dictionary<string, object> { ["feedetail"] = feedetail };
            string result = null;
            YBException ex = await Task.Run(() => CallService(context, "2204", "费用明细上传", input, ref result));
            if (ex != null)
            {
                return ex.Message;
            }
            return "上传成功:" + result;
        }

        /// <summary>
        /// 3505 (商品销售): uploads one sale with its trace codes (zsmxx) for the insured area given;
        /// answers the centre's reply, which the tab keeps as the record's id. A refusal is thrown.
        /// </summary>
        public string Upload3505(IDictionary<string, object> data, string insuplc_admdvs)
        {
            var input = new Dictionary<string, object> { ["selinfo"] = data };
            string result = null;
            YBException ex = CallService(context, "3505", "商品销售", input, ref result, insuplc_admdvs ?? "");
            if (ex != null)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 上传信息 (3501, as the manager panel's service table names it): sends a ward's summary for
        /// the chosen date range, with the ward record's id; a refusal is thrown.
        /// </summary>
        public void OutputSummary(IDictionary<string, object> data, object id)
        {
            var input = new Dictionary<string, object> { ["data"] = data, ["id"] = id };
            string result = null;
            YBException ex = CallService(context, "3501", "上传信息", input, ref result);
            if (ex != null)
            {
                throw ex;
            }
        }
    }
}
