/*
 * Finds exported patient rows that lack required values. The two wrappers await overloads and
 * append the returned lines to a caller's list. buildDatas treats a dynamic row as a dictionary
 * and fills its diagnosis fields from zhenDuanList. It then checks every header against
 * _notnullMap and adds the row to result with a message when any required value is empty.
 */
#region using

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;

#endregion

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Calls the overload with false and appends the lines it returns.
        /// </summary>
        private async Task BuildN041Data(List<string> lines)
        {
            lines.AddRange(await BuildN041Data(false));
        }

        private async Task BuildN042Data(List<string> lines)
        {
            lines.AddRange(await BuildN042Data());
        }

        /// <summary>
        /// p must be castable to IDictionary&lt;string, object&gt;; edits to d also show on p.
        /// </summary>
        private void buildDatas(dynamic p, string zdField, List<dynamic> zhenDuanList, Dictionary<string, string> _notnullMap, List<object> result)
        {
            var d = (IDictionary<string, object>)p;
            var pid = p.PID;
            StringBuilder msg = new StringBuilder();
            var idx = 1;
            foreach (var header in _headers)
            {
                //手动导入的诊断列
                if (!string.IsNullOrEmpty(zdField))
                {
                    // Picks this patient's first diagnosis whose ZHENDUANQFBS is "1"; null if
                    // there is none.
                    var zd = zhenDuanList?.FindAll(t => pid.Equals(t.PID))?.Find(x => x.ZHENDUANQFBS == "1");
                    if (zd != null)
                    {
                        // In this CsvStyle the fields are always overwritten; otherwise they are
                        // filled only when the name or the code is empty.
                        if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45254).Equals(CsvStyle))
                        {
                            d[zdField] = zd.ZHENDUANMC;
                            d[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(65582)] = zd.ZHENDUANBM;
                            d[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(65594)] = zd.XITONGBM;
                        }
                        else if (string.IsNullOrEmpty(d[zdField]?.ToString()) || string.IsNullOrEmpty(d[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(48600)]?.ToString()))
                        {
                            d[zdField] = zd.ZHENDUANMC;
                            d[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(48600)] = zd.ZHENDUANBM;
                            d[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(48902)] = zd.XITONGBM;
                        }
                    }
                }

                // Row keys are looked up in upper case, and a missing key counts as an empty
                // value.
                var val = d.ContainsKey(header.ToUpper()) ? d[header.ToUpper()]?.ToString() : "";
                if (_notnullMap.ContainsKey(header) && string.IsNullOrEmpty(val))
                {
                    // idx numbers each gap, so two missing fields give entries 1 and 2.
                    msg.Append(string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(124344), idx, _notnullMap[header]));
                    idx++;
                }
            }
            if (msg.Length > 0)
            {
                // Removes the last character that the final formatted entry added.
                msg.Length--;
                p.msg = msg.ToString();
                result.Add(p);
            }
        }
    }
}
