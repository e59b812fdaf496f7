/*
 * Holds one set of seventeen document-view service interfaces, passed in through the constructor
 * and exposed through read-only properties. A static registry maps a parent-module key to one such
 * set. Callers build a factory with all its services, register it under a key with RegisterUrl,
 * and later fetch it with Get using that same key. The registry is static and shared by every
 * caller in the process, so a key must be registered before any Get asks for it.
 */
using RenneZa.DocView.Api;
using System;
using System.Collections.Generic;

namespace RenneZa.DocView.Api
{
    public class WdDocViewApiFactory
    {
        /// <summary>
        /// Stays null until RegisterUrl assigns the key under which this instance was stored.
        /// </summary>
        private string _parentModule;
        private IDictDeMacroApi _dictDeMacroApi;
        private IDictDocHeaderFooterApi _dictDocHeaderFooterApi;
        private IDictPaperApi _dictPaperApi;
        private IDictDocTmplApi _dictDocTmplApi;
        private IDictDocTmplContentApi _dictDocTmplContentApi;
        private IDictDeDocTmplApi _dictDeDocTmplApi;
        private IDocInfoApi _docInfoApi;
        private IDocContentApi _docContentApi;
        private IDocHistoryApi _docHistoryApi;
        private IDocFileApi _docFileApi;
        private IDictStandardApi _dictStandardApi;
        private IDictDeListApi _dictDeListApi;
        private IDictDeDateNumberTextApi _dictDeDateNumberTextApi;
        private IDictDeSyllabusApi _dictDeSyllabusApi;
        private IDictDeComplexApi _dictDeComplexApi;
        private IDictDeListItemApi _dictDeListItemApi;
        private IDictDeComplexOptionApi _dictDeComplexOptionApi;

        /// <summary>
        /// Each argument is stored as given, with no null check, so a null service surfaces only
        /// when a caller uses that property. Parameter order differs from assignment order, for
        /// example dictDeListItemApi comes right after dictDeListApi, so callers must match the
        /// parameter list, not the field list.
        /// </summary>
        public WdDocViewApiFactory(IDictDeMacroApi dictDeMacroApi, IDictDocHeaderFooterApi dictDocHeaderFooterApi, IDictPaperApi dictPaperApi, IDictDocTmplApi dictDocTmplApi, IDictDocTmplContentApi dictDocTmplContentApi, IDictDeDocTmplApi dictDeDocTmplApi, IDocInfoApi docInfoApi, IDocContentApi docContentApi, IDocHistoryApi docHistoryApi, IDocFileApi docFileApi, IDictStandardApi dictStandardApi, IDictDeListApi dictDeListApi,IDictDeListItemApi dictDeListItemApi, IDictDeDateNumberTextApi dictDeDateNumberTextApi, IDictDeSyllabusApi dictDeSyllabusApi, IDictDeComplexApi dictDeComplexApi, IDictDeComplexOptionApi dictDeComplexOptionApi)
        {
            this.DictDeMacroApi = dictDeMacroApi;
            this.DictDocHeaderFooterApi = dictDocHeaderFooterApi;
            this.DictPaperApi = dictPaperApi;
            this.DictDocTmplApi = dictDocTmplApi;
            this.DictDocTmplContentApi = dictDocTmplContentApi;
            this.DictDeDocTmplApi = dictDeDocTmplApi;
            this.DocInfoApi = docInfoApi;
            this.DocContentApi = docContentApi;
            this.DocHistoryApi = docHistoryApi;
            this.DocFileApi = docFileApi;
            this.DictStandardApi = dictStandardApi;
            this.DictDeListApi = dictDeListApi;
            this.DictDeDateNumberTextApi = dictDeDateNumberTextApi;
            this.DictDeSyllabusApi = dictDeSyllabusApi;
            this.DictDeComplexApi = dictDeComplexApi;
            this.DictDeListItemApi = dictDeListItemApi;
            this.DictDeComplexOptionApi = dictDeComplexOptionApi;
        }

