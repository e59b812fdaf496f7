/*
 * Caches a DocContent under a two-part key. The model constructor copies PatientId, DocId and
 * HospCode into flat properties and serializes the whole model into DATA. Parse deserializes DATA
 * into a new DocContent. GetPrimaryWhere returns both key columns, so a cached row is matched by
 * patient and document together, and GetTable returns the name fixed by the static constructor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Protection;
using Newtonsoft.Json;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <summary>
    /// 病历文书内容
    /// </summary>
    public class CachedDocContent : CachedModel<DocContent, CachedDocContent> {
        /// <summary>
        /// Taken from ProtectedStrings.Get(94) when the static constructor runs, and the same for
        /// every instance.
        /// </summary>
        public static readonly string TABLE_NAME;
        /// <summary>
        /// patientId and docId are both long here; together they form the key returned by
        /// GetPrimaryWhere.
        /// </summary>
        private long patientId;
        private long docId;
        private string data;
        private string hospCode;

        ///       <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDocContent() : base(null) {
        }

        ///       <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDocContent(DocContent model) : base(model) {
            // PATIENT_ID, DOC_ID and HOSP_CODE duplicate values that are also inside the DATA
            // JSON; later edits to either copy are not carried over to the other.
            PATIENT_ID = model.PatientId;
            DOC_ID = model.DocId;
            DATA = JsonConvert.SerializeObject(model);
            HOSP_CODE = model.HospCode;
        }

        ///       <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetTable() {
            return TABLE_NAME;
        }

        ///       <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Dictionary<string, object> GetPrimaryWhere() {
            // Two entries: the ProtectedStrings.Get(54) column maps to PATIENT_ID and the Get(78)
            // column maps to DOC_ID. For patient 1001 and document 7, the dictionary holds 1001L
            // and 7L, and both must match for a row to be selected.
            return new Dictionary<string, object> {
                {
                    ProtectedStrings.Get(54), PATIENT_ID
                }, {
                    ProtectedStrings.Get(78), DOC_ID
                }
            };
        }

        /// <summary>
        /// 解析
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DocContent Parse() {
            // Builds a new DocContent from DATA on each call, so DATA must already hold JSON,
            // either from the model constructor or from the DATA setter.
            return JsonConvert.DeserializeObject<DocContent>(DATA);
        }

        /// <summary>
        /// 患者ID
        /// </summary>
        public long PATIENT_ID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return patientId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { patientId = value; }
        }

        /// <summary>
        /// 病历文数ID
        /// </summary>
        public long DOC_ID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return docId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { docId = value; }
        }

        /// <summary>
        /// 数据Json
        /// </summary>
        public string DATA {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return data; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { data = value; }
        }

        /// <summary>
        /// 医院代码
        /// </summary>
        public string HOSP_CODE {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hospCode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { hospCode = value; }
        }

        /// <summary>
        /// Runs once, before the type is first used, so TABLE_NAME is set before any call to
        /// GetTable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CachedDocContent() {
            TABLE_NAME = ProtectedStrings.Get(94);
        }
    }
}
