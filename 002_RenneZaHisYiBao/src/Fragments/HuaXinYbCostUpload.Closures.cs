using System.Collections.Generic;
using System.Data;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// State the builder's pieces hand to ForEach, written from their callers (HuaXinYbCostUpload.cs, .2, .5).
    /// </summary>
    public partial class HuaXinYbCostUpload
    {
        private sealed partial class CostUploadContext
        {
            public List<YBDiagnosis> diagnoses;
            public string zdError;
        }

        private sealed partial class CostRowBuilder
        {
            public DataTable cost;
        }

        /// <summary>The outpatient builder's state (BuildMzInfo2): the settlement items and the record being built.</summary>
        private sealed class CostUploadContext2
        {
            public Dictionary<string, string> ybCostProperties;
            public YBUploadCostDetail detail;

            internal void AddCostProperty(YbMzJsxx02 p)
            {
                ybCostProperties[p.Code] = p.ValueCode;
            }

            /// <summary>One outpatient special disease as a diagnosis of the record, mapped as CostUploadContext.AddDiagnosis maps a row.</summary>
            internal void AddDiagnosis(dynamic zd)
            {
                var rows = new CostUploadContext { diagnoses = detail.Diagnoses, zdError = "" };
                rows.AddDiagnosis((object)zd);
            }
        }
    }
}
