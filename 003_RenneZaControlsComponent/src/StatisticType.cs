/*
 * Two-value enum choosing Count or Sum, with Count as the zero default.
 */
namespace RenneZa.Controls.Component
{
    public enum StatisticType
	{
		Count,
		Sum
	}
}
