namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// Defines explicit values 0 to 2; the zero member is also the enum's default value.
    /// </summary>
    public enum UseType
    {
        不限 = 0,
        医生 = 1,
        护士 = 2
    }
}
