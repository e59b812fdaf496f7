using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary> 药品医嘱编辑 </summary>
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        private bool AddYiJiByWindow;
        private List<object> yaoPinDatas;
        private bool IsGiveAlert;
        private bool haveSavedData;
        private Fragment fragment;
        private bool isChangeFareOfShouShu;
        private bool isChangeFareOfZhenLiao;
        private bool isDelGroupItem;
        private bool eeu;
        private bool eev;
        private bool eew;
        private int eex;
        private string eey;
        private PatientYiZhuRec PreYiZhuRow;
        private INotifyBuilder builder;
        private bool IsFirstAllDay;
        private object PreSelectFareRow;
        private List<object> KuCunDatas;
        private bool eez;
        private bool efa;
        private bool IsBatchNotShowGiveAlert;
        private string efb;
        private bool efc;
        private bool efd;
        private readonly List<long> deleteYzCodes;
        private bool IsOnceOrTotalFocus;
        private readonly List<long> deleteFareIds;
        private bool needCleanRow;
        private List<PatientYiZhuRec> efe;

#if false // repeat: YiZhuEditRow stands in .2 (the edit row with its lock and edit flags), the copy built
        /// <summary> 医嘱编辑状态数据源 </summary>
        public PatientYiZhuRec YiZhuEditRow { get; set; }
