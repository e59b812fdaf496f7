/*
 * Loads equipment result rows for the current ApplyId from the LIS API into EquipmentDatas and
 * exposes a refresh command for the view. InitDatas must run before CommandGdRefresh holds a
 * command. That command calls LoadEquipDatas with no filters. While a load runs, the loading
 * indicator is shown; a failure becomes a warning message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    public class EquipmentResultModel : ModalViewModel
    {

        #region 属性    
        /// <summary>
        /// Replaced as a whole by each successful load and left unchanged when the API call throws.
        /// </summary>
        public List<HospitalEquipResult> EquipmentDatas
        {
            get { return (List<HospitalEquipResult>)this.GetValue(); }
            set { this.SetValue(value); }
        }
        /// <summary>
        /// Kept in a plain field rather than through SetValue, so assigning it does not trigger a
        /// reload.
        /// </summary>
        string _applyId;
        public string ApplyId
        {
            get
            {
                return _applyId;
            }

            set
            {
                _applyId = value;
            }
        }

        public ICommand CommandGdRefresh
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }

        }
        #endregion
        #region 命令方法

        #region 单击

        public void InitDatas()
        {
            // The command passes no filters, so a refresh uses empty equipment id, date and
            // number.
            this.CommandGdRefresh = new ActionCommand(async p =>
            {
                await LoadEquipDatas();
            }
              , 500);
        }

        #endregion
        #endregion
        #region 方法
        /// <summary>
        /// 加载设备结果数据
        /// </summary>
        /// <param name="equipId"></param>
        /// <param name="date"></param>
        /// <param name="number"></param>
        public async Task LoadEquipDatas(string equipId = "", string date = "", string number = "")
        {
            // Loading and Messager are null-checked, so loading still works when either is absent.
            if (Loading != null) Loading.Show();
            try
            {
                EquipmentDatas = await LisApiUtils.EquipmentResult(ApplyId, equipId, date, number);
            }
            catch (Exception ex)
            {
                if (Messager != null) Messager.Warning(ex.Message);
            }
            finally
            {
                // Runs in finally so the indicator is hidden after success and failure alike.
                if (Loading != null) Loading.Hide();
            }

        }
        #endregion

    }
}
