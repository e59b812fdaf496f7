/*
 * View model for a modal fragment that edits a delivery record (ChildBirth), its newborn rows
 * (BabyDatas) and one defect row per newborn (BabyDefectDatas). Almost every property is kept by
 * name in the ModalViewModel store through GetValue and SetValue. Switching TabIndex to 1 or 2
 * triggers loading of the newborn or defect data. Choosing a newborn on the defect tab looks up
 * its defect row, or offers to create one. New newborn rows need a delivery record with a Uuid and
 * are capped at that record's DeliveryBabyCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class WomanChildBirthFragmentVM : ModalViewModel
    {
        public WomanChildBirthFragmentVM()
        {
        }

        #region 属性

        /// <summary>
        /// Plain backing field: PatientId bypasses the SetValue store that the other properties
        /// use.
        /// </summary>
        private string _patientId;

        public string PatientId
        {
            get => _patientId;
            set => _patientId = value;
        }

        public int TabIndex
        {
            get => GetInt(nameof(TabIndex));
            // The value is stored before loading, so the load methods already see the new tab.
            // Every switch to tab 1 or 2 reloads. Any other index, such as 0, loads nothing.
            set
            {
                SetValue(value, nameof(TabIndex));
                if (value == 1)
                {
                    LoadBabyInfos();
                }
                else if (value == 2)
                {
                    LoadBabyDefectInfo();
                }
            }
        }

        public bool BabyLoaded
        {
            get => GetBool(nameof(BabyLoaded));
            set => SetValue(value, nameof(BabyLoaded));
        }

        public bool BabyDefectLoaded
        {
            get => GetBool(nameof(BabyDefectLoaded));
            set => SetValue(value, nameof(BabyDefectLoaded));
        }

        public WomanChildBirth ChildBirth
        {
            get => (WomanChildBirth) GetValue(nameof(ChildBirth));
            set => SetValue(value, nameof(ChildBirth));
        }

        public ObservableCollection<WomanChildBaby> BabyDatas
        {
            get => (ObservableCollection<WomanChildBaby>) GetValue(nameof(BabyDatas));
            set => SetValue(value, nameof(BabyDatas));
        }

        public WomanChildBaby BabyRow
        {
            get => (WomanChildBaby) GetValue(nameof(BabyRow));
            set => SetValue(value, nameof(BabyRow));
        }

        public WomanChildBaby BabyDefectItem
        {
            get => (WomanChildBaby) GetValue(nameof(BabyDefectItem));
            set
            {
                // The value must be stored first, because FindBabyDefectRow reads BabyDefectItem
                // rather than taking a parameter. A null selection skips the lookup and leaves
                // BabyDefectRow unchanged.
                SetValue(value, nameof(BabyDefectItem));
                if (null != value) FindBabyDefectRow();
            }
        }

        /// <summary>
        /// A plain List, unlike the ObservableCollection used for BabyDatas, so adding to it raises
        /// no collection-change events.
        /// </summary>
        public List<WomanChildBabyDefect> BabyDefectDatas
        {
            get => (List<WomanChildBabyDefect>) GetValue(nameof(BabyDefectDatas));
            set => SetValue(value, nameof(BabyDefectDatas));
        }

        public WomanChildBabyDefect BabyDefectRow
        {
            get => (WomanChildBabyDefect) GetValue(nameof(BabyDefectRow));
            set => SetValue(value, nameof(BabyDefectRow));
        }

        /// <summary>
        /// The lookup tables are keyed by object, so a bound value matches a key only by Equals.
        /// For example, a boxed int 1 does not match the string "1".
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(SexDatas));
            set => SetValue(value, nameof(SexDatas));
        }

        public Dictionary<object, object> NationDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(NationDatas));
            set => SetValue(value, nameof(NationDatas));
        }

        public Dictionary<object, object> NationalityDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(NationalityDatas));
            set => SetValue(value, nameof(NationalityDatas));
        }

        public Dictionary<object, object> RiskLevelDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(RiskLevelDatas));
            set => SetValue(value, nameof(RiskLevelDatas));
        }

        public Dictionary<object, object> DeliveryPlaceTypeDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(DeliveryPlaceTypeDatas));
            set => SetValue(value, nameof(DeliveryPlaceTypeDatas));
        }

        public Dictionary<object, object> DeliveryPlaceExtTypeDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(DeliveryPlaceExtTypeDatas));
            set => SetValue(value, nameof(DeliveryPlaceExtTypeDatas));
        }

        public Dictionary<object, object> DeliveryModeDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(DeliveryModeDatas));
            set => SetValue(value, nameof(DeliveryModeDatas));
        }

        public Dictionary<object, object> TrueOrFalseDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(TrueOrFalseDatas));
            set => SetValue(value, nameof(TrueOrFalseDatas));
        }

        public Dictionary<object, object> HBsAgDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(HBsAgDatas));
            set => SetValue(value, nameof(HBsAgDatas));
        }

        public Dictionary<object, object> HIVDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(HIVDatas));
            set => SetValue(value, nameof(HIVDatas));
        }

        public Dictionary<object, object> TPDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(TPDatas));
            set => SetValue(value, nameof(TPDatas));
        }

        public Dictionary<object, object> DeliveryCodeDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(DeliveryCodeDatas));
            set => SetValue(value, nameof(DeliveryCodeDatas));
        }

        public Dictionary<object, object> EmptyOrNotDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(EmptyOrNotDatas));
            set => SetValue(value, nameof(EmptyOrNotDatas));
        }

        public Dictionary<object, object> BirthResultDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(BirthResultDatas));
            set => SetValue(value, nameof(BirthResultDatas));
        }

        public Dictionary<object, object> HealthStatusDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(HealthStatusDatas));
            set => SetValue(value, nameof(HealthStatusDatas));
        }

        public Dictionary<object, object> BirthNoDatas
        {
            get => (Dictionary<object, object>) GetValue(nameof(BirthNoDatas));
            set => SetValue(value, nameof(BirthNoDatas));
        }

        public ICommand CommandSaveDelivery
        {
            get => (ICommand) GetValue(nameof(CommandSaveDelivery));
            set => SetValue(value, nameof(CommandSaveDelivery));
        }

        public ICommand CommandAddBaby
        {
            get => (ICommand) GetValue(nameof(CommandAddBaby));
            set => SetValue(value, nameof(CommandAddBaby));
        }

        public ICommand CommandSaveBaby
        {
            get => (ICommand) GetValue(nameof(CommandSaveBaby));
            set => SetValue(value, nameof(CommandSaveBaby));
        }

        public ICommand CommandAddBabyDefect
        {
            get => (ICommand) GetValue(nameof(CommandAddBabyDefect));
            set => SetValue(value, nameof(CommandAddBabyDefect));
        }

        public ICommand CommandSaveBabyDefect
        {
            get => (ICommand) GetValue(nameof(CommandSaveBabyDefect));
            set => SetValue(value, nameof(CommandSaveBabyDefect));
        }

        #endregion

        #region 新生儿信息

        /// <summary>
        /// Appends a newborn numbered one past the current row count and selects it, refusing when
        /// numbering would clash or the expected count is reached.
        /// </summary>
        private void NewBabyInfo(object obj)
        {
            // Without a delivery Uuid, the new row would have no BirthUuid to link to, so this
            // returns silently.
            if (string.IsNullOrEmpty(ChildBirth.Uuid)) return;
            // Guards against gaps left in the numbering. With rows numbered 1 and 3, Count is 2,
            // so the new number would be 3; an existing row already has 3, so an alert is shown
            // instead.
            if (BabyDatas.FirstOrDefault(r => r.BirthNo == BabyDatas.Count + 1) != null)
            {
                WdWinUtils.Alert("新生儿序号不能重复无", "提示");
                return;
            }

            // DeliveryBabyCount is a string parsed on each call. int.Parse throws on null or
            // non-numeric text. Example: an expected count of "2" with 2 existing rows gives 2 <=
            // 2, so adding is blocked.
            if (int.Parse(ChildBirth.DeliveryBabyCount) <= BabyDatas.Count)
            {
                WdWinUtils.Alert("新生儿序号无法新增，与分娩记录中新生儿个数不一致！", "提示");
                return;
            }

            // Each new newborn gets a fresh Uuid, is linked to the current delivery, and starts
            // with fixed defaults: BirthResult 1, Weight 2500, Length 48.1 and the current time as
            // BirthDate.
            var newRow = new WomanChildBaby
            {
                Uuid = UuidHelper.NewUuid().ToString(),
                BirthUuid = ChildBirth.Uuid,
                BirthNo = BabyDatas.Count + 1,
                BirthResult = 1,
                Weight = 2500,
                Length = 48.1,
                BirthDate = DateTime.Now,
            };
            BabyDatas.Add(newRow);
            // Making the new row the selection lets the form show it for editing at once.
            BabyRow = newRow;
        }

        #endregion

        #region 新生儿缺陷

        /// <summary>
        /// Resolves BabyDefectItem to its defect row. If none exists, the user is asked whether to
        /// create one.
        /// </summary>
        private void FindBabyDefectRow()
        {
            // The selection is copied to a local so the lambda below uses one fixed item.
            var defectItem = BabyDefectItem;
            // A row matches only when both the delivery Uuid and the newborn Uuid agree.
            var row = BabyDefectDatas.FirstOrDefault(r => r.BIRTH_UUID == defectItem.BirthUuid && r.BABY_UUID == defectItem.Uuid);
            if (row == null)
            {
                // If the user declines, BabyDefectRow is cleared, so the form does not show another
                // newborn's defects.
                if (WdWinUtils.WinConfirm($"新生儿[{defectItem.BirthNo}]无缺陷记录,是否新增", "提示"))
                    NewBabyDefectInfo(null);
                else
                    BabyDefectRow = null;
            }
            else
            {
                // An existing record simply becomes the edited row; nothing is created.
                BabyDefectRow = row;
            }
        }

        /// <summary>
        /// Creates the single defect record allowed per newborn, for the item chosen in
        /// BabyDefectItem. It is reached from FindBabyDefectRow when the user confirms, which is
        /// why it reads the selection instead of its parameter.
        /// </summary>
        private void NewBabyDefectInfo(object obj)
        {
            var babyRow = BabyDefectItem;
            // The null-conditional makes a missing selection and a newborn without a BirthUuid
            // both return quietly.
            if (string.IsNullOrEmpty(babyRow?.BirthUuid)) return;
            // Uniqueness is checked by newborn Uuid alone, so a second record for the same baby is
            // refused with an alert.
            if (BabyDefectDatas.FirstOrDefault(r => r.BABY_UUID == babyRow.Uuid) != null)
            {
                WdWinUtils.Alert("当前新生儿已存在缺陷记录！", "提示");
                return;
            }

            // The new record links to both the delivery and the newborn, and every listed item
            // field starts at the same value, 1.
            var newRow = new WomanChildBabyDefect
            {
                UUID = UuidHelper.NewUuid().ToString(),
                BIRTH_UUID = babyRow.BirthUuid,
                BABY_UUID = babyRow.Uuid,
                WNJX = 1,
                JZL = 1,
                NPC = 1,
                NJS = 1,
                ELZ = 1,
                ELZH = 1,
                ELY = 1,
                CLZ = 1,
                CLZH = 1,
                CLY = 1,
                CELZ = 1,
                CELZH = 1,
                CELY = 1,
                XEZ = 1,
                XEY = 1,
                ZEQTJX = 1,
                YEQTJX = 1,
                SDFBXZ = 1,
                WG = 1,
                NDXL = 1,
                PGWF = 1,
                MTNFZZ = 1,
                MTNFZY = 1,
                DSZZ = 1,
                DSZY = 1,
                DJZZ = 1,
                DJZY = 1,
                BSZZ = 1,
                BSZY = 1,
                BJZZ = 1,
                BJZY = 1,
                SZZ = 1,
                SZY = 1,
                XZZ = 1,
                XZY = 1,
                XTXGS = 1,
                QPC = 1,
                FL = 1,
                LTST = 1,
                TSZHZ = 1,
                XTXXZB = 1,
                QTQX = 1,
                FS = 1,
                BDGR = 1,
                TNB = 1,
            };
            // The new row is added to the in-memory list and then selected so the form binds to
            // it.
            BabyDefectDatas.Add(newRow);
            BabyDefectRow = newRow;
        }

        #endregion
    }
}
