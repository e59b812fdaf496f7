/*
 * Wraps a DictDeDocTmpl for the local cache. The model constructor copies Id and HospCode into
 * flat properties and stores the whole model as JSON in DATA. Parse turns DATA back into a new
 * DictDeDocTmpl. GetTable and GetPrimaryWhere give the cache base the table name and the key
 * column and value that identify the row. The table name is fixed once, by the static constructor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Protection;
using Newtonsoft.Json;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <summary>
    /// 文书模板(新)
    /// </summary>
    public class CachedDictDeDocTmpl : CachedModel<DictDeDocTmpl, CachedDictDeDocTmpl> {
        /// <summary>
        /// Assigned only by the static constructor, before the type is first used, so every
        /// instance reports the same table.
        /// </summary>
        public static readonly string TABLE_NAME;
        private long id;
        private string data;
        private string hospCode;

        /// <summary>
        /// Leaves ID at 0 and DATA and HOSP_CODE null, so DATA must be assigned before Parse can
        /// return a model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDeDocTmpl() : base(null) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDeDocTmpl(DictDeDocTmpl model) : base(model) {
            // ID and HOSP_CODE are copies of values that are also inside the DATA JSON, so
            // changing one of them later does not update the other.
            ID = model.Id;
            DATA = JsonConvert.SerializeObject(model);
            HOSP_CODE = model.HospCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetTable() {
            return TABLE_NAME;
        }

        /// <summary>
        /// Builds a new one-entry dictionary on each call, mapping the column name from
        /// ProtectedStrings.Get(152) to ID. For ID 42 the value is the boxed long 42.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Dictionary<string, object> GetPrimaryWhere() {
            return new Dictionary<string, object> {
                {
                    ProtectedStrings.Get(152), ID
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DictDeDocTmpl Parse() {
            return JsonConvert.DeserializeObject<DictDeDocTmpl>(DATA);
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
        /// 文书模板(新)信息Json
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
        static CachedDictDeDocTmpl() {
            TABLE_NAME = ProtectedStrings.Get(306);
        }
    }
}
