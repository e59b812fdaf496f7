namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// The pages' resource texts, whose texts the sources do not hold: each is another name of the
    /// part's one lookup (WDEnvironment.TableString) for the number it carries.
    /// </summary>
    internal static class PublicResources
    {
        internal static string Fragment_Title_4558 => WDEnvironment.TableString[4558];
        internal static string Fragment_Title_4630 => WDEnvironment.TableString[4630];
        internal static string Fragment_Title_5096 => WDEnvironment.TableString[5096];
        internal static string ShowErrorMsg_4520 => WDEnvironment.TableString[4520];
        internal static string ShowErrorMsg_4578 => WDEnvironment.TableString[4578];
        internal static string ShowErrorMsg_4604 => WDEnvironment.TableString[4604];
        internal static string ShowErrorMsg_5054 => WDEnvironment.TableString[5054];
    }

    /// <summary>
    /// The pages' message texts, whose texts the sources do not hold: each gives back a stable text,
    /// its own name.
    /// </summary>
    internal static class DocCommonValue
    {
        internal static string DataElementMgrFragmentVM_Message_1 => nameof(DataElementMgrFragmentVM_Message_1);
        internal static string EmrMessagePageVM_Message_1 => nameof(EmrMessagePageVM_Message_1);
        internal static string EmrMessagePageVM_Message_2 => nameof(EmrMessagePageVM_Message_2);
        internal static string EmrMessagePageVM_Message_3 => nameof(EmrMessagePageVM_Message_3);
        internal static string EmrMessagePageVM_Message_4 => nameof(EmrMessagePageVM_Message_4);
        internal static string EmrMessagePageVM_Message_5 => nameof(EmrMessagePageVM_Message_5);
        internal static string EmrMessagePageVM_Message_6 => nameof(EmrMessagePageVM_Message_6);
        internal static string HospCodeTipsMessage => nameof(HospCodeTipsMessage);
    }
}
