using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou.WelriRen;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug:YBBase
    { 
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Shared static site: the member read binds at runtime on each row's actual type, and
            /// bindings are cached across calls.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> AmountMemberSite =
                CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(297774), typeof(GzWelriRenYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));

#if false // repeat: ToDecimal0 is built from GzWelriRenYbPlug.ComputeTotal.cs
            internal decimal ToDecimal(object d)
            {
                // Throws RuntimeBinderException when d is null or its type lacks that member.
                dynamic amount = AmountMemberSite.Target(AmountMemberSite, d);
                // The decimal cast also binds at runtime on the rounded result.
                return (decimal) NumberUtil.Roun(amount);
            }
#endif

            internal decimal PassThrough(decimal d)
            {
                return d;
            }
        }
     }
}
