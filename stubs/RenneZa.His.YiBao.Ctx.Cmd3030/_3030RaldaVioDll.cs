// A stand-in for the HeiLongJiang (2306) social-security card reader's assembly
// RenneZa.His.YiBao.Ctx.Cmd3030.dll, which RaldaVioReadCard loads from the program's folder (a
// device that can't be had here). Both calls answer that no card is present, as "status,text"
// with a status other than "0", so the card dialog shows it and its typed-number query is the way on.
namespace RenneZa.His.YiBao.Ctx.Cmd3030
{
    public class _3030RaldaVioDll
    {
        private const string NoCard = "-1,未检测到社保卡，请录入证件号码查询";

        /// <summary>Reads the card's fields (pType: the card kind; pDevInfo: the reader).</summary>
        public string RaldaVioReadCard(int pType, string pDevInfo)
        {
            return NoCard;
        }

        /// <summary>Checks the card's PIN (pwd: "pin,pin,").</summary>
        public string RaldaVioDllOpen2(int pType, string pwd, string pDevInfo)
        {
            return NoCard;
        }
    }
}
