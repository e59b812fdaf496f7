/*
 * Adds a report name and a remark to the module report record, and keeps both as strings in the
 * inherited keyed store.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    public class BaseModuleReportModel : BaseModuleReport
    {
        public string ReportName { get { return GetString("ReportName"); } set { SetValue(value, "ReportName"); } }
        public string ReportRemark { get { return GetString("ReportRemark"); } set { SetValue(value, "ReportRemark"); } }
    }
}
