namespace RenneZa.Emr.Main
{
    /// <summary>
    /// Another form of the part's text lookup, keyed by name instead of number: like
    /// <see cref="StringTable"/> it gives back a stable text for the key (the key itself) and holds
    /// no texts.
    /// </summary>
    internal static class LanguageExtension
    {
        internal static string GetValue(string key)
        {
            return key;
        }
    }

    /// <summary>
    /// The text keys the DIP page asks <see cref="LanguageExtension"/> for.
    /// </summary>
    internal static class I18NKeys
    {
        internal const string Main_Fragments_DIP_PatientDIPMgrFgmVM_UploadDipAsync_1 = nameof(Main_Fragments_DIP_PatientDIPMgrFgmVM_UploadDipAsync_1);

        internal const string Main_Fragments_DIP_PatientDIPMgrFgmVM_Upload_18 = nameof(Main_Fragments_DIP_PatientDIPMgrFgmVM_Upload_18);
    }
}
