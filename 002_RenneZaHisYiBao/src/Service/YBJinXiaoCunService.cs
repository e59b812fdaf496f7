using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang;

namespace RenneZa.His.YiBao.Service
{
    /// <summary>
    /// 进销存服务: picks the drug-sale (stock) upload plug-in for an insurance ID, as
    /// YBInterfaceFactory does for the insurance plug-ins. A stock plug-in joins the table under
    /// its insurance plug-in's ID when it is in the build (GzOrgYbJinXiaoCunPlug with GzOrgYbPlug,
    /// DrJinXiaoCunPlug with the HeiLongJiang plug-in); an ID without one is refused.
    /// </summary>
    public static class YBJinXiaoCunService
    {
        private static readonly Dictionary<int, Func<IYBJinXiaoCunInterface>> Plugs = new Dictionary<int, Func<IYBJinXiaoCunInterface>>
        {
            { 5206, () => new GzOrgYbJinXiaoCunPlug() },  // GzOrgYbPlug.ID
            { 2306, () => new DrJinXiaoCunPlug() },  // RaldaVioYbPlug.ID
        };

        public static IYBJinXiaoCunInterface New(int ybCode)
        {
            if (Plugs.TryGetValue(ybCode, out Func<IYBJinXiaoCunInterface> create))
            {
                return create();
            }
            throw new ArgumentException("医保进销存插件不存在: " + ybCode, nameof(ybCode));
        }
    }
}
