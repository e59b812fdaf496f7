namespace RenneZa.Common.Constant
{
    /// <summary>
    /// 病历模块的数据工作工程（字段设置）：工程文件、工程编码、接口编码 — the values the newborn chart's copy of the
    /// same field-settings command passes (BabySanCeSheetFgmVM.OnFieldSettingsCommand)
    /// </summary>
    public static class Emr
    {
        public const string GetPathDataWork = "FIELD_SETTING_PROJECT_FILE";
        public const string ProjectCode_统一病历 = "FIELD_SETTING_PROJECT";
        public const string InterfaceCode_编辑体温单 = "FIELD_SETTING_INTERFACE";
    }
}
