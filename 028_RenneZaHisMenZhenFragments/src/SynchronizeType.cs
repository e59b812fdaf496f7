

/*
 * An internal-by-default enum of four synchronization kinds whose values come from declaration
 * order, 0 through 3.
 */
namespace RenneZa.His.MenZhen.Fragments
{
	enum SynchronizeType
	{
		/// <summary>
		/// Value 0, so an unset SynchronizeType field reads as GyCode; reordering members changes
		/// every value.
		/// </summary>
		GyCode,
		YzPl,
		KDate,
		RecDept
	}
}
