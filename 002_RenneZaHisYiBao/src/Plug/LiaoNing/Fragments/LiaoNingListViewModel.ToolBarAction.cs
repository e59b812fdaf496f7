/*
 * Handles a toolbar command for the list view: it requires a selected record, shows a loading
 * indicator, pauses briefly and reloads the list, then reports any failure in an error message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.Common.Constant;
using RenneZa.His.Models;
using BribeFen;
using RenneZa.Common;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Callers cannot await an async void method, so every exception is caught inside it.
        /// </summary>
        protected async void ToolBarAction(dynamic arg)
        {
            try
            {
                // With no selection, the catch shows the message and nothing is reloaded.
                if(SelectedRec==null) throw new Exception("请先指定业务");
                Loading?.Show("加载中...");
                await Task.Delay(500);
                var para=new Dictionary<string, object>();
                para["业务流水号"]=SelectedRec;
                para["隐藏精灵"]="true";
                await LoadData(0);
            }catch(Exception ex)
            {
                ShowErrorMsg("撤销出错：" + ex.Message);
            }
            finally
            {
                // This runs after success or failure, so the indicator is hidden in both cases.
                Loading?.Hide();
            }
        }
    }
}
