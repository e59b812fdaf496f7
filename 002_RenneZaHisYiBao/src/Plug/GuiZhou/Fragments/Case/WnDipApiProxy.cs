/*
 * Wraps an API object that is looked up by type name and built through reflection, so this code
 * needs no compile-time reference to that class.
 */
using System;
using BribeFen.Utils;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// API代理
    /// </summary>
    public class WnDipApiProxy : ModalViewModel
    {
        /// <summary>
        /// 构造
        /// </summary>
        private WnDipApiProxy()
        {

        }

        public WnDipApiProxy(object proxyInstance)
        {
            this.Instance = proxyInstance;
        }

        public static WnDipApiProxy New(Fragment fragment)
        {
            // Picks the constructor that takes exactly one Fragment and keeps the created object
            // untyped in Instance.
            return new WnDipApiProxy(TypeUtil.GetTypeDynamic("RenneZa.His.YiBao.Api.Wk.WnDipApi")
                .GetConstructor(new Type[] { typeof(Fragment) }).Invoke(new object[] { fragment })
                );
        }

        public object Instance
        {
            private set;
            get;
        }
    }
}
