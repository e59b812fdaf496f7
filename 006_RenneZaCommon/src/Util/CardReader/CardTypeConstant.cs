/*
 * Holds the card type strings that CardReaderInterfaceFactory.Create matches; only DeKaT10 is
 * static, and the others need an instance to be read.
 */
namespace RenneZa.Common.Util.CardReader
{
    public class CardTypeConstant
    {
        public static readonly string DeKaT10 = "DeKaT10";

        public readonly string GzDeKaComm = "GzDeKaComm";
        public readonly string GzMingTaiComm = "GzMingTaiComm";
        public readonly string GzShenSiComm = "GzShenSiComm";
        public readonly string ZzjCvr100 = "ZzjCvr100";
    }
}
