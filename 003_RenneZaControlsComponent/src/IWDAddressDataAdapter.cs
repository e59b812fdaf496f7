/*
 * Declares lookups of WDAddress records by PId and level, by id, or by name and level, optionally
 * with like.
 */
using System.Collections.Generic;

namespace RenneZa.Controls.Component
{
    public interface IWDAddressDataAdapter
	{
		List<WDAddress> FindAddressByPId(string pId, WDAddressLevel lv);

		WDAddress FindAddressById(string id);

		WDAddress FindAddressByName(string name, WDAddressLevel level, bool like = false);
	}
}
