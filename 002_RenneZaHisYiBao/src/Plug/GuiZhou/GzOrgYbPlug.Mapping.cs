using System.Collections.Generic;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// State of one catalogue-mapping upload (UploadMuLuMapping): the batch, the rows sent
        /// (目录对照上传 fields) and the business areas (统筹区) they go to.
        /// </summary>
        private sealed class MappingUploadContext
        {
            public string uploadBatchId;
            public List<Dictionary<string, object>> data;
            public HashSet<string> areaMap;

            /// <summary>
            /// One row per mapping: the hospital item, its catalogue type and the insurance code
            /// it maps to (the provincial code for disposable materials, else the national one, as
            /// the delete pass sends it).
            /// </summary>
            internal void AddUploadRow(YBXiangMuMapping mapping)
            {
                data.Add(new Dictionary<string, object>
                {
                    ["fixmedins_hilist_id"] = mapping.Code,
                    ["fixmedins_hilist_name"] = mapping.Name,
                    ["list_type"] = mapping.YBType,
                    ["med_list_codg"] = "一次性医用材料".Equals(mapping.YBClass) ? mapping.YBCode : mapping.CountryYBCode,
                    ["begndate"] = System.DateTime.Now.ToString("yyyy-MM-dd"),
                    ["enddate"] = "",
                    ["aprvno"] = mapping.PZWH,
                    ["spec"] = mapping.Spec,
                    ["prcunt"] = mapping.Unit,
                    ["memo"] = uploadBatchId,
                });
            }

            internal void AddAreaCode(string areaCode)
            {
                if (!string.IsNullOrEmpty(areaCode) && areaCode.Length >= 4)
                {
                    areaMap.Add(areaCode.Substring(0, 4) + StringTable.StringLookup.Lookup(202838));
                }
            }
        }

        /// <summary>
        /// Collects the mappings a query hands back (QueryUploadMuLuMapping), in the order asked.
        /// </summary>
        private sealed class MappingAuditBuilder
        {
            public List<YBXiangMuMapping> mappings;

            internal void AddAuditRecord(YBXiangMuMapping mapping)
            {
                mappings.Add(mapping);
            }
        }

        /// <summary>
        /// State of one mapping delete (DeleteAuditMuLuMapping): the plug-in, the business areas
        /// (统筹区) to delete in, what was deleted and the failures.
        /// </summary>
        private sealed partial class AreaMapContext
        {
            public GzOrgYbPlug Owner;
            public HashSet<string> areaMap;
            public List<YBXiangMuMapping> deleted;
            public string err;

            /// <summary>
            /// Adds another area in the same form as the plug-in's own: its first four digits (the
            /// city) and the city-level suffix.
            /// </summary>
            internal void AddAreaCode(string areaCode)
            {
                if (!string.IsNullOrEmpty(areaCode) && areaCode.Length >= 4)
                {
                    areaMap.Add(areaCode.Substring(0, 4) + StringTable.StringLookup.Lookup(202838));
                }
            }
        }
    }
}
