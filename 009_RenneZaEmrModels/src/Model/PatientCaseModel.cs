/*
 * Groups one patient's records: PatientInfo, PatientCaseInfo, a ZyRegisterInfo and a list of
 * PatientCostRec. The properties only pass values to and from private fields, with no checks.
 */
using System.Collections.Generic;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Models.Db;

namespace RenneZa.Emr.Models.Model
{
    public class PatientCaseModel
    {
        private PatientInfo info;
        private PatientCaseInfo caseInfo;
        private ZyRegisterInfo zhuYuanInfo;
        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        private List<PatientCostRec> costList;

        public PatientInfo Info { get => info; set => info = value; }
        public PatientCaseInfo CaseInfo { get => caseInfo; set => caseInfo = value; }
        public ZyRegisterInfo ZhuYuanInfo { get => zhuYuanInfo; set => zhuYuanInfo = value; }
        public List<PatientCostRec> CostList { get => costList; set => costList = value; }
    }
}
