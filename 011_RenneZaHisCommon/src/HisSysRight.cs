/*
 * Holds the numeric permission identifiers as public static read-only long fields on one class, so
 * other code can refer to a right by field name instead of repeating the number. Each field's
 * value equals the digits in its name. The class has no behaviour, state or call order beyond
 * reading these values.
 */
namespace RenneZa.His.Common
{
    /// <summary>
    /// RIS权限
    /// </summary>
    public class HisSysRight
    {
        /// <summary>
        /// Every value here is larger than the largest int, so the fields must stay long, and a
        /// cast to int would overflow. Because they are static readonly rather than const, they
        /// cannot be used as switch case labels.
        /// </summary>
        public static readonly long SYS_Right_5000000001=5000000001;
        public static readonly long SYS_Right_5000000002=5000000002;
        public static readonly long SYS_Right_5000000003=5000000003;
        public static readonly long SYS_Right_5000000004=5000000004;
        public static readonly long SYS_Right_5000000005=5000000005;
        public static readonly long SYS_Right_5000000006=5000000006;
        public static readonly long SYS_Right_5000000007=5000000007;
        public static readonly long SYS_Right_5000000008=5000000008;
        public static readonly long SYS_Right_5000000009=5000000009;
        public static readonly long SYS_Right_5000000010 = 5000000010;
        public static readonly long SYS_Right_5000000011 = 5000000011;
        public static readonly long SYS_Right_5000000012 = 5000000012;
        public static readonly long SYS_Right_5000000013 = 5000000013;
        public static readonly long SYS_Right_5000000014 = 5000000014;
        public static readonly long SYS_Right_5000000015 = 5000000015;
        public static readonly long SYS_Right_5000000016 = 5000000016;
        public static readonly long SYS_Right_5000000017 = 5000000017;
        public static readonly long SYS_Right_5000000018 = 5000000018;
        public static readonly long SYS_Right_5000000019 = 5000000019;
        public static readonly long SYS_Right_5000000020 = 5000000020;
        public static readonly long SYS_Right_5000000021 = 5000000021;
        public static readonly long SYS_Right_5000000022 = 5000000022;
        /// <summary>
        /// The second series in this class starts at 8000000012 and jumps from 19 to 21, so a
        /// lookup by id finds only the values listed here.
        /// </summary>
        public static readonly long SYS_Right_8000000012 = 8000000012;
        public static readonly long SYS_Right_8000000013 = 8000000013;
        public static readonly long SYS_Right_8000000014 = 8000000014;
        public static readonly long SYS_Right_8000000015 = 8000000015;
        public static readonly long SYS_Right_8000000016 = 8000000016;
        public static readonly long SYS_Right_8000000017 = 8000000017;
        public static readonly long SYS_Right_8000000018 = 8000000018;
        public static readonly long SYS_Right_8000000019 = 8000000019;
        public static readonly long SYS_Right_8000000021 = 8000000021;
    }
}
