/*
 * Gathers the shared strings used across the program: relative service paths grouped by resource
 * and action, two source flags with their parallel patient endpoints, dictionary category keys,
 * system parameter ids, local storage folders and ultrasound setting keys. Every member is static,
 * so one copy serves the whole process. Most fields are readonly, but the CRM paths,
 * CRMRequestUrl, the storage folders and the three server properties are writable. Anything that
 * assigns one of them changes the value seen by every later reader, and this class enforces no
 * order for those assignments.
 */
namespace RenneZa.His.Common
{
    /// <summary>
    /// ris常量类
    /// </summary>
    public class PacsConstant
    {
        /// <summary>
        /// Each path has a leading slash and no scheme or host, so a full address needs a base
        /// prepended. The datas, update, del, add and isUse actions repeat for each resource below.
        /// </summary>
        public static readonly string COMFROM_TYPE_DATAS = "/comfromType/datas";
        public static readonly string COMFROM_TYPE_UPDATE = "/comfromType/update";
        public static readonly string COMFROM_TYPE_DEL = "/comfromType/del";
        public static readonly string COMFROM_TYPE_ADD = "/comfromType/add";
        public static readonly string COMFROM_TYPE_IS_USE = "/comfromType/isUse";

        public static readonly string CHECK_TYPE_DATAS = "/checkType/datas";
        public static readonly string CHECK_TYPE_UPDATE = "/checkType/update";
        public static readonly string CHECK_TYPE_DEL = "/checkType/del";
        public static readonly string CHECK_TYPE_ADD = "/checkType/add";
        public static readonly string CHECK_TYPE_IS_USE = "/checkType/isUse";

        public static readonly string SYS_PARAM_DATAS = "/sysParam/datas";
        public static readonly string SYS_PARAM_ROW = "/sysParam/row";
        public static readonly string SYS_PARAM_UPDATE = "/sysParam/update";
        public static readonly string SYS_PARAM_DEL = "/sysParam/del";
        public static readonly string SYS_PARAM_ADD = "/sysParam/add";
        public static readonly string SYS_PARAM_IS_USE = "/sysParam/isUse";

        public static readonly string CHECK_PART_INFO_DATAS = "/checkPartInfo/datas";
        public static readonly string CHECK_PART_INFO_UPDATE = "/checkPartInfo/update";
        public static readonly string CHECK_PART_INFO_DEL = "/checkPartInfo/del";
        public static readonly string CHECK_PART_INFO_ADD = "/checkPartInfo/add";
        public static readonly string CHECK_PART_INFO_IS_USE = "/checkPartInfo/isUse";

        /// <summary>
        /// The first field in this group has no _DATAS suffix but still points at the datas action.
        /// This group also has a save action alongside add.
        /// </summary>
        public static readonly string GROUP_CHECK_PART_INFO = "/groupCheckPartInfo/datas";
        public static readonly string GROUP_CHECK_PART_INFO_ADD = "/groupCheckPartInfo/add";
        public static readonly string GROUP_CHECK_PART_INFO_SAVE = "/groupCheckPartInfo/save";
        public static readonly string GROUP_CHECK_PART_INFO_DEL = "/groupCheckPartInfo/del";

        public static readonly string ORG_EQUIPMENT_DATAS = "/orgEquipment/datas";
        public static readonly string ORG_EQUIPMENT_ROW = "/orgEquipment/row";
        public static readonly string ORG_EQUIPMENT_ADD = "/orgEquipment/add";
        public static readonly string ORG_EQUIPMENT_UPDATE = "/orgEquipment/update";
        public static readonly string ORG_EQUIPMENT_DEL = "/orgEquipment/del";
        public static readonly string ORG_EQUIPMENT_IS_USE = "/orgEquipment/isUse";
        public static readonly string ORG_EQUIPMENT_CHG_CUSTOM_CODE = "/orgEquipment/chgCustomCode";

        /// <summary>
        /// The day-equipment group only reads data: it has two count paths and a datas path, with
        /// no add, update or delete.
        /// </summary>
        public static readonly string DAY_EQUIPMENT_COUNTS = "/dayEquipmentWork/counts";
        public static readonly string DAY_EQUIPMENT_COUNTS_EXT = "/dayEquipmentWork/countsExt";
        public static readonly string DAY_EQUIPMENT_DATAS = "/dayEquipmentWork/datas";

