using RenneZa.Common.Util;
using RenneZa.His.Common.Util;

namespace RenneZa.His.MenZhen
{
    /// <summary>The signed-in user as the charging screens name it.</summary>
    public static partial class LoginInfo
    {
        /// <summary>The hospital (organisation) the user works for.</summary>
        public static string CompanyId => RenneZa.His.Common.His.his.HospitalCode;

        /// <summary>The user's employee id.</summary>
        public static long EmpId => RenneZa.His.Common.His.his.UserId;
    }

    /// <summary>Kinds of card the charging desk reads.</summary>
    public enum CardType
    {
        IdCard = 0,
        Medicare = 1,
        TMedicaleCard = 2
    }

    /// <summary>Settings of this workstation.</summary>
    public static class EnvContext
    {
        /// <summary>Local setting key of the card type this desk reads.</summary>
        public const string READ_CARD_TYPE = "ReadCardType";

        public static int GetReadCardType()
        {
            return NumberUtil.ToInt(HisConfiguration.GetConfig(READ_CARD_TYPE, "0"), 0);
        }
    }
}
