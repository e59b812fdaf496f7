/*
 * Caches a DictDeDocTmplContent. The model constructor keeps its Id in ID and serializes the whole
 * model into DATA, and Parse deserializes DATA back into a new object. GetTable and
 * GetPrimaryWhere name the table and the single key column for the cache base.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Protection;
using Newtonsoft.Json;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <summary>
    /// 文书模板内容(新)
    /// </summary>
    public class CachedDictDeDocTmplContent : CachedModel<DictDeDocTmplContent, CachedDictDeDocTmplContent> {
        /// <summary>
        /// Filled from ProtectedStrings.Get(248) in the static constructor. Each cached model in
        /// this folder uses a different key here, so each one maps to its own table.
        /// </summary>
        public static readonly string TABLE_NAME;
        private long id;
        private string data;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDeDocTmplContent() : base(null) {
        }

        /// <summary>
        /// Only ID is stored beside the JSON; unlike CachedDictDeDocTmpl, there is no HOSP_CODE
        /// copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDeDocTmplContent(DictDeDocTmplContent model) : base(model) {
            ID = model.Id;
            DATA = JsonConvert.SerializeObject(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetTable() {
            return TABLE_NAME;
        }

        /// <summary>
        /// Uses key 152 for the column name, the same key as CachedDictDeDocTmpl, so both tables
        /// are matched on that column. The value is ID, boxed as a long.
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
        /// Deserializes DATA again on every call, so each caller receives a separate object, and
        /// editing that object leaves DATA unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DictDeDocTmplContent Parse() {
            return JsonConvert.DeserializeObject<DictDeDocTmplContent>(DATA);
        }

        /// <summary>
        /// ID(文书模板Id)
        /// </summary>
        public long ID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { id = value; }
        }

        /// <summary>
        /// 文书模板内容(新)信息Json
        /// </summary>
        public string DATA {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return data; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { data = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CachedDictDeDocTmplContent() {
            TABLE_NAME = ProtectedStrings.Get(248);
        }
    }
}
