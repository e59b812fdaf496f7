/*
 * Loads the list's data by calling ListPatient with an int parameter or zero, showing a loading
 * indicator meanwhile and reporting any exception as an error message.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Declared async void, so callers cannot await completion and failures are reported only
        /// through ShowErrorMsg.
        /// </summary>
        public async void LoadData(object param)
        {
            Loading?.Show("加载中...");
            try
            {
                if (param is int HosNo)
                {
                    await ListPatient(HosNo);
                }
                else
                {
                    // Any non-int parameter, including null, falls back to zero.
                    await ListPatient(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("故障：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs after success or failure, so the indicator always closes.
                Loading?.Hide();
            }
        }
    }
}
