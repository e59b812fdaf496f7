/*
 * Counts days of stay by calendar date, ignoring time of day.
 */
using System;

namespace RenneZa.Api.V2.His
{
	class ZyApiUtils
	{
		public static int BuildRuYuanDays(DateTime begin, DateTime end)
		{
			var format = "yyyy-MM-dd";
			var beginDate = DateTime.Parse(begin.ToString(format));
			var endDate = DateTime.Parse(end.ToString(format));
			if (!beginDate.Equals(endDate))
			{
				return (int)(endDate - beginDate).TotalDays;
			}
			else
			{
				// Same-day stays count as one day, as does a one-night stay.
				return 1;
			}
		}
	}
}
