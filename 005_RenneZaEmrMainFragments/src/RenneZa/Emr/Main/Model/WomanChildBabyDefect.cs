/*
 * Holds one record of congenital-defect findings for a baby, exchanged as JSON through Json.NET.
 * Three identifier strings live in private fields of this class. Every other property reads and
 * writes an entry in the inherited DictionaryModel storage, using a key string identical to the
 * property's own name. Most of those entries are int flags read with GetInt, four are strings read
 * with GetString, and HaveSaved is a bool read with GetBool. No property validates or cross-checks
 * another, so the order in which callers set them does not matter to this class.
 */
namespace RenneZa.Emr.Main.Model
{
    /// <summary>
    /// 孕产妇-婴儿缺陷数据模型
    /// </summary>
    public class WomanChildBabyDefect : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 数据唯一标识Id
        /// </summary>
        private string _UUID;
        /// <summary>
        /// 数据唯一标识Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string UUID
        {
            // Reads the private field directly rather than a keyed entry. This class never copies
            // the identifier into the inherited storage, so logic that works only on that storage
            // does not see it.
            get
            {
                return _UUID;
            }
            // Stores whatever is passed, including null or an empty string. No format or
            // uniqueness check happens here.
            set { _UUID = value; }
        }
        /// <summary>
        /// 数据唯一标识Id
        /// </summary>
        private string _BIRTH_UUID;
        /// <summary>
        /// 数据唯一标识Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string BIRTH_UUID
        {
            // Follows the same private-field pattern as UUID, outside the keyed storage used by
            // the findings below.
            get
            {
                return _BIRTH_UUID;
            }
            // Accepts any string without checking it against UUID or BABY_UUID.
            set { _BIRTH_UUID = value; }
        }
        /// <summary>
        /// 数据唯一标识Id
        /// </summary>
        private string _BABY_UUID;
        /// <summary>
        /// 数据唯一标识Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string BABY_UUID
        {
            // Third identifier kept in its own field. This property and the two above are the only
            // ones in the class that bypass GetInt, GetString, GetBool and SetValue.
            get
            {
                return _BABY_UUID;
            }
            // Plain assignment with no side effects on the inherited storage.
            set { _BABY_UUID = value; }
        }
        /// <summary>
        /// 围生结局
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int WNJX
        {
            // Reads the entry stored under the literal key "WNJX". The literal must stay equal to
            // the one in the setter, or reads and writes would address different entries.
            get
            {
                return this.GetInt("WNJX");
            }
            set
            {
                // Passes the value first and the key second. Every keyed property in this class
                // uses this argument order.
                this.SetValue(value, "WNJX");
            }
        }
        /// <summary>
        /// 颅裂
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int JZL
        {
            // Uses the same name-as-key pattern. Renaming the property without changing the
            // literal keeps the old key, so the property name and the stored key would drift
            // apart.
            get
            {
                return this.GetInt("JZL");
            }
            set
            {
                this.SetValue(value, "JZL");
            }
        }
        /// <summary>
        /// 脑膨出
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int NPC
        {
            get
            {
                return this.GetInt("NPC");
            }
            set
            {
                this.SetValue(value, "NPC");
            }
        }
        /// <summary>
        /// 脑积水
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int NJS
        {
            get
            {
                return this.GetInt("NJS");
            }
            set
            {
                this.SetValue(value, "NJS");
            }
        }
        /// <summary>
        /// 二尖瓣闭锁
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int ELZ
        {
            // The key "ELZ" is a prefix of "ELZH" below, but they are separate entries. Adding or
            // dropping the trailing H in either literal would make two findings share one slot.
            get
            {
                return this.GetInt("ELZ");
            }
            set
            {
                this.SetValue(value, "ELZ");
            }
        }
        /// <summary>
        /// 二尖瓣狭窄
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int ELZH
        {
            // Separate from "ELZ" only by the final letter. Both the getter and the setter here
            // must use "ELZH".
            get
            {
                return this.GetInt("ELZH");
            }
            set
            {
                this.SetValue(value, "ELZH");
            }
        }
        /// <summary>
        /// 二尖瓣关闭不全
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int ELY
        {
            get
            {
                return this.GetInt("ELY");
            }
            set
            {
                this.SetValue(value, "ELY");
            }
        }
        /// <summary>
        /// 主动脉瓣闭锁
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int CLZ
        {
            // Starts the second three-key group ("CLZ", "CLZH", "CLY"), built the same way as the
            // "ELZ" group above.
            get
            {
                return this.GetInt("CLZ");
            }
            set
            {
                this.SetValue(value, "CLZ");
            }
        }
        /// <summary>
        /// 主动脉瓣狭窄
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int CLZH
        {
            // Same one-letter distinction as ELZH, this time against "CLZ".
            get
            {
                return this.GetInt("CLZH");
            }
            set
            {
                this.SetValue(value, "CLZH");
            }
        }
        /// <summary>
        /// 主动脉瓣关闭不全
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int CLY
        {
            get
            {
                return this.GetInt("CLY");
            }
            set
            {
                this.SetValue(value, "CLY");
            }
        }
        /// <summary>
        /// 三尖瓣闭锁
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int CELZ
        {
            // The key "CELZ" contains "ELZ" as a suffix, but lookups use the whole string, so the
            // two do not collide.
            get
            {
                return this.GetInt("CELZ");
            }
            set
            {
                this.SetValue(value, "CELZ");
            }
        }
        /// <summary>
        /// 三尖瓣狭窄
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int CELZH
        {
            // The key "CELZH" must stay distinct from "CELZ" and "ELZH". Each appears exactly once
            // as a literal pair in this class.
            get
            {
                return this.GetInt("CELZH");
            }
            set
            {
                this.SetValue(value, "CELZH");
            }
        }
        /// <summary>
        /// 三尖瓣关闭不全
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int CELY
        {
            get
            {
                return this.GetInt("CELY");
            }
            set
            {
                this.SetValue(value, "CELY");
            }
        }
        /// <summary>
        /// 小儿二尖瓣脱垂
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int XEZ
        {
            // Starts a pair with XEY whose keys differ only in the last letter.
            get
            {
                return this.GetInt("XEZ");
            }
            set
            {
                this.SetValue(value, "XEZ");
            }
        }
        /// <summary>
        /// 小儿二尖瓣反流
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int XEY
        {
            get
            {
                return this.GetInt("XEY");
            }
            set
            {
                this.SetValue(value, "XEY");
            }
        }
        /// <summary>
        /// 左侧其他先天性畸形
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int ZEQTJX
        {
            get
            {
                return this.GetInt("ZEQTJX");
            }
            set
            {
                this.SetValue(value, "ZEQTJX");
            }
        }
        /// <summary>
        /// 右侧其他先天性畸形
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int YEQTJX
        {
            get
            {
                return this.GetInt("YEQTJX");
            }
            set
            {
                this.SetValue(value, "YEQTJX");
            }
        }
        /// <summary>
        /// 室间房间隔通
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int SDFBXZ
        {
            // An int entry like its neighbours. Nothing in the class groups the heart findings
            // into one value; each is read and written on its own.
            get
            {
                return this.GetInt("SDFBXZ");
            }
            set
            {
                this.SetValue(value, "SDFBXZ");
            }
        }
        /// <summary>
        /// 胃畸形
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int WG
        {
            get
            {
                return this.GetInt("WG");
            }
            set
            {
                this.SetValue(value, "WG");
            }
        }
        /// <summary>
        /// 脑膜脑膨出
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int NDXL
        {
            get
            {
                return this.GetInt("NDXL");
            }
            set
            {
                this.SetValue(value, "NDXL");
            }
        }
        /// <summary>
        /// 梗阻性尿路畸形
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int PGWF
        {
            get
            {
                return this.GetInt("PGWF");
            }
            set
            {
                this.SetValue(value, "PGWF");
            }
        }
        /// <summary>
        /// 马蹄内翻足左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int MTNFZZ
        {
            // Starts the first of several pairs whose keys end in Z and Y (MTNFZZ/MTNFZY,
            // DSZZ/DSZY, DJZZ/DJZY, BSZZ/BSZY, BJZZ/BJZY, SZZ/SZY, XZZ/XZY). The two sides are
            // stored independently, so setting one never sets or clears the other.
            get
            {
                return this.GetInt("MTNFZZ");
            }
            set
            {
                this.SetValue(value, "MTNFZZ");
            }
        }
        /// <summary>
        /// 马蹄内翻足右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int MTNFZY
        {
            get
            {
                return this.GetInt("MTNFZY");
            }
            set
            {
                this.SetValue(value, "MTNFZY");
            }
        }
        /// <summary>
        /// 多指左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int DSZZ
        {
            // The key "DSZZ" differs from "DJZZ" only in its second letter, so a mistyped literal
            // would make two findings share one entry.
            get
            {
                return this.GetInt("DSZZ");
            }
            set
            {
                this.SetValue(value, "DSZZ");
            }
        }
        /// <summary>
        /// 多指右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int DSZY
        {
            get
            {
                return this.GetInt("DSZY");
            }
            set
            {
                this.SetValue(value, "DSZY");
            }
        }
        /// <summary>
        /// 叠指左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int DJZZ
        {
            // Keep "DJZZ" distinct from "DSZZ" above and "BJZZ" below.
            get
            {
                return this.GetInt("DJZZ");
            }
            set
            {
                this.SetValue(value, "DJZZ");
            }
        }
        /// <summary>
        /// 叠指右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int DJZY
        {
            get
            {
                return this.GetInt("DJZY");
            }
            set
            {
                this.SetValue(value, "DJZY");
            }
        }
        /// <summary>
        /// 并指左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int BSZZ
        {
            // The keys "BSZZ" and "BJZZ" likewise differ by one letter, as do their right-side
            // partners.
            get
            {
                return this.GetInt("BSZZ");
            }
            set
            {
                this.SetValue(value, "BSZZ");
            }
        }
        /// <summary>
        /// 并指右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int BSZY
        {
            get
            {
                return this.GetInt("BSZY");
            }
            set
            {
                this.SetValue(value, "BSZY");
            }
        }
        /// <summary>
        /// 并趾左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int BJZZ
        {
            get
            {
                return this.GetInt("BJZZ");
            }
            set
            {
                this.SetValue(value, "BJZZ");
            }
        }
        /// <summary>
        /// 并趾右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int BJZY
        {
            get
            {
                return this.GetInt("BJZY");
            }
            set
            {
                this.SetValue(value, "BJZY");
            }
        }
        /// <summary>
        /// 上肢左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int SZZ
        {
            // Starts the two limb pairs ("SZZ"/"SZY", "XZZ"/"XZY"), which follow the same
            // left/right key pattern as the pairs above.
            get
            {
                return this.GetInt("SZZ");
            }
            set
            {
                this.SetValue(value, "SZZ");
            }
        }
        /// <summary>
        /// 上肢右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int SZY
        {
            get
            {
                return this.GetInt("SZY");
            }
            set
            {
                this.SetValue(value, "SZY");
            }
        }
        /// <summary>
        /// 下肢左侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int XZZ
        {
            get
            {
                return this.GetInt("XZZ");
            }
            set
            {
                this.SetValue(value, "XZZ");
            }
        }
        /// <summary>
        /// 下肢右侧
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int XZY
        {
            get
            {
                return this.GetInt("XZY");
            }
            set
            {
                this.SetValue(value, "XZY");
            }
        }
        /// <summary>
        /// 胸腔积液
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int XTXGS
        {
            get
            {
                return this.GetInt("XTXGS");
            }
            set
            {
                this.SetValue(value, "XTXGS");
            }
        }
        /// <summary>
        /// 肺囊肿
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int QPC
        {
            get
            {
                return this.GetInt("QPC");
            }
            set
            {
                this.SetValue(value, "QPC");
            }
        }
        /// <summary>
        /// 肺隔离症
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int FL
        {
            get
            {
                return this.GetInt("FL");
            }
            set
            {
                this.SetValue(value, "FL");
            }
        }
        /// <summary>
        /// 肿瘤生长
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int LTST
        {
            get
            {
                return this.GetInt("LTST");
            }
            set
            {
                this.SetValue(value, "LTST");
            }
        }
        /// <summary>
        /// 水肿
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int TSZHZ
        {
            get
            {
                return this.GetInt("TSZHZ");
            }
            set
            {
                this.SetValue(value, "TSZHZ");
            }
        }
        /// <summary>
        /// 胸腔心管扩张
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int XTXXZB
        {
            // An int flag that has a string companion, XTXXZBLX, stored under a separate key.
            get
            {
                return this.GetInt("XTXXZB");
            }
            set
            {
                this.SetValue(value, "XTXXZB");
            }
        }
        /// <summary>
        /// 胸腔心管扩张类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string XTXXZBLX
        {
            // Read through GetString, not GetInt. Nothing here ties it to XTXXZB, so it can hold
            // text whatever the flag holds, or stay unset while the flag is set.
            get
            {
                return this.GetString("XTXXZBLX");
            }
            set
            {
                this.SetValue(value, "XTXXZBLX");
            }
        }
        /// <summary>
        /// 畸胎瘤
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int QTQX
        {
            // Int flag paired with the string QTQXMS below. The two are independent entries with
            // no consistency check.
            get
            {
                return this.GetInt("QTQX");
            }
            set
            {
                this.SetValue(value, "QTQX");
            }
        }
        /// <summary>
        /// 畸胎瘤描述
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string QTQXMS
        {
            // String entry under the key "QTQXMS". Its setter goes through the same SetValue call
            // the int properties use, with a string argument.
            get
            {
                return this.GetString("QTQXMS");
            }
            set
            {
                this.SetValue(value, "QTQXMS");
            }
        }
        /// <summary>
        /// 腹水
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int FS
        {
            get
            {
                return this.GetInt("FS");
            }
            set
            {
                this.SetValue(value, "FS");
            }
        }
        /// <summary>
        /// 本地个人
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int BDGR
        {
            // Int flag with a string companion, BDGRLX, in the same flag-plus-text arrangement as
            // XTXXZB and QTQX.
            get
            {
                return this.GetInt("BDGR");
            }
            set
            {
                this.SetValue(value, "BDGR");
            }
        }
        /// <summary>
        /// 本地个人类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string BDGRLX
        {
            // Free text stored beside the BDGR flag. Callers decide whether to fill it; the class
            // never clears it when the flag changes.
            get
            {
                return this.GetString("BDGRLX");
            }
            set
            {
                this.SetValue(value, "BDGRLX");
            }
        }
        /// <summary>
        /// 脱门综合征
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int TNB
        {
            // The last int finding. Any new finding added after it needs its own unique key
            // literal, used identically in its getter and setter.
            get
            {
                return this.GetInt("TNB");
            }
            set
            {
                this.SetValue(value, "TNB");
            }
        }
        /// <summary>
        /// Keeps an error text in the same keyed storage as the findings, so it is serialized with
        /// the record. It is written on one line but works like the other keyed string properties.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string RequestError { get { return this.GetString("RequestError"); } set { SetValue(value, "RequestError"); } }
        /// <summary>
        /// Unlike the other public properties here, this one has no JsonProperty attribute. It
        /// reaches JSON only if the serializer's member settings include unmarked public
        /// properties, and it uses GetBool where every other keyed property uses GetInt or
        /// GetString.
        /// </summary>
        public bool HaveSaved { get { return GetBool("HaveSaved"); } set { SetValue(value, "HaveSaved"); } }
    }
}
