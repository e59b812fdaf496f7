using System.Collections.Generic;

namespace RenneZa.DataBase.Base{
    /// <summary>
    /// An operator that also takes SQL with "{}" placeholders and fills them, in order, from a
    /// list of values.
    /// </summary>
    public abstract class ParamsBaseDB : BaseDb{
        public abstract List<dynamic> ExeSqlForDynamicByParams(string sql, params object[] param);
    }
}
