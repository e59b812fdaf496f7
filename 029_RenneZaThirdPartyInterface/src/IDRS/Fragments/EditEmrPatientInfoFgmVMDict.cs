/*
 * Builds a view model holding eight code-to-label lookup tables for an editing modal. The
 * constructor parses one embedded JSON literal into a dictionary of dictionaries and hands each
 * inner table to a property setter. Every property reads and writes through the base class's
 * GetValue and SetValue, using a key equal to the property name without its trailing "s".
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// EditEmrPatientInfoFgmVMDict
    /// </summary>
    public class EditEmrPatientInfoFgmVMDict : ModalViewModel
    {
        /// <summary>
        /// Each new instance parses the JSON again, so two instances never share the same
        /// dictionary objects, and a change to one instance's tables does not reach another.
        /// </summary>
        public EditEmrPatientInfoFgmVMDict()
        {
            // Codes stay strings, so leading zeros matter: NATION_CODE holds the key "01", and
            // looking up "1" finds nothing. The literal is a verbatim string, where each doubled
            // quote becomes one quote in the JSON.
            var response = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(@"{""USER_TYPE_CODE"":{""9999999"":""自定义"",""1"":""公民身份证号码"",""2"":""护照"",""3"":""军官证"",""5"":""文职干部证"",""6"":""士兵证"",""7"":""警官证"",""8"":""士官证"",""A"":""居民户口簿"",""B"":""港澳通行证"",""C"":""台湾通行证"",""D"":""临时身份证"",""E"":""外国人居留许可证"",""F"":""临时健康卡"",""G"":""绿卡"",""H"":""自然人社会保障号"",""I"":""外国人就业许可证书"",""J"":""就医报销牌"",""K"":""医保卡"",""L"":""医疗证"",""M"":""医院病历号"",""S"":""驾驶证号"",""Z"":""全科号""},""GENDER_CODE"":{""1"":""男性"",""2"":""女性"",""9"":""未知""},""ID_CARD_TYPE_CODE"":{""9999999"":""自定义"",""1"":""公民身份证号码"",""2"":""护照"",""3"":""军官证"",""5"":""文职干部证"",""6"":""士兵证"",""7"":""警官证"",""8"":""士官证"",""A"":""居民户口簿"",""B"":""港澳通行证"",""C"":""台湾通行证"",""D"":""临时身份证"",""E"":""外国人居留许可证"",""F"":""临时健康卡"",""G"":""绿卡"",""H"":""自然人社会保障号"",""I"":""外国人就业许可证书"",""J"":""就医报销牌"",""K"":""医保卡"",""L"":""医疗证"",""M"":""医院病历号"",""S"":""驾驶证号"",""Z"":""全科号""},""NATION_CODE"":{""01"":""汉族"",""02"":""蒙古族"",""03"":""回族"",""04"":""藏族"",""05"":""维吾尔族"",""06"":""苗族"",""07"":""彝族"",""08"":""壮族"",""09"":""布依族"",""10"":""朝鲜族"",""11"":""满族"",""12"":""侗族"",""13"":""瑶族"",""14"":""白族"",""15"":""土家族"",""16"":""哈尼族"",""17"":""哈萨克族"",""18"":""傣族"",""19"":""黎族"",""20"":""傈僳族"",""21"":""佤族"",""22"":""畲族"",""23"":""高山族"",""24"":""拉祜族"",""25"":""水族"",""26"":""东乡族"",""27"":""纳西族"",""28"":""景颇族"",""29"":""柯尔克孜族"",""30"":""土族"",""31"":""达翰尔族"",""32"":""仫佬族"",""33"":""羌族"",""34"":""布朗族"",""35"":""撒拉族"",""36"":""毛南族"",""37"":""仡佬族"",""38"":""锡伯族"",""39"":""阿昌族"",""40"":""普米族"",""41"":""塔吉克族"",""42"":""怒族"",""43"":""乌孜别克族"",""44"":""俄罗斯族"",""45"":""鄂温克族"",""46"":""德昂族"",""47"":""保安族"",""48"":""裕固族"",""49"":""京族"",""50"":""塔塔尔族"",""51"":""独龙族"",""52"":""鄂伦春族"",""53"":""赫哲族"",""54"":""门巴族"",""55"":""珞巴族"",""56"":""基诺族"",""57"":""其他"",""98"":""外国血统中国籍人士""},""MARITAL_STATUS_CODE"":{""9999999"":""自定义"",""10"":""未说明的婚姻状况"",""11"":""未婚"",""12"":""已婚"",""30"":""丧偶"",""40"":""离婚"",""90"":""其他"",""91"":""已登记结婚（有配偶）"",""92"":""事实婚姻（有配偶）"",""93"":""同居"",""94"":""分居"",""95"":""有配偶-起诉离婚中""},""NULTITUDE_TYPE_CODE"":{""9999999"":""自定义"",""100"":""群众"",""101"":""中共党员"",""102"":""中共预备党员"",""103"":""共青团员"",""104"":""民革会员"",""105"":""民盟盟员"",""106"":""民建会员"",""107"":""民进会员"",""108"":""农工党党员"",""109"":""致公党党员"",""110"":""九三学社社员"",""111"":""台盟盟员""},""NATIONALITY_CODE"":{""156"":""中华人民共和国""},""EDUCATION_CODE"":{""10"":""研究生及以上"",""20"":""大学本科"",""30"":""大学专科和专科学校"",""40"":""中等专业学校或中等技术学校"",""41"":""技工学校"",""50"":""职业高中"",""60"":""普通高级中学"",""70"":""初级中学"",""80"":""小学"",""90"":""其他"",""93"":""扫盲班"",""94"":""文盲或半文盲""}}");
            // Indexing the outer dictionary throws KeyNotFoundException if a top-level name is
            // missing from the JSON. Renaming a key in the literal without renaming it here
            // therefore breaks construction.
            USER_TYPE_CODEs = response["USER_TYPE_CODE"];
            GENDER_CODEs = response["GENDER_CODE"];
            // In the literal, ID_CARD_TYPE_CODE has the same entries as USER_TYPE_CODE. It is
            // still parsed into a separate dictionary, so editing one table leaves the other
            // unchanged.
            ID_CARD_TYPE_CODEs = response["ID_CARD_TYPE_CODE"];
            NATION_CODEs = response["NATION_CODE"];
            MARITAL_STATUS_CODEs = response["MARITAL_STATUS_CODE"];
            NULTITUDE_TYPE_CODEs = response["NULTITUDE_TYPE_CODE"];
            NATIONALITY_CODEs = response["NATIONALITY_CODE"];
            EDUCATION_CODEs = response["EDUCATION_CODE"];
        }

        /// <summary>
        /// 证件类型
        /// </summary>
        public Dictionary<string, string> USER_TYPE_CODEs
        {
            // The cast throws InvalidCastException if the value stored under this key is not a
            // Dictionary<string, string>. A null value passes through as null.
            get => (Dictionary<string, string>)GetValue("USER_TYPE_CODE");
            set => SetValue(value, "USER_TYPE_CODE");
        }

        /// <summary>
        /// This property, like the others, uses the JSON name as its storage key, which keeps the
        /// constructor's assignment and the stored entry aligned.
        /// </summary>
        public Dictionary<string, string> GENDER_CODEs
        {
            get => (Dictionary<string, string>)GetValue("GENDER_CODE");
            set => SetValue(value, "GENDER_CODE");
        }

        public Dictionary<string, string> ID_CARD_TYPE_CODEs
        {
            get => (Dictionary<string, string>)GetValue("ID_CARD_TYPE_CODE");
            set => SetValue(value, "ID_CARD_TYPE_CODE");
        }

        public Dictionary<string, string> NATION_CODEs
        {
            get => (Dictionary<string, string>)GetValue("NATION_CODE");
            set => SetValue(value, "NATION_CODE");
        }

        public Dictionary<string, string> MARITAL_STATUS_CODEs
        {
            get => (Dictionary<string, string>)GetValue("MARITAL_STATUS_CODE");
            set => SetValue(value, "MARITAL_STATUS_CODE");
        }

        /// <summary>
        /// The storage key must match the literal's "NULTITUDE_TYPE_CODE" spelling exactly.
        /// </summary>
        public Dictionary<string, string> NULTITUDE_TYPE_CODEs
        {
            get => (Dictionary<string, string>)GetValue("NULTITUDE_TYPE_CODE");
            set => SetValue(value, "NULTITUDE_TYPE_CODE");
        }

        public Dictionary<string, string> NATIONALITY_CODEs
        {
            get => (Dictionary<string, string>)GetValue("NATIONALITY_CODE");
            set => SetValue(value, "NATIONALITY_CODE");
        }

        /// <summary>
        /// The last of the eight tables, filled from EDUCATION_CODE at the end of the constructor.
        /// </summary>
        public Dictionary<string, string> EDUCATION_CODEs
        {
            get => (Dictionary<string, string>)GetValue("EDUCATION_CODE");
            set => SetValue(value, "EDUCATION_CODE");
        }
    }
}
