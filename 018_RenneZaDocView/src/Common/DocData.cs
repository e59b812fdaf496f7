namespace RenneZa.DocView.Common
{
    /// <summary>
    /// Keys of the template list: category names looked for in the category path and the template
    /// data types sent for them (their texts are not in the sources: each is a stable text, its own
    /// name), and the creator and sex filters (values of UseType and UseSex).
    /// </summary>
    public static class DocData
    {
        public const string TYPE_INPUT = nameof(TYPE_INPUT);
        public const string DOCTYPE_INPUT = nameof(DOCTYPE_INPUT);
        public const string TYPE_APPRO = nameof(TYPE_APPRO);
        public const string TDATA_APPRO = nameof(TDATA_APPRO);
        public const string TYPE_BLTLCX = nameof(TYPE_BLTLCX);
        public const string TDATA_BLTLCX = nameof(TDATA_BLTLCX);
        public const string TYPE_HLJHTL = nameof(TYPE_HLJHTL);
        public const string TDATA_HLJHTL = nameof(TDATA_HLJHTL);
        public const string TYPE_RCBL = nameof(TYPE_RCBL);
        public const string TDATA_RCBL = nameof(TDATA_RCBL);

        /// <summary>First creator-type filter (Fragments.UseType values: 不限, 医生).</summary>
        public enum UseType { All = 0, Dept = 1 }

        /// <summary>Second creator-type filter (Fragments.UseType values: 医生, 护士).</summary>
        public enum UseRole { Doc = 1, Nur = 2 }

        /// <summary>First sex filter (Fragments.UseSex values: 不限, 男性).</summary>
        public enum UseSex { All = 0, Dept = 1 }

        /// <summary>Second sex filter (Fragments.UseSex values: 男性, 女性).</summary>
        public enum UseGender { Male = 1, Female = 2 }
    }
}
