/*
 * Loads the record list when the view opens, and re-uploads material records for the selected
 * patient. The command parameter decides which records are sent: either a separate re-upload path,
 * all records in RecList, or only SelectedRec. Records are sent through UploadRecords, which
 * reports progress for each item. Errors are caught and shown as messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// 3505-门诊慢特病业务费退费
    /// </summary>
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 初始加载数据
        /// </summary>
        /// <returns></returns>
        protected async override void OnViewLoaded()
        {
            // Because the method is async void and no caller awaits it, every exception must be
            // caught here.
            try
            {
                //加载数据
                Loading?.Show("正在加载数据...");
                await LoadData(0);
            }
            catch (Exception en)
            {
                ShowErrorMsg("数据加载出错：" + en.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 退费
        /// </summary>
        /// <returns></returns>
        public async void OnRefundMoney(object param)
        {
            try
            {
                //先检查控件
                if (Patient == null)
                    throw new Exception("请选择患者。");

                #region 重新上传病历材料 体检数据

                // Equals compares with case, so "ReUploadYd" here and "ReUploadYD" below are
                // different commands. This one skips record selection entirely.
                if (("ReUploadYd").Equals(param))
                {
                    await ReUploadYiDian();
                    return;
                }

                #endregion

                // By default all records in RecList are uploaded. Both single-record commands
                // narrow the list to SelectedRec, or set it to null when nothing is selected, so
                // the check below throws.
                List<object> recList = RecList;
                if (("ReUploadSelected").Equals(param) || ("ReUploadYD").Equals(param))
                {
                    if (SelectedRec != null)
                    {
                        // This changes the shared selected record itself, not a copy.
                        if (("ReUploadYD").Equals(param))
                            SelectedRec.Type = 0;
                        recList = new List<object>() { SelectedRec };
                    }
                    else
                        recList = null;
                }
                if (recList == null || !recList.Any())
                    throw new Exception("请选择退费记录。");

                MgrPanelVm.Loading?.Show("正在加载数据...");
                await Task.Delay(500);

                // The integer result is stored as text in Patient.Remark.
                int result = await UploadRecords(Patient.Rh, recList, OnlyUploadBindingTRC, new Action<int, object>(ShowItemProgress), false, IsQuerySeltInfo);
                Patient.Remark = result.ToString();
                ShowInfoMsg("材料重传成功。");
            }
            catch (Exception en)
            {
                ShowErrorMsg("材料重传异常：" + en.Message);
            }
            finally
            {
                // Runs even when the Patient check throws before the indicator was shown.
                MgrPanelVm.Loading?.Hide();
            }
        }
    }
}
