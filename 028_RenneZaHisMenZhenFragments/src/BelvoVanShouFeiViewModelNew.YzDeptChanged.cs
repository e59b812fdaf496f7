/*
 * Reacts to actions on the medicine grid and patient form: a department change on the selected row
 * is copied to that row, or to every row sharing its group number; serial numbers come from the
 * current time plus a counter; an ID card read fills the patient fields.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        #region 门诊药品相关

        private void YzDeptChanged(object obj)
        {
            dynamic ypRow = YaoPinDgRowItem;
            if (ypRow == null) return;

            var deptId = ypRow.JIE_DAN_DEPT_ID.ToString();

            // The department item found by this id is stored in GH_DEPT_ID, while both id fields
            // get the raw id.
            var deptItem = JieDanDept[deptId];


            // A null group number gives null here, which is not "", so it also takes the group
            // path and matches all rows whose group number is null.
            if (!"".Equals(ypRow.ZU_HAO?.ToString()))
            {
                var frees = YaoPinDgDatas.ToList<object>().FindAll(q => ((dynamic)q).ZU_HAO?.ToString() == ypRow.ZU_HAO?.ToString());
                if (frees == null)
                {
                    frees = new List<object>();
                }

                foreach (dynamic free in frees)
                {
                    free.JIE_DAN_DEPT_ID = deptId;
                    free.GH_DEPT_ID = deptItem;
                    free.DEPT_ID = deptId;
                }
            }
            else
            {
                ypRow.JIE_DAN_DEPT_ID = deptId;
                ypRow.GH_DEPT_ID = deptItem;
                ypRow.DEPT_ID = deptId;
            }

        }

        #endregion


        internal async void GzHealthCodeRegister(object obj)
        {
        }


        private async void SetYbParam(object itemObj, string itemId)
        {
        }


        /// <summary>
        /// 获取顺序流水号
        /// </summary>
        /// <returns></returns>
        private string GetItemSerialNumber()
        {
            serialNumberIndex++;
            // The yyMMddHHmmss digits are parsed as one number and the counter is added, so a
            // counter of 3 raises the last digits by 3.
            return (long.Parse(DateTime.Now.ToString("yyMMddHHmmss")) + serialNumberIndex).ToString();
        }


        private void OnIdCardRead(IdCardInfo cardInfo, int port)
        {
            BingRenName = cardInfo.Name;
            // Becomes null when no entry's Value equals the card's sex name.
            XingBieItem = XingBie?.FirstOrDefault(q => (q.Value as string) == cardInfo.SexCName);
            ShenFenZhengCode = cardInfo.IDC;

            try
            {
                // Any clipboard exception is ignored so the success message still appears.
                Clipboard.SetText(cardInfo.IDC);
            }
            catch { }

            Messager.Info("身份证信息读取成功！");
        }
    }
}
