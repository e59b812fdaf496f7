namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// Power names a document node is asked about (BingLiDocNode.HasPower). A node keeps one
    /// power list, under "default", so editing all documents is checked against it.
    /// </summary>
    internal static class Config
    {
        public const string ButtonPower_EditAll = "default";
    }
}
