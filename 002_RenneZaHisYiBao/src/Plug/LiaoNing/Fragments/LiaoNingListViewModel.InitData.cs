/*
 * Runs the list's initial load behind a loading indicator and turns any failure into an error
 * message.
 */
using System;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments {
    public partial class LiaoNingListViewModel : ListViewModel<object> {
        public async void InitData() {
            try {
                Loading?.Show("加载中...");
                await LoadData();
            } catch (Exception ex) {
                ShowErrorMsg("有数据异常请联系技术人员，请勿关闭此页面\r\n，错误信息：" + ex.Message);
            } finally {
                // Runs in finally so the indicator closes after both success and error.
                Loading?.Hide();
            }
        }
    }
}