        public static readonly string REPORT_LIST = "/patientApplyInfos/reportList";

        public static readonly string PATIENTT_HISTORY_DATAS = "/patientApplyInfos/findHistory";

        /// <summary>
        /// HIS_FLAG and CRM_FLAG pair with two endpoint sets that end in the same segments,
        /// patientDtoInfo, received and auth. These sit under /patientApplyInfos and /order
        /// respectively, and the CRM set also has an attachment upload.
        /// </summary>
        public static readonly string HIS_FLAG = "his";
        public static readonly string APPLY_PATIENT_INFO = "/patientApplyInfos/patientDtoInfo";
        public static readonly string APPLY_INFO_RECEIVED = "/patientApplyInfos/received";
        public static readonly string APPLY_INFO_AUTH = "/patientApplyInfos/auth";

        /// <summary>
        /// crm 区分
        /// </summary>
        public static readonly string CRM_FLAG = "crm";
        /// <summary>
        /// These CRM paths are static but not readonly, so any assignment replaces the value for
        /// every caller in the process.
        /// </summary>
        public static string CRM_PATIENT_INFO = "/order/patientDtoInfo";
        public static string CRM_INFO_RECEIVED = "/order/received";
        public static string CRM_INFO_AUTH = "/order/auth";
        public static string CRM_PDF_UPLOAD = "/order/attachmentUpload";

        /// <summary>
        /// CRM请求URL
        /// </summary>
        public static string CRMRequestUrl = "";

        /// <summary>
        /// The patient-application paths below all sit under /patientApplyInfos. REPORT_LIST, the
        /// history lookup and the HIS-flagged endpoints above use the same resource.
        /// </summary>
        public static readonly string PATIENT_APPLY_ADD = "/patientApplyInfos/add";

        public static readonly string PATIENT_BIND_OUT_LINE = "/patientApplyInfos/bindOutLine";

        public static readonly string PATIENT_APPLY_UPDATE = "/patientApplyInfos/update";

        public static readonly string PATIENT_APPLY_UPDATE_PATIENT_NAME = "/patientApplyInfos/updatePatientName";
        

        public static readonly string APPLY_STATE_CHANGE = "/patientApplyInfos/stateUpdateByApplyNo";

        public static readonly string APPLY_OPT_RECORD = "/patientApplyInfos/optrecord";

        public static readonly string DELETE_APPLY_INFO = "/patientApplyInfos/deleteApplyInfo";

        public static readonly string PATIENT_APPLY_UPDATE_CUSTOM_CODE = "/patientApplyInfos/updateCustomCode";

        public static readonly string PATIENT_UPDATE_CHECK_PART = "/patientApplyInfos/updatePatientCheckPart";




        /// <summary>
        /// These lower-camel-case values are category keys, not paths. serialPort, commuSpeed,
        /// dataBits, parity and stopBits name serial-line settings, while the others name sample,
        /// result and patient attributes.
        /// </summary>
        public static readonly string InterfaceType = "interfaceType";
        public static readonly string SerialPort = "serialPort";
        public static readonly string CommuSpeed = "commuSpeed";
        public static readonly string SampleState = "sampleState";
        public static readonly string ResultType = "resultType";
        public static readonly string OutSysSource = "outSysSource";
        public static readonly string PointCount = "pointCount";
        public static readonly string SampleCount = "sampleCount";
        public static readonly string AgeUnit = "ageUnit";
        public static readonly string QualityCtrl = "qualityCtrl";
        public static readonly string DataBits = "dataBits";
        public static readonly string Parity = "parity";
        public static readonly string StopBits = "stopBits";
        public static readonly string RuleType = "ruleType";
        public static readonly string EmergencyLevel = "emergencyLevel";
        public static readonly string Sex = "sex";
        /// <summary>
        /// TrueFalse is a compile-time const, unlike its static readonly neighbours, so it can
        /// appear in switch case labels and attribute arguments. Its value is compiled into any
        /// assembly that references it, so those assemblies must be rebuilt if it changes.
        /// </summary>
        public const string TrueFalse = "9";
        public static readonly string EncodingType = "encodingType";

