/*
 * Creates both lookup tables empty, then passes the pycode and wbcode resources to Setting.
 */
using System.Collections;

namespace RenneZa.Common.Util
{
    public partial class PyWbCode
    {
		public PyWbCode()
		{
			this.PyCode = new Hashtable();
			this.WbCode = new Hashtable();
			this.Setting(Resource1.pycode, Resource1.wbcode);
		}
    }
}
