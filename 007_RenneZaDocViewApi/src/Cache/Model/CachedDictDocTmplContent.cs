/*
 * Stores a DictDocTmplContent in cache form. The model constructor copies Id into ID and writes
 * the full model as JSON into DATA, and Parse rebuilds a new object from DATA alone. The class
 * also declares CONTENT, HEADER_CONTENT and FOOTER_CONTENT, which neither constructor fills; they
 * only hold values assigned through their setters. GetTable and GetPrimaryWhere name the table and
 * the ID key column.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Protection;
using Newtonsoft.Json;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <summary>
    /// 模板内容(新)
    /// </summary>
    public class CachedDictDocTmplContent : CachedModel<DictDocTmplContent, CachedDictDocTmplContent> {
        /// <summary>
        /// Set from ProtectedStrings.Get(196) in the static constructor, once, before first use of
        /// the type.
        /// </summary>
        public static readonly string TABLE_NAME;
        private long id;
        private string data;
        /// <summary>
        /// These three fields are written only by the property setters below; after the model
        /// constructor they are still null.
        /// </summary>
        private string content;
        private string headerContent;
        private string footerContent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDocTmplContent() : base(null) {
        }

        /// <summary>
        /// The model is stored whole in DATA, but CONTENT, HEADER_CONTENT and FOOTER_CONTENT are
        /// not derived from it, so they remain null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedDictDocTmplContent(DictDocTmplContent model) : base(model) {
            ID = model.Id;
            DATA = JsonConvert.SerializeObject(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetTable() {
            return TABLE_NAME;
        }

        /// <summary>
        /// One key column, from ProtectedStrings.Get(152), mapped to ID. This is the same key as
        /// the other single-key models here, so an ID of 9 yields a one-entry dictionary holding
        /// 9L.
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
        /// Only DATA is read. The three content properties play no part in the returned
        /// DictDocTmplContent, and setting them does not change it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DictDocTmplContent Parse() {
            return JsonConvert.DeserializeObject<DictDocTmplContent>(DATA);
        }

        /// <summary>
        /// ID
        /// </summary>
        public long ID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { id = value; }
        }

        /// <summary>
        /// 模板内容(新)信息Json
        /// </summary>
        public string DATA {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return data; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { data = value; }
        }

        /// <summary>
        /// 模板内容Json
        /// </summary>
        public string CONTENT {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return content; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { content = value; }
        }

        /// <summary>
        /// 页眉模板内容Json
        /// </summary>
        public string HEADER_CONTENT {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return headerContent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { headerContent = value; }
        }

        /// <summary>
        /// 页脚模板内容Json
        /// </summary>
        public string FOOTER_CONTENT {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return footerContent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { footerContent = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CachedDictDocTmplContent() {
            TABLE_NAME = ProtectedStrings.Get(196);
        }
    }
}
