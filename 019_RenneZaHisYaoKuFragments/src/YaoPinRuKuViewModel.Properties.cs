/*
 * Holds the boolean flags of the drug intake view model. Each property reads through GetBool and
 * writes through SetValue, so this part declares no fields of its own.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YaoKu.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品入库视图模型
    /// </summary>
    public partial class YaoPinRuKuViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// 入库按钮可用
        /// </summary>
        public bool IsEnableWay
        {
            // Passes true to GetBool, as IsEditable does, while IsEnableDrugAddition passes no
            // argument.
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否编辑药品
        /// </summary>
        public bool IsEditable
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 允许执行药品加成
        /// </summary>
        public bool IsEnableDrugAddition { get { return GetBool(); } set { SetValue(value); } }

        /// <summary>
        /// Unlike the other flags, this one passes false to GetBool explicitly.
        /// </summary>
        public bool IsUseSoldevex { get { return GetBool(false); } set { SetValue(value); } }

    }
}
