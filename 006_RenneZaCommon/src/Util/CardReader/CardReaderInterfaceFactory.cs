/*
 * Builds the card reader plug that matches a card type string, and CardReaderService uses it
 * before it initializes the reader.
 */
using RenneZa.Common.Util.CardReader.Interface;
using RenneZa.Common.Util.CardReader.Plug;

namespace RenneZa.Common.Util.CardReader
{
    public class CardReaderInterfaceFactory
    {
        public static ICardReaderInterface Create(string cardType)
        {
            ICardReaderInterface obj = null;
            switch (cardType)
            {
                case "DeKaT10":
                    obj = new DeKaT10Plug();
                    break;
                case "GzDeKaComm":
                    obj = new GzDeKaCommPlug();
                    break;
                case "ZzjCvr100":
                    obj = new Cvr100udPlug();
                    break;
                // Any other string, null included, falls through to DefaultPlug, so Create never
                // returns null; GzMingTaiComm and GzShenSiComm from CardTypeConstant have no case
                // here and get DefaultPlug.
                default:
                    obj = new DefaultPlug();
                    break;
            }

            return obj;
        }
    }
}
