/*
 * Holds the numeric ids of system parameters as static readonly int fields. It also holds string
 * keys for fields inside the JSON values of some of those parameters, a default for one parameter,
 * and the value that marks a switch as on. The class has no methods and no instance state. Every
 * member is static and set from a literal, so the values are fixed once the type initializer runs,
 * and callers need no set-up or call order. Most ids follow the pattern SYS_PA_n = n with n from
 * 100001 upward; four SUPER_ fields use -1 to -4, and SYS_MZGH_102 uses 102. The System namespace
 * is imported for the Obsolete attribute used on one field.
 */
using System;

namespace RenneZa.His.Common
{
    /// <summary>
    /// This is a plain public class rather than a static one, so it can still be instantiated or
    /// inherited, but an instance carries no data of its own because every member is static.
    /// Callers read the values through the type name, as in HisSysParam.SYS_PA_100001.
    /// </summary>
    public class HisSysParam
    {
        /// <summary>
        /// The four SUPER_ ids run from -1 down to -4, so none of them can coincide with a SYS_PA
        /// id, which are all 100001 or higher, or with SYS_MZGH_102. These fields are static
        /// readonly and not const, so they cannot serve as case labels in a switch. A caller has to
        /// compare them with if statements or use them as keys of a lookup table.
        /// </summary>
        public static readonly int SUPER_SYS_PA_1 = -1;
        public static readonly int SUPER_SYS_PA_2 = -2;
        public static readonly int SUPER_SYS_PA_3 = -3;
        public static readonly int SUPER_SYS_PA_4 = -4;
        /// <summary>
        /// Each SYS_PA field holds exactly the number in its name, so SYS_PA_100001 is 100001 and
        /// SYS_PA_100250 is 100250. A new parameter keeps this rule by using the same digits in the
        /// suffix and the value. As static readonly fields, their values are read from this
        /// assembly at run time. A changed value therefore reaches callers in other assemblies
        /// without rebuilding them, unlike the const keys further down.
        /// </summary>
        public static readonly int SYS_PA_100001 = 100001;
        public static readonly int SYS_PA_100002 = 100002;
        public static readonly int SYS_PA_100003 = 100003;
        public static readonly int SYS_PA_100004 = 100004;
        public static readonly int SYS_PA_100005 = 100005;
        public static readonly int SYS_PA_100006 = 100006;
        public static readonly int SYS_PA_100007 = 100007;
        public static readonly int SYS_PA_100008 = 100008;
        public static readonly int SYS_PA_100009 = 100009;
        public static readonly int SYS_PA_100010 = 100010;
        public static readonly int SYS_PA_100011 = 100011;
        public static readonly int SYS_PA_100012 = 100012;
        public static readonly int SYS_PA_100013 = 100013;
        public static readonly int SYS_PA_100014 = 100014;
        public static readonly int SYS_PA_100015 = 100015;
        public static readonly int SYS_PA_100016 = 100016;
        public static readonly int SYS_PA_100017 = 100017;
        public static readonly int SYS_PA_100018 = 100018;
        public static readonly int SYS_PA_100019 = 100019;
        public static readonly int SYS_PA_100020 = 100020;
        public static readonly int SYS_PA_100021 = 100021;
        public static readonly int SYS_PA_100022 = 100022;
        public static readonly int SYS_PA_100023 = 100023;
        public static readonly int SYS_PA_100024 = 100024;
        public static readonly int SYS_PA_100025 = 100025;
        public static readonly int SYS_PA_100026 = 100026;
        public static readonly int SYS_PA_100027 = 100027;
        public static readonly int SYS_PA_100028 = 100028;
        public static readonly int SYS_PA_100029 = 100029;
        public static readonly int SYS_PA_100030 = 100030;
        public static readonly int SYS_PA_100031 = 100031;
        public static readonly int SYS_PA_100032 = 100032;
        public static readonly int SYS_PA_100033 = 100033;
        public static readonly int SYS_PA_100034 = 100034;
        public static readonly int SYS_PA_100035 = 100035;
        public static readonly int SYS_PA_100036 = 100036;
        public static readonly int SYS_PA_100037 = 100037;
        public static readonly int SYS_PA_100038 = 100038;
        public static readonly int SYS_PA_100039 = 100039;
        public static readonly int SYS_PA_100040 = 100040;
        public static readonly int SYS_PA_100041 = 100041;
        public static readonly int SYS_PA_100042 = 100042;
        public static readonly int SYS_PA_100043 = 100043;
        public static readonly int SYS_PA_100044 = 100044;
        public static readonly int SYS_PA_100045 = 100045;
        public static readonly int SYS_PA_100046 = 100046;
        public static readonly int SYS_PA_100047 = 100047;
        public static readonly int SYS_PA_100048 = 100048;
        public static readonly int SYS_PA_100049 = 100049;
        public static readonly int SYS_PA_100050 = 100050;
        public static readonly int SYS_PA_100051 = 100051;
        public static readonly int SYS_PA_100052 = 100052;
        public static readonly int SYS_PA_100053 = 100053;
        public static readonly int SYS_PA_100054 = 100054;
        public static readonly int SYS_PA_100055 = 100055;
        public static readonly int SYS_PA_100056 = 100056;
        public static readonly int SYS_PA_100057 = 100057;
        public static readonly int SYS_PA_100058 = 100058;
        public static readonly int SYS_PA_100059 = 100059;
        public static readonly int SYS_PA_100060 = 100060;
        public static readonly int SYS_PA_100061 = 100061;
        public static readonly int SYS_PA_100062 = 100062;
        public static readonly int SYS_PA_100063 = 100063;
        public static readonly int SYS_PA_100064 = 100064;
        public static readonly int SYS_PA_100065 = 100065;
        public static readonly int SYS_PA_100066 = 100066;
        public static readonly int SYS_PA_100067 = 100067;
        public static readonly int SYS_PA_100068 = 100068;
        /// <summary>
        /// SYS_PA_100069 is one of the two parameters whose values a PACS apply request carries
        /// under the names SysParams and JuhuaSysPars, declared near the end of this class.
        /// </summary>
        public static readonly int SYS_PA_100069 = 100069;
        public static readonly int SYS_PA_100070 = 100070;
        public static readonly int SYS_PA_100071 = 100071;
        public static readonly int SYS_PA_100072 = 100072;
        public static readonly int SYS_PA_100073 = 100073;
        public static readonly int SYS_PA_100074 = 100074;
        public static readonly int SYS_PA_100075 = 100075;
        public static readonly int SYS_PA_100076 = 100076;
        public static readonly int SYS_PA_100077 = 100077;
        public static readonly int SYS_PA_100078 = 100078;
        public static readonly int SYS_PA_100079 = 100079;
        public static readonly int SYS_PA_100080 = 100080;
        public static readonly int SYS_PA_100081 = 100081;
        public static readonly int SYS_PA_100082 = 100082;
        public static readonly int SYS_PA_100083 = 100083;
        public static readonly int SYS_PA_100084 = 100084;
        public static readonly int SYS_PA_100085 = 100085;
        public static readonly int SYS_PA_100086 = 100086;
        public static readonly int SYS_PA_100087 = 100087;
        public static readonly int SYS_PA_100088 = 100088;
        public static readonly int SYS_PA_100089 = 100089;
        public static readonly int SYS_PA_100090 = 100090;
        public static readonly int SYS_PA_100091 = 100091;
        public static readonly int SYS_PA_100092 = 100092;
        public static readonly int SYS_PA_100093 = 100093;
        public static readonly int SYS_PA_100094 = 100094;
        public static readonly int SYS_PA_100095 = 100095;
        public static readonly int SYS_PA_100096 = 100096;
        public static readonly int SYS_PA_100097 = 100097;
        public static readonly int SYS_PA_100098 = 100098;
        public static readonly int SYS_PA_100099 = 100099;
        public static readonly int SYS_PA_100100 = 100100;
        public static readonly int SYS_PA_100101 = 100101;
        public static readonly int SYS_PA_100102 = 100102;
        public static readonly int SYS_PA_100103 = 100103;
        /// <summary>
        /// SYS_PA_100104 is the only id here that has a default value declared beside it,
        /// VALUE_100104Default. That default is the string "3", not an int, so code that needs it
        /// as a number has to parse it.
        /// </summary>
        public static readonly int SYS_PA_100104 = 100104;
        /// <summary>
        /// SYS_PA_100104 的默认值：挂号地址列表的地址级别 (FindAddressByLevel's own fallback level)
        /// </summary>
        public static readonly string VALUE_100104Default = "3";
        /// <summary>
        /// 门诊挂号参数102：各病人类型的民政类型 ("brlx:json;brlx:json"); the number is the field's suffix, as in the other names
        /// </summary>
        public static readonly int SYS_MZGH_102 = 102;
        /// <summary>
        /// The SYS_PA run resumes at 100105 after the two fields inserted above. Declaration order
        /// has no effect on any value here, because each field is set from its own literal and
        /// never from a neighbour.
        /// </summary>
        public static readonly int SYS_PA_100105 = 100105;
        public static readonly int SYS_PA_100106 = 100106;
        public static readonly int SYS_PA_100107 = 100107;
        public static readonly int SYS_PA_100108 = 100108;
        public static readonly int SYS_PA_100109 = 100109;
        public static readonly int SYS_PA_100110 = 100110;
        public static readonly int SYS_PA_100111 = 100111;
        public static readonly int SYS_PA_100112 = 100112;
        public static readonly int SYS_PA_100113 = 100113;
        public static readonly int SYS_PA_100114 = 100114;
        public static readonly int SYS_PA_100115 = 100115;
        public static readonly int SYS_PA_100116 = 100116;
        public static readonly int SYS_PA_100117 = 100117;
        public static readonly int SYS_PA_100118 = 100118;
        public static readonly int SYS_PA_100119 = 100119;
        public static readonly int SYS_PA_100120 = 100120;
        public static readonly int SYS_PA_100121 = 100121;
        public static readonly int SYS_PA_100122 = 100122;
        public static readonly int SYS_PA_100123 = 100123;
        public static readonly int SYS_PA_100124 = 100124;
        public static readonly int SYS_PA_100125 = 100125;
        public static readonly int SYS_PA_100126 = 100126;
        public static readonly int SYS_PA_100127 = 100127;
        public static readonly int SYS_PA_100128 = 100128;
        public static readonly int SYS_PA_100129 = 100129;
        public static readonly int SYS_PA_100130 = 100130;
        public static readonly int SYS_PA_100131 = 100131;
        public static readonly int SYS_PA_100132 = 100132;
        public static readonly int SYS_PA_100133 = 100133;
        public static readonly int SYS_PA_100134 = 100134;
        public static readonly int SYS_PA_100135 = 100135;
        public static readonly int SYS_PA_100136 = 100136;
        public static readonly int SYS_PA_100137 = 100137;
        public static readonly int SYS_PA_100138 = 100138;
        public static readonly int SYS_PA_100139 = 100139;
        public static readonly int SYS_PA_100140 = 100140;
        public static readonly int SYS_PA_100141 = 100141;
        public static readonly int SYS_PA_100142 = 100142;
        public static readonly int SYS_PA_100143 = 100143;
        public static readonly int SYS_PA_100144 = 100144;
        public static readonly int SYS_PA_100145 = 100145;
        public static readonly int SYS_PA_100146 = 100146;
        public static readonly int SYS_PA_100147 = 100147;
        public static readonly int SYS_PA_100148 = 100148;
        public static readonly int SYS_PA_100149 = 100149;
        public static readonly int SYS_PA_100150 = 100150;
        public static readonly int SYS_PA_100151 = 100151;
        public static readonly int SYS_PA_100152 = 100152;
        public static readonly int SYS_PA_100153 = 100153;
        public static readonly int SYS_PA_100154 = 100154;
        /// <summary>
        /// The run jumps from 100154 to 100162, so ids 100155 through 100161 have no named field in
        /// this class. Code that uses one of those numbers has to write the bare integer.
        /// </summary>
        public static readonly int SYS_PA_100162 = 100162;
        public static readonly int SYS_PA_100163 = 100163;
        public static readonly int SYS_PA_100164 = 100164;
        public static readonly int SYS_PA_100165 = 100165;
        public static readonly int SYS_PA_100166 = 100166;
        public static readonly int SYS_PA_100167 = 100167;
        public static readonly int SYS_PA_100168 = 100168;
        public static readonly int SYS_PA_100169 = 100169;
        public static readonly int SYS_PA_100170 = 100170;
        public static readonly int SYS_PA_100171 = 100171;
        public static readonly int SYS_PA_100172 = 100172;
        public static readonly int SYS_PA_100173 = 100173;
        public static readonly int SYS_PA_100174 = 100174;
        public static readonly int SYS_PA_100175 = 100175;
        public static readonly int SYS_PA_100176 = 100176;
        public static readonly int SYS_PA_100177 = 100177;
        public static readonly int SYS_PA_100178 = 100178;
        public static readonly int SYS_PA_100179 = 100179;
        public static readonly int SYS_PA_100180 = 100180;
        public static readonly int SYS_PA_100181 = 100181;
        public static readonly int SYS_PA_100182 = 100182;
        /// <summary>
        /// Id 100183 is skipped between 100182 and 100184, and the sequence goes on without a field
        /// for it.
        /// </summary>
        public static readonly int SYS_PA_100184 = 100184;
        public static readonly int SYS_PA_100185 = 100185;
        public static readonly int SYS_PA_100186 = 100186;
        public static readonly int SYS_PA_100187 = 100187;
        public static readonly int SYS_PA_100188 = 100188;
        public static readonly int SYS_PA_100189 = 100189;
        public static readonly int SYS_PA_100190 = 100190;
        public static readonly int SYS_PA_100191 = 100191;
        public static readonly int SYS_PA_100192 = 100192;
        /// <summary>
        /// Id 100193 is skipped here, the same way 100183 is skipped above.
        /// </summary>
        public static readonly int SYS_PA_100194 = 100194;
        public static readonly int SYS_PA_100195 = 100195;
        /// <summary>
        /// The Obsolete attribute makes the compiler warn at every use of SYS_PA_100196 and show
        /// the attached message, which says that ticking the option in the interface is enough. The
        /// attribute's error flag is not set, so such uses still compile. The field keeps its value
        /// 100196 at run time.
        /// </summary>
        [Obsolete("界面勾选就行了")]
        public static readonly int SYS_PA_100196 = 100196;
        public static readonly int SYS_PA_100197 = 100197;
        public static readonly int SYS_PA_100198 = 100198;
        public static readonly int SYS_PA_100199 = 100199;
        public static readonly int SYS_PA_100200 = 100200;
        public static readonly int SYS_PA_100201 = 100201;
        public static readonly int SYS_PA_100202 = 100202;
        public static readonly int SYS_PA_100203 = 100203;
        public static readonly int SYS_PA_100204 = 100204;
        public static readonly int SYS_PA_100205 = 100205;
        public static readonly int SYS_PA_100206 = 100206;
        public static readonly int SYS_PA_100207 = 100207;
        public static readonly int SYS_PA_100208 = 100208;
        public static readonly int SYS_PA_100209 = 100209;
        public static readonly int SYS_PA_100210 = 100210;
        public static readonly int SYS_PA_100211 = 100211;
        public static readonly int SYS_PA_100212 = 100212;
        public static readonly int SYS_PA_100213 = 100213;
        public static readonly int SYS_PA_100214 = 100214;
        public static readonly int SYS_PA_100215 = 100215;
        public static readonly int SYS_PA_100216 = 100216;
        public static readonly int SYS_PA_100217 = 100217;
        public static readonly int SYS_PA_100218 = 100218;
        public static readonly int SYS_PA_100219 = 100219;
        public static readonly int SYS_PA_100220 = 100220;
        public static readonly int SYS_PA_100221 = 100221;
        public static readonly int SYS_PA_100222 = 100222;
        public static readonly int SYS_PA_100223 = 100223;
        /// <summary>
        /// Id 100224 is skipped, so the run goes straight from 100223 to 100225.
        /// </summary>
        public static readonly int SYS_PA_100225 = 100225;
        public static readonly int SYS_PA_100226 = 100226;
        public static readonly int SYS_PA_100227 = 100227;
        public static readonly int SYS_PA_100228 = 100228;
        public static readonly int SYS_PA_100229 = 100229;
        public static readonly int SYS_PA_100230 = 100230;
        public static readonly int SYS_PA_100231 = 100231;
        public static readonly int SYS_PA_100232 = 100232;
        public static readonly int SYS_PA_100233 = 100233;
        public static readonly int SYS_PA_100234 = 100234;
        public static readonly int SYS_PA_100235 = 100235;
        public static readonly int SYS_PA_100236 = 100236;
        public static readonly int SYS_PA_100237 = 100237;
        public static readonly int SYS_PA_100238 = 100238;
        public static readonly int SYS_PA_100239 = 100239;
        /// <summary>
        /// Id 100240 is skipped here, and 100243 and 100246 are skipped in the next few lines.
        /// SYS_PA_100241 is the other parameter carried in a PACS apply request under the names
        /// SysParams and JuhuaSysPars.
        /// </summary>
        public static readonly int SYS_PA_100241 = 100241;
        public static readonly int SYS_PA_100242 = 100242;
        public static readonly int SYS_PA_100244 = 100244;
        public static readonly int SYS_PA_100245 = 100245;
        public static readonly int SYS_PA_100247 = 100247;
        public static readonly int SYS_PA_100248 = 100248;
        public static readonly int SYS_PA_100249 = 100249;
        public static readonly int SYS_PA_100250 = 100250;
        public static readonly int SYS_PA_100251 = 100251;
        public static readonly int SYS_PA_100252 = 100252;
        public static readonly int SYS_PA_100253 = 100253;
        public static readonly int SYS_PA_100254 = 100254;
        public static readonly int SYS_PA_100255 = 100255;
        /// <summary>
        /// The value of SYS_PA_100252 is JSON. Its field names are the const strings from
        /// YB_HOSPITAL_CODE to CASE_HOME_UPLOAD_ADDRESS near the end of this class, so a reader of
        /// this parameter looks those keys up in the parsed object.
        /// </summary>
        public static readonly int SYS_PA_100256 = 100256;
        public static readonly int SYS_PA_100257 = 100257;
        public static readonly int SYS_PA_100258 = 100258;
        public static readonly int SYS_PA_100259 = 100259;
        public static readonly int SYS_PA_100260 = 100260;
        public static readonly int SYS_PA_100261 = 100261;
        public static readonly int SYS_PA_100262 = 100262;
        public static readonly int SYS_PA_100263 = 100263;
        public static readonly int SYS_PA_100264 = 100264;
        public static readonly int SYS_PA_100265 = 100265;
        public static readonly int SYS_PA_100266 = 100266;
        public static readonly int SYS_PA_100267 = 100267;
        public static readonly int SYS_PA_100268 = 100268;
        public static readonly int SYS_PA_100269 = 100269;
        public static readonly int SYS_PA_100270 = 100270;
        public static readonly int SYS_PA_100271 = 100271;
        public static readonly int SYS_PA_100272 = 100272;
        public static readonly int SYS_PA_100273 = 100273;
        public static readonly int SYS_PA_100274 = 100274;
        public static readonly int SYS_PA_100275 = 100275;
        public static readonly int SYS_PA_100276 = 100276;
        public static readonly int SYS_PA_100277 = 100277;
        public static readonly int SYS_PA_100278 = 100278;
        public static readonly int SYS_PA_100279 = 100279;
        public static readonly int SYS_PA_100280 = 100280;
        public static readonly int SYS_PA_100281 = 100281;
        public static readonly int SYS_PA_100282 = 100282;
        public static readonly int SYS_PA_100283 = 100283;
        public static readonly int SYS_PA_100284 = 100284;
        public static readonly int SYS_PA_100285 = 100285;
        public static readonly int SYS_PA_100286 = 100286;
        public static readonly int SYS_PA_100287 = 100287;
        public static readonly int SYS_PA_100288 = 100288;
        public static readonly int SYS_PA_100289 = 100289;
        public static readonly int SYS_PA_100290 = 100290;
        public static readonly int SYS_PA_100291 = 100291;
        public static readonly int SYS_PA_100292 = 100292;
        public static readonly int SYS_PA_100293 = 100293;
        public static readonly int SYS_PA_100294 = 100294;
        public static readonly int SYS_PA_100295 = 100295;
        public static readonly int SYS_PA_100296 = 100296;
        public static readonly int SYS_PA_100297 = 100297;
        public static readonly int SYS_PA_100298 = 100298;
        public static readonly int SYS_PA_100299 = 100299;
        public static readonly int SYS_PA_100300 = 100300;
        public static readonly int SYS_PA_100301 = 100301;
        public static readonly int SYS_PA_100302 = 100302;
        public static readonly int SYS_PA_100303 = 100303;
        public static readonly int SYS_PA_100304 = 100304;
        public static readonly int SYS_PA_100305 = 100305;
        public static readonly int SYS_PA_100306 = 100306;
        public static readonly int SYS_PA_100307 = 100307;
        public static readonly int SYS_PA_100308 = 100308;
        public static readonly int SYS_PA_100309 = 100309;
        public static readonly int SYS_PA_100310 = 100310;
        public static readonly int SYS_PA_100311 = 100311;
        public static readonly int SYS_PA_100312 = 100312;
        public static readonly int SYS_PA_100313 = 100313;
        public static readonly int SYS_PA_100314 = 100314;
        public static readonly int SYS_PA_100315 = 100315;
        public static readonly int SYS_PA_100316 = 100316;
        public static readonly int SYS_PA_100317 = 100317;
        public static readonly int SYS_PA_100318 = 100318;
        public static readonly int SYS_PA_100319 = 100319;
        public static readonly int SYS_PA_100320 = 100320;
        public static readonly int SYS_PA_100321 = 100321;
        public static readonly int SYS_PA_100322 = 100322;
        public static readonly int SYS_PA_100323 = 100323;
        public static readonly int SYS_PA_100324 = 100324;
        public static readonly int SYS_PA_100325 = 100325;
        public static readonly int SYS_PA_100326 = 100326;
        public static readonly int SYS_PA_100327 = 100327;
        public static readonly int SYS_PA_100328 = 100328;
        public static readonly int SYS_PA_100329 = 100329;
        /// <summary>
        /// Id 100330 is skipped between 100329 and 100331.
        /// </summary>
        public static readonly int SYS_PA_100331 = 100331;
        public static readonly int SYS_PA_100332 = 100332;
        public static readonly int SYS_PA_100333 = 100333;
        public static readonly int SYS_PA_100334 = 100334;
        public static readonly int SYS_PA_100335 = 100335;
        public static readonly int SYS_PA_100336 = 100336;
        public static readonly int SYS_PA_100337 = 100337;
        public static readonly int SYS_PA_100338 = 100338;
        public static readonly int SYS_PA_100339 = 100339;
        /// <summary>
        /// Id 100340 is skipped between 100339 and 100341.
        /// </summary>
        public static readonly int SYS_PA_100341 = 100341;
        public static readonly int SYS_PA_100342 = 100342;
        public static readonly int SYS_PA_100343 = 100343;
        public static readonly int SYS_PA_100344 = 100344;
        public static readonly int SYS_PA_100345 = 100345;
        public static readonly int SYS_PA_100346 = 100346;
        public static readonly int SYS_PA_100347 = 100347;
        public static readonly int SYS_PA_100348 = 100348;
        public static readonly int SYS_PA_100349 = 100349;
        public static readonly int SYS_PA_100350 = 100350;
        public static readonly int SYS_PA_100351 = 100351;
        public static readonly int SYS_PA_100352 = 100352;
        public static readonly int SYS_PA_100353 = 100353;
        public static readonly int SYS_PA_100354 = 100354;
        public static readonly int SYS_PA_100355 = 100355;
        public static readonly int SYS_PA_100356 = 100356;
        /// <summary>
        /// The value of SYS_PA_100353 is JSON whose keys are the strings in XX_SYS_PA, KOU_JING_KEY
        /// and KOU_JING_VAL, declared further down.
        /// </summary>
        public static readonly int SYS_PA_100357 = 100357;
        public static readonly int SYS_PA_100358 = 100358;
        /// <summary>
        /// Id 100359 is skipped between 100358 and 100360.
        /// </summary>
        public static readonly int SYS_PA_100360 = 100360;
        public static readonly int SYS_PA_100361 = 100361;
        public static readonly int SYS_PA_100362 = 100362;
        public static readonly int SYS_PA_100363 = 100363;
        public static readonly int SYS_PA_100364 = 100364;
        public static readonly int SYS_PA_100365 = 100365;
        public static readonly int SYS_PA_100366 = 100366;
        public static readonly int SYS_PA_100367 = 100367;
        public static readonly int SYS_PA_100368 = 100368;
        /// <summary>
        /// Id 100369 is skipped between 100368 and 100370.
        /// </summary>
        public static readonly int SYS_PA_100370 = 100370;
        public static readonly int SYS_PA_100371 = 100371;
        /// <summary>
        /// SYS_PA_100413 stands apart from the rest. After 100371 the next id declared is 100413,
        /// so ids 100372 through 100412 have no field in this class.
        /// </summary>
        public static readonly int SYS_PA_100413 = 100413;

