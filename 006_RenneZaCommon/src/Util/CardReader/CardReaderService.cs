/*
 * Wraps one card reader plug picked by type string: New builds the plug through the factory and
 * initializes it, and the instance then forwards Reader and CloseConnect to that plug.
 */
using RenneZa.Common.Util.CardReader.Interface;

namespace RenneZa.Common.Util.CardReader
{
    public class CardReaderService
    {
        /// <summary>
        /// Private, so New is the only way to get an instance, and Interface is always set.
        /// </summary>
        private CardReaderService() { }

        private ICardReaderInterface Interface { set; get; }

        public static CardReaderService New(string cardType)
        {
            ICardReaderInterface interFace = CardReaderInterfaceFactory.Create(cardType);
            interFace.Init(0, 1);
            return new CardReaderService { Interface = interFace };
        }


        public IdCardInfo Reader()
        {
           return Interface.Reader();
        }


        public void CloseConnect()
        {
            this.Interface.CloseConnect();
        }

    }
}
