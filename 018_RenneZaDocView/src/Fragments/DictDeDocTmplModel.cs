/*
 * Extends the document template record with UI state, namely selection and load status, plus a
 * string dictionary for HTML-related content.
 */
using RenneZa.Common.Model;
using RenneZa.DocView.Models;
using System.Collections.Generic;

namespace RenneZa.DocView.Fragments
{
    public class DictDeDocTmplModel : DictDeDocTmpl
    {
        private bool isLoaded = false;
        private Dictionary<string, string> _ContentData;

        /// <summary>
        /// IsSelected is stored through the base class's keyed values, unlike IsLoaded, which uses
        /// a plain field.
        /// </summary>
        public bool IsSelected { get => GetBool("IsSelected"); set => SetValue(value, "IsSelected"); }
        public bool IsLoaded { get => isLoaded; set => isLoaded = value; }

        /// <summary>
        /// 存放HTML相关数据
        /// </summary>
        public Dictionary<string, string> ContentData { get => _ContentData; set => _ContentData = value; }
    }
}
