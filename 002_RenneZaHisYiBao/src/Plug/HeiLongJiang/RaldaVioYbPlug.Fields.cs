/*
 * Holds the shared static state of RaldaVioYbPlug: format strings, lookup tables, connection and
 * key settings, and session flags, all reachable without an instance. Most string values come from
 * StringTable.StringLookup.Lookup calls with numeric ids, evaluated once when the type is first
 * initialized. Within this declaration the initializers run top to bottom, but the language does
 * not fix their order relative to static initializers in other partial declarations of the class,
 * so no initializer here should read a static field declared in another part. FieldValueMap
 * aliases RaldaVioDict.DICT, and DUI_ZHANG_RESULT_MAP reverses several ShowFieldMap pairs. Most
 * fields are public and writable, so a change made by any code is seen by every later reader.
 */
using System.Collections.Generic;
using System.Linq;

using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Read from the string table once, during type initialization. The field is public and not
        /// readonly, so assigning it replaces the pattern for every later reader in the process.
        /// </summary>
        public static string DateFormat = StringTable.StringLookup.Lookup(121236);
        /// <summary>
        /// Fetched the same way as DateFormat but held in its own field, so reassigning one of the
        /// two patterns leaves the other unchanged.
        /// </summary>
        public static string DateTimeFormat = StringTable.StringLookup.Lookup(123026);
        /// <summary>
        /// 锁对象
        /// </summary>
        private static object lockObject = new object();

        #region DictionaryDef
        /// <summary>
        /// A plain writable static int, shared by every instance. Unlike the string fields around
        /// it, it needs no string-table lookup during initialization, so its value is fixed by this
        /// literal until some code assigns it.
        /// </summary>
        public static int ID = 2306;
        /// <summary>
        /// Built with a collection initializer, which calls Add for each pair in the order written.
        /// Keys must be unique: a repeated key makes Add throw ArgumentException while the type is
        /// initializing, which surfaces as TypeInitializationException and leaves the whole class
        /// unusable afterwards. Values may repeat. For example, Lookup(198012) is the value for
        /// both Lookup(193748) and Lookup(207558), and Lookup(206902) serves both Lookup(193098)
        /// and Lookup(207296). The default string comparer is ordinal and case-sensitive, so a key
        /// only matches text with exactly the same characters and case.
        /// </summary>
        public static Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>()
        {
            { StringTable.StringLookup.Lookup(193748), StringTable.StringLookup.Lookup(198012) },
            { StringTable.StringLookup.Lookup(193098), StringTable.StringLookup.Lookup(206902) },
            { StringTable.StringLookup.Lookup(127676), StringTable.StringLookup.Lookup(212962) },
            { StringTable.StringLookup.Lookup(191304), StringTable.StringLookup.Lookup(212978) },
            { StringTable.StringLookup.Lookup(191320), StringTable.StringLookup.Lookup(212990) },
            { StringTable.StringLookup.Lookup(128200), StringTable.StringLookup.Lookup(213002) },
            { StringTable.StringLookup.Lookup(128252), StringTable.StringLookup.Lookup(213010) },
            { StringTable.StringLookup.Lookup(193114), StringTable.StringLookup.Lookup(213018) },
            { StringTable.StringLookup.Lookup(193126), StringTable.StringLookup.Lookup(213030) },
            { StringTable.StringLookup.Lookup(193904), StringTable.StringLookup.Lookup(213038) },
            { StringTable.StringLookup.Lookup(193928), StringTable.StringLookup.Lookup(213052) },
            { StringTable.StringLookup.Lookup(131102), StringTable.StringLookup.Lookup(213064) },
            { StringTable.StringLookup.Lookup(126828), StringTable.StringLookup.Lookup(213076) },
            { StringTable.StringLookup.Lookup(174540), StringTable.StringLookup.Lookup(213088) },
            { StringTable.StringLookup.Lookup(126688), StringTable.StringLookup.Lookup(213108) },
            { StringTable.StringLookup.Lookup(131624), StringTable.StringLookup.Lookup(213122) },
            { StringTable.StringLookup.Lookup(126502), StringTable.StringLookup.Lookup(213138) },
            { StringTable.StringLookup.Lookup(205418), StringTable.StringLookup.Lookup(213152) },
            { StringTable.StringLookup.Lookup(193214), StringTable.StringLookup.Lookup(213172) },
            { StringTable.StringLookup.Lookup(192678), StringTable.StringLookup.Lookup(213184) },
            { StringTable.StringLookup.Lookup(193182), StringTable.StringLookup.Lookup(213196) },
            { StringTable.StringLookup.Lookup(131560), StringTable.StringLookup.Lookup(213208) },
            { StringTable.StringLookup.Lookup(129728), StringTable.StringLookup.Lookup(198094) },
            { StringTable.StringLookup.Lookup(129486), StringTable.StringLookup.Lookup(213224) },
            { StringTable.StringLookup.Lookup(129632), StringTable.StringLookup.Lookup(213242) },
            { StringTable.StringLookup.Lookup(193938), StringTable.StringLookup.Lookup(213258) },
            { StringTable.StringLookup.Lookup(193962), StringTable.StringLookup.Lookup(213274) },
            { StringTable.StringLookup.Lookup(193982), StringTable.StringLookup.Lookup(213284) },
            { StringTable.StringLookup.Lookup(194002), StringTable.StringLookup.Lookup(213300) },
            { StringTable.StringLookup.Lookup(194058), StringTable.StringLookup.Lookup(213316) },
            { StringTable.StringLookup.Lookup(194088), StringTable.StringLookup.Lookup(213332) },
            { StringTable.StringLookup.Lookup(194118), StringTable.StringLookup.Lookup(213348) },
            { StringTable.StringLookup.Lookup(194136), StringTable.StringLookup.Lookup(213360) },
            { StringTable.StringLookup.Lookup(194176), StringTable.StringLookup.Lookup(213378) },
            { StringTable.StringLookup.Lookup(196382), StringTable.StringLookup.Lookup(213396) },
            { StringTable.StringLookup.Lookup(196414), StringTable.StringLookup.Lookup(213412) },
            { StringTable.StringLookup.Lookup(196446), StringTable.StringLookup.Lookup(213428) },
            { StringTable.StringLookup.Lookup(126716), StringTable.StringLookup.Lookup(213440) },
            { StringTable.StringLookup.Lookup(194216), StringTable.StringLookup.Lookup(213452) },
            { StringTable.StringLookup.Lookup(194248), StringTable.StringLookup.Lookup(213468) },
            { StringTable.StringLookup.Lookup(194270), StringTable.StringLookup.Lookup(213480) },
            { StringTable.StringLookup.Lookup(194324), StringTable.StringLookup.Lookup(213492) },
            { StringTable.StringLookup.Lookup(194356), StringTable.StringLookup.Lookup(213508) },
            { StringTable.StringLookup.Lookup(213524), StringTable.StringLookup.Lookup(213554) },
            { StringTable.StringLookup.Lookup(131462), StringTable.StringLookup.Lookup(213570) },
            { StringTable.StringLookup.Lookup(196466), StringTable.StringLookup.Lookup(213582) },
            { StringTable.StringLookup.Lookup(213594), StringTable.StringLookup.Lookup(213614) },
            { StringTable.StringLookup.Lookup(194388), StringTable.StringLookup.Lookup(213626) },
            { StringTable.StringLookup.Lookup(125610), StringTable.StringLookup.Lookup(213646) },
            { StringTable.StringLookup.Lookup(125974), StringTable.StringLookup.Lookup(213658) },
            { StringTable.StringLookup.Lookup(129604), StringTable.StringLookup.Lookup(213678) },
            { StringTable.StringLookup.Lookup(194406), StringTable.StringLookup.Lookup(213690) },
            { StringTable.StringLookup.Lookup(194426), StringTable.StringLookup.Lookup(213700) },
            { StringTable.StringLookup.Lookup(194440), StringTable.StringLookup.Lookup(213708) },
            { StringTable.StringLookup.Lookup(132132), StringTable.StringLookup.Lookup(213718) },
            { StringTable.StringLookup.Lookup(194462), StringTable.StringLookup.Lookup(213730) },
            { StringTable.StringLookup.Lookup(131504), StringTable.StringLookup.Lookup(213756) },
            { StringTable.StringLookup.Lookup(199172), StringTable.StringLookup.Lookup(199158) },
            { StringTable.StringLookup.Lookup(191906), StringTable.StringLookup.Lookup(199192) },
            { StringTable.StringLookup.Lookup(199218), StringTable.StringLookup.Lookup(199206) },
            { StringTable.StringLookup.Lookup(196202), StringTable.StringLookup.Lookup(199150) },
            { StringTable.StringLookup.Lookup(197798), StringTable.StringLookup.Lookup(198024) },
            { StringTable.StringLookup.Lookup(129660), StringTable.StringLookup.Lookup(213774) },
            { StringTable.StringLookup.Lookup(191950), StringTable.StringLookup.Lookup(213790) },
            { StringTable.StringLookup.Lookup(191982), StringTable.StringLookup.Lookup(213810) },
            { StringTable.StringLookup.Lookup(133872), StringTable.StringLookup.Lookup(213830) },
            { StringTable.StringLookup.Lookup(213842), StringTable.StringLookup.Lookup(213882) },
            { StringTable.StringLookup.Lookup(131848), StringTable.StringLookup.Lookup(213898) },
            { StringTable.StringLookup.Lookup(131690), StringTable.StringLookup.Lookup(213914) },
            { StringTable.StringLookup.Lookup(205794), StringTable.StringLookup.Lookup(213932) },
            { StringTable.StringLookup.Lookup(205834), StringTable.StringLookup.Lookup(213944) },
            { StringTable.StringLookup.Lookup(197130), StringTable.StringLookup.Lookup(213956) },
            { StringTable.StringLookup.Lookup(129524), StringTable.StringLookup.Lookup(206660) },
            { StringTable.StringLookup.Lookup(131742), StringTable.StringLookup.Lookup(213968) },
            { StringTable.StringLookup.Lookup(197626), StringTable.StringLookup.Lookup(213980) },
            { StringTable.StringLookup.Lookup(196776), StringTable.StringLookup.Lookup(207008) },
            { StringTable.StringLookup.Lookup(196806), StringTable.StringLookup.Lookup(198416) },
            { StringTable.StringLookup.Lookup(196844), StringTable.StringLookup.Lookup(213996) },
            { StringTable.StringLookup.Lookup(196878), StringTable.StringLookup.Lookup(198470) },
            { StringTable.StringLookup.Lookup(196910), StringTable.StringLookup.Lookup(198486) },
            { StringTable.StringLookup.Lookup(214014), StringTable.StringLookup.Lookup(214042) },
            { StringTable.StringLookup.Lookup(197152), StringTable.StringLookup.Lookup(214060) },
            { StringTable.StringLookup.Lookup(197588), StringTable.StringLookup.Lookup(214088) },
            { StringTable.StringLookup.Lookup(197172), StringTable.StringLookup.Lookup(214120) },
            { StringTable.StringLookup.Lookup(197198), StringTable.StringLookup.Lookup(214146) },
            { StringTable.StringLookup.Lookup(197220), StringTable.StringLookup.Lookup(214174) },
            { StringTable.StringLookup.Lookup(197242), StringTable.StringLookup.Lookup(214198) },
            { StringTable.StringLookup.Lookup(197264), StringTable.StringLookup.Lookup(214230) },
            { StringTable.StringLookup.Lookup(197282), StringTable.StringLookup.Lookup(214250) },
            { StringTable.StringLookup.Lookup(197422), StringTable.StringLookup.Lookup(207022) },
            { StringTable.StringLookup.Lookup(214262), StringTable.StringLookup.Lookup(214280) },
            { StringTable.StringLookup.Lookup(197328), StringTable.StringLookup.Lookup(207038) },
            { StringTable.StringLookup.Lookup(214296), StringTable.StringLookup.Lookup(214322) },
            { StringTable.StringLookup.Lookup(197376), StringTable.StringLookup.Lookup(214338) },
            { StringTable.StringLookup.Lookup(197388), StringTable.StringLookup.Lookup(214346) },
            { StringTable.StringLookup.Lookup(197650), StringTable.StringLookup.Lookup(214370) },
            { StringTable.StringLookup.Lookup(129572), StringTable.StringLookup.Lookup(206966) },
            { StringTable.StringLookup.Lookup(214390), StringTable.StringLookup.Lookup(214402) },
            { StringTable.StringLookup.Lookup(196990), StringTable.StringLookup.Lookup(214410) },
            { StringTable.StringLookup.Lookup(132224), StringTable.StringLookup.Lookup(214420) },
            { StringTable.StringLookup.Lookup(214436), StringTable.StringLookup.Lookup(214472) },
            { StringTable.StringLookup.Lookup(197772), StringTable.StringLookup.Lookup(214494) },
            { StringTable.StringLookup.Lookup(214510), StringTable.StringLookup.Lookup(214550) },
            { StringTable.StringLookup.Lookup(206218), StringTable.StringLookup.Lookup(214570) },
            { StringTable.StringLookup.Lookup(194646), StringTable.StringLookup.Lookup(198036) },
            { StringTable.StringLookup.Lookup(195722), StringTable.StringLookup.Lookup(198308) },
            { StringTable.StringLookup.Lookup(195764), StringTable.StringLookup.Lookup(198122) },
            { StringTable.StringLookup.Lookup(195774), StringTable.StringLookup.Lookup(198130) },
            { StringTable.StringLookup.Lookup(198344), StringTable.StringLookup.Lookup(198328) },
            { StringTable.StringLookup.Lookup(198388), StringTable.StringLookup.Lookup(198376) },
            { StringTable.StringLookup.Lookup(198444), StringTable.StringLookup.Lookup(198430) },
            { StringTable.StringLookup.Lookup(129296), StringTable.StringLookup.Lookup(198506) },
            { StringTable.StringLookup.Lookup(131882), StringTable.StringLookup.Lookup(198710) },
            { StringTable.StringLookup.Lookup(129228), StringTable.StringLookup.Lookup(199010) },
            { StringTable.StringLookup.Lookup(129258), StringTable.StringLookup.Lookup(199026) },
            { StringTable.StringLookup.Lookup(134138), StringTable.StringLookup.Lookup(199046) },
            { StringTable.StringLookup.Lookup(131652), StringTable.StringLookup.Lookup(199106) },
            { StringTable.StringLookup.Lookup(129136), StringTable.StringLookup.Lookup(198932) },
            { StringTable.StringLookup.Lookup(132154), StringTable.StringLookup.Lookup(199138) },
            { StringTable.StringLookup.Lookup(197900), StringTable.StringLookup.Lookup(214586) },
            { StringTable.StringLookup.Lookup(242456), StringTable.StringLookup.Lookup(244708) },
            { StringTable.StringLookup.Lookup(195626), StringTable.StringLookup.Lookup(198106) },
            { StringTable.StringLookup.Lookup(195656), StringTable.StringLookup.Lookup(198618) },
            { StringTable.StringLookup.Lookup(195786), StringTable.StringLookup.Lookup(195818) },
            { StringTable.StringLookup.Lookup(195834), StringTable.StringLookup.Lookup(198820) },
            { StringTable.StringLookup.Lookup(195878), StringTable.StringLookup.Lookup(198836) },
            { StringTable.StringLookup.Lookup(195934), StringTable.StringLookup.Lookup(198852) },
            { StringTable.StringLookup.Lookup(174624), StringTable.StringLookup.Lookup(214598) },
            { StringTable.StringLookup.Lookup(174686), StringTable.StringLookup.Lookup(214622) },
            { StringTable.StringLookup.Lookup(210924), StringTable.StringLookup.Lookup(214642) },
            { StringTable.StringLookup.Lookup(214654), StringTable.StringLookup.Lookup(213790) },
            { StringTable.StringLookup.Lookup(214684), StringTable.StringLookup.Lookup(198618) },
            { StringTable.StringLookup.Lookup(214710), StringTable.StringLookup.Lookup(198634) },
            { StringTable.StringLookup.Lookup(214742), StringTable.StringLookup.Lookup(198654) },
            { StringTable.StringLookup.Lookup(214774), StringTable.StringLookup.Lookup(214806) },
            { StringTable.StringLookup.Lookup(207558), StringTable.StringLookup.Lookup(198012) },
            { StringTable.StringLookup.Lookup(214832), StringTable.StringLookup.Lookup(214862) },
            { StringTable.StringLookup.Lookup(214878), StringTable.StringLookup.Lookup(214894) },
            { StringTable.StringLookup.Lookup(214908), StringTable.StringLookup.Lookup(214936) },
            { StringTable.StringLookup.Lookup(207296), StringTable.StringLookup.Lookup(206902) },
            { StringTable.StringLookup.Lookup(214950), StringTable.StringLookup.Lookup(212962) },
            { StringTable.StringLookup.Lookup(214976), StringTable.StringLookup.Lookup(212990) },
            { StringTable.StringLookup.Lookup(214994), StringTable.StringLookup.Lookup(215014) },
            { StringTable.StringLookup.Lookup(215026), StringTable.StringLookup.Lookup(215046) },
            { StringTable.StringLookup.Lookup(215062), StringTable.StringLookup.Lookup(199192) },
            { StringTable.StringLookup.Lookup(215084), StringTable.StringLookup.Lookup(215094) },
            { StringTable.StringLookup.Lookup(215112), StringTable.StringLookup.Lookup(215132) },
            { StringTable.StringLookup.Lookup(215148), StringTable.StringLookup.Lookup(199206) },
            { StringTable.StringLookup.Lookup(215166), StringTable.StringLookup.Lookup(199158) },
            { StringTable.StringLookup.Lookup(215184), StringTable.StringLookup.Lookup(215206) },
            { StringTable.StringLookup.Lookup(215220), StringTable.StringLookup.Lookup(215238) },
            { StringTable.StringLookup.Lookup(215252), StringTable.StringLookup.Lookup(215272) },
            { StringTable.StringLookup.Lookup(215288), StringTable.StringLookup.Lookup(215318) },
            { StringTable.StringLookup.Lookup(215338), StringTable.StringLookup.Lookup(215362) },
            { StringTable.StringLookup.Lookup(215376), StringTable.StringLookup.Lookup(215404) },
            { StringTable.StringLookup.Lookup(211060), StringTable.StringLookup.Lookup(215416) }
        };

        /// <summary>
        /// This assigns a reference to RaldaVioDict.DICT and makes no copy. Adding or removing
        /// entries through either name changes the one shared dictionary. Reading this field first
        /// runs RaldaVioDict's static initializer if it has not run yet.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> FieldValueMap = RaldaVioDict.DICT;

        /// <summary>
        /// A HashSet filled through Add calls, one for each listed lookup. Unlike the Dictionary
        /// initializers, a repeated string here does not throw: Add simply returns false and the
        /// set keeps a single copy, so Count can be lower than the number of ids listed. Contains
        /// uses the default ordinal, case-sensitive comparison, so a code passed in with different
        /// case or extra whitespace is not treated as a member. The set is public and not readonly,
        /// so code elsewhere may add or remove codes at runtime, and those changes are seen by all
        /// callers.
        /// </summary>
        public static HashSet<string> ENCRYPTION_CODES = new HashSet<string>
        {
            StringTable.StringLookup.Lookup(173410), StringTable.StringLookup.Lookup(173462), StringTable.StringLookup.Lookup(126880),
            StringTable.StringLookup.Lookup(127240), StringTable.StringLookup.Lookup(17532), StringTable.StringLookup.Lookup(130562),
            StringTable.StringLookup.Lookup(224712), StringTable.StringLookup.Lookup(130602), StringTable.StringLookup.Lookup(224754),
            StringTable.StringLookup.Lookup(130628), StringTable.StringLookup.Lookup(143500), StringTable.StringLookup.Lookup(163042),
            StringTable.StringLookup.Lookup(163100), StringTable.StringLookup.Lookup(200638), StringTable.StringLookup.Lookup(163158),
            StringTable.StringLookup.Lookup(202694), StringTable.StringLookup.Lookup(224842), StringTable.StringLookup.Lookup(202620),
            StringTable.StringLookup.Lookup(202798), StringTable.StringLookup.Lookup(143918), StringTable.StringLookup.Lookup(130154),
            StringTable.StringLookup.Lookup(144004), StringTable.StringLookup.Lookup(144062), StringTable.StringLookup.Lookup(144112),
            StringTable.StringLookup.Lookup(130212), StringTable.StringLookup.Lookup(196696), StringTable.StringLookup.Lookup(194518),
            StringTable.StringLookup.Lookup(194546), StringTable.StringLookup.Lookup(196720), StringTable.StringLookup.Lookup(224916),
            StringTable.StringLookup.Lookup(224940), StringTable.StringLookup.Lookup(224954), StringTable.StringLookup.Lookup(205958),
            StringTable.StringLookup.Lookup(206102), StringTable.StringLookup.Lookup(224982), StringTable.StringLookup.Lookup(225010),
            StringTable.StringLookup.Lookup(202632), StringTable.StringLookup.Lookup(211136), StringTable.StringLookup.Lookup(211246),
            StringTable.StringLookup.Lookup(194570), StringTable.StringLookup.Lookup(758), StringTable.StringLookup.Lookup(205144),
            StringTable.StringLookup.Lookup(197984), StringTable.StringLookup.Lookup(212458), StringTable.StringLookup.Lookup(810),
            StringTable.StringLookup.Lookup(206136), StringTable.StringLookup.Lookup(216182), StringTable.StringLookup.Lookup(216240),
            StringTable.StringLookup.Lookup(216268), StringTable.StringLookup.Lookup(225638), StringTable.StringLookup.Lookup(225670),
            StringTable.StringLookup.Lookup(127142), StringTable.StringLookup.Lookup(243654), StringTable.StringLookup.Lookup(244718),
            StringTable.StringLookup.Lookup(211584), StringTable.StringLookup.Lookup(244730), StringTable.StringLookup.Lookup(130402),
            StringTable.StringLookup.Lookup(130452), StringTable.StringLookup.Lookup(244744)
        };

        /// <summary>
        /// A small set built the same way as ENCRYPTION_CODES, with the same duplicate handling and
        /// the same case-sensitive membership test. Its five lookups are separate ids from those in
        /// ENCRYPTION_CODES, and the two sets share no state.
        /// </summary>
        public static HashSet<string> DECRYPT_FIELDS = new HashSet<string>
        {
            StringTable.StringLookup.Lookup(192714), StringTable.StringLookup.Lookup(192734), StringTable.StringLookup.Lookup(192754),
            StringTable.StringLookup.Lookup(197110), StringTable.StringLookup.Lookup(197748)
        };

        /// <summary>
        /// Filled once from the string table during type initialization. Because the field is
        /// writable, code that assigns a new address affects every request built afterwards, while
        /// a value already copied into a local before the assignment stays as it was.
        /// </summary>
        public static string URL = StringTable.StringLookup.Lookup(215540);

        /// <summary>
        /// Starts as an empty string and is writable by any code in the process. One value is
        /// shared by all instances, so setting it once applies to every later use until it is
        /// assigned again.
        /// </summary>
        public static string PRIVATE_KEY_SM4 = "";

        /// <summary>
        /// Like PRIVATE_KEY_SM4, a single process-wide writable string with an empty initial value.
        /// The two are separate fields, so assigning one does not change the other.
        /// </summary>
        public static string PRIVATE_KEY = "";

        /// <summary>
        /// Process-wide, writable, and empty until some code assigns it.
        /// </summary>
        public static string USER = "";

        /// <summary>
        /// Shares the same initial value and the same writable, process-wide behavior as USER and
        /// the key fields above.
        /// </summary>
        public static string KEY = "";
        /// <summary>
        /// One writable string shared by all callers. It is separate from AREA_CODE_Map on the next
        /// line, so updating one does not update the other.
        /// </summary>
        public static string AREA_CODE = "";
        /// <summary>
        /// Starts as an empty list instead of null, so callers can enumerate it or call Add without
        /// a null check. It is a single shared List&lt;string&gt;, and List&lt;T&gt; is not
        /// thread-safe for concurrent writes, so any code that fills it while other threads read it
        /// needs its own synchronization.
        /// </summary>
        public static List<string> AREA_CODE_Map = new List<string>();
        /// <summary>
        /// Another writable, process-wide string that starts empty.
        /// </summary>
        public static string READ_CAR_NET_CODE = "";

        #endregion

        /// <summary>
        /// Private and read from the string table at initialization, so only members of this class
        /// see it. Code elsewhere cannot reassign it.
        /// </summary>
        private static string CONTEXT_CALL_INDEX = StringTable.StringLookup.Lookup(215660);
        /// <summary>
        /// Same rules as CONTEXT_CALL_INDEX: a private string loaded once from the table and
        /// visible only inside this class.
        /// </summary>
        private static string CONTEXT_VERSION = StringTable.StringLookup.Lookup(215700);
        /// <summary>
        /// Unlike AREA_CODE_Map, this list starts as null, so any code that enumerates it or reads
        /// Count before it is assigned gets a NullReferenceException. Its element type is object,
        /// so readers must cast each item to whatever type was stored.
        /// </summary>
        public static List<object> DEPT_LIST = null;
        /// <summary>
        /// A bool with no initializer, so it is false until some code sets it. It is one flag for
        /// the whole process, not one per instance.
        /// </summary>
        public static bool IS_INITED;
        /// <summary>
        /// Defaults to false. It is independent of IS_SIGN_OUT, so nothing in these declarations
        /// keeps the two flags from both being true or both being false at once.
        /// </summary>
        public static bool IS_SIGN_IN;
        /// <summary>
        /// Defaults to false, and every instance reads and writes the same value.
        /// </summary>
        public static bool IS_SIGN_OUT;
        /// <summary>
        /// Starts as an empty string and is writable by any code; one value is shared across every
        /// instance of the class.
        /// </summary>
        public static string SIGN_NO = "";
        /// <summary>
        /// Explicitly initialized to false, which is the same as the default for a bool. Unlike the
        /// other public statics, its name is camelCase, but it is still a single writable flag for
        /// the whole process.
        /// </summary>
        public static bool isOnlyIdCardCheck = false;

        /// <summary>
        /// Readonly, unlike most fields here, so it is assigned exactly once when the type is
        /// initialized and no later code can replace the string.
        /// </summary>
        public static readonly string CHECK_FEE_DETAIL_FIELDS = StringTable.StringLookup.Lookup(215712);
        /// <summary>
        /// Also readonly and loaded once from the string table during type initialization, so its
        /// value cannot change for the life of the process.
        /// </summary>
        public static readonly string DUI_ZHANG_MODE = StringTable.StringLookup.Lookup(216028);
        /// <summary>
        /// Reverses several ShowFieldMap pairs. For example, ShowFieldMap maps Lookup(129660) to
        /// Lookup(213774), and here Lookup(213774) maps back to Lookup(129660); the same holds for
        /// the 129728, 129524 and 131742 pairs. Three keys map to an empty string rather than being
        /// left out, so ContainsKey and TryGetValue return true for them. The last pair has no
        /// matching entry in ShowFieldMap. Keys must be unique, as in ShowFieldMap, or the type
        /// initializer throws. The field is not readonly and its entries can be changed at runtime
        /// by any code.
        /// </summary>
        public static Dictionary<string, string> DUI_ZHANG_RESULT_MAP = new Dictionary<string, string>
        {
            { StringTable.StringLookup.Lookup(213774), StringTable.StringLookup.Lookup(129660) },
            { StringTable.StringLookup.Lookup(198094), StringTable.StringLookup.Lookup(129728) },
            { StringTable.StringLookup.Lookup(243750), "" },
            { StringTable.StringLookup.Lookup(206660), StringTable.StringLookup.Lookup(129524) },
            { StringTable.StringLookup.Lookup(213968), StringTable.StringLookup.Lookup(131742) },
            { StringTable.StringLookup.Lookup(243832), "" },
            { StringTable.StringLookup.Lookup(244162), "" },
            { StringTable.StringLookup.Lookup(212658), StringTable.StringLookup.Lookup(131424) }
        };
    }
}
