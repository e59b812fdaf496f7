namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The texts of the stock-in page's audit and return (YaoPinRuKuFragment_UI.cs), written from where they show.
    /// </summary>
    public partial class YaoPinRuKuFragment
    {
        private const string HeadText = "药品入库";
        private const string WaitMessage = "正在处理，请稍候...";
        private const string Body1Text = "追溯码数量与入库单中的数量不一致，请重新扫码";
        private const string Body2Text = "确定审核该入库单吗？";
        private const string Body3Prefix = "审核成功，单号：";
        private const string Body3PostfixOk = "";
        private const string Body3PostfixFalse = "，追溯码上传失败";
        private const string Body5Text = "确定退回该入库单吗？";
        private const string Body6Text = "退回成功";
        private const string Body7Text = "药品入库退回";
    }
}
