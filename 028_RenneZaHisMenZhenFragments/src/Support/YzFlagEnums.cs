namespace RenneZa.His.MenZhen.Util
{
    /// <summary>Yes/no flag kept as text on an order (IsPs holds the member's name).</summary>
    public enum NxBoolean
    {
        F,
        T
    }

    /// <summary>
    /// Exam usage of an order (MzYzRec.YjType): 0 none; 1 and 2 are the exam kinds whose body part is asked
    /// (the order entry control shows the body-part field for YjType 1 or 2).
    /// </summary>
    public enum YjYongfaEnum
    {
        NOTYJ = 0,
        WXYJ = 1,
        XXYJ = 2
    }
}
