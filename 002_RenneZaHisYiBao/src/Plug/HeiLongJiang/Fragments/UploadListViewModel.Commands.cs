using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BribeFen.TDataDriver;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class UploadListViewModel : ListViewModel<object>
    {
        public Dictionary<string, string> UploadStatusMap
        {
            get { return (Dictionary<string, string>)GetValue("UploadStatusMap"); }
            set { SetValue(value, "UploadStatusMap"); }
        }

        public string UploadStatus
        {
            get { return GetString("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue("_command_find"); }
            set { SetValue(value, "_command_find"); }
        }

        public ICommand UploadCommand
        {
            get { return (ICommand)GetValue("_command_upload"); }
            set { SetValue(value, "_command_upload"); }
        }

        public ICommand CommandPage
        {
            get { return (ICommand)GetValue("CommandPage"); }
            set { SetValue(value, "CommandPage"); }
        }


        public List<object> RecList
        {
            get { return (List<Object>)GetValue("RecList"); }
            set { SetValue(value, "RecList"); }
        }

        public dynamic SelectedRec
        {
            get { return GetValue("SelectedRec"); }
            set { SetValue(value, "SelectedRec"); }
        }

        public ICommand SettingsCommand
        {
            get { return (ICommand)GetValue("SettingsCommand"); }
            set { SetValue(value, "SettingsCommand"); }
        }

        private void OnCommandPage(object parameter)
        {
            // Any non-int parameter, including null, falls back to index 0, which runs a fresh
            // search with the current filters.
            if (parameter is int i)
            {
                LoadData(i);
            }
            else
            {
                LoadData(0);
            }
        }

#if false // another version: the case-home list through a middle-driver framework (HisMiddleDriver, GetYibaoDriver, Prop, MessageWindow, a work file among the resources) that stands nowhere; LoadData routes to .5's Page below, the case upload is .6's Upload
        /// <summary>
        /// 执行批量上传操作
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUploadCommand(object obj)
        {
            // Upload needs data from a completed search.
            if (Data.DataSet == null)
            {
                MessageWindow.ShowTipMessageBox("未生成预览数据,禁止上传!");
                return;
            }

            MessageWindow.CloseMessageBox();
            MessageWindow.ShowLoadMessage("正在进行中,请稍候...");
            
            HisMiddleDriver driver = this.GetYibaoDriver();


        }
#endif

        /// <summary>
        /// 属性值组织
        /// </summary>
        /// <param name="sourceData"></param>
        /// <param name="data"></param>
        private void BuildData(HashSet<String> fields, IDictionary<string, Object> sourceData, Dictionary<string, Object> data, String autoValue = null)
        {
            foreach (var key in fields)
            {
                // Lookup order is exact key, then upper-case key, then autoValue. For example,
                // field "name" takes source "NAME" when "name" is absent. With no match and a null
                // autoValue, data is left untouched for that key.
                if (sourceData.ContainsKey(key))
                {
                    data[key] = sourceData[key];
                }
                else if (sourceData.ContainsKey(key.ToUpper()))
                {
                    data[key] = sourceData[key.ToUpper()];
                }
                else if (autoValue != null)
                {
                    data[key] = autoValue;
                }
            }
        }

        /// <summary>
        /// 操作路由
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

#if false // another version: the case-home list through a middle-driver framework (HisMiddleDriver, GetYibaoDriver, Prop, MessageWindow, a work file among the resources) that stands nowhere; LoadData routes to .5's Page below, the case upload is .6's Upload
        /// <summary>
        /// 病案配置
        /// </summary>
        private void OnSettingsCommand(object obj)
        {
            var driver = new WorkDriverManager();
            driver.LoadWork(RenneZa.His.YiBao.Properties.Resources.EmrUploadV31, typeof(EditUploadSettingsFgm), "病案上传编辑界面", System.Text.Encoding.UTF8);

            var configJson = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100257, "");

            // 2. 初始化模式窗体
            var fgm = new EditUploadSettingsFgm();
            // NaN makes WPF size the fragment to its content.
            fgm.Width = double.NaN;
            fgm.Height = double.NaN;
            var work = driver.GetWork("MGR4701");
            work.BindingView("auto", fgm.mainPanel).InitDataDriver(n =>
            {
                // With no stored configuration, the form keeps its default values.
                if (!configJson.Empty())
                {
                    n.FromJSONString(configJson);
                    n.OutputMode = WorkDriver.OutputMode.Dict;
                }
            });

            work.OnSubmitEvent = n =>
            {
                var data = n.Output();
                if (data == null)
                {
                    return;
                }

                // 3. 放入必要的参数
                var dict = new Dictionary<string, object>();
                dict["_flow_id"] = fgm.ActionParameter["_flow_id"];
                dict["_flow_node_id"] = fgm.ActionParameter["_flow_node_id"];
                dict["_json"] = n.ToJSONString();

                // 4. 执行方法
                var addResult = RenneZa.Common.RenneZaHelper.Service.DoMethod("", "his_mr_module_config_edit", dict);
                // A result of zero or less is treated as a failed save.
                if (addResult <= 0)
                {
                    MessageWindow.ShowTipMessageBox("保存失败");
                }
                else
                {
                    MessageWindow.ShowTipMessageBox("配置已更新");
                }

                // Reloads the submitted values into the form whether or not the save succeeded.
                n.FromDict(data);
            };

            var dialog = new FragmentDialogWindow(fgm);

            fgm.ActionSubmited = m =>
            {
                dialog.Close();
            };

            dialog.ShowDialog();
        }
#endif

#if false // another version: the case-home list through a middle-driver framework (HisMiddleDriver, GetYibaoDriver, Prop, MessageWindow, a work file among the resources) that stands nowhere; LoadData routes to .5's Page below, the case upload is .6's Upload
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="index"></param>
        private async void LoadData(int index)
        {
            ShowLoading = true;
            var driver = this.GetYibaoDriver();

            if (index == 0)
            {
                driver.Put("search_type", Prop<string>("_search_type"))
                    .Put("word", Prop<string>("_search_string"))
                    .Put("register_id", Prop<string>("_search_register_id"))
                    .Put("name", Prop<string>("_search_name"))
                    .Put("datetype", Prop<string>("btn_time_type"))
                    .Put("upload_status", base.GetString("_upload_status"))
                    .Put("start_date", Prop<DateTime>("_search_start_date").ToString("yyyy-MM-dd 00:00:00"))
                    .Put("end_date", Prop<DateTime>("_search_end_date").ToString("yyyy-MM-dd 23:59:59"));
            }
            else
            {
                // Filter fields are read only when index is 0. Other pages build on the last
                // result, so filter edits take effect only after a new search.
                driver = driver.Fork(Data);

                // Pushes only when the index differs from the top entry, so requesting the same
                // page twice in a row stores it once.
                if (Command.Peek() != index)
                {
                    Command.Push(index);
                }
                driver.Put("_page_index", index);
            }

            driver.FastQueryAsync(rec =>
            {
                // Loading is turned off before any checks, so it also clears when the query fails.
                ShowLoading = false;

                // An empty result counts as a failure: the message is shown and the previous Data
                // stays in place.
                if (rec.Error.Count > 0 || rec.Count == 0)
                {
                    MessageWindow.ShowTipMessageBox($@"{rec.Message}");
                    return;
                }
                Data = rec;
                // 是否是自动加载预览数据，主要是用在选中行切换加载操作上面
                Prop("_auto_load_preview_data", false);
                // The paging control is bound only when the result reports "_page" of 1 or more;
                // otherwise its source is cleared.
                wsItemSource.ItemsSource = Data.CheckKeyNumber("_page", 0) >= 1 ? Data.GetDict("_pagenode").GetDataView(0) : null;

            });
        }
#endif

        /// <summary>
        /// Loads one page of the case-home list (.5's Page).
        /// </summary>
        private void LoadData(int index)
        {
            Page(null, index);
        }
    }
}
