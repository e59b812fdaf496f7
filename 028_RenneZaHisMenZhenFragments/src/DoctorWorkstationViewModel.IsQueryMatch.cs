using System;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Windows.Controls;

namespace RenneZa.His.MenZhen.Fragments
{
	public partial class DoctorWorkstationViewModel : ListViewModel<object>
	{
		private bool IsQueryMatch(dynamic patientRow)
		{
			// Matching is case-sensitive; the upper-cased pinyin check lets an upper-case query
			// match pinyin stored in lower case.
			return patientRow["患者姓名"].ToString().Contains(QueryKey) || patientRow["就诊号码"].ToString().Contains(QueryKey) || patientRow["拼音"].ToString().Contains(QueryKey) || patientRow["拼音"].ToString().ToUpper().Contains(QueryKey);
		}

#if false // another version's ApplyQuery: nothing calls it; it names RunQueryText, which no part has
		private void ApplyQuery(dynamic val)
		{
			RunQueryText(val, true);
		}
#endif

		private void HideReport()
		{
			// Collapsed, unlike Hidden, also frees the panel's layout space.
			ReportVis = Visibility.Collapsed;
		}
	}
}
