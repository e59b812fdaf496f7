using log4net;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
#if false // repeat: IsRootAdmin is built from YaoPinManageViewModel.cs, YiBaoDuiMaDatas from .2.cs, YiBaoYaoPinItem from .3.cs
        public bool IsRootAdmin { get; set; }

        public List<object> YiBaoDuiMaDatas { get; set; }

        public ExpandoObject YiBaoYaoPinItem { get; set; }
#endif

        //医保库的药品是否已经添加关系 , 点击添加关系 医保库的药品列表   

        public void OnAddRelation(object obj)
        {
            dynamic yiBaoItem = YiBaoYaoPinItem;
            if (yiBaoItem == null)
            {
                Messager?.Send("请选择医保库药品", IconType.Error);
                return;
            }
            // The hospital record is matched where zbbm equals the selected entry's yaoPinId,
            // resolved dynamically at run time.
            dynamic item = YiBaoDuiMaDatas.FirstOrDefault(i => i.zbbm == yiBaoItem.yaoPinId);
            if (item == null)
            {
                return;
            }
            // The root administrator skips both status checks and can always link.
            if (!IsRootAdmin)
            {
                // Status is compared as text, so numeric 1 and string "1" both block; a missing
                // status lets linking proceed.
                if (string.Equals("1", item.guanLiZhuangTai?.ToString()))
                {
                    Messager?.Send("已管理,无法操作", IconType.Error);
                    return;
                }
                if (string.Equals("2", item.guanLiZhuangTai?.ToString()))
                {
                    Messager?.Send("已被其他账户添加关系,无法再添加", IconType.Error);
                    return;
                }
            }

            // Null source fields stay null after ToString.
            item.ybbm = yiBaoItem.yaoPinId?.ToString();
            item.ybmc = yiBaoItem.yaoPinName?.ToString();
            item.ybGuiGe = yiBaoItem.guiGe?.ToString();
            item.ybChangJia = yiBaoItem.shengChanChangJia?.ToString();
            item.isCheck = true;
        }
    }
}
