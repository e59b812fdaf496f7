/*
 * Builds a display string of fee categories for an order row and stores it, with its entry count,
 * on the dynamic row. It reads a configured list of category codes with optional values and labels
 * each code from a fixed table of category names. Codes are first removed from a copy of that
 * table depending on the country medical-insurance flag and on typeName. Only configured codes
 * that still have a label are written out, and the joined result goes to ItemNameStyle with the
 * count in ItemTypeNum.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.Models;

namespace RenneZa.His.Common.Util
{
    public class SearchBoxColumnStyleUtils
    {
        /// <summary>
        /// 处理查询列表医嘱名称根据病种设置样式
        /// </summary>
        /// <param name="yzRow"></param>
        /// <param name="typeName"></param>
        /// <param name="isShowCountryYb"></param>
        public static void YzNameItemStyle(dynamic yzRow, string typeName, bool isShowCountryYb, int modelId)
        {
            // The fallback "1,2,3,6,7,8" has no hyphens, so each of its entries maps to an empty
            // value.
            string sfxmwz = HisModule.HisParam(modelId, HisSysParam.SYS_PA_100255, "1,2,3,6,7,8"); //收费项目按类别显示
            Dictionary<string, string> typeNames = new Dictionary<string, string>
            {
                {"1","西药费" },
                {"2","中成药费" },
                {"3","中药费" },
                {"6","诊疗费"},
                {"7","治疗费" },
                {"8","化验费"},
                {"12","药物材料费" },
                {"14","生育保健费" },
                {"20","卡费" },
                {"21","煎药费" },
                {"22","床位费" },
                {"24","预防费费" },
                {"25","保健费" },
                {"26","治疗材料费" },
                {"29","挂号费" },
                {"30","病历本" },
                {"32","检查费" },
                {"38","血费" },
                {"95","制剂费" },
                {"96","门诊费用" },
                {"98","住院处收费" },
                {"99","医保药" },
                {"100","专案药品" },
                {"101","成分输血" },
                {"102","中草药" },
                {"103","中药饮片费" },
                {"107","检查材料费" },
                {"111","急诊处置费" },
                {"112","手术费" },
                {"113","急诊抢救费" },
                {"114","急诊处方药费" },
                {"116","西药费) " },
                {"117","中成药费)" },
                {"132","输血费)" },
                {"133","麻药费" },
                {"134","维尔福(精神类药)" },
                {"135","维尔福(麻药费)" },
                {"136","维尔福(业务量上报)" },
                {"137","卫生材料费" }
            };
            // Removals below touch only this copy, and any configured code removed here is skipped
            // when the output is built.
            Dictionary<string, string> nameDictArr = new Dictionary<string, string>(typeNames);
            Dictionary<string, string> itemMapTypeArr = new Dictionary<string, string>();

            // Each configured entry has the form key-value with a hyphen. An entry without
            // '-' gets an empty value, and a repeated key throws ArgumentException
            // from Add.
            foreach (var yzMap in sfxmwz.Split(SysConstant.SplitChar))
            {
                var yzMapArr = yzMap.Split('-');
                itemMapTypeArr.Add(yzMapArr[0], yzMapArr.Length > 1 ? yzMapArr[1] : string.Empty);
            }
            // When the flag is false, codes 32 and 107 are hidden even if they are configured.
            if(isShowCountryYb == false)
            {
                nameDictArr.Remove("32");
                nameDictArr.Remove("107");
            }
            if (typeName.Equals("-1"))
            {
                nameDictArr.Remove("16");//西药
            }
            else if (typeName.Contains("16")|| typeName.Contains("136") || typeName.Contains("13")) //西药的话不添加维尔福西药和麻药
            {
                nameDictArr.Remove("134"); //维尔福(精神类药)
                nameDictArr.Remove("135"); //维尔福(麻药费)
            }
                


            var result = new StringBuilder(200);
            var itemTypeNum = 0;
            // Configured codes with no label left, such as "5" or a removed "32", are dropped
            // without error and are not counted.
            foreach (var nameDict in itemMapTypeArr)
            {
                //添加类名
                if (nameDictArr.TryGetValue(nameDict.Key, out string value))
                {
                    itemTypeNum++;
                    // For configured entry "6-x", this appends 6, ToChar, the label for 6,
                    // VALUE_CHAR, x and then SplitChar. With "32-a" and "6-b" configured and
                    // isShowCountryYb false, only 6 is written and ItemTypeNum ends at 1.
                    result.Append(nameDict.Key + SysConstant.ToChar + value + SysConstant.VALUE_CHAR + nameDict.Value + SysConstant.SplitChar);
                }
            }

            yzRow.ItemTypeNum = itemTypeNum;
            if (result.Length > 0)
            {
                // This drops the trailing separator character. If nothing matched, ItemNameStyle
                // becomes "" and ItemTypeNum is 0.
                result.Length = result.Length - 1;
            }
            yzRow.ItemNameStyle = result.ToString();
        }
    }
}
