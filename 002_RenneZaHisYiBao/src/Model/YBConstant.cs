namespace RenneZa.His.YiBao
{
    /// <summary>
    /// Insurance constants shared by the plug-ins and their users: keys kept in the call context or
    /// on a patient, the read-card DLL's success code, and the insurance code texts of medical
    /// types and fee classes.
    /// </summary>
    public static class YBConstant
    {
        public const string CHU_YUAN_JIE_SUAN_ID = "CHU_YUAN_JIE_SUAN_ID";
        public const string CHU_YUAN_ZHENDUAN = "CHU_YUAN_ZHENDUAN";
        public const string YI_BAO_PERSON_ID = "YI_BAO_PERSON_ID";
        public const string ZYDJH = "ZYDJH";
        public const string TYSCXXBSQDJHBS = "TYSCXXBSQDJHBS";

        /// <summary>
        /// The diagnosis types of the LiaoNing cost builder's record rows (HuaXinYbCostUpload): no file shows the
        /// centre's codes, so each holds its own name.
        /// </summary>
        public const string DIAGNOSIS_TYPE_NM = "DIAGNOSIS_TYPE_NM";
        public const string DIAGNOSIS_TYPE_XY = "DIAGNOSIS_TYPE_XY";
        public const string DIAGNOSIS_TYPE_TNB = "DIAGNOSIS_TYPE_TNB";

        /// <summary>What the electronic-voucher DLL returns on success.</summary>
        public const string SUCCESS = "0";

        /// <summary>医疗类别 codes (med_type).</summary>
        public static class MedicalType
        {
            /// <summary>普通门诊</summary>
            public const string 门诊 = "11";
            /// <summary>急诊</summary>
            public const string 急诊 = "13";
            /// <summary>中医: the prefix of the item codes of Chinese-medicine treatment.</summary>
            public const string 中医 = "ZY";
        }

        /// <summary>Prefixes of the hospital's fee (item) codes.</summary>
        public static class FeeCode
        {
            /// <summary>检验费</summary>
            public const string 检验费 = "JY";
        }

        /// <summary>Transaction codes the plug-ins' callers name.</summary>
        public static class Plug
        {
            /// <summary>明细审核事前分析 (the smart-audit check sent through the plug-in's centre call).</summary>
            public const string xing = "3101";
        }
    }
}
