/*
 * Mutable holder of a long id, an int kind and a dictionary that starts null.
 */
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Fragments
{
	internal class YjUploadMode
	{
		public long ApplyId
		{
			get;
			set;
		}

		public int ApplyKind
		{
			get;
			set;
		}

		public Dictionary<string, object> Data
		{
			get;
			set;
		}
	}
}
