using System.Globalization;
using System.Runtime.CompilerServices;

namespace btFy13pd5uf4WC4h18
{
    /// <summary>
    /// This part's one lookup for the hidden strings: it gives back a stable text for each number
    /// (its decimal digits) and decodes nothing.
    /// </summary>
    internal static class kgbOBx7BanbFa22Hp9
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ol99ukmDA(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}

namespace RenneZa.Lis
{
    using Lookup = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;

    /// <summary>Another name of the hidden-string lookup (<c>TextResources.Get(n)</c>); it points at the part's one lookup.</summary>
    internal static class TextResources
    {
        internal static string Get(int id) => Lookup.ol99ukmDA(id);
    }

    /// <summary>
    /// Other names of the hidden-string lookup used as plain calls (<c>_s(n)</c> by number,
    /// <c>NameT("...")</c> by encoded key; the key itself is the stable text given back).
    /// </summary>
    internal static class HiddenStrings
    {
        internal static string _s(int id) => Lookup.ol99ukmDA(id);

        internal static string NameT(string key) => key;
    }

    /// <summary>Hidden strings named by number (<c>StaticStrNNN</c>): each gives the lookup's text for its number.</summary>
    internal static class MyRichText
    {
        internal static readonly string StaticStr725 = Lookup.ol99ukmDA(725);
        internal static readonly string StaticStr726 = Lookup.ol99ukmDA(726);
        internal static readonly string StaticStr727 = Lookup.ol99ukmDA(727);
        internal static readonly string StaticStr728 = Lookup.ol99ukmDA(728);
        internal static readonly string StaticStr729 = Lookup.ol99ukmDA(729);
        internal static readonly string StaticStr730 = Lookup.ol99ukmDA(730);
        internal static readonly string StaticStr731 = Lookup.ol99ukmDA(731);
        internal static readonly string StaticStr732 = Lookup.ol99ukmDA(732);
        internal static readonly string StaticStr733 = Lookup.ol99ukmDA(733);
        internal static readonly string StaticStr734 = Lookup.ol99ukmDA(734);
        internal static readonly string StaticStr735 = Lookup.ol99ukmDA(735);
        internal static readonly string StaticStr736 = Lookup.ol99ukmDA(736);
        internal static readonly string StaticStr737 = Lookup.ol99ukmDA(737);
        internal static readonly string StaticStr738 = Lookup.ol99ukmDA(738);
        internal static readonly string StaticStr739 = Lookup.ol99ukmDA(739);
        internal static readonly string StaticStr740 = Lookup.ol99ukmDA(740);
        internal static readonly string StaticStr741 = Lookup.ol99ukmDA(741);
        internal static readonly string StaticStr742 = Lookup.ol99ukmDA(742);
        internal static readonly string StaticStr743 = Lookup.ol99ukmDA(743);
    }

    /// <summary>
    /// Hidden strings named by their meaning (tube types and the matching care instructions): each
    /// gives its own name as its stable text.
    /// </summary>
    internal static class LisStr
    {
        internal static readonly string 碘伏消毒_棉签压迫止血 = nameof(碘伏消毒_棉签压迫止血);
        internal static readonly string 碘伏消毒_镊子压迫止血 = nameof(碘伏消毒_镊子压迫止血);
        internal static readonly string 酒精消毒_球压迫止血 = nameof(酒精消毒_球压迫止血);
        internal static readonly string 酒精消毒_镊子压迫止血 = nameof(酒精消毒_镊子压迫止血);
        internal static readonly string 采血管类型_EDTA_K2真空管 = nameof(采血管类型_EDTA_K2真空管);
        internal static readonly string 采血管类型_EDTA_K2管_K2_EDTA = nameof(采血管类型_EDTA_K2管_K2_EDTA);
        internal static readonly string 采血管类型_EDTA_K3管 = nameof(采血管类型_EDTA_K3管);
        internal static readonly string 采血管类型_体检专用管不加分离胶 = nameof(采血管类型_体检专用管不加分离胶);
        internal static readonly string 采血管类型_体检专用管加EDTA_K2抗 = nameof(采血管类型_体检专用管加EDTA_K2抗);
        internal static readonly string 采血管类型_体检专用管加分离胶 = nameof(采血管类型_体检专用管加分离胶);
        internal static readonly string 采血管类型_儿童采血拭子 = nameof(采血管类型_儿童采血拭子);
        internal static readonly string 采血管类型_凝胶分离管 = nameof(采血管类型_凝胶分离管);
        internal static readonly string 采血管类型_微量采血管 = nameof(采血管类型_微量采血管);
        internal static readonly string 采血管类型_抗凝管 = nameof(采血管类型_抗凝管);
        internal static readonly string 采血管类型_枸橼酸三钠管_TPL = nameof(采血管类型_枸橼酸三钠管_TPL);
        internal static readonly string 采血管类型_枸橼酸钠管 = nameof(采血管类型_枸橼酸钠管);
        internal static readonly string 采血管类型_生化管 = nameof(采血管类型_生化管);
        internal static readonly string 采血管类型_生化管体检专用管不加分离胶 = nameof(采血管类型_生化管体检专用管不加分离胶);
        internal static readonly string 采血管类型_真空采血管 = nameof(采血管类型_真空采血管);
        internal static readonly string 采血管类型_真空采血管_灰盖子 = nameof(采血管类型_真空采血管_灰盖子);
        internal static readonly string 采血管类型_真空采血管_紫盖子 = nameof(采血管类型_真空采血管_紫盖子);
        internal static readonly string 采血管类型_真空采血管_红盖子 = nameof(采血管类型_真空采血管_红盖子);
        internal static readonly string 采血管类型_真空采血管_绿盖子 = nameof(采血管类型_真空采血管_绿盖子);
        internal static readonly string 采血管类型_真空采血管_蓝盖子 = nameof(采血管类型_真空采血管_蓝盖子);
        internal static readonly string 采血管类型_真空采血管_黄盖子 = nameof(采血管类型_真空采血管_黄盖子);
        internal static readonly string 采血管类型_紫帽微量采血管 = nameof(采血管类型_紫帽微量采血管);
        internal static readonly string 采血管类型_肝素管 = nameof(采血管类型_肝素管);
        internal static readonly string 采血管类型_肝素钠抗凝管_LPT = nameof(采血管类型_肝素钠抗凝管_LPT);
    }
}