        /// <summary>
        /// If one factory is registered under two keys, both entries point to the same instance and
        /// this property reports whichever key was registered last.
        /// </summary>
        public string ParentModule { get => _parentModule; private set => _parentModule = value; }
        public IDictDeMacroApi DictDeMacroApi { get => _dictDeMacroApi; private set => _dictDeMacroApi = value; }
        public IDictDocHeaderFooterApi DictDocHeaderFooterApi { get => _dictDocHeaderFooterApi; private set => _dictDocHeaderFooterApi = value; }
        public IDictPaperApi DictPaperApi { get => _dictPaperApi; private set => _dictPaperApi = value; }
        public IDictDocTmplApi DictDocTmplApi { get => _dictDocTmplApi; private set => _dictDocTmplApi = value; }
        public IDictDocTmplContentApi DictDocTmplContentApi { get => _dictDocTmplContentApi; private set => _dictDocTmplContentApi = value; }
        public IDictDeDocTmplApi DictDeDocTmplApi { get => _dictDeDocTmplApi; private set => _dictDeDocTmplApi = value; }
        public IDocInfoApi DocInfoApi { get => _docInfoApi; private set => _docInfoApi = value; }
        public IDocContentApi DocContentApi { get => _docContentApi; private set => _docContentApi = value; }
        public IDocHistoryApi DocHistoryApi { get => _docHistoryApi; private set => _docHistoryApi = value; }
        public IDocFileApi DocFileApi { get => _docFileApi; private set => _docFileApi = value; }
        public IDictStandardApi DictStandardApi { get => _dictStandardApi; private set => _dictStandardApi = value; }
        public IDictDeListApi DictDeListApi { get => _dictDeListApi; private set => _dictDeListApi = value; }
        public IDictDeDateNumberTextApi DictDeDateNumberTextApi { get => _dictDeDateNumberTextApi; private set => _dictDeDateNumberTextApi = value; }
        public IDictDeSyllabusApi DictDeSyllabusApi { get => _dictDeSyllabusApi; private set => _dictDeSyllabusApi = value; }
        public IDictDeComplexApi DictDeComplexApi { get => _dictDeComplexApi; private set => _dictDeComplexApi = value; }
        public IDictDeListItemApi DictDeListItemApi { get => _dictDeListItemApi; private set => _dictDeListItemApi = value; }
        public IDictDeComplexOptionApi DictDeComplexOptionApi { get => _dictDeComplexOptionApi; private set => _dictDeComplexOptionApi = value; }

        /// <summary>
        /// Uses the default string comparer, so keys are case-sensitive: "Doc" and "doc" are
        /// separate entries.
        /// </summary>
        private readonly static Dictionary<string, WdDocViewApiFactory> FactoryMap = new Dictionary<string, WdDocViewApiFactory>();

        /// <summary>
        /// Sets the factory's ParentModule and then stores the factory in the shared map under that
        /// key.
        /// </summary>
        public static void RegisterUrl(string parentModule, WdDocViewApiFactory factory)
        {
            // An empty or null key, or a null factory, is rejected with ArgumentException before
            // anything is changed.
            if (string.IsNullOrEmpty(parentModule) || factory == null)
            {
                throw new ArgumentException("构建URL失败，相关参数为空。");
            }

            factory.ParentModule = parentModule;
            // The indexer replaces any earlier entry instead of throwing. After RegisterUrl("A",
            // f1) then RegisterUrl("A", f2), Get("A") returns f2 while f1.ParentModule still reads
            // "A".
            FactoryMap[parentModule] = factory;
        }

        public static WdDocViewApiFactory Get(string parentModule)
        {
            // An unregistered key makes the dictionary indexer throw KeyNotFoundException, and a
            // null key throws ArgumentNullException. It never returns null for a missing key.
            return FactoryMap[parentModule];
        }
    }
}
