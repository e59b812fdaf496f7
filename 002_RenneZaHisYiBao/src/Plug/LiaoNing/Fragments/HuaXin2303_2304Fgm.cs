/*
 * Defines the view model and dialog for the "核对病种" step. The view model fills two code-to-label
 * maps, sets the selected code for each map, and holds free-text no_dedc_reason and rhab_no
 * values. Every property is stored through the base GetValue/GetString and SetValue calls under
 * its own name. The dialog only builds its component and sets its module id.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments{
    public class HuaXin2303_2304FgmVM : ModalViewModel {
        public HuaXin2303_2304FgmVM()
        {
            this.Title = "核对病种";
// Each map pairs a code with its display label; the code stored in no_dedc_flag is what
// no_dedc_reason's rule checks for "1".
no_dedc_flagMap = new Dictionary<string, string>
            {
                { "", "未选择" },
                { "1", "按项目计算" },
                { "0", "按病种付费" },
            };
            local_dise_codeMap = new Dictionary<string, string>
            {
                { "", "未选择" },
                { "I48.901", "非卡瓣膜病房颤2级HAS-BLED高危伴有左心耳血栓" },
                { "I48.101", "非瓣膜病房颤2级HAS-BLED高危伴有左心耳血栓" },
            };
            // The defaults are set after the maps are built, so each initial selection is a key
            // already present in its map.
            no_dedc_flag = "";
local_dise_code = "";
        }

        public Dictionary<string, string> no_dedc_flagMap
        {
            get { return (Dictionary<string, string>)GetValue("no_dedc_flagMap"); }
            set { SetValue(value, "no_dedc_flagMap"); }
        }

        public String no_dedc_flag
        {
            get { return GetString("no_dedc_flag"); }
set { SetValue(value, "no_dedc_flag"); }
}

[Validate]
public String no_dedc_reason
{
get { return GetString("no_dedc_reason"); }
// The rule passes when no_dedc_flag is anything but "1" or the new reason is non-empty. With the
// flag "1" and an empty reason it fails with the prompt message; with the flag "0" any reason
// passes. It reads the flag's current value each time this setter runs.
set { SetValue(value, "no_dedc_reason"); Validate(() => !"1".Equals(no_dedc_flag) || !String.IsNullOrEmpty(value), "请输入单病种内自费原因", "no_dedc_reason"); }
}

public Dictionary<string, string> local_dise_codeMap
{
get { return (Dictionary<string, string>)GetValue("local_dise_codeMap"); }
set { SetValue(value, "local_dise_codeMap"); }
}

public String local_dise_code
{
get { return GetString("local_dise_code"); }
set { SetValue(value, "local_dise_code"); }
}

public String rhab_no
{
get { return GetString("rhab_no"); }
set { SetValue(value, "rhab_no"); }
}
    }

    /// <summary>
    /// HuaXin2303_2304执行操作页面
    /// </summary>
    public partial class HuaXin2303_2304Fgm : DialogFragmentModal
{
public static new int MODULE_ID = -1;

public HuaXin2303_2304Fgm()
{
InitializeComponent();
// Copies the static MODULE_ID, which hides the base member through new and is -1 here, into the
// model after the component is built.
Model.ModuleId = MODULE_ID;
}
}
}
