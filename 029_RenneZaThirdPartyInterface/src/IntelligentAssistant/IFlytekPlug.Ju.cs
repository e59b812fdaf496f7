/*
 * Turns one dynamic object into a string-keyed dictionary and appends it to drugDetailLists. fag
 * makes 26 AddMember calls. Each call reads one member of the source through a dynamic get binder
 * and stores it under a key through a dynamic member call on the dictionary. Every pair of call
 * sites is created lazily and kept in the two static fields passed by ref. Each binder is
 * therefore built on the first record only and reused for every later record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        private sealed partial class ju
        {
            /// <summary>
            /// Fills a fresh dictionary from d in a fixed order, then appends it to
            /// drugDetailLists. NoInlining keeps this method as its own frame rather than merging
            /// it into callers.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void fag(object d)
            {
                Dictionary<string, object> detail;
                Dictionary<string, object> value = new Dictionary<string, object>();
                // Each line passes the cache fields for its own member, plus two ids: the first
                // selects the key string and the second selects the member name read from d.
                AddMember(ref IFlytekPlug.jz.fjo, ref IFlytekPlug.jz.fjn, value, 92644, 92670, d);
                AddMember(ref IFlytekPlug.jz.fjq, ref IFlytekPlug.jz.fjp, value, 92696, 92720, d);
                AddMember(ref IFlytekPlug.jz.fjs, ref IFlytekPlug.jz.fjr, value, 92744, 92764, d);
                AddMember(ref IFlytekPlug.jz.fju, ref IFlytekPlug.jz.fjt, value, 92784, 92804, d);
                AddMember(ref IFlytekPlug.jz.fjw, ref IFlytekPlug.jz.fjv, value, 92824, 92846, d);
                AddMember(ref IFlytekPlug.jz.fjy, ref IFlytekPlug.jz.fjx, value, 92868, 92890, d);
                AddMember(ref IFlytekPlug.jz.fka, ref IFlytekPlug.jz.fjz, value, 92912, 92952, d);
                AddMember(ref IFlytekPlug.jz.fkc, ref IFlytekPlug.jz.fkb, value, 92992, 93020, d);
                AddMember(ref IFlytekPlug.jz.fke, ref IFlytekPlug.jz.fkd, value, 93048, 93074, d);
                AddMember(ref IFlytekPlug.jz.fkg, ref IFlytekPlug.jz.fkf, value, 93100, 93126, d);
                AddMember(ref IFlytekPlug.jz.fki, ref IFlytekPlug.jz.fkh, value, 93152, 93178, d);
                AddMember(ref IFlytekPlug.jz.fkk, ref IFlytekPlug.jz.fkj, value, 93204, 93224, d);
                AddMember(ref IFlytekPlug.jz.fkm, ref IFlytekPlug.jz.fkl, value, 26028, 93244, d);
                AddMember(ref IFlytekPlug.jz.fko, ref IFlytekPlug.jz.fkn, value, 24082, 93274, d);
                AddMember(ref IFlytekPlug.jz.fkq, ref IFlytekPlug.jz.fkp, value, 93304, 93334, d);
                AddMember(ref IFlytekPlug.jz.fks, ref IFlytekPlug.jz.fkr, value, 93364, 93398, d);
                AddMember(ref IFlytekPlug.jz.fku, ref IFlytekPlug.jz.fkt, value, 93432, 93444, d);
                AddMember(ref IFlytekPlug.jz.fkw, ref IFlytekPlug.jz.fkv, value, 93456, 93480, d);
                AddMember(ref IFlytekPlug.jz.fky, ref IFlytekPlug.jz.fkx, value, 93504, 93520, d);
                AddMember(ref IFlytekPlug.jz.fla, ref IFlytekPlug.jz.fkz, value, 93536, 93580, d);
                AddMember(ref IFlytekPlug.jz.flc, ref IFlytekPlug.jz.flb, value, 93624, 93644, d);
                AddMember(ref IFlytekPlug.jz.fle, ref IFlytekPlug.jz.fld, value, 93664, 93688, d);
                AddMember(ref IFlytekPlug.jz.flg, ref IFlytekPlug.jz.flf, value, 93712, 93738, d);
                AddMember(ref IFlytekPlug.jz.fli, ref IFlytekPlug.jz.flh, value, 87050, 76378, d);
                AddMember(ref IFlytekPlug.jz.flk, ref IFlytekPlug.jz.flj, value, 93764, 93796, d);
                AddMember(ref IFlytekPlug.jz.flm, ref IFlytekPlug.jz.fll, value, 93828, 93860, d);
                // The dictionary is appended only after all 26 members have been read. If a binder
                // throws because d lacks a member, nothing is added to the list for that record.
                detail = value;
                drugDetailLists.Add(detail);
            }

            /// <summary>
            /// Stores one dynamically read member of source in target. The ref parameters let the
            /// first call write each newly created site back into its cache field, so later calls
            /// skip creation.
            /// </summary>
            private static void AddMember(ref CallSite<Action<CallSite, Dictionary<string, object>, string, object>> addSite, ref CallSite<Func<CallSite, object, object>> getSite, Dictionary<string, object> target, int keyId, int memberId, object source)
            {
                if (addSite == null)
                {
                    // The member name comes from id 4700. The result is discarded, the dictionary
                    // argument binds by its static type, and the key binds as a constant.
                    addSite = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4700), null, typeof(IFlytekPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // The delegate and site are captured before the value is fetched. The site is
                // still passed in so the binder can update its cached rules.
                Action<CallSite, Dictionary<string, object>, string, object> action = addSite.Target;
                CallSite<Action<CallSite, Dictionary<string, object>, string, object>> site = addSite;
                string key = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(keyId);
                if (getSite == null)
                {
                    // Binds a read of the member named by memberId. Its single argument is
                    // dynamic, so the member is resolved against the runtime type of source.
                    getSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(memberId), typeof(IFlytekPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // A missing member or a failing member call surfaces here as a runtime binder
                // exception.
                action(site, target, key, getSite.Target(getSite, source));
            }
        }
    }
}
