/*
 * Address levels ordered Province through Village, with None as zero before them.
 */
namespace RenneZa.Controls.Component
{
    public enum WDAddressLevel
	{
		None,
		Province,
		City,
		County,
		Town,
		Village
	}
}
