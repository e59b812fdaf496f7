using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioDict
    {
        /// <summary>
        /// readonly fixes only the outer reference. The inner maps stay writable and are shared by
        /// all callers.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> DICT;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, and an exception here fails type
        /// initialization, so every later use of DICT throws TypeInitializationException.
        /// </summary>
        static RaldaVioDict()
        {
            DICT = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> CR_SEXDICT = new Dictionary<string, string>();
            Dictionary<string, string> CR_SFLB = new Dictionary<string, string>();
            Dictionary<string, string> CR_GXB = new Dictionary<string, string>();
            Dictionary<string, string> CR_JZLX = new Dictionary<string, string>();
            Dictionary<string, string> CR_ZL = new Dictionary<string, string>();
            //门慢慢患/门诊挂号个人档案获取接口
            Dictionary<string, string> FUNC3101_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3201_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3311_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3301_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3203_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3204_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3304_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3404_INDATAS = new Dictionary<string, string>();
            
            #region CR_GXB

            CR_GXB.Add("1", "父亲");
            CR_GXB.Add("2", "母亲");
            CR_GXB.Add("3", "配偶");
            CR_GXB.Add("4", "子女");
            // Codes have gaps (no "5"), so look up unknown codes with TryGetValue rather than the
            // indexer.
            CR_GXB.Add("6", "兄弟姐妹");
            CR_GXB.Add("7", "朋友");
            CR_GXB.Add("8", "亲戚");
            CR_GXB.Add("9", "其它");

            #endregion

            #region CR_SEXDICT

            CR_SEXDICT.Add("1", "男");
            CR_SEXDICT.Add("2", "女");
            
            #endregion

            #region CR_JZLX

            CR_JZLX.Add("1", "急诊");
            CR_JZLX.Add("2", "门诊");
            CR_JZLX.Add("5", "住院");

            #endregion

            #region CR_SFLB
            
            // Added out of numeric order, so don't rely on enumeration order.
            CR_SFLB.Add("1", "在职人员");
            CR_SFLB.Add("3", "大额补助人员");
            CR_SFLB.Add("4", "军人");
            CR_SFLB.Add("8", "公务员");
            CR_SFLB.Add("7", "事业人员");
            CR_SFLB.Add("6", "企业人员");
            CR_SFLB.Add("5", "城乡");

            #endregion

            #region CR_ZL

            CR_ZL.Add("1", "新增");
            CR_ZL.Add("3", "注销");

            #endregion

            
            DICT.Add("CR_SEXDICT", CR_SEXDICT);
            DICT.Add("CR_GXB", CR_GXB);
            // Registered under "CR_SFLBDICT", not "CR_SFLB", so lookups must use that key.
            DICT.Add("CR_SFLBDICT", CR_SFLB);
            DICT.Add("CR_JZLX", CR_JZLX);
            DICT.Add("CR_ZL", CR_ZL);
            // The FUNC maps are registered empty; entries added later through DICT land in these
            // same shared instances.
            DICT.Add("FUNC3101_INDATAS", FUNC3101_INDATAS);
            DICT.Add("FUNC3201_INDATAS", FUNC3201_INDATAS);
            DICT.Add("FUNC3311_INDATAS", FUNC3311_INDATAS);
            DICT.Add("FUNC3301_INDATAS", FUNC3301_INDATAS);
            DICT.Add("FUNC3203_INDATAS", FUNC3203_INDATAS);
            DICT.Add("FUNC3204_INDATAS", FUNC3204_INDATAS);
            DICT.Add("FUNC3304_INDATAS", FUNC3304_INDATAS);
            DICT.Add("FUNC3404_INDATAS", FUNC3404_INDATAS);
        }

        public RaldaVioDict()
        {
        }
    }
}
