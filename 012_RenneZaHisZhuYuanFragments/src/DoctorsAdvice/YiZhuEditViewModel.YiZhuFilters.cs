/*
 * Supplies two record predicates, based on PsValue and Status codes, nested privately in the edit
 * view model.
 */
using System;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
	public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
	{
		[Serializable]
		private sealed class YiZhuFilters
		{
			internal bool IsPositiveSkinTestInEffect(PatientYiZhuRec a)
			{
				// True only when PsValue is 1 and Status is none of -1, 0, 7, 8 or 99, so a record
				// that IsNewOrder matches always fails here.
				return ((a.PsValue == 1 && a.Status != -1 && a.Status != 0 && a.Status != 7 && a.Status != 8) && a.Status != 99);
			}

			internal bool IsNewOrder(PatientYiZhuRec a)
			{
				return a.Status == 0;
			}
		}
	}
}
