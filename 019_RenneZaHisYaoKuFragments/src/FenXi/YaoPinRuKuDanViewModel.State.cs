namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    public partial class YaoPinRuKuDanViewModel
    {
        /// <summary>
        /// 入库单状态, in the order the stock-in bill passes through them (the numbers are the state
        /// filter's keys).
        /// </summary>
        public enum State
        {
            /// <summary>未入院区</summary>
            Temp,
            /// <summary>已入院区</summary>
            InStock,
            /// <summary>已入库</summary>
            Check
        }
    }
}