        /// <summary>
        /// 病案首页上传设置 (the JSON of SYS_PA_100252) 的字段名
        /// </summary>
        public const string YB_HOSPITAL_CODE = "YB_HOSPITAL_CODE";
        /// <summary>
        /// Unlike the ids, these keys are const. Their text is copied into each calling assembly at
        /// compile time, so a changed value only takes effect in callers that are rebuilt; the rest
        /// keep looking up the old key. Each value equals its own identifier, so
        /// CASE_HOME_YL_SERVICE holds "CASE_HOME_YL_SERVICE", and the key in the JSON reads the
        /// same as the name in code.
        /// </summary>
        public const string CASE_HOME_YL_SERVICE = "CASE_HOME_YL_SERVICE";
        public const string CASE_HOME_UPLOAD_YL_ADDRESS = "CASE_HOME_UPLOAD_YL_ADDRESS";
        public const string CASE_HOME_UPLOAD_YL_FUNC = "CASE_HOME_UPLOAD_YL_FUNC";
        /// <summary>
        /// CASE_HOME_UPLOAD_ADDRESS differs from CASE_HOME_UPLOAD_YL_ADDRESS only by the YL part.
        /// These are two separate keys in the same JSON object, so using one in place of the other
        /// returns the other entry's address.
        /// </summary>
        public const string CASE_HOME_UPLOAD_ADDRESS = "CASE_HOME_UPLOAD_ADDRESS";

