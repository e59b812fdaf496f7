namespace RenneZa.His.YiBao.Service
{
    /// <summary>
    /// The dictionary types HuaXinYbPlug.GetDictByCode renames to its regional dictionaries
    /// (written from that caller: it reads only each type's Name). The generic types' code table
    /// is not in the program, so each Name is the type's own name (this build's choice).
    /// </summary>
    public static class YBHospHelper
    {
        public static class Dict_DeformityType { public const string Name = "DeformityType"; }
        public static class Dict_DeformityCertificateType { public const string Name = "DeformityCertificateType"; }
        public static class Dict_MedicalServicesType { public const string Name = "MedicalServicesType"; }
    }

    /// <summary>The regional dictionaries of HuaXinYbPlug.GetDictByCode (FieldValueMap keys).</summary>
    public static class Dict_ChanelID { public const string Name = "ChanelID"; }
    public static class Dict_AppID { public const string Name = "AppID"; }
    public static class Dict_INSUTYPE { public static readonly string Name = StringTable.StringLookup.Lookup(131102); }
}
