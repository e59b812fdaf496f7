namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// A field of a server row (the rows the API gives as dynamics) read the way the temperature sheet asks for it.
    /// </summary>
    internal static class RowExtensions
    {
        /// <summary>The field's text: "" when the row lacks it, null when its value is null.</summary>
        internal static string GetAttribute(this object row, string name)
        {
            return Renneza.Service.Client.Data.DataUtil.DynamicValueByKey(row, name);
        }
    }
}
