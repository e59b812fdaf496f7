namespace BribeFen.TDataWork.WorkXml
{
    /// <summary>
    /// Keys under which the editor and cache pushers keep their settings in the model store; each
    /// is the JSON name of the setting.
    /// </summary>
    public static class WorkXmlDef
    {
        public const string KEY_INTERFACE_FILE = "interface_file";
        public const string KEY_VIEW_WORK_ID = "view_work_id";
        public const string KEY_VIEW_NODE_ID = "view_node_id";
        public const string KEY_DATA_ID = "data_id";
        public const string KEY_DATA_FIELD = "data_field";
        public const string KEY_TARGET_DATA_ID = "target_data_id";
        public const string KEY_TARGET_DATA_FIELD = "target_data_field";
        public const string KEY_DICT_DATA_ID = "dict_data_id";
        public const string KEY_ITEMS_SOURCE_CACHE_JSON = "items_source_cache_json";
        public const string KEY_WORK_DRIVER_ID = "work_driver_id";
        public const string KEY_CACHE_TYPE = "cache_type";
        public const string KEY_SAVE_API_ID_V1 = "save_api_id_v1";
        public const string KEY_SAVE_API_TYPE_V1 = "save_api_type_v1";
    }
}