        //他们将设置全局参数
        public static string ServerIpAddr { get; set; }
        /// <summary>
        /// These auto-properties hold 0, and ServerIpAddr holds null, until something assigns them.
        /// Any read before that assignment gets those defaults.
        /// </summary>
        public static int WebServerPort { get; set; }
        public static int TcpServerPort { get; set; }


        /// <summary>
        /// System parameter ids are stored as strings, so comparisons against them are textual:
        /// "1000001" does not equal the number 1000001 or a padded form such as "01000001".
        /// </summary>
        public static readonly string Sys_Param_1000001 = "1000001";
        public static readonly string Sys_Param_1000002 = "1000002";
        public static readonly string Sys_Param_1000003 = "1000003";
        public static readonly string Sys_Param_1000005 = "1000005";
        public static readonly string Sys_Param_1000006 = "1000006";
        public static readonly string Sys_Param_1000007 = "1000007";
        public static readonly string Sys_Param_1000008 = "1000008";
        public static readonly string Sys_Param_1000009 = "1000009";
        public static readonly string Sys_Param_1000010 = "1000010";
        public static readonly string Sys_Param_1000011 = "1000011";
        public static readonly string Sys_Param_1000012 = "1000012";
        public static readonly string Sys_Param_1000013 = "1000013";
        public static readonly string Sys_Param_1000014 = "1000014";
        public static readonly string Sys_Param_1000015 = "1000015";
        public static readonly string Sys_Param_1000016 = "1000016";
        public static readonly string Sys_Param_1000017 = "1000017";
        public static readonly string Sys_Param_1000018 = "1000018";
        public static readonly string Sys_Param_1000019 = "1000019";

        //存储PACS报告的zip文件
        public static string ZipSavePath = @"d:\\pacsReports\\";
        
        /// <summary>
        /// Like ZipSavePath, these two folder paths are writable statics holding fixed drive-letter
        /// locations. A host can reassign them, but every reader shares the one value.
        /// </summary>
        public static string PacsSavePath = @"d:\\picreports\\";
        public static string PacsFilmOnlyView = @"d:\\picreportVies\\";

        //-----------------------B超设置相关的常量-------------------------
        public static readonly string CUSTOM_CODE_GET = "/customCode/getIndex";
        /// <summary>
        /// The two customCode entries are paths. The keys after them are bare snake_case names with
        /// no slash, so they are not service routes.
        /// </summary>
        public static readonly string CUSTOM_CODE_UPDATE = "/customCode/update";
        public static readonly string US_KEYS_ETTING = "us_keys";                       //快捷按钮设置
        public static readonly string US_PHOTOGRAPH_SETTING = "us_photograph_setting";  //拍照设置
        public static readonly string US_RESOLUTION_RATIO = "us_resolution_ratio";      //分辨率
        public static readonly string US_CUT_AREA = "us_cut_area";                      //截取区域
        public static readonly string US_DEFAULT_SEX = "us_default_sex";                //默认病人性别
        public static readonly string US_RESULT_REMARK_HEIGHT = "us_result_remark_height";    //诊断意见高度
        public static readonly string US_REPORT_TEMPLATE_WIDTH = "us_report_template_width";  // 结果区宽度
        public static readonly string US_IS_LARGE_IMAGE = "us_is_large_image";              //设置图片的尺寸
        public static readonly string US_IS_REFRESH_ON_OPEN = "us_is_refresh_on_open";      //开单即刷新
        public static readonly string REPORT_FONT_SIZE = "report_font_size";  //报告结果字体标识
        public static readonly string MENU_FONT_SIZE = "menu_font_size";  //菜单字体大小
        public static readonly string MENU_IMAGE_SIZE = "menu_image_size";  //菜单图片大小
        /// <summary>
        /// The last three keys use the same menu_ prefix as the font and image size keys above
        /// them.
        /// </summary>
        public static readonly string MENU_SHOW_VIDEO = "menu_show_video";
        public static readonly string MENU_SHOW_WILL_CHECK = "menu_show_will_check";
        public static readonly string MENU_BUTTON_HIDDEN_SETTING = "menu_button_hidden_setting";

    }
}
