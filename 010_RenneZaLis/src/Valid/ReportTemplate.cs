/*
 * Validates a report template by deferring entirely to the base checks, with no extra rule.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class ReportTemplate : DbReportTemplate
    {
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            return true;
        }
    }
}
