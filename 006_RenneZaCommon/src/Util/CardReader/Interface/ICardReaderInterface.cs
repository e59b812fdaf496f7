namespace RenneZa.Common.Util.CardReader.Interface
{
    /// <summary>
    /// 读卡器接口
    /// </summary>
    public interface ICardReaderInterface
    {
        /// <summary>
        /// 初始化读卡器（通讯端口：默认，为-1则为USB方式）
        /// </summary>
        /// <param name="isOpenEdzi">新版阅读模块是否需要打开才能读取到身份证信息（0.不打开   1.打开取ini文件内容  2.打开不取ini文件内容）</param>
        void Init(int port = 0, int isOpenEdzi = 1);

        /// <summary>
        /// 读取身份证
        /// </summary>
        /// <returns></returns>
        IdCardInfo Reader();

        /// <summary>
        ///  关闭连接
        /// </summary>
        void CloseConnect();
    }
}
