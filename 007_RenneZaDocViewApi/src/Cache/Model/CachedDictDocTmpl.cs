/*
 * Holds a DictDocTmpl in cache form. The model constructor keeps the whole model as JSON in DATA,
 * with ID and HOSP_CODE copied out beside it. Parse rebuilds a fresh DictDocTmpl from DATA. The
 * cache base reads the table name from GetTable and the row key from GetPrimaryWhere.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Protection;
using Newtonsoft.Json;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <summary>
    /// 模板(新)
    /// </summary>
    public class CachedDictDocTmpl : CachedModel<DictDocTmpl, CachedDictDocTmpl> {
        /// <summary>
        /// Set once from ProtectedStrings.Get(160) in the static constructor and shared by all
        /// instances.
        /// </summary>
        public static readonly string TABLE_NAME;
        private long id;
        private string data;
        private string hospCode;

        /// <summary>
        /// Used when the properties are filled one by one; ID, DATA and HOSP_CODE keep their
        /// defaults until their setters run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDocTmpl() : base(null) {
        }

        /// <summary>
        /// Serializes the full model, so DATA also contains Id and HospCode. The separate ID and
        /// HOSP_CODE properties are copies of those values taken at construction time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDocTmpl(DictDocTmpl model) : base(model) {
            ID = model.Id;
            DATA = JsonConvert.SerializeObject(model);
            HOSP_CODE = model.HospCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetTable() {
            return TABLE_NAME;
        }

        /// <summary>
        /// Returns a new dictionary with a single entry, the ProtectedStrings.Get(152) column
        /// mapped to ID. For ID 5 the entry holds the boxed long 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Dictionary<string, object> GetPrimaryWhere() {
            return new Dictionary<string, object> {
                {
                    ProtectedStrings.Get(152), ID
                }
            };
        }

        /// <summary>
        /// Parse reads only DATA. If ID or HOSP_CODE are changed after construction, that change
        /// does not appear in the returned object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DictDocTmpl Parse() {
            return JsonConvert.DeserializeObject<DictDocTmpl>(DATA);
        }

        /// <summary>
        /// ID(模板Id)
        /// </summary>
        public long ID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { id = value; }
        }

        /// <summary>
        /// 模板(新)信息Json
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
        static CachedDictDocTmpl() {
            TABLE_NAME = ProtectedStrings.Get(160);
        }
    }
}
