using System;
using Newtonsoft.Json;
using RenneZa.His.MenZhen.Fragments;

namespace RenneZa.His.MenZhen.ViewModel
{
    /// <summary>
    /// Order fields the order-entry control reads and writes (its pieces name them); each is kept under its own name,
    /// as the other fields of this class.
    /// </summary>
    public partial class MzYzRecViewModel
    {
        /// <summary>Billing kind of the order: 1 counts toward the order total shown under the grid.</summary>
        public int YzBillingType
        {
            get { return GetInt("YzBillingType"); }
            set { SetValue(value, "YzBillingType"); }
        }

        /// <summary>Name of the executing department (a pharmacy's name for drug orders).</summary>
        public string ExecDptName
        {
            get { return GetString("ExecDptName"); }
            set { SetValue(value, "ExecDptName"); }
        }

        /// <summary>Record id of the order, as its fee lines name it (YzRecId).</summary>
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>Record code of the order, as its fee lines name it (YzRecId).</summary>
        public string YzRecCode
        {
            get { return GetString("YzRecCode"); }
            set { SetValue(value, "YzRecCode"); }
        }

        /// <summary>Visit the order was written in.</summary>
        public string VisitId
        {
            get { return GetString("VisitId"); }
            set { SetValue(value, "VisitId"); }
        }

        /// <summary>Quantity added on top of the computed total (fee lines take total + added).</summary>
        public decimal AddNum
        {
            get { return GetDecimal("AddNum"); }
            set { SetValue(value, "AddNum"); }
        }

        /// <summary>Group number the order's fee lines carry.</summary>
        public string Group
        {
            get { return GetString("Group"); }
            set { SetValue(value, "Group"); }
        }

        /// <summary>Funding source; orders of one source take a child value together.</summary>
        public string FundingSource
        {
            get { return GetString("FundingSource"); }
            set { SetValue(value, "FundingSource"); }
        }

        /// <summary>Kind of a catalogue row (exam or lab request kind).</summary>
        public string SectionCode
        {
            get { return GetString("SectionCode"); }
            set { SetValue(value, "SectionCode"); }
        }

        /// <summary>Data state of the order (a follow-up visit's order carries YzRecDataStatus.FuZhen).</summary>
        public string DataStatus
        {
            get { return GetString("DataStatus"); }
            set { SetValue(value, "DataStatus"); }
        }

        /// <summary>Kind of the order, read from its type code.</summary>
        [JsonIgnore]
        public EnmuYzType YzType
        {
            get { return EnmuYzType.FromValue(YzTypeCode); }
        }

        /// <summary>Result text of the order check before saving.</summary>
        public string SubmitResult
        {
            get { return GetString("SubmitResult"); }
            set { SetValue(value, "SubmitResult"); }
        }

        /// <summary>Whether the order check found something to show.</summary>
        public bool IsVildResult
        {
            get { return GetBool("IsVildResult"); }
            set { SetValue(value, "IsVildResult"); }
        }

        /// <summary>Batch a batch-prescription order belongs to.</summary>
        public string BatchCode
        {
            get { return GetString("BatchCode"); }
            set { SetValue(value, "BatchCode"); }
        }

        /// <summary>Whether the order is the main item of its batch.</summary>
        public bool? IsParent
        {
            get { return (bool?)GetValue("IsParent"); }
            set { SetValue(value, "IsParent"); }
        }

        /// <summary>Prescription the order's fee lines belong to.</summary>
        public string RecipeCode
        {
            get { return GetString("RecipeCode"); }
            set { SetValue(value, "RecipeCode"); }
        }

        /// <summary>Prescription type the order's fee lines belong to.</summary>
        public string RecipeType
        {
            get { return GetString("RecipeType"); }
            set { SetValue(value, "RecipeType"); }
        }

        /// <summary>Line kind; 2 is not counted when a template is saved.</summary>
        public int ItemType
        {
            get { return GetInt("ItemType"); }
            set { SetValue(value, "ItemType"); }
        }

        /// <summary>Project id of the order, as its fee lines name it (YzRecTordaViobId / TordaViobId).</summary>
        public string TordaViobId
        {
            get { return GetString("TordaViobId"); }
            set { SetValue(value, "TordaViobId"); }
        }

        /// <summary>Project code of the order, as its fee lines name it.</summary>
        public string ProjectCode
        {
            get { return GetString("ProjectCode"); }
            set { SetValue(value, "ProjectCode"); }
        }

        /// <summary>Project count the order's fee lines take as their Number.</summary>
        public string ProjectNum
        {
            get { return GetString("ProjectNum"); }
            set { SetValue(value, "ProjectNum"); }
        }

        /// <summary>Name of the ordering department (SendDeptId).</summary>
        public string KfDeptName
        {
            get { return GetString("KfDeptName"); }
            set { SetValue(value, "KfDeptName"); }
        }

        /// <summary>Name of the receiving department (ReceiveDeptId).</summary>
        public string RecvDeptName
        {
            get { return GetString("RecvDeptName"); }
            set { SetValue(value, "RecvDeptName"); }
        }

        /// <summary>Whether the departments were copied from an order entered together with it.</summary>
        public bool IsChangeMoveDept
        {
            get { return GetBool("IsChangeMoveDept"); }
            set { SetValue(value, "IsChangeMoveDept"); }
        }

        /// <summary>
        /// Code of the order's group: a child names its main order's code in FyzCode; a main or single order
        /// ("-1", "0", the empty Guid, "queue" or nothing in FyzCode, the marks the pieces use) is its own group.
        /// </summary>
        [JsonIgnore]
        public string ShareGroupCode
        {
            get
            {
                var fyzCode = FyzCode;
                if (string.IsNullOrWhiteSpace(fyzCode) || fyzCode == "-1" || fyzCode == "0" || fyzCode == "queue"
                    || fyzCode == Guid.Empty.ToString())
                {
                    return YzCode;
                }
                return fyzCode;
            }
        }
    }
}
