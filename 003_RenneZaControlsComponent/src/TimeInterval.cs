/*
 * Eight time-range members named in Chinese; the first, 今天, is the zero default.
 */
namespace RenneZa.Controls.Component
{
    public enum TimeInterval
	{
		今天,
		昨天,
		上月,
		本月,
		本年,
		上午,
		下午,
		晚上
	}
}
