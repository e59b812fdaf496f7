/*
 * Backs a modal dialog that loads and saves one equipment's machine-number rule. InitDatas must
 * run first: it keeps the host fragment, fetches the rule and the rule options, and alerts any
 * failure. UpdateMachineNumber validates that rule, sends it and closes the fragment; both hide
 * the loading indicator in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Utils;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    class EquipmentCodeModel : ModalViewModel
    {
        /// <summary>
        /// Set by InitDatas and closed by UpdateMachineNumber after a successful save.
        /// </summary>
        Fragment fragment;
        public EquipMachineNumber MachineNumberRule
        {
            get { return (EquipMachineNumber)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> RuleDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public System.Windows.Input.ICommand CommandOnTextChanged
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }

        internal async void InitDatas(string equipmentId, Fragment fragment)
        {
            try
            {
                Loading?.Show();
                this.fragment = fragment;
                MachineNumberRule = await LisApiUtils.GetMachineNumber(equipmentId);
                if (MachineNumberRule == null)
                    throw new Exception("接口数据错误");

                var dicts = await LisApiUtils.RuleDatas();
                // A null response leaves RuleDatas null instead of throwing.
                RuleDatas = dicts?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }

        }

        internal async void UpdateMachineNumber()
        {
            try
            {
                Loading?.Show();

                // An invalid rule returns before any API call and keeps the dialog open.
                if (!MachineNumberRule.Validate())
                {
                    WdWinUtils.Alert(MachineNumberRule.ErrorMessage);
                    return;
                }


                await LisApiUtils.UpdateMachineNumber(MachineNumberRule);
                WdWinUtils.Alert("保存成功");

                // Reached only when the update did not throw, so a failed save keeps the dialog
                // open.
                fragment.Close();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
