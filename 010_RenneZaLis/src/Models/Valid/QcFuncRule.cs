/*
 * Extends QcFunctionRule with a RuleInfo property held in the inherited key-value store under
 * "RuleInfo".
 */
using System.Runtime.CompilerServices;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Models.Valid
{
    public class QcFuncRule : QcFunctionRule
    {
        public QcRule RuleInfo
        {
            get { return (QcRule)GetValue("RuleInfo"); }
            set { SetValue(value, "RuleInfo"); }
        }
    }
}
