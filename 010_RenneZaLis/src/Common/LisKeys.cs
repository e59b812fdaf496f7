namespace RenneZa.Lis
{
    /// <summary>
    /// Query keys of the request filters (history, HIS order and operation-record queries).
    /// </summary>
    public static class WdLisFilterConstant
    {
        public static readonly string FILTER_APPLY_BEGIN = "apply_begin";
        public static readonly string FILTER_APPLY_END = "apply_end";
        public static readonly string FILTER_APPLY_START = "apply_start";
        public static readonly string FILTER_APPLY_CODE = "apply_code";
        public static readonly string FILTER_APPLY_ID = "apply_id";
        public static readonly string FILTER_APPLY_DEPT = "apply_dept";
        public static readonly string FILTER_APPLY_DOCTOR = "apply_doctor";
        public static readonly string FILTER_APPLY_STATE = "apply_state";
        public static readonly string FILTER_REGISTER_DOCTOR = "register_doctor";
        public static readonly string FILTER_RECEIVE_DOCTOR = "receive_doctor";
        public static readonly string FILTER_AUDIT_DOCTOR = "audit_doctor";
        public static readonly string FILTER_EXEMPLAR_TYPE = "exemplar_type";
        public static readonly string FILTER_GROUP_ID = "group_id";
        public static readonly string FILTER_PROJECT_ID = "project_id";
        public static readonly string FILTER_NAME = "name";
        public static readonly string FILTER_PATIENT_CODE = "patient_code";
        public static readonly string FILTER_PATIENT_NAME = "patient_name";
        public static readonly string FILTER_SEND_TYPE = "send_type";
        public static readonly string FILTER_TEST_TYPE = "test_type";
    }

    /// <summary>Date keys of the urgent-value query.</summary>
    public static class FilterConstant
    {
        public static readonly string Filter_Apply_Begin = "begin";
        public static readonly string Filter_Apply_End = "end";
    }

    /// <summary>Equipment key of the history queries.</summary>
    public static class EquipConstant
    {
        public static readonly string EQUIP_ID = "equipId";
    }

    /// <summary>Field names of the paged/list replies and of the keyed requests.</summary>
    public static class HttpFields
    {
        public static readonly string ID = "id";
        public static readonly string STATE = "state";
        public static readonly string DATA = "data";
        public static readonly string DATA_LIST = "list";
        public static readonly string DATA_TOTAL = "totalCount";
    }

    /// <summary>Request keys of the shared-dictionary (system parameter) requests.</summary>
    public static class JsonHandleType
    {
        public static readonly string PAGE_SIZE = "pageSize";
        public static readonly string PAGE_INDEX = "pageIndex";
        public static readonly string TYPE = "type";
        public static readonly string HOSPITAL_CODE = "hospitalCode";
        public static readonly string IS_SHARE = "isShare";
        public static readonly string IS_USE = "isUse";
    }

    /// <summary>Request and reply keys of the dictionary, request and QC lookups.</summary>
    public static class KeyConst
    {
        public static readonly string Page = "pageSize";
        public static readonly string Index = "pageIndex";
        public static readonly string StateType = "stateType";
        public static readonly string Global = "global";
        public static readonly string Fields = "fields";
        public static readonly string Conditional = "conditional";
        public static readonly string Data = "data";
        public static readonly string ResultDATA = "resultData";
        public static readonly string TABLE_DATA = "tableData";
        public static readonly string EXMINETYPE = "examineType";
        public static readonly string EXMINETYPE_NAME = "examineTypeName";
        public static readonly string EXMINETYPE_CODE = "examineTypeCode";
        public static readonly string MYCODE = "myCode";
        public static readonly string APPLY_ID = "applyId";
        public static readonly string CHANNELMODEL = "channelModel";
        public static readonly string PATIENT = "patient";
        public static readonly string APPLYBILL = "applyBill";
        public static readonly string APPLYGROUPS = "groups";
        public static readonly string QC_SAMPLE_ID = "sampleId";
        public static readonly string EquipId = "equipId";
        public static readonly string qc_name = "qc_name";
        public static readonly string qc_batch_name = "qc_batch_name";
        public static readonly string isNotdue = "isNotYetDue";
    }

    /// <summary>
    /// The system-parameter screen's value-store keys, request keys and texts.
    /// </summary>
    public static class SysParamConstant
    {
        public static readonly string IS_ADD = "IsAdd";
        public static readonly string IS_SUPER_ADMIN = "IsSuperAdmin";
        public static readonly string OPT_DICT_SYS_PARAMS = "OptDictSysParams";
        public static readonly string OPT_SYS_PARAM_ITEM = "OptSysParamItem";
        public static readonly string ROOT_DICT_SYS_PARAMS = "RootDictSysParams";
        public static readonly string ROOT_DICT_SYS_PARAMS_ITEM = "RootDictSysParamsItem";
        public static readonly string SEARCH_KEY = "SearchKey";
        public static readonly string COMMAND_SUPER_ADD = "CommandSuperAdd";
        public static readonly string COMMAND_HOSPITAL_ADD = "CommandHospitalAdd";
        public static readonly string COMMAND_EDIT = "CommandEdit";
        public static readonly string COMMAND_RELOAD = "CommandReload";
        public static readonly string COMMAND_SAVE = "CommandSave";
        public static readonly string COMMAND_DEL = "CommandDelete";
        public static readonly string COMMAND_ENABLE = "CommandEnable";
        public static readonly string COMMAND_DISABLE = "CommandDisable";
        /// <summary>Request keys and reply fields.</summary>
        public static readonly string PARAM_ID = "id";
        public static readonly string PARAM_VALUE = "value";
        public static readonly string SEARCH = "key";
        public static readonly string OUT_ID = "id";
        public static readonly string OUT_LIST = "list";
        public static readonly string OUT_TOTAL = "totalCount";
        /// <summary>The hospital code of the shared (platform) parameter set and of its administrator.</summary>
        public static readonly string TEST_HOSPITAL = "10000";
        public static readonly string POP_INPUT_VALUE = "参数值";
        public static readonly string POP_INPUT_VALUE_PLACEHOLDER = "请输入参数值";
        public static readonly string POP_CONFIRM_UPDATE = "确认修改该参数吗？";
        public static readonly string POP_ADD_1 = "确认把参数【";
        public static readonly string POP_ADD_2 = "】添加到本院吗？";
        public static readonly string MSG_ADD_SUCCESS = "添加成功";
        public static readonly string MSG_COPY_SUCCESS = "已添加到本院";
        public static readonly string MSG_UPDATE_SUCCESS = "修改成功";
        public static readonly string MSG_DELETE_SUCCESS = "删除成功";
        public static readonly string MSG_ENABLE_SUCCESS = "已启用";
        public static readonly string MSG_DISABLE_SUCCESS = "已停用";
        public static readonly string EX_EMPTY_ROW = "请先选择一行参数";
        public static readonly string EX_EMPTY_ROOT_ROW = "请先选择一行共享参数";
        public static readonly string EX_SAVE_CONTAINS = "本院已有该参数";
        public static readonly string EX_DELETE_1 = "该参数尚未保存，不能删除";
        public static readonly string EX_ENABLE_2 = "该参数已是启用状态";
        public static readonly string EX_DISABLE_2 = "该参数已是停用状态";
    }
    /// <summary>Request keys and reply fields of the patient-request update, urgent-value and lookup requests.</summary>
    public static class ValidConvert
    {
        public static readonly string PatientId = "patientId";
        public static readonly string PatientName = "patientName";
        public static readonly string PatientSexToApply = "patientSex";
        public static readonly string PatientAge = "patientAge";
        public static readonly string PatientAgeUnit = "patientAgeUnit";
        public static readonly string AppId = "applyId";
        public static readonly string TestSource = "testSource";
        public static readonly string PatientSource = "patientSource";
        public static readonly string ApplyDept = "applyDept";
        public static readonly string ApplyDeptName = "applyDeptName";
        public static readonly string ApplyDoctor = "applyDoctor";
        public static readonly string ApplyDoctorName = "applyDoctorName";
        public static readonly string PageSize = "pageSize";
        public static readonly string PageIndex = "pageIndex";
        public static readonly string EquipId = "equipId";
        public static readonly string ApplyBegin = "applyBegin";
        public static readonly string ApplyEnd = "applyEnd";
        public static readonly string DepartmentId = "departmentId";
        public static readonly string StateType = "stateType";
        public static readonly string Global = "global";
        public static readonly string Rows = "rows";
    }
}
