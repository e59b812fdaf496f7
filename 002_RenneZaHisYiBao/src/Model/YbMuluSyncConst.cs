namespace RenneZa.His.YiBao
{
    /// <summary>
    /// 医保目录同步状态 (YbMuluSync.Status): "" not synchronised, STATUS1 the catalogue file uploaded
    /// (also the folder the file goes to on the server), STATUS2 confirmed.
    /// </summary>
    public static class YbMuluSyncConst
    {
        public const string STATUS1 = "1";

        public const string STATUS2 = "2";
    }
}
