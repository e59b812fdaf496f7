/*
 * Creates two empty static string-keyed dictionaries once, before the class is first used, shared
 * by every instance.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
	using System.Collections.Generic;
	using RenneZa.Common.Fragments;

	public partial class GzOrgListViewModel : ListViewModel<object>
	{
		static GzOrgListViewModel()
		{
			// Default comparer: keys match case-sensitively.
			YaoPingTranCountMap = new Dictionary<string, int>();
			patientCostMap = new Dictionary<string, string>();
		}
	}
}