#endif
        public YiZhuEditViewModel()
        {
            // Both lists are created before InitCommand runs and, being readonly, are never
            // reassigned afterwards.
            this.deleteYzCodes = new List<long>();
            this.deleteFareIds = new List<long>();
            this.InitCommand();
        }

        /// <summary> 是否新增/编辑 </summary>
        public bool IsAddOrEdit
        {
            // An unset value reads as true, so the screen starts in add/edit mode until told
            // otherwise.
            get { return (bool)(this.GetValue("IsAddOrEdit") ?? true); }
            set
            {
                this.SetValue(value, "IsAddOrEdit");
            }
        }
        /// <summary> 药品列表数据源 </summary>
        public List<object> YaoPinDatas
        {
            get { return this.yaoPinDatas; }
            private set { this.yaoPinDatas = value; }
        }
        /// <summary> 是否打开 添加药单 </summary>
        public bool IsOpenAddYj
        {
            get { return this.GetBool("IsOpenAddYj"); }
            set
            {
                this.SetValue(value, "IsOpenAddYj");
            }
        }
        public bool HaveSavedData { get { return this.haveSavedData; } set { this.haveSavedData = value; } }
        internal Fragment Fragment { get { return this.fragment; } set { this.fragment = value; } }

        private bool IsChangeFareOfShouShu
        {
            get { return this.isChangeFareOfShouShu; }
            set { this.isChangeFareOfShouShu = value; }
        }
        private bool IsChangeFareOfZhenLiao
        {
            get { return this.isChangeFareOfZhenLiao; }
            set { this.isChangeFareOfZhenLiao = value; }
        }
        private bool IsDelGroupItem
        {
            get { return this.isDelGroupItem; }
            set { this.isDelGroupItem = value; }
        }
        /// <summary> 病人信息 </summary>
        public ZhuYuanRegisterInfo PatientInfo
        {
            get { return (ZhuYuanRegisterInfo)this.GetValue("PatientInfo"); }
            set { this.SetValue(value, "PatientInfo");
                // Every patient assignment, including the same patient again, reloads the edit
                // data.
                this.YiZhuEditInit(false);
            }
        }

        /// <summary> 医嘱类型数据源 </summary>
        public Dictionary<object, object> YiZhuTypeDatas
        {
            get { return (Dictionary<object, object>)this.GetValue("YiZhuTypeDatas"); }
            set
            {
                this.SetValue(value, "YiZhuTypeDatas");
            }
        }


        /// <summary> 医嘱类型 </summary>
        public int YiZhuType
        {
            get { return this.GetInt("YiZhuType"); }
            set
            {
                this.SetValue(value, "YiZhuType");
                // Type 1 closes the add-drug window and narrows the frequency list. Any other type
                // restores the full list and opens the window only when AddYiJiByWindow is set.
                // Both paths end by reloading the edit data.
                if (value == 1)
                {
                    this.IsOpenAddYj = false;
                    // Keeps only frequencies whose "Type" equals YaoPinType.Pill. FindAll builds a
                    // new list, so the full set in GeiYaoPinLvDatas stays intact. Each item must
                    // be an ExpandoObject carrying an int "Type", and a null source leaves
                    // GyPinLvDatas null.
                    this.GyPinLvDatas = this.GeiYaoPinLvDatas?.FindAll(s =>
                    {
                        return System.Convert.ToInt32(s.Value("Type") ?? "0") == (int)YaoPinType.Pill;
                    });
                }
                else
                {
                    this.IsOpenAddYj = this.AddYiJiByWindow;
                    // Assigns the same list instance, not a copy, so both properties then refer to
                    // one list.
                    this.GyPinLvDatas = this.GeiYaoPinLvDatas;
                }
                this.YiZhuEditInit(false);
            }
        }


        /// <summary> 医嘱项目类型 </summary>
        public Dictionary<object, object> YiZhuItemType
        {
            get { return (Dictionary<object, object>)this.GetValue("YiZhuItemType"); }
            set { this.SetValue(value, "YiZhuItemType"); }
        }

        /// <summary> 医嘱项目类型 </summary>
        public Dictionary<object, object> YiZhuItemTypeExt
        {
            get { return (Dictionary<object, object>)this.GetValue("YiZhuItemTypeExt"); }
            set { this.SetValue(value, "YiZhuItemTypeExt"); }
        }

        /// <summary> 剂量单位数据 </summary>
        public Dictionary<object, object> JiLiangUtilDatas
        {
            get { return (Dictionary<object, object>)this.GetValue("JiLiangUtilDatas"); }
            set { this.SetValue(value, "JiLiangUtilDatas"); }
        }

        /// <summary> 医嘱名称检索 </summary>
        public dynamic YiZhuNameSeachRow
        {
            // Write-only: the value is not stored, only handed to YiZhuNameSeachChanged.
            set
            {
                this.YiZhuNameSeachChanged(value);
            }
        }
        /// <summary> 给药频率数据 </summary>
        public List<object> GeiYaoPinLvDatas
        {
            get { return (List<object>)this.GetValue("GeiYaoPinLvDatas"); }
            set { this.SetValue(value, "GeiYaoPinLvDatas"); }
        }
        /// <summary> 给药频率数据 缓存 </summary>
        public List<object> GyPinLvDatas
        {
            get { return (List<object>)this.GetValue("GyPinLvDatas"); }
            set { this.SetValue(value, "GyPinLvDatas"); }
        }

        /// <summary> 给药频率Map缓存 </summary>
        public Dictionary<object, object> GyPinLvMap
        {
            get { return (Dictionary<object, object>)this.GetValue("GyPinLvMap"); }
            set { this.SetValue(value, "GyPinLvMap"); }
        }

        /// <summary> 给药途径数据 </summary>
        public List<object> GyTuJinDatas
        {
            get { return (List<object>)this.GetValue("GyTuJinDatas"); }
            set { this.SetValue(value, "GyTuJinDatas"); }
        }

        /// <summary> 给药途径Map缓存 </summary>
        public Dictionary<object, object> GyTuJinMap
        {
            get { return (Dictionary<object, object>)this.GetValue("GyTuJinMap"); }
            set { this.SetValue(value, "GyTuJinMap"); }
        }
        /// <summary> 给药途径选择 </summary>
        public dynamic GeiYaoRowItem
        {
            get { return this.GetValue("GeiYaoRowItem"); }
            set
            {
                this.SetValue(value, "GeiYaoRowItem");
                // YiZhuEditRow must already be set, or this throws. A null selection clears
                // DrugWayCode.
                this.YiZhuEditRow.DrugWayCode = ((object)value).Value("cHowId");

                // The code is written to the row before the handlers run, so they see the newly
                // chosen route.
                this.TuJinChanged();
            }
        }

        private void TuJinChanged()
        {
            // The change handler runs before the move to the next step; keep this order.
            this.YzTuJinChanged(null);
            this.GyTuJinNext();
        }

        /// <summary> 给药频率选择 </summary>
        public dynamic GyPinLvRowItem
        {
            get { return this.GetValue("GyPinLvRowItem"); }
            set
            {
                this.SetValue(value, "GyPinLvRowItem");
                // Same order as for the route: the row is updated first, then the change handler
                // runs, then the next step. YiZhuEditRow must not be null here, and a null
                // selection clears FrequenceCode.
                this.YiZhuEditRow.FrequenceCode = ((object)value).Value("cGiveCode");
                this.YzPinLvChanged(null);
                this.GyPinLvNext();
            }
        }


        /// <summary> 医嘱状态数据 </summary>
        public Dictionary<object, object> YiZhuStateDatas
        {
            get { return (Dictionary<object, object>)this.GetValue("YiZhuStateDatas"); }
            set { this.SetValue(value, "YiZhuStateDatas"); }
        }

        /// <summary> 集价类型数据 </summary>
        public Dictionary<object, object> JiJiaTypeDatas
        {
            get { return (Dictionary<object, object>)this.GetValue("JiJiaTypeDatas"); }
            set { this.SetValue(value, "JiJiaTypeDatas"); }
        }


        /// <summary> 接收科室数据 </summary>
        public Dictionary<object, object> ReceiveDeptDatas
        {
            get { return (Dictionary<object, object>)this.GetValue("ReceiveDeptDatas"); }
            set { this.SetValue(value, "ReceiveDeptDatas"); }
        }


        /// <summary> 剂量单位 </summary>
        public string JiLiangUnitParam
        {
            // Rebuilt on each read from the current hospital code; a code of "H01" gives
            // "H01,WeiZhi=1".
            get { return RenneZa.His.Common.His.his.HospitalCode + ",WeiZhi=1"; }
        }


        /// <summary> 剂量单位 选择 </summary>
        public dynamic JiJiaUnitRow
        {
            // Write-only: the value goes straight to JiJiaUnitChanged and is not kept.
            set
            {
                this.JiJiaUnitChanged(value);
            }
        }

        /// <summary>
        /// 是否是粘贴或转新医嘱的医嘱
        /// </summary>
        public bool IsPasteYiZhuData
        {
            get { return GetBool("IsPasteYiZhuData"); }
            set
            {
                SetValue(value, "IsPasteYiZhuData");
            }
        }

        /// <summary> 是否中药 </summary>
        public bool IsZhongYao
        {
            get { return GetBool("IsZhongYao"); }
            set
            {
                SetValue(value, "IsZhongYao");
            }
        }
    }

}
