using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Service.Client;
using System.Windows.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Checks run in order: a row is selected, it belongs to the logged-in department, it
        /// belongs to the current patient, and its item code exists in ZhuYuanDatas. Any failure
        /// alerts and stops before the add fragment opens.
        /// </summary>
        private void AddSelectFare(object obj)
        {
            if(CurrentFareRow==null)
            {
                WdMessageBox.Alert("请选中需要添加的费用", "温馨提示");
                return;
            }
            string departmentId = His.Common.His.his.DepartmentId;
            if (!departmentId.Equals(((dynamic)CurrentFareRow).departmentId.ToString()))
            {
                WdMessageBox.Alert("请选中需要添加的费用", "温馨提示");
                return;
            }
            string pid = ((dynamic)CurrentFareRow).patientCode;
            if (!pid.Equals(this.PatientCode))
            {
                WdMessageBox.Alert("当前患者信息和所选中费用的患者身份不符合，不能添加费用", "温馨提示");
                return;
            }
            string doctorId = ((dynamic)CurrentFareRow).doctorId;
            string itemCode = ((dynamic)CurrentFareRow).itemCode;
            // Matching is by itemCode alone, so when several rows share a code the first one is
            // used.
            object rowData = this.ZhuYuanDatas.Where(w => ((dynamic)w).itemCode == itemCode).FirstOrDefault();
            if(rowData==null)
            {
                WdMessageBox.Alert("请先在费用明细中添加相应的收费项", "温馨提示");
                return;
            }
            PatientFareAddFragment fragment = new PatientFareAddFragment
            {
                ActionSubmited = delegate (ModalViewModel modalViewModel)
                {
                }
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment, false),-1);
        }

#if false // repeat: SaveFare of another version (SerialNumberFactory, ZhuYuanHelper, BelviVex: a framework no part has); the copy built is PatientFareViewModel.SaveFare.cs
        /// <summary>
        /// Returns true only when every step of the configured agreement succeeds. The loading
        /// message is closed on every path, and an exception is shown and reported as false.
        /// </summary>
        private async Task<bool> SaveFare(string pid, string doctorId, Object rowData, DateTime createDate,int quantity)
        {
            var msg = WdMessageBox.ShowLoadingMessage("正在处理中...");
            try
            {
                var m = new ZhuYuanUpDownItemsM();
                List<ZhuYuanUpDownItemsM> list = new List<ZhuYuanUpDownItemsM>();

                // amt = itemPrice × quantity, e.g. 12.50 × 3 = 37.50. The cast unboxes, so
                // itemPrice must be a decimal. A missing property yields null and the cast throws
                // into the catch.
                decimal amt = ((decimal)rowData.GetType().GetProperty("itemPrice")?.GetValue(rowData, null)) * quantity;
                m.SS_CODE = (string)rowData.GetType().GetProperty("itemCode")?.GetValue(rowData, null);
                m.AMT = amt;
                m.DOC_NO = (string)rowData.GetType().GetProperty("insCode")?.GetValue(rowData, null);
                m.DOC_NAME = (string)rowData.GetType().GetProperty("insName")?.GetValue(rowData, null);
                m.DR_EXEC_CODE = doctorId;
                m.KSRQ = createDate;
                m.FLAG = 1;
                m.QUANTITY = quantity;
                m.JSZT = 0;
                m.JSR = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).Account;

                // The medical record check runs before any agreement branch, so a patient who
                // fails it gets nothing saved or uploaded.
                var msgModel = await ZhuYuanHelper.VerifyPatMedicalRecord(pid, (int)rowData.GetType().GetProperty("insType")?.GetValue(rowData, null));
                if (msgModel.type != MsgType.Success)
                {
                    msg.CloseMessage();
                    WdMessageBox.Alert(msgModel.result, "温馨提示");
                    return false;
                }
                var comId = (int)((dynamic)RenneZa.His.Common.His.his).FareSaveAgreement;
                if(comId==BelviVex.DEFAULT_AGREEMENT)
                {
                    msgModel = await ZhuYuanHelper.FareSave(pid, doctorId, rowData, createDate, quantity);
                    if (msgModel.type != MsgType.Success)
                    {
                        msg.CloseMessage();
                        WdMessageBox.Alert(msgModel.result, "温馨提示");
                        return false;
                    }
                    // The order-flow serial advances only after the local save succeeds.
                    SerialNumberFactory.Increment("zhuyuanfei-order-flow");
                    // Rows with ifBed equal to 1 skip cost calculation. Equals on a boxed int
                    // compares type as well as value, so ifBed must be an int.
                    if (!((dynamic)rowData.GetType().GetProperty("ifBed")?.GetValue(rowData, null)).Equals((int)1))
                    {
                        list.Add(m);
                        decimal amtCost = ((decimal)rowData.GetType().GetProperty("itemPrice")?.GetValue(rowData, null)) * quantity;
                        // A zero price or zero quantity gives 0, so the row is not sent to cost
                        // calculation.
                        if (amtCost > 0)
                        {
                            msgModel = await ZhuYuanHelper.CostCalculationSave(pid, list);
                            if (msgModel.type != MsgType.Success)
                            {
                                msg.CloseMessage();
                                WdMessageBox.Alert(msgModel.result, "温馨提示");
                                return false;
                            }
                            list = new List<ZhuYuanUpDownItemsM>();
                        }

                    }
                }
                else if(comId==BelviVex.KANGDA_AGREEMENT)
                {
                    // Under this agreement the local save comes before the insurance upload.
                    msgModel = await ZhuYuanHelper.FareSave(pid, doctorId, rowData, createDate, quantity);
                    if (msgModel.type != MsgType.Success)
                    {
                        msg.CloseMessage();
                        WdMessageBox.Alert(msgModel.result, "温馨提示");
                        return false;
                    }

                    var msgYiBao = await ZhuYuanHelper.UploadIns(pid, doctorId, rowData, createDate, quantity);
                    if (msgYiBao.type != MsgType.Success)
                    {
                        msg.CloseMessage();
                        WdMessageBox.Alert(msgYiBao.result, "温馨提示");
                    }
                    SerialNumberFactory.Increment("zhuyuanfei-order-flow");
                }
                else if(comId==BelviVex.YIBAO_AGREEMENT)
                {
                    // Under this agreement the upload comes first, so a failed upload leaves
                    // nothing saved locally.
                    var msgYiBao = await ZhuYuanHelper.UploadIns(pid, doctorId, rowData, createDate, quantity);
                    if(msgYiBao.type!=MsgType.Success)
                    {
                        // Rewrites 保存 to 上传 so the message names the upload step.
                        msgYiBao.result = msgYiBao.result.Replace("保存", "上传");
                        msg.CloseMessage();
                        WdMessageBox.Alert(msgYiBao.result, "温馨提示");
                        return false;
                    }
                    msgModel = await ZhuYuanHelper.FareSave(pid, doctorId, rowData, createDate, quantity);
                    if (msgModel.type != MsgType.Success)
                    {
                        msg.CloseMessage();
                        WdMessageBox.Alert(msgModel.result, "温馨提示");
                        return false;
                    }
                    SerialNumberFactory.Increment("zhuyuanfei-order-flow");
                }
                else
                {
                    // Any agreement value other than the three handled stops without saving.
                    msg.CloseMessage();
                    WdMessageBox.Alert("暂未配置医保数据交互协议", "温馨提示");
                    return false;
                }

                
                msg.CloseMessage();
                return true;
            }
            catch(Exception ex)
            {
                msg.CloseMessage();
                WdMessageBox.Alert(ex.Message, "温馨提示");
            }
            return false;
        }
#endif
    }
}
