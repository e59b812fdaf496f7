/*
 * Builds a TDataWorkContext from SystemParams.GetSystemParams and, when paramId is non-empty,
 * stores one caller value under it. When an interface is given, it joins the dictionary ids of
 * every work into one comma-separated runtime parameter and attaches those works to the context.
 */
namespace RenneZa.BribeFen.Utils
{
    using System.Runtime.CompilerServices;
    using global::BribeFen.TDataWork;

    /// <summary>
    /// DbContext 帮助类
    /// </summary>
    public class ContextUtil
    {
        /// <summary>
        /// 初始化加载的字典
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TDataWorkContext NewContext(TDataWorkInterface @interface, string paramId = null, object param = null)
        {
            var context = new TDataWorkContext(SystemParams.GetSystemParams);
            if (!string.IsNullOrEmpty(paramId))
            {
                context[paramId] = param;
            }
            if (@interface != null)
            {
                var dictIds = "";
                @interface.Works.ForEach(w =>
                {
                    string dictId = global::BribeFen.TDataWork.Worker.TDbObjectFillWorker.BuildDictIds(w);
                    if (!string.IsNullOrEmpty(dictId))
                    {
                        dictIds += "," + dictId;
                    }
                });
                // Each non-empty id is appended with a leading comma, so ids a, (none), b build
                // ",a,b". The substring drops that first comma to give "a,b", and when no ids are
                // found the parameter is set to an empty string.
                dictIds = !string.IsNullOrEmpty(dictIds) ? dictIds.Substring(1, dictIds.Length - 1) : "";
                context.RuntimeParams[SystemParams.SystemDictIdsName] = dictIds;
                context.Works = @interface.Works;
            }
            return context;
        }
    }
}
