/*
 * Loads the first page of detail data behind a loading indicator, and shows any failure as an
 * error message.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System;
using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DataListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Callers cannot await this async void method, so errors must be handled inside it.
        /// </summary>
        private async void InitializeData()
        {
            Loading?.Show("正在获取明细信息...");
            try
            {
                await GoPage(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化数据失败:" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs whether or not loading failed, so the indicator is always dismissed.
                Loading?.Hide();
            }
        }
    }
}
