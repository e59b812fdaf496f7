using System;

using RenneZa.Common.Util.CardReader;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Util: 读卡
    /// </summary>
    public class ICCardUtil
    {
        public Action<IdCardInfo> OnCardReadedAction;

        /// <summary>
        /// 当读取成功触发事件
        /// </summary>
        public event De_ReadICCardComplete ReadICCardComplete;

        /// <summary>
        /// 读卡器调用的接口字段
        /// </summary>
        static CardReaderService readerService;

        /// <summary>
        /// 加载的 dll 枚举类型。请勿修改
        /// </summary>
        static string CardType;

        /// <summary>
        /// Card 指定的类型初始化
        /// </summary>
        /// <param name="cardType"></param>
        /// <returns></returns>
        public static ICCardUtil New(string cardType)
        {
            // Both fields are static, so each New call replaces the reader used by every existing
            // instance.
            CardType = cardType;
            readerService = CardReaderService.New(CardType);
            return new ICCardUtil();
        }

        public delegate void De_ReadICCardComplete(IdCardInfo cardInfo, int prot);

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="prot"></param>
        /// <returns></returns>
        public bool ReadICCard(int prot = 0)
        {
            var cardInfo = readerService.Reader();
            // OnCardReadedAction takes precedence and the event only fires when it is unset. One
            // of the two must be set before reading.
            if (OnCardReadedAction != null)
                OnCardReadedAction(cardInfo);
            else
                ReadICCardComplete(cardInfo, cardInfo.EdziPortID);
          
            // This always returns true.
            return true;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseConnect()
        {
            readerService.CloseConnect();
        }
    }
}
