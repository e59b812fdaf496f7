using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuangXi;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Plug.LiaoNing;

namespace RenneZa.His.YiBao.Service
{
    /// <summary>
    /// 医保插件工厂：picks the region's plug-in by insurance ID (_his_yb_ty_djxx.id). Each plug-in
    /// in the build is listed here under its ID; an ID without a plug-in gives null. A plug-in's
    /// class is loaded only when its own ID is asked for.
    /// </summary>
    public static class YBInterfaceFactory
    {
        private static readonly Dictionary<int, Func<IYBInterface>> Plugs = new Dictionary<int, Func<IYBInterface>>
        {
            { 5201, () => new GzWeldaNexYbPlug() },  // GzWeldaNexYbPlug.ID
            { 2101, () => new JinZhouLiXiuYbPlug() },  // JinZhouLiXiuYbPlug.ID
            { 2106, () => new HuaXinYbPlug() },  // HuaXinYbPlug.ID
            { 2301, () => new JinBaoGongChengYbPlug() },  // JinBaoGongChengYbPlug.ID
            { 2306, () => new RaldaVioYbPlug() },  // RaldaVioYbPlug.ID
            { 3101, () => new WelriRenYbPlug() },  // WelriRenYbPlug.ID
            { 5202, () => new GzWelriRenYbPlug() },  // GzWelriRenYbPlug.ID
            { 5206, () => new GzOrgYbPlug() },  // GzOrgYbPlug.ID
        };

        /// <summary>
        /// A new plug-in instance for the ID, not yet initialised (YBService.New calls Init with
        /// the context), or null when no plug-in serves the ID.
        /// </summary>
        public static IYBInterface Create(int ybId, YBContext context)
        {
            return Plugs.TryGetValue(ybId, out Func<IYBInterface> create) ? create() : null;
        }

        /// <summary>
        /// The plug-in's static side (menus, panels, flags) for the ID, or null.
        /// </summary>
        public static IYBStaticInterface CreateStatic(int ybId)
        {
            return Plugs.TryGetValue(ybId, out Func<IYBInterface> create) ? create() as IYBStaticInterface : null;
        }
    }
}
