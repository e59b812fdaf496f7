namespace RenneZa.Lis
{
    /// <summary>
    /// The page's message texts (a resource table that is not part of the sources): each gives a
    /// stable text made from its name and the placeholders its callers fill.
    /// </summary>
    internal static class Resources
    {
        internal static class Messages
        {
            internal static readonly string Sample_32 = "Sample_32 {0}";
        }
    }

    /// <summary>Result of moving the project selection on: 0 is the first row.</summary>
    internal static class EditMoveNextResult
    {
        internal const int SUCCESS = 0;
    }
}
