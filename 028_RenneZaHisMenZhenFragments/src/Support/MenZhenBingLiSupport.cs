using Renneza.Service.Client.Network;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Diagnosis kinds a case record's diagnosis carries in <c>MzDiagRecord.EnumMzDiagType</c> (the kind's name).</summary>
    public static class Enum_MzDiagType
    {
        public const string 西医主诊断及手术 = nameof(西医主诊断及手术);
        public const string 中医主诊断 = nameof(中医主诊断);
        public const string 西医手术及操作 = nameof(西医手术及操作);
        public const string 中医手术及操作 = nameof(中医手术及操作);
    }

    /// <summary>The case record's read route (its save route is <c>/api/MenZhen/Bingli/Save</c>) and argument names.</summary>
    internal static class GetApi
    {
        public const string Name = "api/MenZhen/Bingli/Get";
        public const string ArgCardId = "cardId";
        public const string ArgHospitalCode = "hospitalCode";
    }

    /// <summary>The API server's address, which the case record's routes are written against.</summary>
    internal static class Config
    {
        public static string WebDomain => NetUtils.GetApiUrl().TrimEnd('/');
    }

    /// <summary>Prompts of the outpatient case record.</summary>
    internal static class HisMessage
    {
        public const string 血压_现病史为空是否保存病历 = "血压或现病史为空，是否保存病历？";
        public const string 生成病历提示 = "生成病历提示";
    }

    public partial class MenZhenBingLiControlViewModel
    {
        /// <summary>After a save: the knowledge base's infectious-disease reminders for the patient (when enabled).</summary>
        internal void CheckCRBIDList()
        {
            GetRemind();
        }
    }
}
