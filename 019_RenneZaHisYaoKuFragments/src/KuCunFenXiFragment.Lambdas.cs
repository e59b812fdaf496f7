using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
	public partial class KuCunFenXiFragment : FragmentList
	{
		private sealed partial class Lambdas
		{
			internal object Filter(object k)
			{
				// A missing member fails at runtime with RuntimeBinderException.
				return ((dynamic)k).Classname;
			}

			internal object GetSnum(object v)
			{
				return ((dynamic)v).Snum;
			}

#if false // another version's row totals: HisUtils.LoopBackView exists nowhere and nothing shows its work (nor the mangled field it parses); nothing calls it
			/// <summary>
			/// Each field becomes text and is parsed under the current culture; blank or
			/// non-numeric values throw FormatException.
			/// </summary>
			internal object UpdateTotals(object item)
			{
				HisUtils.LoopBackView(((dynamic)item).Setvalue, item, true);
				((dynamic)item).addkucunzhi = decimal.Parse(((dynamic)item).addkucunzhi + "");
				((dynamic)item).jmltotal = decimal.Parse(((dynamic)item).jmltotal + "");
				((dynamic)item).獗見 = decimal.Parse(((dynamic)item).獗見 + "");
				return item;
			}
#endif
		}

		private sealed partial class RowState
		{
			public object obj;

			public KuCunFenXiFragment fragment;
		}
	}
}
