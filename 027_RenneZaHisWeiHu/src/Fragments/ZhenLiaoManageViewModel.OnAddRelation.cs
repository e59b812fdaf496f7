/*
 * Links the selected medical-insurance treatment item to its matching code-mapping entry. It looks
 * the entry up in YiBaoDuiMaDatas by itemId and lets only a root admin link entries at the two
 * restricted levels. It then copies the item's id, name, unit and price into the entry as strings
 * and marks the entry as related.
 */
using System;
using System.Dynamic;
using System.Linq;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 对〈诊疗项目与医保对码目录〉进行管理的 ViewModel 类。
    /// </summary>
    public partial class ZhenLiaoManageViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 将当前选中的医保诊疗项目，关联到对应的对码数据项。
        /// </summary>
        /// <param name="obj">命令参数（未使用）。</param>
        public void OnAddRelation(object obj)
        {
            dynamic yiBaoItem = YiBaoZhenLiaoItem;
            // With no item selected, this only sends a warning (when Messager is set) and stops
            // before any lookup.
            if (yiBaoItem == null)
            {
                Messager?.Send("挂号费不允许设置对码！", RenneZa.Common.Constant.IconType.Warning);
                return;
            }

            //查找对应的对码数据项。
            dynamic duiMaItem = YiBaoDuiMaDatas.FirstOrDefault(d => d.itemId == yiBaoItem.itemId);

            //如果登录角色是「普通管理员」，则不允许设置「上级/医院自行拟定」项目。
            if (!IsRootAdmin)
            {
                if (string.Equals(STR_TableDefine.STR_TableDefine_0028, duiMaItem.itemLevel?.ToString()))
                {
                    Messager?.Send("请关联上级的具体项目", RenneZa.Common.Constant.IconType.Warning);
                    return;
                }
                // A null itemLevel gives null here, which never equals "Z", so such an entry
                // passes this check.
                if (string.Equals("Z", duiMaItem.itemLevel?.ToString()))
                {
                    Messager?.Send("不允许关联医院自行拟定的项目", RenneZa.Common.Constant.IconType.Warning);
                    return;
                }
            }

            //将医保诊疗项目数据录入对码项。
            duiMaItem.yiLiaoItemCode = yiBaoItem.itemId?.ToString();
            // Any source field that is null stays null on the entry, because ?. skips the ToString
            // call.
            duiMaItem.yiLiaoItemName = yiBaoItem.itemName?.ToString();
            duiMaItem.yiLiaoItemUnit = yiBaoItem.itemUnit?.ToString();
            duiMaItem.yiLiaoItemPrice = yiBaoItem.itemPrice?.ToString();
            duiMaItem.hasRelation = true;
        }
    }
}
