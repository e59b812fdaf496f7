using System.Collections.Generic;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Cache
{
    /// <summary>
    /// Cached variants add writes to the inherited read contracts.
    /// </summary>
    public interface ICachedDictDeDocTmplApi : IDictDeDocTmplApi
    {
        void SaveList(List<DictDeDocTmpl> list);
        void SaveContent(DictDeDocTmplContent tmplContent);
    }

    public interface ICachedDictDocTmplApi : IDictDocTmplApi
    {
        void SaveList(List<DictDocTmpl> list);
        void SaveModel(DictDocTmpl model);
    }

    public interface ICachedDictDocTmplContentApi : IDictDocTmplContentApi
    {
        void SaveContent(DictDocTmplContent tmplContent);
        /// <summary>
        /// Content is untyped, so callers must agree on its runtime type.
        /// </summary>
        void UpdateContent(long id, object content);
        object GetTmplContent(long id);
    }

    /// <summary>
    /// Macro values answered from the local store when offline.
    /// </summary>
    public interface ICachedDictDeMacroApi : IDictDeMacroApi
    {
    }

    /// <summary>
    /// Documents kept in the local store when offline.
    /// </summary>
    public interface ICachedDocInfoApi : IDocInfoApi
    {
    }

    /// <summary>
    /// Document bodies kept in the local store when offline.
    /// </summary>
    public interface ICachedDocContentApi : IDocContentApi
    {
    }

}
