namespace RenneZa.His.YiBao.Model {
    
    
    /// <summary>
    /// Adds nothing to YBProperty; a separate type for output fields.
    /// </summary>
    public class YBOutputProperty : YBProperty {
        // Element names of a registration reply the Guizhou (Yinhai) plug-in shows as output fields;
        // each holds its own name (this build's choice).
        public const string 时间 = "时间";
        public const string 医院编码 = "医院编码";
        public const string 医院名称 = "医院名称";
        public const string 统筹区编码 = "统筹区编码";
        public const string 统筹区名称 = "统筹区名称";
        public const string 医院等级 = "医院等级";
        public const string 医保医院级别 = "医保医院级别";
        public const string 经办机构编码 = "经办机构编码";
        public const string 经办机构名称 = "经办机构名称";
        public const string 经办人编码 = "经办人编码";
        public const string 经办人名称 = "经办人名称";
    }
}
