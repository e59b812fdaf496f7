using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
#if false // another version's antibiotic-use request: nothing calls it; MzPatientRec, YaoPinZdjsControl and YaoPinZdjs exist nowhere
        public void validateKfLevel(MzPatientRec patientRec, MzYzRecViewModel CurrentYzRec)
        {
            YaoPinZdjsControl control = new YaoPinZdjsControl();
            control.onlyRead = false;
            MzPatientRec mzpatient = (MzPatientRec)patientRec;
            control.PatientRec = mzpatient;
            control.YzRec = CurrentYzRec;

            control.ItemCode = CurrentYzRec.ItemCode;
            PopupView popUpwindow = new PopupView(control, "抗菌药物使用申请", false);
            popUpwindow.OnScannerClaimsTipTrigger += delegate (bool confirm, object obj)
            {
                if (confirm)
                {
                    YaoPinZdjs interviewRecords = (YaoPinZdjs)obj;
                }
            };
            popUpwindow.Show();
        }
#endif
        /// <summary>
        /// Items whose FyzCode equals yzModel's current FyzCode are moved over to yzModel's YzCode.
        /// </summary>
        public void updateYongyao(IList<MzYzRecViewModel> itemList, MzYzRecViewModel yzModel)
        {
            // The old code is kept in a local because yzModel may be in itemList and lose its
            // FyzCode during the loop.
            string templateCode = yzModel.FyzCode;
            string newYzCode = yzModel.YzCode;
            // ToList fixes the match set before FyzCode is changed.
            var list = itemList.Where(t => string.Equals(t.FyzCode, templateCode)).ToList();
            list.ForEach(c =>
            {
                c.FyzCode = newYzCode;
            });
        }

        public void updateViewYizhuRecItemCode(IList<MzYzCostRecViewModel> itemList, string templateCode, string newYzCode)
        {
            var list = itemList.Where(t => string.Equals(t.YzCode, templateCode)).ToList();
            list.ForEach(c =>
            {
                c.YzCode = newYzCode;
            });
        }

        /// <summary>
        /// Removing shifts later items down one slot, so i-- re-reads the same index; without it
        /// the item after each removed one would be skipped. Items whose converted PharmacyId is in
        /// pharmacyIdArr are removed.
        /// </summary>
        public void deleteViewYiZhuCostRec(IList<MzYzCostRecViewModel> itemList, List<long> pharmacyIdArr)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                var c = itemList[i];
                if (pharmacyIdArr.Contains(NumberUtil.ToLong(c.PharmacyId)))
                {
                    itemList.Remove(c);
                    i--;
                }
            }
        }

        /// <summary>
        /// Sum of TotalNum × UnitPrice over all records, e.g. 2 × 3.5 + 1 × 10 = 17; an empty list
        /// gives 0.
        /// </summary>
        public decimal getTotalAmount(List<MzYzRecViewModel> yzCostRecList)
        {
            decimal totalAumont = 0M;
            yzCostRecList.ForEach(c =>
            {
                totalAumont = totalAumont + (c.TotalNum * c.UnitPrice);
            });
            return totalAumont;
        }

        /// <summary>
        /// Replaces every entry with the same YzCode and ItemCode by yzCostRec, which is appended
        /// at the end.
        /// </summary>
        public void addViewItemCodeRec(IList<MzYzCostRecViewModel> itemList, MzYzCostRecViewModel yzCostRec)
        {
            //医嘱编码一致 并且 item code 一致
            var viewCostYzList = itemList.Where(c => string.Equals(c.YzCode, yzCostRec.YzCode)
    && string.Equals(c.ItemCode, yzCostRec.ItemCode)).ToList();
            //移除之前的
            viewCostYzList.ForEach(c =>
            {
                itemList.Remove(c);
            });
            //添加新的
            itemList.Add(yzCostRec);
        }

        public bool validateCheckPartItem(List<dynamic> itemCodeList, object checkPart)
        {
            return itemCodeList.Any(a => string.Equals((a.ItemCode).ToString(), checkPart));
        }

        public bool validateYiZhuCheckItemInCheckPart(dynamic item, object checkPart)
        {
            // A null map shows a message, but an empty map returns false silently.
            if (item.ItemCheckItemMaps == null)
            {
                MessageBox.Show("项目未关联到检查项目，请先去项目维护设置项目相关联的检查项目。", "医疗提示");
                return false;
            }
            return ((IEnumerable<dynamic>)item.ItemCheckItemMaps).Any(a => object.Equals((object)a.CheckPartCode, checkPart));
        }

        /// <summary>
        /// Returns the record with this YzCode plus every record whose FyzCode points to it.
        /// </summary>
#if false // another version's list helper: nothing calls it; itemList, MzYzCostRecViewList and ValidateUtil exist nowhere
        public List<MzYzRecViewModel> getRemoveArrayByYzCode(string yzCode)
        {
            return (List<MzYzRecViewModel>)itemList.Where(t => t.FyzCode == yzCode || t.YzCode == yzCode).ToList();
        }
#endif

#if false // another version's list helper: nothing calls it; itemList, MzYzCostRecViewList and ValidateUtil exist nowhere
        public List<MzYzRecViewModel> getRemoveArrayByYaofangTemplate(string yzCode)
        {
            return itemList.Where(t => t.FyzCode == yzCode || t.YzCode == yzCode).ToList();
        }
#endif

#if false // another version's list helper: nothing calls it; itemList, MzYzCostRecViewList and ValidateUtil exist nowhere
        public List<MzYzCostRecViewModel> getMzYzCostRecViewByYzCode(string yzCode)
        {
            var resultList = this.MzYzCostRecViewList.Where(t => t.YzCode == yzCode).ToList();
            return resultList;
        }
#endif

        /// <summary>
        /// First record with this YzCode, or null when none matches.
        /// </summary>
#if false // another version's list helper: nothing calls it; itemList, MzYzCostRecViewList and ValidateUtil exist nowhere
        public MzYzRecViewModel getMzYzRecViewModelFyzCode(string yzCode)
        {
            var resultList = this.itemList.Where(t => t.YzCode == yzCode).ToList();
            if (ValidateUtil.isListItem(resultList))
            {
                return resultList[0];
            }
            return null;
        }
#endif

#if false // another version's list helper: nothing calls it; itemList, MzYzCostRecViewList and ValidateUtil exist nowhere
        public int getKaiFangCount()
        {
            // Only records whose YzType is "2" are counted.
            var resultItemList = this.itemList.Where(t => t.YzType == "2").ToList();
            return resultItemList.Count;
        }
#endif
    }
}
