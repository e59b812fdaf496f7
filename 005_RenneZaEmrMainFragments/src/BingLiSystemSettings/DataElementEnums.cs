namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// Stored precision of a date data element (its Digits): date-time 1, date 2, time 3, none 0.
    /// </summary>
    public enum DateElementDigitsEnum
    {
        无 = 0,
        日期时间 = 1,
        日期 = 2,
        时间 = 3,
    }

    /// <summary>
    /// Stored script type of a list data element: 1 when its script is SQL.
    /// </summary>
    public enum ExecuteSQLScripEnum
    {
        否 = 0,
        是 = 1,
    }
}
