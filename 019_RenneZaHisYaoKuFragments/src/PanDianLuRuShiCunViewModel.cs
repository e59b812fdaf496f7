/*
 * Holds the fields of a modal dialog for entering an inventory count. Text, unit and count values
 * are read and written through the base class's keyed getters and setters. The two counts are
 * checked whenever they are set. The check on NumPill reads IsUseSubUnit, so that flag should be
 * set before NumPill. Item and Model can only be assigned from inside the assembly.
 */
using RenneZa.His.Models.Db;
using RenneZa.Common.Model;

namespace RenneZa.His.YaoKu.Fragments
{
    public class PanDianLuRuShiCunViewModel : RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            // Getter and setter must use the same key, or reads will not see what was written.
            get { return GetString("Name"); }
            set { SetString(value, "Name"); }
        }

        public string Place
        {
            get { return GetString("Place"); }
            set { SetString(value, "Place"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetString(value, "Remark"); }
        }

        /// <summary>
        /// 包装数量
        /// </summary>
        public string Number
        {
            get { return GetString("Number"); }
            set { SetString(value, "Number"); }
        }

        /// <summary>
        /// 包装单位
        /// </summary>
        public string UnitBox
        {
            get { return GetString("UnitBox"); }
            set { SetString(value, "UnitBox"); }
        }

        /// <summary>
        /// 药品单位
        /// </summary>
        public string UnitPill
        {
            get { return GetString("UnitPill"); }
            set { SetString(value, "UnitPill"); }
        }

        /// <summary>
        /// 使用药品单位
        /// </summary>
        public bool IsUseSubUnit
        {
            get { return GetBool("IsUseSubUnit"); }
            set { SetBool(value, "IsUseSubUnit"); }
        }

        /// <summary>
        /// 包装数量
        /// </summary>
        [Validate]
        public int NumBox
        {
            get { return GetInt("NumBox"); }
            set
            {
                SetInt(value, "NumBox");
                // The value is stored before it is checked, so a negative number such as -1 is
                // kept and reported under NumBox rather than rejected.
                Validate(value >= 0, "必须大于等于 0", "NumBox");
            }
        }


        /// <summary>
        /// 药品数量
        /// </summary>
        [Validate]
        public int NumPill
        {
            get { return GetInt("NumPill"); }
            set
            {
                SetInt(value, "NumPill");
                // When IsUseSubUnit is false the check always passes, so -3 is accepted. Changing
                // the flag later does not re-run this check.
                Validate(!IsUseSubUnit || value >= 0, "必须大于等于 0", "NumPill");
            }
        }

        private object _item;

        /// <summary>
        /// Typed as dynamic so callers can use members of the stored object without a cast. A wrong
        /// member name only fails at run time.
        /// </summary>
        public dynamic Item
        {
            get { return _item; }
            internal set { _item = value; }
        }

        /// <summary>
        /// 模型
        /// </summary>
        private YkInventoryRec _model;

        public YkInventoryRec Model
        {
            get { return _model; }
            internal set { _model = value; }
        }




        /// <summary>
        /// 构造函数
        /// </summary>
        public PanDianLuRuShiCunViewModel()
        {
        }
    }
}
