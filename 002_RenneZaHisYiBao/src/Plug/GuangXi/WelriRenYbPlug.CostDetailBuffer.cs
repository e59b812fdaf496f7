/*
 * Builds the cost-detail upload message for one prescription group and supplies small helper
 * objects whose methods act as callbacks. BuildReport filters the shared detailList down to the
 * rows whose prescription value equals the group key. It writes header fields from the first such
 * row, then one repeated block per row, all into the shared splicing builder, and adds one value
 * from each row to the shared codeBuilder. ItemMessageAccumulator, PrescriptionFilter and
 * UploadMappingUpdater each hold one field that must be set before their method is called, because
 * each method takes only the item.
 */
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        /// <summary>
        /// 按处方号拼接费用明细上传报文
        /// </summary>
        private sealed partial class CostDetailBuffer
        {
            /// <summary>
            /// Appends to splicing and codeBuilder without clearing them, so calling it for several
            /// groups in turn concatenates their output. Each call writes opening fragments, header
            /// values, one block per matching row and closing fragments, in that fixed order.
            /// </summary>
            internal void BuildReport(GroupKey<object> q)
            {
                // PrescriptionFilter carries the key as state because the Predicate used by
                // FindAll can take only the item.
                PrescriptionFilter filter = new PrescriptionFilter();
                filter.prescriptionNo = q.prescriptionNo.ToString();
                List<YBZhuYuanCostDetailItem> listtitle = detailList.FindAll(filter.Matches);
                // The first matching row supplies every header value. If no row matches, indexing
                // [0] on the empty list throws ArgumentOutOfRangeException, so the group key has
                // to come from a value present in detailList.
                YBZhuYuanCostDetailItem head = listtitle[0];

                splicing.Append(StringTable.StringLookup.Lookup(438000));
                splicing.Append(StringTable.StringLookup.Lookup(375020)).Append(head[StringTable.StringLookup.Lookup(195616)]).Append(StringTable.StringLookup.Lookup(375040));
                // GetStrDate converts a head value that is read again further down, so both date
                // fields in the header carry the same converted value.
                splicing.Append(StringTable.StringLookup.Lookup(375104)).Append(GetStrDate(head[StringTable.StringLookup.Lookup(401272)])).Append(StringTable.StringLookup.Lookup(375124)); //时间格式为（YYYYMMDD）
                splicing.Append(StringTable.StringLookup.Lookup(292896)).Append(head[StringTable.StringLookup.Lookup(195818)]).Append(StringTable.StringLookup.Lookup(292916));
                splicing.Append(StringTable.StringLookup.Lookup(292938)).Append(head[StringTable.StringLookup.Lookup(195866)]).Append(StringTable.StringLookup.Lookup(292958));
                splicing.Append(StringTable.StringLookup.Lookup(292980)).Append(head[StringTable.StringLookup.Lookup(198836)]).Append(StringTable.StringLookup.Lookup(293000));
                splicing.Append(StringTable.StringLookup.Lookup(293064)).Append(head[StringTable.StringLookup.Lookup(195962)]).Append(StringTable.StringLookup.Lookup(293084));
                splicing.Append(StringTable.StringLookup.Lookup(293106)).Append(head[StringTable.StringLookup.Lookup(196008)]).Append(StringTable.StringLookup.Lookup(293126));
                splicing.Append(StringTable.StringLookup.Lookup(293148)).Append(head[StringTable.StringLookup.Lookup(438024)]).Append(StringTable.StringLookup.Lookup(293168));
                splicing.Append(StringTable.StringLookup.Lookup(293190)).Append(head[StringTable.StringLookup.Lookup(196102)]).Append(StringTable.StringLookup.Lookup(293210));
                splicing.Append(StringTable.StringLookup.Lookup(293232)).Append(head[StringTable.StringLookup.Lookup(438036)]).Append(StringTable.StringLookup.Lookup(293252));
                splicing.Append(StringTable.StringLookup.Lookup(375146)).Append(GetStrDate(head[StringTable.StringLookup.Lookup(401272)])).Append(StringTable.StringLookup.Lookup(375166));
                // The timestamp comes from the local clock at build time and not from the data, so
                // two builds of the same group differ here.
                splicing.Append(StringTable.StringLookup.Lookup(375188)).Append(System.DateTime.Now.ToString(StringTable.StringLookup.Lookup(123026))).Append(StringTable.StringLookup.Lookup(375208));
                // string.Format places the value under the key the filter matches on into a
                // looked-up template; that same value was already written unformatted at the start
                // of the header.
                splicing.Append(StringTable.StringLookup.Lookup(293400)).Append(string.Format(StringTable.StringLookup.Lookup(438048), head[StringTable.StringLookup.Lookup(195616)])).Append(StringTable.StringLookup.Lookup(293420));
                splicing.Append(StringTable.StringLookup.Lookup(375230)).Append(head[StringTable.StringLookup.Lookup(438084)]).Append(StringTable.StringLookup.Lookup(375250));
                // Written once before the per-row blocks and paired with the closing fragments
                // after the loop.
                splicing.Append(StringTable.StringLookup.Lookup(375314));
                // Rows appear in detailList order, since FindAll keeps the source order.
                foreach (var d in listtitle)
                {
                    splicing.Append(StringTable.StringLookup.Lookup(246034));
                    // Each row block reads that row's own values, while the header reads only from
                    // head.
                    splicing.Append(StringTable.StringLookup.Lookup(292560)).Append(d[StringTable.StringLookup.Lookup(246710)]).Append(StringTable.StringLookup.Lookup(292580));
                    splicing.Append(StringTable.StringLookup.Lookup(373370)).Append(d[StringTable.StringLookup.Lookup(401216)]).Append(StringTable.StringLookup.Lookup(373390));
                    splicing.Append(StringTable.StringLookup.Lookup(373412)).Append(d[StringTable.StringLookup.Lookup(401228)]).Append(StringTable.StringLookup.Lookup(373432));
                    splicing.Append(StringTable.StringLookup.Lookup(373454)).Append(d[StringTable.StringLookup.Lookup(390782)]).Append(StringTable.StringLookup.Lookup(373474));
                    splicing.Append(StringTable.StringLookup.Lookup(373496)).Append(d[StringTable.StringLookup.Lookup(401240)]).Append(StringTable.StringLookup.Lookup(373516));
                    splicing.Append(StringTable.StringLookup.Lookup(292770)).Append(d[StringTable.StringLookup.Lookup(198122)]).Append(StringTable.StringLookup.Lookup(292790));
                    splicing.Append(StringTable.StringLookup.Lookup(292812)).Append(d[StringTable.StringLookup.Lookup(198130)]).Append(StringTable.StringLookup.Lookup(292832));
                    splicing.Append(StringTable.StringLookup.Lookup(292854)).Append(d[StringTable.StringLookup.Lookup(305444)]).Append(StringTable.StringLookup.Lookup(292874));
                    // Adjacent fragments with no value between them add fixed content that is the
                    // same for every row.
                    splicing.Append(StringTable.StringLookup.Lookup(375408)).Append(StringTable.StringLookup.Lookup(375428));
                    splicing.Append(StringTable.StringLookup.Lookup(293568)).Append(d[StringTable.StringLookup.Lookup(198760)]).Append(StringTable.StringLookup.Lookup(293588));
                    splicing.Append(StringTable.StringLookup.Lookup(293652)).Append(d[StringTable.StringLookup.Lookup(401256)]).Append(StringTable.StringLookup.Lookup(293672));
                    splicing.Append(StringTable.StringLookup.Lookup(293484)).Append(StringTable.StringLookup.Lookup(293504));
                    splicing.Append(StringTable.StringLookup.Lookup(293736)).Append(StringTable.StringLookup.Lookup(293756));
                    splicing.Append(StringTable.StringLookup.Lookup(375450)).Append(StringTable.StringLookup.Lookup(375470));
                    splicing.Append(StringTable.StringLookup.Lookup(375492)).Append(StringTable.StringLookup.Lookup(375512));
                    splicing.Append(StringTable.StringLookup.Lookup(375534)).Append(StringTable.StringLookup.Lookup(375554));
                    splicing.Append(StringTable.StringLookup.Lookup(375576)).Append(StringTable.StringLookup.Lookup(375596));
                    splicing.Append(StringTable.StringLookup.Lookup(375618)).Append(StringTable.StringLookup.Lookup(375638));
                    splicing.Append(StringTable.StringLookup.Lookup(375660)).Append(StringTable.StringLookup.Lookup(375680));
                    splicing.Append(StringTable.StringLookup.Lookup(375702)).Append(d[StringTable.StringLookup.Lookup(438098)]).Append(StringTable.StringLookup.Lookup(375722));
                    splicing.Append(StringTable.StringLookup.Lookup(375744)).Append(StringTable.StringLookup.Lookup(375764));
                    splicing.Append(StringTable.StringLookup.Lookup(374336)).Append(StringTable.StringLookup.Lookup(374356));
                    splicing.Append(StringTable.StringLookup.Lookup(374294)).Append(StringTable.StringLookup.Lookup(374314));
                    splicing.Append(StringTable.StringLookup.Lookup(374378)).Append(StringTable.StringLookup.Lookup(374398));
                    splicing.Append(StringTable.StringLookup.Lookup(375786)).Append(StringTable.StringLookup.Lookup(375806));
                    splicing.Append(StringTable.StringLookup.Lookup(375828)).Append(StringTable.StringLookup.Lookup(375848));
                    // Closes the per-row block opened at the top of the loop.
                    splicing.Append(StringTable.StringLookup.Lookup(246054));
                    // A separator is added only when codeBuilder already holds text, so rows A, B,
                    // C give A, separator, B, separator, C. Because codeBuilder is not reset here,
                    // the first row of a later group is also preceded by a separator.
                    if (codeBuilder.Length > 0)
                    {
                        codeBuilder.Append(StringTable.StringLookup.Lookup(194886));
                    }
                    // Uses the same row key as the first value written into this row's block.
                    codeBuilder.Append(d[StringTable.StringLookup.Lookup(246710)]);
                }
                // These two fragments end the message after all rows.
                splicing.Append(StringTable.StringLookup.Lookup(375954));
                splicing.Append(StringTable.StringLookup.Lookup(375980));
            }
        }

        /// <summary>
        /// 汇总项目提示信息
        /// </summary>
        private sealed class ItemMessageAccumulator
        {
            /// <summary>
            /// Starts as null. C# string concatenation treats null as empty, so the first append
            /// yields just the formatted text.
            /// </summary>
            public string message;

            /// <summary>
            /// Its signature fits Action&lt;YBZhuYuanCostDetailItem&gt;, so the result builds up in
            /// message and is not returned.
            /// </summary>
            internal void AppendItemMessage(YBZhuYuanCostDetailItem m)
            {
                // Each call adds one entry formatted from three values of the row. No separator is
                // added beyond whatever the template itself contains.
                message += string.Format(StringTable.StringLookup.Lookup(423548), m[StringTable.StringLookup.Lookup(246710)], m[StringTable.StringLookup.Lookup(401216)], m[StringTable.StringLookup.Lookup(401228)]);
            }
        }

        /// <summary>
        /// 按处方号筛选明细
        /// </summary>
        private sealed class PrescriptionFilter
        {
            /// <summary>
            /// Must be set before Matches is used, because Matches compares every row against it.
            /// </summary>
            public string prescriptionNo;

            internal bool Matches(YBZhuYuanCostDetailItem d)
            {
                // object.Equals on the stored value needs the same runtime type and content to
                // match, so a numeric value never equals its string form.
                return d[StringTable.StringLookup.Lookup(195616)].Equals((object)prescriptionNo);
            }
        }

        /// <summary>
        /// 标记项目对照已上传
        /// </summary>
        private sealed class UploadMappingUpdater
        {
            /// <summary>
            /// Set once before ApplyMapping runs, so every mapping passed in gets the same batch
            /// id.
            /// </summary>
            public string uploadBatchId;

            /// <summary>
            /// Overwrites both fields on the passed mapping in place; nothing is saved here.
            /// </summary>
            internal void ApplyMapping(YBXiangMuMapping xmm)
            {
                xmm.Status = StringTable.StringLookup.Lookup(804);
                xmm.UploadId = uploadBatchId;
            }
        }
    }
}
