/*
 * View model for the drug-route dialog. InitData fills three key-to-label dictionaries used as
 * choice sources, then stores the row being edited in DrugWayInfo. The keys are typed object,
 * which lets string codes and SystemType constants share one map.
 */
using System.Collections.Generic;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    public class AddOrModifyGeiYaoTuJingVM : ModalViewModel
    {
        //系统类型字典数据源
        public Dictionary<object, object> DanJuTypeDatas
        {
            get => GetValue(nameof(DanJuTypeDatas)) as Dictionary<object, object>;
            set => SetValue(value, nameof(DanJuTypeDatas));
        }

        //药物给药途径字典数据源
        public Dictionary<object, object> DrugWayTypeDatas
        {
            get => GetValue(nameof(DrugWayTypeDatas)) as Dictionary<object, object>;
            set => SetValue(value, nameof(DrugWayTypeDatas));
        }

        //用药范围字典数据源
        public Dictionary<object, object> UseRangeDatas
        {
            get => GetValue(nameof(UseRangeDatas)) as Dictionary<object, object>;
            set => SetValue(value, nameof(UseRangeDatas));
        }

        /// <summary>
        /// The row being edited; InitData stores whatever instance the caller passes in.
        /// </summary>
        public GyDrugWay DrugWayInfo
        {
            get => GetValue(nameof(DrugWayInfo)) as GyDrugWay;
            set => SetValue(value, nameof(DrugWayInfo));
        }

        public void InitData(GyDrugWay drugWay)
        {
            // Document-type choices: two entries use literal codes as keys and three use
            // SystemType constants.
            DanJuTypeDatas = new Dictionary<object, object>
            {
                {"1", "药剂科出库单"},
                {"-1", "医疗、管理低消耗单"},
                {SystemType.ClinicOut, "门诊出库单"},
                {SystemType.MedicalHouse, "卫材出库单"},
                {SystemType.ImDrawOutSingle, "国拨物资出库单"}
            };

            DrugWayTypeDatas = new Dictionary<object, object>
            {
                {"2", "不适用"}, {"1", "常规"}
            };

            // Same codes and labels as the usage-range source in the frequency view model; "-1"
            // means both outpatient/emergency and inpatient.
            UseRangeDatas = new Dictionary<object, object>()
            {
                {"2", "门急诊"},
                {"1", "住院"},
                {"-1", "门急诊,住院"}
            };
            DrugWayInfo = drugWay;
        }
    }
}
