namespace RenneZa.His.MenZhen
{
    /// <summary>Kinds of examination orders (by name: nameof gives the text the filters compare).</summary>
    public enum YzItemKindTypeEnum
    {
        检验,
        检查
    }
}
