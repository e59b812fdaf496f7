/*
 * Lets the user pick orders from a past outpatient visit and hand them, with their charge lines,
 * to the calling window. Record loading runs between Loading.Show and Loading.Hide, and any error
 * is shown through ShowErrorMsg. Selection works on yzRecList: one command ticks or clears a whole
 * parent/child order group, and another sets every row at once. While that runs, the shared
 * isMenuSelect flag stops group handling. The import takes the ticked orders and copies their rows
 * from yzCostRecList. It sets split and metering values from OpenYiZhuDatas, then passes both
 * lists to Window.ImportYz before closing the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 门诊-历史就诊记录
    /// </summary>
    public partial class MenZhenLiShiJiuZhenWindowModel : ListViewModel<Object>
    {
        /// <summary>
        /// 判断是否子医嘱
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        private bool IsChildYz(MzYzRecViewModel yzModel)
        {
            if (yzModel == null || yzRecList == null || yzRecList.Count == 0) {
                return false;
            }
            // An empty parent code or the value "I" marks the row as not a child, without any
            // lookup.
            if (String.IsNullOrWhiteSpace(yzModel.FyzCode) || String.Equals(yzModel.FyzCode, "I")) {
                return false;
            }
            // A row counts as a child only if its parent code matches the YzCode of a row in the
            // current list; a row whose parent is absent is treated as top-level.
            MzYzRecViewModel fyzModel = yzRecList.FirstOrDefault((model => String.Equals(model.YzCode, yzModel.FyzCode)));
            if (fyzModel == null)
            {
                return false;
            }
            return true;
        }

        public MenZhenLiShiJiuZhenWindowModel():base() {

        }




        /// <summary>
        /// 加载信息
        /// </summary>
        /// <param name="index"></param>
        private async void LoadInfo(int? index)
        {
            try
            {
                Loading?.Show();
                // The index argument is not used; null is passed so the records load with no query
                // parameter.
                await LoadJiuZhenRec(null);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// 进行就诊记录查询
        /// </summary>
        private async void queryJiuZhen(object param)
        {
            try
            {
                Loading?.Show();
                await LoadJiuZhenRec(param);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="param"></param>
        private void closeWindow(object param)
        {
            Window.Close();
        }

        /// <summary>
        /// 导入医嘱
        /// </summary>
        /// <param name="param"></param>
        private void importYiZhu(object param)
        {
            try
            {
                if (SelPatientJiuZhenItem == null )
                {
                    return;
                }

                if (yzRecList == null || yzRecList.Count == 0)
                {
                    return;
                }

                Loading?.Show();
                List<MzYzRecViewModel> selYiZhiList = new List<MzYzRecViewModel>();
                // Iterates over a snapshot built with ToList, collecting the rows whose IsSelect
                // is set.
                yzRecList.ToList().ForEach((item =>
                {
                    if (item.IsSelect)
                    {
                        selYiZhiList.Add(item);
                    }
                }));
                if (selYiZhiList.Count == 0)
                {
                    // Exceptions thrown inside this try are caught below and shown to the user
                    // through WdWinUtils.Alert as a prompt.
                    throw new Exception("没有选择患者医嘱,请选择要导入的医嘱");
                }
                List<MzYzCostRecViewModel> allPatientFare = new List<MzYzCostRecViewModel>();
                foreach (MzYzCostRecViewModel item in yzCostRecList)
                {
                    if (selYiZhiList.Any((model => String.Equals(model.YzCode, item.YzCode))))
                    {
                        allPatientFare.Add(item);
                    }
                }
                if (allPatientFare == null || allPatientFare.Count == 0)
                {
                    throw new Exception("患者选择巡诊开立医嘱不存在收费信息");
                }
                List<MzYzCostRecViewModel> selYzfyList = new List<MzYzCostRecViewModel>();
                // Charge rows are grouped in the order of the selected orders. Each one is a new
                // MzYzCostRecViewModel built from the source row, so the factors set next go onto
                // these new objects.
                selYiZhiList.ForEach((yzModel =>
                {
                    allPatientFare.Where((x => String.Equals(x.YzCode, yzModel.YzCode))).ToList().ForEach(fy => selYzfyList.Add(new MzYzCostRecViewModel(fy)));
                }));
                selYzfyList?.ForEach(setYzCostFactor);

                //导入医嘱
                Window.ImportYz?.Invoke(selYiZhiList, selYzfyList);
                Window.Close();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// 设置收费项目的拆分标识及计量系数
        /// </summary>
        /// <param name="c"></param>
        private void setYzCostFactor(MzYzCostRecViewModel c)
        {
            // Finds the dictionary entry whose ItemCode equals the charge's YzCode. If there is
            // none, item is null, so IsDispart becomes false and both factors fall back to 1. For
            // example, a missing code gives MzMeterFactor 1 and MeterFactor 1.
            dynamic item = OpenYiZhuDatas.FirstOrDefault((x => String.Equals(c.YzCode, (x as GyDictYzType).ItemCode)));
            c.IsDispart = String.Equals(item?.IsDispart.ToString(), "A");
            c.MzMeterFactor = NumberUtil.ToDecimal(item?.MzMeterFactor, 1);
            c.MeterFactor = NumberUtil.ToDecimal(item?.MeterFactor, 1);
        }


        /// <summary>
        /// 医嘱全选
        /// </summary>
        /// <param name="param"></param>
        private void selectGroupYiZhu(object param)
        {
            // isMenuSelect is true only while chooseAll is setting rows, so group handling is
            // skipped during a bulk select.
            if (SelYiZhuItem == null || isMenuSelect) {
                return;
            }
            var selStatus = param?.ToString();
            if (String.IsNullOrEmpty(selStatus))
            {
                return;
            }

            string yzCode = SelYiZhuItem.YzCode;
            // For a child row the parent code is used, so GetGroupYz returns the whole group
            // whichever member was clicked.
            if (IsChildYz(SelYiZhuItem)) {
                yzCode = SelYiZhuItem.FyzCode;
            }
            var yzList = GetGroupYz(yzCode);
            // Groups of one row are left alone. In larger groups "A" selects every member and any
            // other non-empty value clears them all.
            if (yzList.Count > 1)
            {
                foreach (MzYzRecViewModel model in yzList)
                {
                    model.IsSelect = String.Equals(selStatus, "A");
                }
            }
        }

        /// <summary>
        /// 医嘱菜单全选
        /// </summary>
        /// <param name="param"></param>
        private void chooseAll(object param)
        {
            if (yzRecList == null || yzRecList.Count == 0)
            {
                return;
            }
            isMenuSelect = true;
            // Convert.ToBoolean gives false for a null parameter, so a null parameter clears every
            // row.
            yzRecList.ToList().ForEach((item => { item.IsSelect = Convert.ToBoolean(param); }));
            isMenuSelect = false;
        }


        /// <summary>
        /// 清空查询条件
        /// </summary>
        /// <param name="param"></param>
        private void clearQuery(object param)
        {
            // Only the three query fields are reset; no new query is run.
            PatientName = "";
            MenZhenHaoMa = "";
            ShenFenZhenHao = "";
        }

    }
}
