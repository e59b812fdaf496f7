using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinDict
    {
        /// <summary>
        /// Numeric call error code to message.
        /// </summary>
        public static readonly Dictionary<int, string> CallErrors;

        /// <summary>
        /// Keyed by dictionary category; each inner map pairs code with description.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> DICT;
    }
}
