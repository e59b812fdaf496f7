/*
 * View model that lists sync records from YbMuluSyncApi and adds one record per selected type.
 * Init fills the status labels and the type drop-down from YbDictSubApi, selects the empty
 * placeholder, and then runs LoadData. LoadData queries by Begin, End and YBType and replaces
 * MuLuSyncList. The add command downloads a file through YBService, uploads it, saves a record and
 * reloads the list. Fragment must be set by the owning view before the add command runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public class YiBaoXiangMuMgrFgmVM : ModalViewModel
    {



        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }



        public Dictionary<Object, Object> YBTypeMap
        {
            get { return ((Dictionary<Object, Object>)GetValue()); }
            set { SetValue(value); }
        }

        public String YBType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public DateTime? Begin
        {
            get { return ((DateTime?)GetValue()); }
            set { SetValue(value); }
        }
        public DateTime? End
        {
            get { return ((DateTime?)GetValue()); }
            set { SetValue(value); }
        }



        public List<YbMuluSync> MuLuSyncList
        {
            get { return ((List<YbMuluSync>)GetValue()); }
            set { SetValue(value); }
        }
        public YbMuluSync MuLuSync
        {
            get { return ((YbMuluSync)GetValue()); }
            set { SetValue(value); }
        }

        public Fragment Fragment { get; set; }

        public Dictionary<Object, Object> StatusMap
        {
            get { return ((Dictionary<Object, Object>)GetValue()); }
            set { SetValue(value); }
        }



        public Boolean IsIgnoreCheck
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public YiBaoXiangMuMgrFgmVM()
        {

            // Begin is exactly one month before the current moment, time of day included, because
            // adding zero hours, minutes and seconds changes nothing.
            Begin = DateTime.Now.AddMonths(-1).AddHours(0).AddMinutes(0).AddSeconds(0);
            // End adds 23:59:59 to the current time, not to midnight, so at 10:00 today End is
            // 09:59:59 tomorrow.
            End = DateTime.Now.AddHours(23).AddMinutes(59).AddSeconds(59);

            AddCommand = new ActionCommand(OnAddCommand, 500);
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
        }


        public async void Init()
        {
            try
            {
                StatusMap = new Dictionary<Object, Object>()
                {
                    { "", "未同步" },
                    { YbMuluSyncConst.STATUS1, "幅同步" },
                    { YbMuluSyncConst.STATUS2, "已确认" }
                };

                // YB类型下拉框
                var ResultDictionary = await YbDictSubApi.GetMap();
                // With no types configured, Init stops here after an alert: the type map is never
                // set and LoadData never runs, though finally still clears WaitMessage.
                if (ResultDictionary == null || ResultDictionary.Count == 0)
                {
                    WdWinUtils.Alert("请先在字典中配置医保类型", "错误");
                    return;
                }
                // The map is built in a local that shadows the property and is assigned once, so
                // the property changes a single time. A source key that is an empty string would
                // overwrite the placeholder.
                Dictionary<Object, Object> YBTypeMap = new Dictionary<Object, Object>()
                {
                    [""] = "-请选择-"
                };
                foreach (var item in ResultDictionary)
                {
                    YBTypeMap[item.Key] = item.Value;
                }
                this.YBTypeMap = YBTypeMap;
                YBType = "";
                // LoadData is async void, so Init does not wait for it, and LoadData's errors are
                // reported inside it rather than by this catch.
                this.LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("程序出现错误，错误原因：" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Each call reads Begin, End and YBType when it runs and replaces MuLuSyncList wholesale;
        /// callers never await it.
        /// </summary>
        private async void LoadData()
        {

            try
            {
                var parms = new Dictionary<String, Object>
            {
                ["Begin"] = this.Begin,
                ["End"] = this.End,
                ["YBType"] = YBType,
            };
                var ResultList = await YbMuluSyncApi.List(parms);
                this.MuLuSyncList = ResultList;
                ShowErrorMsg($"查询完成，共{MuLuSyncList.Count}条", IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询出现异常，异常原因：" + ex.Message, IconType.Error);
            }
        }

        private async void OnAddCommand(Object obj)
        {
            // The empty placeholder counts as no selection.
            if (string.IsNullOrEmpty(YBType))
            {
                ShowErrorMsg("请先选择医保类型", IconType.Error);
                return;
            }
            try
            {
                // Any non-empty status means a record for this type already exists, so the
                // download is refused.
                var lastStatus = await YbMuluSyncApi.GetStatus(YBType);
                if (!string.IsNullOrEmpty(lastStatus))
                {
                    WdWinUtils.Alert("当前医保类型目录已存在，状态为" + lastStatus, "错误");
                    return;
                }
                Fragment.Loading?.Show("正在下载目录文件...");
                // YBType must parse as an integer; a FormatException lands in the general catch.
                // The download is not awaited and returns a local file path.
                var file = YBService.New(Int32.Parse(YBType), true).DownloadMuLu(null);

                Fragment.Loading?.Show("下载完成，正在上传文件...");
                if (!File.Exists(file))
                {
                    WdWinUtils.Alert("未下载到目录文件：" + file, "错误");
                    return;
                }
                Fragment.Loading?.Show("正在处理上传...");
                var info = new FileInfo(file);



                // The file is uploaded before its record is saved, so a failed upload saves no
                // record; IsIgnoreCheck is sent as "1" or "0".
                await YbMuluSyncApi.SaveFile(YbMuluSyncConst.STATUS1, file);
                await YbMuluSyncApi.Save(new Dictionary<String, Object>()
                {
                    ["YBType"] = YBType,
                    ["INTER_DOC_NAME"] = info.Name,
                    ["STATUS"] = YbMuluSyncConst.STATUS1,
                    ["IS_CUST_ADJ_NO"] = (IsIgnoreCheck ? "1" : "0"),
                });
                // This call is not awaited, so finally may hide the indicator before the refreshed
                // list arrives.
                LoadData();
                info = null;
            }
            catch (YBException ex)
            {
                // YBException has to be caught before Exception; it is shown as a modal alert, not
                // as a status message.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("程序出现错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                // This runs on every exit path, including the early returns.
                Fragment.Loading?.Hide();
            }
        }

        void OnSearchCommand(Object obj)
        {
            LoadData();
        }
    }
}