        /// <summary>
        /// 首页导出设置 (the JSON of SYS_PA_100353) 的字段名: hospital name, health-commission id, institution id
        /// </summary>
        public static readonly string XX_SYS_PA = "HospName";
        /// <summary>
        /// Unlike the const keys above, these three are static readonly, and their values do not
        /// match their identifiers. XX_SYS_PA holds "HospName", KOU_JING_KEY holds "wjwId" and
        /// KOU_JING_VAL holds "YLJGID". A lookup in the JSON must use these values, because the
        /// identifier text never appears in the data.
        /// </summary>
        public static readonly string KOU_JING_KEY = "wjwId";
        /// <summary>
        /// The casing differs between keys: "wjwId" is mixed case while "YLJGID" is all capitals.
        /// Wherever the JSON is matched case-sensitively, the stored keys must use exactly this
        /// spelling.
        /// </summary>
        public static readonly string KOU_JING_VAL = "YLJGID";

        /// <summary>
        /// Names under which a PACS apply request carries the values of SYS_PA_100069 and SYS_PA_100241.
        /// </summary>
        public static readonly string SysParams = "SysParams";
        /// <summary>
        /// JuhuaSysPars, like SysParams above it, holds the same text as its own identifier. The
        /// two request entries are therefore told apart only by these exact strings. The switch
        /// value declared below is the string "1", not an int or a bool, so any check against it is
        /// a text comparison, and "01" or " 1" would not be equal to it.
        /// </summary>
        public static readonly string JuhuaSysPars = "JuhuaSysPars";

        /// <summary>
        /// The value a switch parameter holds when it is on (HisModule.HaveHisParam's default).
        /// </summary>
        public static readonly string IS_USEING_PARAM_VALUE = "1";
    }
}
