/*
 * Reloads the list for a type code taken from a command parameter, with a loading indicator around
 * the load and any failure shown as an error message.
 */
using System;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Callers cannot await this async void method, so all load errors are caught here.
        /// </summary>
        public async void SearchSelect(object param)
        {
            try
            {
                Loading?.Show("正在加载数据...");
                // Any parameter that is not an int, including null, loads type 0.
                if (param is int)
                {
                    int type = (int)param;
                    await LoadData(type);
                }
                else
                {
                    await LoadData(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据失败:" + ex.Message);
            }
            finally
            {
                // This runs whether the load succeeds or throws, so the indicator is always
                // closed.
                Loading?.Hide();
            }
        }
    }
}
