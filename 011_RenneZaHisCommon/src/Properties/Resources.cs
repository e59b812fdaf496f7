namespace RenneZa.His.Common.Properties
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class Resources
    {
        public static string Btn_OK => "确定";
        public static string Btn_Cancel => "取消";
    }
}
