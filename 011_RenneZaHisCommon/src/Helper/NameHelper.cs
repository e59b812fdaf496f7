namespace RenneZa.His.Common.Helper
{
    /// <summary>
    /// Column names of the medical-technology request items that the request picker (DataSelectFragment) reads as
    /// id, name and department: the same columns the outpatient request page passes.
    /// </summary>
    public static class NameHelper
    {
        public const string List_Name_Table_Parhologic = "id";

        public const string TABLE_NAME_EXAM_TYPE = "title";

        public const string List_Name_Table_Lis_Items = "selected";
    }
}
