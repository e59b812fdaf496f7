/*
 * Marks the given record as selected, then gives the same looked-up value to the entry that
 * ybPatients.Find returns for a flag check built around that record.
 */
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class PatientBatch
        {
            internal void UpdateMatchingPatient(object dp)
            {
                FlagChecker checker = new FlagChecker();
                // Payload is set before Find, which calls the checker's CheckFlag2 as its
                // predicate.
                checker.Payload = dp;
                ((dynamic)checker.Payload).Selected = StringTable.StringLookup.Lookup(212580);
                dynamic match = ybPatients.Find(checker.CheckFlag2);
                // If no entry passes the check, only the given record is marked.
                if (match != null)
                {
                    match.Selected = StringTable.StringLookup.Lookup(212580);
                }
            }
        }

        private sealed partial class ConditionEvaluator
        {
            public IDictionary<string, object> Parameters;
            public decimal Amount;
            public PatientBatch Search;
        }
    }
}
