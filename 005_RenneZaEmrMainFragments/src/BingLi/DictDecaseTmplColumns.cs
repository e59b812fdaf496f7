namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Keys of a template-element row sent to DictDeCaseTmplApi.Add: the names the element dictionary page sends
    /// (BingLiTemplateElementMgrFgmVM). Which column each name stands for is this build's reading of the names.
    /// </summary>
    public static class MdtDictDecaseTmplColumn
    {
        public const string DecaseTmplId = "id";
        public const string DecaseTmplTypeId = "pid";
        public const string DecaseTmplName = "name";
        public const string ThickTmplNo = "remark";
        public const string DecaseTmplType = "type";
        public const string DepartmentId = "deptId";
        public const string PyCode = "pyCode";
        public const string WbCode = "wbCode";
        public const string ValidFlag = "idx";
        public const string IsThemeTemplate = "isEnable";
        public const string UserId = "userId";
        public const string CreateTime = "updateTime";
        public const string HospitalCode = "hospCode";
        public const string DocumentBase64 = "content";
    }

    /// <summary>Kinds of template element (the "type" column); 2 is a document section, as the element page writes.</summary>
    public enum DecaseTmplType
    {
        Word = 2
    }

    /// <summary>How a saved element shows in the template lists ("isEnable"): a personal element stays enabled.</summary>
    public enum MetaEmrTemplateVisit
    {
        Hidden = 1
    }

    /// <summary>
    /// Prepares a copy of a record for saving as a template element.
    /// </summary>
    public static class DeCaseSetTabitemOnSelectEvt
    {
        /// <summary>
        /// An element that carries its name shows the name instead of the value typed for this patient.
        /// </summary>
        public static void ClearProp(EMRView.DeItem item)
        {
            if (item.Propertys.ContainsKey("name"))
            {
                item.Text = item.Propertys["name"];
            }
        }
    }
}
