namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
    /// Names shared by the SQL designer: the common field types offered for parameters and new
    /// fields, and the key of the new position in a row of a table-column migration map.
    /// </summary>
    public static class TssConstant
    {
        public const string CommonString = "字符串";
        public const string CommonDateTime = "日期时间";
        public const string CommonBool = "布尔";
        public const string CommonColumn = "column";
    }

    /// <summary>
    /// Keys of the rows read from a sheet: KeyName holds a row's own position (in a table-column
    /// migration map, the old one).
    /// </summary>
    public static class ExcelHelper
    {
        public const string KeyName = "key";
    }

    /// <summary>
    /// Works of the designer's configuration: Tool holds the tool forms (the field editor panel).
    /// </summary>
    public static class TDataWorkType
    {
        public const string Tool = "Tool";
    }
}
