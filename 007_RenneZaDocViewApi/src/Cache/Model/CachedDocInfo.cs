/*
 * Caches a DocInfo keyed by patient and document. The model constructor copies PatientId, DocId
 * and HospCode out of the model and stores the full model as JSON in DATA. Parse deserializes that
 * JSON into a new DocInfo. GetPrimaryWhere supplies both key columns, using the same two
 * column-name keys as CachedDocContent, and GetTable returns the name fixed by the static
 * constructor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Protection;
using Newtonsoft.Json;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <summary>
    /// 病历文书信息
    /// </summary>
    public class CachedDocInfo : CachedModel<DocInfo, CachedDocInfo> {
        /// <summary>
        /// Set from ProtectedStrings.Get(126) in the static constructor.
        /// </summary>
        public static readonly string TABLE_NAME;
        private long patientId;
        /// <summary>
        /// docId is an int here, whereas CachedDocContent stores a long. Because model.DocId is
        /// assigned without a cast, DocInfo.DocId must convert implicitly to int.
        /// </summary>
        private int docId;
        private string data;
        private string hospCode;

        ///       <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDocInfo() : base(null) {
        }

        ///       <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDocInfo(DocInfo model) : base(model) {
            // Copies the key parts and hospital value out of the model; the same values also
            // remain inside DATA.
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
            // Builds a new two-entry dictionary: the ProtectedStrings.Get(54) column maps to
            // PATIENT_ID as a boxed long, and the Get(78) column maps to DOC_ID as a boxed int.
            // For patient 1001 and document 7, the entries are 1001L and 7.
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
        public override DocInfo Parse() {
            // Parse ignores PATIENT_ID, DOC_ID and HOSP_CODE and reads only DATA. Each call
            // returns a separate DocInfo.
            return JsonConvert.DeserializeObject<DocInfo>(DATA);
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
        public int DOC_ID {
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CachedDocInfo() {
            TABLE_NAME = ProtectedStrings.Get(126);
        }
    }
}
