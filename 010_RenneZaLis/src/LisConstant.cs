/*
 * Holds process-wide values as static members of one class: opaque string keys, plain reply and
 * query field names, relative API paths, settings that start empty and are filled at run time, and
 * one shared list of parameter rows. Nothing here runs logic, so each value only means what its
 * readers elsewhere make of it. Readonly fields are fixed by the type's static initializer before
 * the first static field is read. Fields without readonly, and the HospitalParamDatas property,
 * are shared slots that any code may overwrite, and every later reader sees the new value. Most
 * keys come in families that share a prefix and differ by suffixes such as _DATAS, _ADD, _UPDATE,
 * _DEL and _IS_USE.
 */
using System.Collections.Generic;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis
{
    /// <summary>
    /// Every member is static and no constructor is declared, so the compiler adds a public one; an
    /// instance can be created but carries no state. Callers should read members as
    /// LisConstant.Name.
    /// </summary>
    public class LisConstant
    {
        // 系统提示更新、标本接收计时、中心请求密码
        public static readonly string FILE_REQUEST_HOSPITAL_PA = "TbGHb+mDb1Hu3XlPzIhDzWEvnPiZ7XtnlGLWs011Ghg=";
        /// <summary>
        /// This readonly field sits between writable ones. Because it is static readonly rather
        /// than const, callers read it at run time from this assembly, so changing the text here
        /// takes effect without recompiling them.
        /// </summary>
        public static readonly string RerurnReceiptPrintType = "ERyh8779K7cQiuNzw/tbQg==";
        public static readonly string FILE_REQUEST_PWD = "sKlEiB8hj7Um/DuuD4xAP8LrvDnE6e6+8dKnLWjsYuc=";
        public static readonly string CanUpdateDatePA = "ymQF8wU5Juae8NL4l/YGiw==";
        /// <summary>
        /// This field and the five below it lack readonly. Any code can replace them while the
        /// program runs, and the new value is then seen process-wide by every reader, including
        /// other threads.
        /// </summary>
        public static string CRMRequestUrlPA = "LjzIAazyZfkF0ybqrzj88oFFyuZops53ySetGSa9 + MM =";
        public static string JqHhRenPA = "Kf6z3TppEO/PL5H9fIuE5g==";
        public static string CanUpdateSamplePA = "CIOtuc/OkjG6+d/9tZI7UA==";
        /// <summary>
        /// These three Crm…Pa fields parallel the writable CRM_PATIENT_INFO, CRM_INFO_RECEIVED and
        /// CRM_INFO_AUTH further down, but each holds its own distinct value, so the two sets are
        /// not interchangeable.
        /// </summary>
        public static string CrmPatientInfoPa = "4xqJchzBr8mvBCyYUKr2aZaChcrdRBOBxXocZRenyI4=";
        public static string CrmReceivedPa = "UwMxO0eDyPSDJjhA3cwcFQw+4YKaMSWFxhg1haTv2zA";
        public static string CrmAuthPa = "QuPxJnBVIgKDvWbk9zJDstMKfTYjc/J8f5Mh2o1oKLI";
        // 系统提示更新、标本接收计时、中心请求密码
        public static readonly string OneKeyMatchPA = "5rGBHwH6BuQnHw8I4G+/gw==";

        /// <summary>
        /// Six readonly keys follow, each with its own value. Inside this class the simple names
        /// TcpClient and UdpClient mean these string fields. Another file that also imports
        /// System.Net.Sockets must write LisConstant.TcpClient to get the string instead of the
        /// socket type.
        /// </summary>
        public static readonly string TcpService = "Pwdn4sh+lQ1hbpIFuNJU6g==";
        public static readonly string TcpClient = "6qQM8FlHPyPmc9qYXzaLZQ==";
        public static readonly string SerialSvr = "pa0BQgnOG4raW1qDtpm+JQ==";
        public static readonly string ReadFile = "T8C/w+P4YDSpaWc3NpctDw==";
        public static readonly string ReadDb = "C6TeibT4HA/jps9Yl6oi7g==";
        public static readonly string UdpClient = "Nbi7RjoYk6oSZpIagol5uA==";

        /// <summary> 机构列表 </summary>
        public static readonly string SYS_HOSPITALS = "3F0v421uRyci1QGEnNeUHA==";
        /// <summary> 机构的科室列表 </summary>
        public static readonly string HOSPITAL_DEPTS = "KdJ7k48vNjSMAHjPnMCQhA==";

        /// <summary> 初始 - 工作站 </summary>
        public static readonly string INIT_WORK_SITE = "2pId07JrOqLfZ5NGDKFGgXpTAFfdGf/mgknIqlsO0P4=";
        /// <summary> 初始 - 检验仪器 </summary>
        public static readonly string INIT_MONITOR = "gkztpJxuhk+rCvu1dDo23s2ycCV80NhshtcPcrnoOj0=";

        /// <summary> 文件下载 </summary>
        public static readonly string FILE_DOWNLOAD = "b+XGxNgW2jP+aY5T2UfuZIpuw7YlnVGU+KqP+Q49Trc=";
        /// <summary>
        /// Writable and initialized to an empty string rather than null, so a reader that tests
        /// only for null treats an unassigned value as set. It holds nothing useful until other
        /// code assigns it.
        /// </summary>
        public static string FILE_DOWNLOAD_PWD = "";

        /// <summary> 检验标本类型</summary>
        public static readonly string EXAMINE_TYPE_DATAS = "uAIgWOiPvmsS0KqhpgHGxndUrg6sXXGSUrYbh39uCig=";
        /// <summary>
        /// The EXAMINE_TYPE family has five members: a _DATAS key, then _UPDATE, _DEL, _ADD and
        /// _IS_USE. TEST_TYPE and EXEMPLAR_TYPE below repeat this layout with different values, so
        /// code copied between families must change both the prefix and the key it uses.
        /// </summary>
        public static readonly string EXAMINE_TYPE_UPDATE = "PBsXqS8BzvMpK2HELOiE2qr+vLJ5dDCNkLU7vteU7Pw=";
        public static readonly string EXAMINE_TYPE_DEL = "jM0sbfBWU6j1Ga3PNKMOV9hZZFjb+EHnZBJYDbDsKj0=";
        public static readonly string EXAMINE_TYPE_ADD = "oRe6y9vYBNUfb4Wg3o/U1LOK0q+4mMD3J55F540bJA8=";
        public static readonly string EXAMINE_TYPE_IS_USE = "hrXyu0niWMat/Ydtw3osIC/LdvCFnKf3sOKSM1SJuYM=";
        /// <summary> 检验标本类型</summary>
        public static readonly string TEST_TYPE_DATAS = "WO55sI/sdW6HmxkUhp6/7k2cwsoU+CHaxuzi4IY5vd8=";
        /// <summary>
        /// Same five-suffix layout as the EXAMINE_TYPE family, with distinct values.
        /// </summary>
        public static readonly string TEST_TYPE_UPDATE = "H4lRDXWCKx9DIkQvZwcVFlwkTGHOGsuuwZk2MtQZTzc=";
        public static readonly string TEST_TYPE_DEL = "PKm1+6mMge6asi6IN7qL+1UptZjYgB4WqYhtLTbsh98=";
        public static readonly string TEST_TYPE_ADD = "XW4jxp6Znximb6bjlOHButlijfV1I8RJ23wcwcN6+Ig=";
        public static readonly string TEST_TYPE_IS_USE = "LGWfCC4fZAsma7dLcXaXDO/gmGody6g4a4pv4dcclxE=";
        /// <summary> 检验标本类型</summary>
        public static readonly string EXEMPLAR_TYPE_DATAS = "pjLNsF7xxvsP9l4UzLDEYTX8AJU2Dhva9HPG+UkVA40=";
        /// <summary>
        /// Third family with the five-suffix layout. Its values differ from both families above.
        /// </summary>
        public static readonly string EXEMPLAR_TYPE_UPDATE = "QIDGW+i50qhg+oOvX1sFAsmn/2MJL6n+8E+PTIuYwx8=";
        public static readonly string EXEMPLAR_TYPE_DEL = "DkVKesNyfPGAZKTBI01juSVeYMOklq+N9n/ZJ+RpRG8=";
        public static readonly string EXEMPLAR_TYPE_ADD = "aB8c+rl9XKcX7RGumwUkZ64v2MtTfhnE9/VS5ntgpRc=";
        public static readonly string EXEMPLAR_TYPE_IS_USE = "VLYRLHMmjRmiwJwLBDTSNSvkH3hx8Plef5+a5IlKGYM=";

        /// <summary>  参数设置 > 检验能力参数 </summary>
        public static List<DictSysParam> HospitalParamDatas { get; set; }

        /// <summary> 参数设置 > 检验能力参数 </summary>
        public static readonly string SYS_PARAM_DATAS = "JtlV2WjuaWW/uqw8u9I741YbaklXSSXSSVjjXvXVP1s=";
        /// <summary>
        /// Completes the SYS_PARAM family started by SYS_PARAM_DATAS, with the same update, delete,
        /// add and in-use suffixes as the type families.
        /// </summary>
        public static readonly string SYS_PARAM_UPDATE = "DLwFdtKhqdG72tMJfDeEDWWSJ29mrWLM+T7fdoawDec=";
        public static readonly string SYS_PARAM_DEL = "CYsudBf6bBAGX4aNU6GdSB/hAmu/UxOEWu90fK682Oo=";
        public static readonly string SYS_PARAM_ADD = "KuVsvO8iwQiXyvv+/1Xo73DD7ztHCdinKpZfyYXORIU=";
        public static readonly string SYS_PARAM_IS_USE = "FxaVjzLcWx1Wt+TpJPNpKx38APQoaeAzNfPM1oC12P4=";
        /// <summary>
        /// Stands alone after the SYS_PARAM family; it has no suffix and belongs to no family.
        /// </summary>
        public static readonly string InterfaceType = "q9ODwTjfV6qm/f1WMIubGQ==";

        /// <summary> 基础值</summary>
        public static readonly string SerialPort = "BEi2ej5aZ0+B7M1vz7X7wA==";
        /// <summary>
        /// Each of these single keys, from here down to Sex, is readonly with its own value and
        /// none has a suffix family.
        /// </summary>
        public static readonly string CommuSpeed = "8IR8NvbPwLUXGcJhQKk1xw==";
        public static readonly string SampleState = "vPp3EwgUdHiti1vwSbktDw==";
        public static readonly string ResultType = "JvMd6Nhd8AS/a/HLXmQQWA==";
        public static readonly string OutSysSource = "MVzbgf8f74YBi8TjhAAyeg==";
        public static readonly string PointCount = "/Mw1k0JirEmWerRicFK4hA==";
        public static readonly string SampleCount = "G/1GCajTSXDrpHJE+wSb6A==";
        public static readonly string AgeUnit = "PyuwU+ffZUO8ffIEUnAUQQ==";
        public static readonly string QualityCtrl = "TbUZTGa4bxkuF4QgPQlMRg==";
        /// <summary>
        /// DataBits, Parity and StopBits share names with types in System.IO.Ports. A file that
        /// imports that namespace must qualify these as LisConstant.Parity and
        /// LisConstant.StopBits, which are strings, not the enums.
        /// </summary>
        public static readonly string DataBits = "7lncZSzPL+tMx/9I63Kh/g==";
        public static readonly string Parity = "lthZFkUdasndwlk9xAi3Ow==";
        public static readonly string StopBits = "7zOsaqwpmd+sX/npdqRdBw==";
        public static readonly string RuleType = "vKO24l6N35tXuftcw3zNLw==";
        public static readonly string EmergencyLevel = "CIQZnJQ6CPa0OfIsKYjl3g==";
        public static readonly string Sex = "iv5K56vDkLcmjrCOnqfbVg==";
        /// <summary>
        /// The BASE_EQUIPMENT family has six members. Besides the usual five suffixes it adds _ONE.
        /// </summary>
        public static readonly string BASE_EQUIPMENT_DATAS = "NPjo3Wx7HZoZPyEQSAdUzmLKQZS8cMHxbhySMKrQIYE=";
        public static readonly string BASE_EQUIPMENT_ONE = "lwhDODDKeSTzLWUg+kh3WQ04Mb1oL7YPjM5MTjqASsY=";
        public static readonly string BASE_EQUIPMENT_UPDATE = "wLMFTgXBTgrQ0wn252nr8gz46ca7hbNBYJ/9+bLKSUs=";
        public static readonly string BASE_EQUIPMENT_DEL = "WSRjAye09eQ3q7zBdMNraQnXdUoQ/+iiNC4Nd+tWSN0=";
        public static readonly string BASE_EQUIPMENT_ADD = "3uLfhqAzs0KY12CaQpgLXYd++RPNz6kV/BaT6jYcYZY=";
        public static readonly string BASE_EQUIPMENT_IS_USE = "4k0CBOhsbpDBQ+sq4j7Dej261ZxzN5AFgiMXAWu/ydc=";
        /// <summary>
        /// HOSPITAL_EQUIP repeats the five-suffix layout under its own prefix, separate from the
        /// BASE_EQUIPMENT keys above.
        /// </summary>
        public static readonly string HOSPITAL_EQUIP_DATAS = "nHyV+Eoa+UzT8WPl8r0r83P5Fxvy5l4qjJWHhuk1cqU=";
        public static readonly string HOSPITAL_EQUIP_UPDATE = "y0DklceEu10AaA69xgVCMqWdgPXfjVlC/8mYELtlLpk=";
        public static readonly string HOSPITAL_EQUIP_DEL = "8izYqfyzaf7shiSEFWp3QjlqNt23DKQv0rPyX5lyeTU=";
        public static readonly string HOSPITAL_EQUIP_ADD = "7V00TiQU8PJ89S+F8Sj+Drs9jO2hb01q8jDpa81vVcM=";
        public static readonly string HOSPITAL_EQUIP_IS_USE = "KwCQEku4Ji2B1V5d4xsAfR9zn4vI5H8wkO/WOZLmPxo=";
        /// <summary>
        /// These two names differ only by the _HOS suffix and hold different values, so swapping
        /// them changes which key a caller passes.
        /// </summary>
        public static readonly string EQUIPMENT_GROUP_DATAS_HOS = "EKm+29QMGz9QjRoxzaEqL0w8vsh0BVSz5MxcbD9PFT8=";
        public static readonly string EQUIPMENT_GROUP_DATAS = "mGL1zNepIf1rMpQFLEUXhF1P1tTmwXTzjeGduw3fAEo=";
        /// <summary>
        /// This trio spells _DELETE rather than _DEL and adds _ORDER. It has no _DATAS member of
        /// its own; the two keys above sit next to it.
        /// </summary>
        public static readonly string EQUIP_GROUP_ADD = "9KnYmwW8tvYtbRSYo/fpTEF0bfniUji6DU11c5EE7bg=";
        public static readonly string EQUIP_GROUP_DELETE = "cd4AGriZmDSH+xIGQUYTYvBkCEfHkPd0qZUNL+Z45eY=";
        public static readonly string EQUIP_GROUP_ORDER = "ONhDcx2Q+UL9r3u7Rrxuo2BZaYpWH9IzTsPAGROYgbU=";
        /// <summary>
        /// GROUP keys use the five-suffix layout. The later GROUP_PROJECT and COPY_BASE_GROUPS keys
        /// are separate values, not part of this family.
        /// </summary>
        public static readonly string GROUP_DATAS = "yq7Gd4bYyHLhT9d9CBKzYWnF029dWXRd0IxMAIV4l7A=";
        public static readonly string GROUP_UPDATE = "n3GE1yvHfuZB5HNMb2n9AdXSOBoemtRlCKVb76/IQmo=";
        public static readonly string GROUP_DEL = "E2bmhegI9WD0QjeXZKIs9q6Aknu4fO6B38wSzrye3is=";
        public static readonly string GROUP_ADD = "m+YvtDQgUdor3qqtS1CgXVmyyUiFRcUSSkmktXlJ0IQ=";
        public static readonly string GROUP_IS_USE = "cBpR5ajEb6TkE50MnM2o2+xtI345A0JEv0FNu8Y9Sz8=";
        /// <summary>
        /// EXAM_PROJECT has the five usual suffixes plus _GET, which is a seventh distinct value
        /// after _IS_USE.
        /// </summary>
        public static readonly string EXAM_PROJECT_DATAS = "/4711kPk/mYpKlMi7SJJTA6dBujDE82HKzzgR6XrJz0=";
        public static readonly string EXAM_PROJECT_UPDATE = "3rKjfTLCO73qOl/detODwbegNl1rl7uXHywskDC4pDM=";
        public static readonly string EXAM_PROJECT_DEL = "LHvXeO/7xfMTQ/UFNBCAUy4cbmGYG2ZagwsNPIq8rPw=";
        public static readonly string EXAM_PROJECT_ADD = "QOUqw7TcyO5/ufEy1wOQZB1hDJ5qRniuMAYZh45FQNE=";
        public static readonly string EXAM_PROJECT_IS_USE = "P9NkjlZuYSs9BuULSq7nylKSP8UnSm2BLFQTKvpIDH8=";
        public static readonly string EXAM_PROJECT_GET = "GTPNIt57JDkukid3JLh8VYKNEiHV9gUZh2tL1ps7l78=";
        /// <summary>
        /// GROUP_PROJECT has _DATAS, _ADD, _DEL and _ORDER, but no _UPDATE or _IS_USE member.
        /// </summary>
        public static readonly string GROUP_PROJECT_DATAS = "A0GyvHgpDoedyZvAnK+dcTT+SE0lHW91oQBscrasvyY=";
        public static readonly string GROUP_PROJECT_ADD = "/Xb/9i75p/oSlDSGosX3MBeV8s96tIKtD7/hAVwq3es=";
        public static readonly string GROUP_PROJECT_DEL = "1l3PcfMCz0NXFQ’jtftI6jmEH9eqevioAVeu/RpGpMyAzHM=";
        public static readonly string GROUP_PROJECT_ORDER = "YYKwIbg8yiurA39ghWtfyAUVRiD4LKbo6sG26LyT+Ug=";
        /// <summary>
        /// PROJECT_CHANGE and PROJECT_ATTR_EXT each have four members (_DATAS, _UPDATE, _DEL, _ADD)
        /// and no _IS_USE key.
        /// </summary>
        public static readonly string PROJECT_CHANGE_DATAS = "QARQlcXmT2f88B3PVMwvzF/CTs8XC00FOoCoh/JPTPI=";
        public static readonly string PROJECT_CHANGE_UPDATE = "vLFTCJMmZE17G0NLjERlHalAlRWClJPosrFibshx0e4=";
        public static readonly string PROJECT_CHANGE_DEL = "OdBEUCyhPTKKle9Mku3ClUq4vChdThRe+d6SV2cTNKE=";
        public static readonly string PROJECT_CHANGE_ADD = "GNwEvyAo7+btwuRV8VUqWJAaEyHHX0yg4tFlpZ1nekY=";
        public static readonly string PROJECT_ATTR_EXT_DATAS = "sXJktiG+3fK06SPM+F7NXCLcQdDH75CttSmeLNC26Q4=";
        public static readonly string PROJECT_ATTR_EXT_UPDATE = "uG/27hyJRHOZ6SURjAviPeJJKPp24bxgkgAf+PsR1Bg=";
        public static readonly string PROJECT_ATTR_EXT_DEL = "vKgN+98CdoYK/lRMhnWSYPwqC6lbsdrjqM2FZstUf3c=";
        public static readonly string PROJECT_ATTR_EXT_ADD = "PFTO3bDwzPputzA4qNIv3r3s9qyXests5i3SHxS1NDs=";
        /// <summary>
        /// WORK_SITE has the full five-suffix layout. INIT_WORK_SITE near the top is a separate key
        /// and not part of this family.
        /// </summary>
        public static readonly string WORK_SITE_DATAS = "tCma9IUT4CEJGQm/chG3BEz58WL1CdpphNYK8Ky8XZ8=";
        public static readonly string WORK_SITE_UPDATE = "xzCVgcI9vWalDsFO9reXoTkRbA/MVev8cIsr51YCH5g=";
        public static readonly string WORK_SITE_DEL = "hmP3EG9EtHOsUqfxpJ8zzVomFrip9WFPovHUNWfPYyo=";
        public static readonly string WORK_SITE_ADD = "3mA1Ooi+GnFWiV12AI7oWrwojJTcnZLM5lHBcnb/gbM=";
        public static readonly string WORK_SITE_IS_USE = "ElU4GBNRk2l8PcQUnpxKqcrRFtoy1ivr8MmjzDubRdM=";
        /// <summary>
        /// A single key with no family around it.
        /// </summary>
        public static readonly string COPY_BASE_GROUPS = "sY7E6p0M1qlvU9icAy8+2WZl3UzdvkMsX+CmQDeE91w=";
        /// <summary>
        /// CHANNEL_CHANGE and OUT_SYS_MATCH list _ADD before _UPDATE, the reverse of the families
        /// above. The order of declaration has no effect on how they are used.
        /// </summary>
        public static readonly string CHANNEL_CHANGE_DATAS = "TZtsxVOqVfJlILkF2+Pppo0IqmIbqQxohasaJhgO5qk=";
        public static readonly string CHANNEL_CHANGE_ADD = "oaWPBdPqmJqJmoSh3+WRo+2g05KymYXBWylcuBKus4U=";
        public static readonly string CHANNEL_CHANGE_UPDATE = "4u1WQVMR3jn1xkF9cfIeBJG0IBSO0eqxI+X7KQin1wk=";
        public static readonly string CHANNEL_CHANGE_DEL = "dkZ+UHcWmiu6ZgfjkvQ9/oWRyOv+3lBpdS4ADBJ/yTg=";
        public static readonly string OUT_SYS_MATCH_DATAS = "RdnvK8h7KXoiWkvrF5yMMv7kDCvyJzoL8pV//g1eOJU=";
        public static readonly string OUT_SYS_MATCH_ADD = "qtAgYotkFt+DJYH4SWYX0IMYIDJ2JYXGpJ0JgUcPVwE=";
        public static readonly string OUT_SYS_MATCH_UPDATE = "89t8U6/L7Pv57QjWGl24BAmGH6UVnPIq5lQLkeTa9/Q=";
        public static readonly string OUT_SYS_MATCH_DEL = "APG8dZiPCX9J3AnanfP3JiHvFwZ8+3/VSOEf8XLYUh4=";
        /// <summary>
        /// Three keys for patient apply updates. The third adds a _PATIENT_NAME suffix and has its
        /// own value.
        /// </summary>
        public static readonly string PATIENT_APPLY_ADD = "thsM8GP0QSwE6rJakl6LwOS3C8Eiob9uEB6ds/PremU=";
        public static readonly string PATIENT_APPLY_UPDATE = "I0HsI8KV9mp4XFHkO6Qjb5ny0CwQG6BBXDDjS5BazGw=";
        public static readonly string PATIENT_APPLY_UPDATE_PATIENT_NAME = "D1Yag9+l2VHFPNPLaoL+wlF2q5F3zjYnb1QguJtKk/k=";
        public static readonly string APPLY_UPDATE_REMARK = "OtgJ2ub7N8FDlRpaJOMacKn13CwHghHskvnxUAsiaQ8=";
        /// <summary>
        /// MACHINE_NUMBER has only _GET and _UPDATE. The DAY_MACHINE_NO keys below are a separate
        /// family of three.
        /// </summary>
        public static readonly string MACHINE_NUMBER_GET = "oFahI18bi9XCqcwr395M+VxbleUrg+lW+8Pn4NeSJ60=";
        public static readonly string MACHINE_NUMBER_UPDATE = "KOHGfaRUz52cB3X3bikmNXPdfWCoN6i/RdblQCOUdbI=";
        public static readonly string DAY_MACHINE_NO_EXISTS = "LUzVge2oixLHmN0kuo3SSKh0RLGIYPwJyIX8n2Umyy8=";
        public static readonly string DAY_MACHINE_NO_COUNTS = "ZqtCNQ2croWmFSu7rEpBWh44D0EI1HbeXXWVo+yofyg=";
        public static readonly string DAY_MACHINE_NO_DATAS = "ggywsq1JfiK3xa7rWSeY1fRXvkP/lp40XTwlgeKykN4=";
        /// <summary>
        /// Four HISTORY_APPLY keys for data, results, groups and group details, each with its own
        /// value.
        /// </summary>
        public static readonly string HISTORY_APPLY_DATAS = "dyA7B3Cdemgns9M2fjHZ+JNoULZmZ+VPPr9VmCI+p1I=";
        public static readonly string HISTORY_APPLY_RESULTS = "PcsJxj0NkfVWF+C34DI8ZkFsoYMFWFlDU0dVtu8o4+Q=";
        public static readonly string HISTORY_APPLY_GROUPS = "O+2VTiSSql1lkq2KNySiNvWss6+Ncj8avPTfXxROoNU=";
        public static readonly string HISTORY_APPLY_GROUP_DETAILS = "A1XM5/DEhYkUUhb5rPYzapRXhWAjRZJatwnEghBvjBE=";
        /// <summary>
        /// Each key from here through APPLY_OPT_RECORD stands alone without suffix siblings.
        /// HOSTORY_RESULT_COMPARE keeps its spelling, and callers must use that exact name.
        /// </summary>
        public static readonly string URGENT_VALUE_DATAS = "jSHaJQ9KB9QxvAJiMMMnRgPOadf+INHHyAHbzdKqO9I=";
        public static readonly string MACHINE_NO_CHANGE = "ONuJZrYwizWxPNDP0ODpwNX6p4ch74Ridj2zJgl+dlY=";
        public static readonly string MACHINE_NO_SETTING = "7MtY3+k+YbcCMp9z2iLlZ7IASW8OkBUFI9Gt7PCV2QY=";
        public static readonly string APPLY_STATE_CHANGE = "2D43C/EwDIhmVRJcHMvLcEludbCcgxfbuU8Qfb2ojsM=";
        public static readonly string APPLY_EQUIP_RESULT = "RO1e+TxE4YPDDepZxOW0tfhBEqSej5CbhODs7hIXPRw=";
        public static readonly string DAY_EQUIP_RESULT = "0q5T53Sh2jWM60m5t/nWfwr9wsSkSVu8+oFVORd2Hzg=";
        public static readonly string HOSTORY_RESULT_COMPARE = "W6TiiV/KRIai9rpD2a5cNayXBgDZWi404FWIOl5G/6A=";
        public static readonly string APPLY_OPT_RECORD = "8bctg2xYWgtgzsd2tmsJwTh+baXF2f5OKmTdVQW2GVg=";
        /// <summary>
        /// The APPLY_PROJECT key and its _SAVE and _RESEAT variants are three distinct values.
        /// </summary>
        public static readonly string APPLY_PROJECT = "3eSOL9iV8t7G+wG4TbZ6kfek5OqFQOWLTDYwtu66WUE=";
        public static readonly string APPLY_PROJECT_SAVE = "7vfTK8Pbe2TLLcIuS9ZPVMwzn/JHqaWURZDa8E/9QQ8=";
        public static readonly string APPLY_PROJECT_RESEAT = "abnPBJX4I/NMJDcsAqLyXrl4w81FWKS1Groi4qkNC/c=";
        /// <summary>
        /// Five single keys for apply info, group and date changes, each readonly.
        /// </summary>
        public static readonly string DELETE_APPLY_INFO = "U7GB0whWJGUz8hQPuCuxhAu5vpBd94LYm1+QvDe25XU=";
        public static readonly string ADD_APPLY_GROUP = "ipSJKhlBCWxgWV30ElGXfjqB7gF/8Ei+Jj0Au88Gk/E=";
        public static readonly string DELETE_APPLY_GROUP_PROJECT = "n2DmBPbuPpKVLcZv0VG5c6xjfk1OgiLfbbstxtUpLBs=";
        public static readonly string UPDATE_EXAMINE_DATE = "OPopJrbonr0jkxacN//y53NHN9KkuJy53aqm0YvskrM=";
        public static readonly string UPDATE_SAMPLING_DATE = "YybhWcCmjvz6YjDEFdjOv7OYz71BSgA5//2XMpZati4=";
        /// <summary>
        /// HIS_FLAG and the four keys after it mirror CRM_FLAG and its keys below. Here every
        /// member is readonly, while in the CRM set only CRM_FLAG is.
        /// </summary>
        public static readonly string HIS_FLAG = "kH28Q20wGxak+AKUb80yuQ==";
        public static readonly string HIS_GROUP_DATAS = "7bxrPzjSxW95LTW+kcKSFGU4dlBSgCHa0ZASAanpp4g=";
        public static readonly string APPLY_PATIENT_INFO = "zBQ2Ub9s9JDN+tOtP5ceCGSrp6ePOMv6NRdmXNyN6wA=";
        public static readonly string APPLY_INFO_RECEIVED = "lF2TyJxViGCtXgKfHOnEYJbLGXHB6Gio2Umelx0QQh0=";
        public static readonly string APPLY_INFO_AUTH = "HAnX+K7ncYyZlrLNFuF1n46qHGINRQnZCJiXjVaNYKc=";
        public static readonly string CRM_FLAG = "uGHHuIIaI2FlRWzCj83KCQ==";
        /// <summary>
        /// These three CRM keys have no readonly, so other code can replace them at run time,
        /// unlike their HIS counterparts above.
        /// </summary>
        public static string CRM_PATIENT_INFO = "Lwucn1ljtSD69TvUgN9wKOGdLkHeRsca1L1vvS5e6xk=";
        public static string CRM_INFO_RECEIVED = "ejCgDtSYrKEwLMoM74wJGE0+P5VztTZFSYnq8yP9CQ4=";
        public static string CRM_INFO_AUTH = "x6YHOms2gahIPf4qoWiZgotEfEYWSv/JV2y65G1rp5w=";
        /// <summary>
        /// These six fields start as empty strings and are meant to be assigned elsewhere before
        /// use. Until then, readers get "" rather than null.
        /// </summary>
        public static string CRMRequestUrl = "";
        public static string ACCESS_NAME = "";
        public static string ACCESS_CODE = "";
        public static string ACCESS_AES_KEY = "";
        public static string ACCESS_AUTH = "";
        public static string ACCESS_URL = "";
        /// <summary>
        /// Plain readable paths that begin with "/", unlike the opaque keys around them. They hold
        /// only the path part, not a full address.
        /// </summary>
        public static readonly string TOKEN_URI = "/api/Common/GetToken";
        public static readonly string UPLOAD_FILE_URI = "/api/Common/UploadFile";
        /// <summary>
        /// The name is used as it stands; the value is a path under /api/RelateAnalysis.
        /// </summary>
        public static readonly string YJ_JY_HR_URI = "/api/RelateAnalysis/InfectionJudge";
        /// <summary>
        /// QC_SAMPLE_INFO uses _EDIT where other families use _UPDATE, and adds _COPY. The
        /// QC_SAMPLE_PROJECT keys below form their own family of three.
        /// </summary>
        public static readonly string QC_SAMPLE_INFO_DATAS = "wAG2oIDUNTdrnZPQNh59Zcc2WHN5j6Xf1uA+sR1Md2Q=";
        public static readonly string QC_SAMPLE_INFO_ADD = "R3m/gCOpVZelhlnOd66ehARLJlVsTEdMX7IpQuusiJI=";
        public static readonly string QC_SAMPLE_INFO_EDIT = "mHpbX2Zu2vP7IvN02qMBN1MitqT7a5Usci3ESZxAt9M=";
        public static readonly string QC_SAMPLE_INFO_DEL = "u7rLGVCSM/e9zJjAb6chzEeH9ZoQ8h/4lhlJwNCGO5Q=";
        public static readonly string QC_SAMPLE_INFO_COPY = "r7dGylJng3Yht0NpOm76oDFM/aEbl04Ziru0mWvAm7E=";
        public static readonly string QC_SAMPLE_CAN_ADD_PROJECTS = "g8ice67pIa3POb1kRPsLxscyXI203ecMZztAmOFgIJQ=";
        public static readonly string QC_SAMPLE_PROJECT_LIST = "8IrPdYJ942iol4rk9rvYVFDdm10noz/J0HwGF8+/i9s=";
        public static readonly string QC_SAMPLE_PROJECT_SAVE = "MLAj73QOESgCPY7nfFWXpTFAx2pKkQZPWIRgEYNDyr8=";
        public static readonly string QC_SAMPLE_PROJECT_DEL = "cvA53K0NJ2VTqnfwpKEkhT+bCnipRZTvkxKWU3QeNxc=";
        /// <summary>
        /// The QC function keys (_INIT, _LIST, _ADD_EDIT) are followed by QC_RULE_LIST and a
        /// four-key QC_FUNCTION_RULE family that uses _EDIT.
        /// </summary>
        public static readonly string QC_FUNCTION_INIT = "mhRTp24+VQsqY7sNvp34CFOrSgwjsURtKyZS9e63vcQ=";
        public static readonly string QC_FUNCTION_LIST = "tskaPtQY6B0gksFbhUUxbTgTSY/ErS8vzIuEGKR0jng=";
        public static readonly string QC_FUNCTION_ADD_EDIT = "yBqMRU3wsnp107zN7MVaiZ9y+15EIQnk/ODTXUmgo1M=";
        public static readonly string QC_RULE_LIST = "7v0oTghVrs6K9jhRKEtXhUmkV1Y0/GYpilnaU8f61zo=";
        public static readonly string QC_FUNCTION_RULE_LIST = "4LUWRF44DH//6CSfozNvmbwbEACFVTjIZbmhcjyu7S4=";
        public static readonly string QC_FUNCTION_RULE_ADD = "Mylov2xALu7sTToimInN72DB4BIHP+5R7pTxhLfp9eY=";
        public static readonly string QC_FUNCTION_RULE_EDIT = "enWqv3KQXgSUQFZYqmShx4Lw3r0uq2NKOlIljFmoteA=";
        public static readonly string QC_FUNCTION_RULE_DEL = "/FLUKMnKBi4m7L+memvOUqf0TpSQ4VRCgnvg28IY/4c=";
        /// <summary>
        /// The equipment function pair (_LIST, _OPT) and the three result keys after it are
        /// readonly with distinct values.
        /// </summary>
        public static readonly string QC_EQUIP_FUNCTION_LIST = "JuPDrQeOCa7IXSJJ1PoiL8TV3EqHfFiysOzg4h4t1bs=";
        public static readonly string QC_EQUIP_FUNCTION_OPT = "amz0CQfl6faONM3pZf/Yaa6WP4FO9dBg1v4oW1Ro//Y=";
        public static readonly string QC_EQUIP_RESULT_DATAS = "cbbyTKJI8gES1iFvyipgnjO23nfyZwwRzGlFrhV3tzI=";
        public static readonly string EQUIP_RESULT_TO_QC = "7itLRsd4CnlxtpM1JcbCJUmU52Tjo/zUj8FzsavQKfQ=";
        public static readonly string EQUIP_RESULT_UPDATE = "aSbXWgofAxeF3DcjD6Z6owupO5K4un0qTipvDnpM3gI=";

        /// <summary> 提示框标题 </summary>
        public static readonly string APP_TITLE = "LIS";
        /// <summary>
        /// Reply and query field names the list requests read or send: rows, items, the list
        /// node, paging and the total.
        /// </summary>
        public static readonly string DATAS = "datas";
        /// <summary>
        /// Each value is the field name itself, so the text must match the other side exactly,
        /// including case.
        /// </summary>
        public static readonly string DATA_ITEMS = "items";
        public static readonly string KeyList = "list";
        /// <summary>
        /// The field names and their values differ: PAGE_NUMBER sends "pageIndex" and PAGE_TOTAL
        /// reads "totalCount". A search for one will not find the other.
        /// </summary>
        public static readonly string PAGE_NUMBER = "pageIndex";
        public static readonly string PAGE_SIZE = "pageSize";
        public static readonly string PAGE_TOTAL = "totalCount";
        /// <summary> Column names of an imported order row (execution dept, patient name, patient index). </summary>
        public static readonly string Execdept = "execdept";
        /// <summary>
        /// Lowercase camel-case values, matching the style of execdept above.
        /// </summary>
        public static readonly string PatientName = "patientName";
        public static readonly string PatientIndex = "patientIndex";
        /// <summary> Dictionary type ids: project type flags, the code valid flag and the explanation texts. </summary>
        public static readonly string curProjectType = "curProjectType";
        /// <summary>
        /// The value is "dictCodeValidFlag", not the constant's name. Readers and writers of that
        /// field must use this exact text.
        /// </summary>
        public static readonly string DICT_CODE_VALID_FLAG = "dictCodeValidFlag";
        public static readonly string Explain = "explain";
        /// <summary> Keys of requests that have no key above: dictionary rows by type, group changes, project settings, QC batches, serial numbers. </summary>
        public static readonly string WD_DICT_TYPE_ID = "RenneZaLis/Dict/TypeId";
        /// <summary>
        /// Unlike most keys in this class, these values are readable slash-separated paths under
        /// RenneZaLis/, so editing one changes the key text directly.
        /// </summary>
        public static readonly string URL_GROUP_CHANGE = "RenneZaLis/Apply/GroupChange";
        public static readonly string MACHINE_PROJECT_SETTING = "RenneZaLis/Project/MachineSetting";
        public static readonly string QC_SAMPLE_BATCH_DATAS = "RenneZaLis/Qc/SampleBatch";
        public static readonly string SerialNumberDatas = "RenneZaLis/Dict/SerialNumber";
        /// <summary> Prefix of the barcodes the CRM issues (such a code is looked up in the CRM only). </summary>
        public static string CRM_BARCODE_PREFIX = "T";
        /// <summary> System parameter holding the password of the result file downloads (FILE_DOWNLOAD_PWD). </summary>
        public static readonly string FILE_DOWNLOAD_PWD_KEY = "ResultPrintUrlPwd";
    }
}
