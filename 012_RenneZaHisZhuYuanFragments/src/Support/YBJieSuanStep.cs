namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// The insurance settlement's steps (YiBaoJieSuanFgmVM): a fresh page starts at Init, and the step moves on
    /// only after the previous one succeeded.
    /// </summary>
    public enum YBJieSuanStep
    {
        Init,
        Submit,
        JieSuan,
        Finish,
    }
}
