namespace RenneZa.Common.Encrypt
{
    /// <summary>
    /// MD5长度
    /// </summary>
    public enum MD5Length
    {
        /// <summary>
        /// No member is zero, so default(MD5Length) matches neither length.
        /// </summary>
        L16 = 16,
        L32 = 32,
    }
}
