/*
 * Holds the bindable state of a screen that edits one item along with its lookup maps, child
 * collections and selected rows, storing nearly every value in the ListViewModel base through
 * GetValue and SetValue. Most properties only store what they are given, but some setters start
 * follow-up work. Setting SearchKey reruns OnCommandFilter, CaiWuFenLie calls InitJianChaType,
 * CheckItemValue calls SetItemText and PackageItemRow calls ShowItemData. XiangMuName writes
 * through to PackageShowRow, so PackageShowRow has to be assigned before the name is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Only code in this assembly can set it, so views can read the fragment but cannot swap
        /// it.
        /// </summary>
        public Fragment Fragment { get; internal set; }
        public string SearchKey
        {
            get { return GetString(); }
            set
            {
                // The value is stored first, then OnCommandFilter runs with a null parameter on
                // every set, whether the key is empty, whitespace or unchanged.
                SetValue(value);
                OnCommandFilter(null);
            }
        }
        #region 列表、归属
        /// <summary>
        /// IsEdit and ItemSourse are plain auto-properties, so assigning them bypasses SetValue,
        /// unlike the stored properties around them.
        /// </summary>
        public bool IsEdit { get; set; } = false;
        public List<GyDictZtInfo> ItemSourse { get; set; } = new List<GyDictZtInfo>();
        public Dictionary<object, object> JieDanDeptMap
        {
            // The cast throws InvalidCastException if a value of another type was stored for this
            // property. The same holds for the other casting getters.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string CaiWuFenLie
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // InitJianChaType is called with the new value every time, including null or an
                // empty string.
                InitJianChaType(value);
            }
        }
        [Validate]
        public string XiangMuName
        {
            get { return GetString(); }
            set
            {
                string newvalue = value;
                SetValue(newvalue);
                // A blank or whitespace name is recorded as a validation error, but it has already
                // been stored, so an invalid value still stays on the view model.
                Validate(()=>string.IsNullOrWhiteSpace(newvalue),"项目名称不能为空");
                // PyCode and WbCode are recomputed only for non-blank names. If the name is
                // cleared, PackageShowRow keeps the codes of the previous name while its Name
                // becomes blank.
                if (!string.IsNullOrWhiteSpace(newvalue))
                {
                    PackageShowRow.PyCode = PyWbCode.getPyCode(newvalue);
                    PackageShowRow.WbCode = PyWbCode.getWbCode(newvalue);
                }
                // Name is copied for any value, null included. This line throws
                // NullReferenceException if PackageShowRow has not been set yet.
                PackageShowRow.Name = newvalue;
            }
        }

        public Dictionary<object, object> FeiYongTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public List<dynamic> FeiYongTypeDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// This is a plain private field, not kept in the base store, so it is only reachable from
        /// inside the class.
        /// </summary>
        private List<dynamic> DictProjectUnitDatas;

        #region 核算科目
        public Dictionary<object, object> CaiWuTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        #endregion
        #region 项目修改
        #region 检验检查
        /// <summary>
        /// Like DictProjectUnitDatas, this is an ordinary field outside the GetValue/SetValue
        /// store.
        /// </summary>
        private List<dynamic> DictYaoPinDatas;
        
        public Dictionary<object, object> JianChaTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public int OrderCode
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        #endregion
        public List<object> CheckPartOrBodyDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        #region 检查项目增加
        public bool IsCheckItem
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public string CheckItemType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }
        
        public Dictionary<object, object> CheckItemDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string CheckItemValue
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                SetItemText(value);
            }
        }
        public string CheckItemText
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }
        #endregion
        #endregion
        #region 固定从表
        #region 套内项目
        public ObservableCollection<GyDictZtInfo> PackageItemDatas
        {
            get { return (ObservableCollection<GyDictZtInfo>)GetValue(); }
            set { SetValue(value); }
        }

        public GyDictZtInfo PackageItemRow
        {
            get { return (GyDictZtInfo)GetValue(); }
            set
            {
                SetValue(value);
                // ShowItemData runs after the new row is stored, and it also runs when the
                // selection is cleared to null.
                ShowItemData(value);
            }
        }
        public GyDictZtInfo PackageShowRow
        {
            get { return (GyDictZtInfo)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        #region 项目明细
        public ObservableCollection<object> ItemDetailDatas
        {
            get { return (ObservableCollection<object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic ItemDetailRow
        {
            get { return GetValue(); }
            // The key is passed as a literal string here. Renaming the property without changing
            // the string would leave it under the old key.
            set { SetValue(value, "ItemDetailRow"); }
        }
        #endregion
        #endregion
        #region 治疗项目
        public List<dynamic> ZhenLiaoDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic ZhenLiaoItem
        {
            get { return GetValue(); }
            set { SetValue(value, "ZhenLiaoItem"); }
        }
        #endregion
        #region 设备绑定
        public Dictionary<object, object> LisEquipmentsMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string EquipmentId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion
        #region 项目物资
        public bool IsBindMaterial
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public ObservableCollection<object> BindMaterialDatas
        {
            get { return (ObservableCollection<object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic BindMaterialRow
        {
            get { return GetValue(); }
            set { SetValue(value, "BindMaterialRow"); }
        }
        #endregion
        public string ItemHeader
        {
            // Until a header is stored, or after null is stored, the getter falls back to the
            // add-item caption "新增项目".
            get { return (string)GetValue("ItemHeader") ?? "新增项目"; }
            set { SetValue(value, "ItemHeader"); }
        }
        public bool IsAddOrUpdate
        {
            // The getter and setter both use the literal key "IsAddOrUpdate", so they must be kept
            // in step.
            get { return GetBool("IsAddOrUpdate"); }
            set { SetValue(value, "IsAddOrUpdate"); }
        }
        public decimal TotalMoney
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        public string MzUsed
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string ZyUsed
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string BeiZhu
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> TrueFalseMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandAddOrUpdate
        {
            // The command is held in the store like any other value, so it can be replaced at
            // runtime and read back through the same property.
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
    }
}
