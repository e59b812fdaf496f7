namespace RenneZa.BribeFen.Utils
{
    // Resource tags and worker codes of the record module's field-settings project: the values the
    // newborn chart's copy of the same command passes (005 BabySanCeSheetFgmVM.OnFieldSettingsCommand).

    /// <summary>工程文件的资源标记</summary>
    public static class InterfaceTags
    {
        public const string DataWork_Werk_Bingli = "FIELD_SETTING_PROJECT_PATH";
    }

    /// <summary>工作者编码</summary>
    public static class WorkerTags
    {
        public const string DataWork_Werk_txt_wpd_56_rich = "FIELD_SETTING_WORKER";
    }

    /// <summary>接口管理文件的资源标记</summary>
    public static class FilePrefix
    {
        public const string Driver_File_Prefix = "INTERFACE_MGR_PATH";
    }
}
