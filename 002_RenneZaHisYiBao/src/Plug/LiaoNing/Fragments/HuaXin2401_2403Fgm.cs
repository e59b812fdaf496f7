/*
 * Declares the view model and dialog for another "核对病种" step. The constructor fills code-to-label
 * maps for psn_spe_cert_type and trum_flag and resets both selections. local_dise_code gets
 * neither a map nor a default here. Values are stored through the base GetValue/GetString and
 * SetValue calls keyed by property name.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments{
    public class HuaXin2401_2403FgmVM : ModalViewModel {
        public HuaXin2401_2403FgmVM()
        {
            this.Title = "核对病种";
// Keys are two-digit zero-padded codes from "01" to "04", so a stored selection must keep the
// leading zero to match a label.
psn_spe_cert_typeMap = new Dictionary<string, string>
            {
                { "", "未选择" },
                { "01", "1本省省本级义务兵服役证" },
                { "02", "2本省市(州)级义务兵服役证 " },
                { "03", "3 本省县(市区)级义务兵服役证" },
                { "04", "4 本省无名英雄服役证" },
            };
            psn_spe_cert_type = "";
trum_flagMap = new Dictionary<string, string>
            {
                { "", "未选择" },
                { "1", "按项目计算" },
                { "0", "按病种付费" },
            };
            trum_flag = "";
}

public Dictionary<string, string> psn_spe_cert_typeMap
{
get { return (Dictionary<string, string>)GetValue("psn_spe_cert_typeMap"); }
set { SetValue(value, "psn_spe_cert_typeMap"); }
}

public String psn_spe_cert_type
{
get { return GetString("psn_spe_cert_type"); }
set { SetValue(value, "psn_spe_cert_type"); }
}

/// <summary>
/// Unlike the map-backed properties, this one is free text with no list of choices.
/// </summary>
public String local_dise_code
{
get { return GetString("local_dise_code"); }
set { SetValue(value, "local_dise_code"); }
}

public Dictionary<string, string> trum_flagMap
{
get { return (Dictionary<string, string>)GetValue("trum_flagMap"); }
set { SetValue(value, "trum_flagMap"); }
}

public String trum_flag
{
get { return GetString("trum_flag"); }
set { SetValue(value, "trum_flag"); }
}
    }

    /// <summary>
    /// HuaXin2401_2403执行操作页面
    /// </summary>
    public partial class HuaXin2401_2403Fgm : DialogFragmentModal
{
public static new int MODULE_ID = -1;

public HuaXin2401_2403Fgm()
{
InitializeComponent();
// Sets the model's ModuleId from the static MODULE_ID, which is -1 here, once the component is
// built.
Model.ModuleId = MODULE_ID;
}
}
}
