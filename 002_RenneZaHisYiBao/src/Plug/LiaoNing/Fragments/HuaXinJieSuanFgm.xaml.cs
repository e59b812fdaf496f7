/*
 * A settlement dialog and its view model. The dialog's constructor sets the module id and visit
 * type on its Model, then calls Init, which builds the local_dise_code choices for that visit
 * type. Every property is stored through the base view model's GetValue and SetValue. Two of the
 * properties also register a validation rule each time they are set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models;
using RenneZa.Controls;
using RenneZa.Common;
using RenneZa.Api.V2;
using RenneZa.Common.Model;
using RenneZa.Emr.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class HuaXinJieSuanFgmVM : ModalViewModel
    {
        /// <summary>
        /// Init reads this value: 2 selects the ZY-prefixed codes and any other value selects the
        /// MZ-prefixed ones. It must be set before Init runs.
        /// </summary>
        public int VisitType = 1;
        public HuaXinJieSuanFgmVM() : base()
        {
            Title = "化验结算单";
            // The empty key maps to "/" so that the blank default assigned to no_dedc_flag just
            // below has a display entry.
            no_dedc_flagMap = new Dictionary<string, string>{
                        { "", "/" },
                        { "1", "双方欠费" },
                        { "0", "一方欠费" },
                    };
            no_dedc_flag = "";
            // This starts empty to match the "" entry that Init always puts first in
            // local_dise_codeMap.
            local_dise_code = "";
        }

        public Dictionary<string, string> GeRenJieSuanTypeMap
        {
            get
            {
                return (Dictionary<string, string>)GetValue(nameof(GeRenJieSuanTypeMap));
            }
            set
            {
                SetValue(value, nameof(GeRenJieSuanTypeMap));
            }
        }
        public bool IsUseGeRen
        {
            get
            {
                return GetBool(nameof(IsUseGeRen));
            }
            set
            {
                SetValue(value, nameof(IsUseGeRen));
            }
        }

        public Dictionary<string, string> no_dedc_flagMap
        {
            get
            {
                return (Dictionary<string, string>)GetValue(nameof(no_dedc_flagMap));
            }
            set
            {
                SetValue(value, nameof(no_dedc_flagMap));
            }
        }
        public string no_dedc_flag
        {
            get
            {
                return GetString(nameof(no_dedc_flag));
            }
            set
            {
                SetValue(value, nameof(no_dedc_flag));
            }
        }
        [ValidateAttribute]
        public string no_dedc_reason
        {
            get
            {
                return GetString(nameof(no_dedc_reason));
            }
            set
            {
                SetValue(value, nameof(no_dedc_reason));
                // A reason is required only when no_dedc_flag is "1". With a flag of "0" or "",
                // any reason passes, including null. The check uses the flag's value at the moment
                // the reason is assigned.
                Validate(() => {
                    return !"1".Equals(this.no_dedc_flag) || !string.IsNullOrEmpty(value);
                }, "双方欠费原因", nameof(no_dedc_reason));
            }
        }

        public Dictionary<string, string> local_dise_codeMap
        {
            get
            {
                return (Dictionary<string, string>)GetValue(nameof(local_dise_codeMap));
            }
            set
            {
                SetValue(value, nameof(local_dise_codeMap));
            }
        }
        public string local_dise_code
        {
            get
            {
                return GetString(nameof(local_dise_code));
            }
            set
            {
                SetValue(value, nameof(local_dise_code));
            }
        }

        public string rhab_no
        {
            get
            {
                return GetString(nameof(rhab_no));
            }
            set
            {
                SetValue(value, nameof(rhab_no));
            }
        }
        [ValidateAttribute]
        public string GeRenJieSuanType
        {
            get
            {
                return GetString(nameof(GeRenJieSuanType));
            }
            set
            {
                SetValue(value, nameof(GeRenJieSuanType));
                // The settlement type is required: both null and "" fail.
                Validate(() => {
                    return !string.IsNullOrEmpty(value);
                }, "个人结算类型", nameof(GeRenJieSuanType));
            }
        }

        /// <summary>
        /// The map is rebuilt from scratch on every call, so calling Init again cannot hit a
        /// duplicate key in Add. For example, VisitType 2 yields nine entries ("" plus ZY001 to
        /// ZY008), while any other value yields five ("" plus MZ001 to MZ004).
        /// </summary>
        public void Init()
        {
            local_dise_codeMap = new Dictionary<string, string>{
                { "", "/" },
            };
            if (VisitType == 2)
            {
                local_dise_codeMap.Add("ZY001", "直接转院");
                local_dise_codeMap.Add("ZY002", "中医药");
                local_dise_codeMap.Add("ZY003", "自愿出院");
                local_dise_codeMap.Add("ZY004", "超院范围住院就医");
                local_dise_codeMap.Add("ZY005", "非定点医院互转出院");
                local_dise_codeMap.Add("ZY006", "定点医疗机构超出医保基金结算范围");
                local_dise_codeMap.Add("ZY007", "传染病、精神病、职业病、工伤");
                local_dise_codeMap.Add("ZY008", "其他转院");
                // Returning here keeps the MZ codes out of the ZY list.
                return;
            }
            local_dise_codeMap.Add("MZ001", "中医药");
            local_dise_codeMap.Add("MZ002", "转门诊治");
            local_dise_codeMap.Add("MZ003", "自愿出院");
            local_dise_codeMap.Add("MZ004", "其他:其他");
        }
    }

    /// <summary>
    /// HuaXinJieSuanFgm.xaml 的交互逻辑
    /// </summary>
    public partial class HuaXinJieSuanFgm : DialogFragmentModal
    {
        /// <summary>
        /// This static value is copied into each new dialog's Model.ModuleId, so changing it
        /// affects only dialogs created afterwards.
        /// </summary>
        public static int MODULE_ID = -1;
        public HuaXinJieSuanFgm(int mzOrZy = 1) : base()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // The visit type must be assigned before Init, because Init reads it to choose the
            // code list. When no argument is passed, mzOrZy is 1, which gives the MZ list.
            Model.VisitType = mzOrZy;
            Model.Init();
        }
    }
}
