/*
 * Loads, edits and saves calling display settings kept in a text file under the relative Data
 * folder. Init must run before anything else: it creates the folder and file if missing, reads the
 * settings, builds the three commands and fills DeptList from the local department cache. The
 * first line of the file is an IsUseCalling|RefreshTickSeconds|IsFilterDept header, and each later
 * line is one CallingSetting in JSON. AddSetting and DeleteSettingRow edit the bound
 * CallingSettings collection through DetailItem. SaveSetting rewrites the whole file in the same
 * layout and records in IsChanged whether calling was enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Admin.Model.Calling;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Admin.Fragments.Setting
{
    public class CallingDisplaySettingViveModel : ModalViewModel
    {
        /// <summary>
        /// Folder and file name set by the constructor; Init and SaveSetting join them with a
        /// backslash.
        /// </summary>
        string path;
        string name;

        internal bool IsChanged = false;

        internal void Init() {
            // 文件夹不存在时创建文件夹
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // 文件不存在时创建文件
            string filePath = path + "\\" + name;
            if (!File.Exists(filePath))
            {
                // File.Create returns an open stream, so it is closed at once to release the
                // handle before ReadAllLines opens the file.
                File.Create(filePath)?.Close();
            }

            string[] configLines = File.ReadAllLines(filePath);
            ObservableCollection<CallingSetting> callingSettings = new ObservableCollection<CallingSetting>();
            
            // An empty file leaves the header properties untouched and yields an empty collection.
            if (configLines.Length > 0)
            {
                //从文件中获取配置
                for (int i = 0, iLen = configLines.Length; i < iLen; i++)
                {
                    if (i == 0)
                    {
                        string[] settings = configLines[i].Split('|');
                        // For example, the header "true|60" gives IsUseCalling true,
                        // RefreshTickSeconds 60 and IsFilterDept false, while "true" alone gives a
                        // refresh of 120. bool.Parse and int.Parse throw on other text.
                        this.IsUseCalling = bool.Parse(settings[0]);
                        if (settings.Length > 1) this.RefreshTickSeconds = int.Parse(settings[1]);
                        else this.RefreshTickSeconds = 120;
                        if (settings.Length > 2) this.IsFilterDept = bool.Parse(settings[2]);
                        else this.IsFilterDept = false;
                    }
                    else
                    {
                        CallingSetting callingSetting = Newtonsoft.Json.JsonConvert.DeserializeObject<CallingSetting>(configLines[i]);
                        // Lines that deserialize to null are skipped instead of becoming rows.
                        if(callingSetting != null)
                        {
                            callingSettings.Add(callingSetting);
                        }                        
                    }
                }
            }
            // Replacing the collection means each Init call discards any unsaved edits.
            CallingSettings = callingSettings;

            CommandAddSetting = new ActionCommand(AddSetting);
            CommandSaveSetting = new ActionCommand(SaveSetting);
            CommandDeleteSettingRow = new ActionCommand(DeleteSettingRow);

            List<dynamic> deptList = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Department);
            if(deptList?.Count > 0)
            {
                // Keys are DeptId strings so they match CallingSetting.DeptId in SaveSetting's
                // lookup. ToDictionary throws if the cache holds a duplicate DeptId.
                this.DeptList = deptList.ToDictionary(k => (object)k.DeptId.ToString(), v => (object)v.Name);
            }
        }

        public ObservableCollection<CallingSetting> CallingSettings
        {
            get => (ObservableCollection<CallingSetting>)this.GetValue();
            set => this.SetValue(value);
        }

        public List<CallingSetting> CallingSelectedDatas
        {
            get => (List<CallingSetting>)this.GetValue();
            set => this.SetValue(value);
        }

        public CallingSetting DetailItem
        {
            get => (CallingSetting)this.GetValue();
            set => this.SetValue(value);
        }

        public bool IsUseCalling
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 刷新间隔
        /// </summary>
        public int RefreshTickSeconds
        {
            get => this.GetInt();
            set => this.SetValue(value);
        }

        public ICommand CommandAddSetting
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        public ICommand CommandSaveSetting
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        public ICommand CommandDeleteSettingRow
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        private void AddSetting(object obj)
        {
            // New rows start with a Tick of 120, the same default as the refresh interval.
            CallingSetting callingSetting = new CallingSetting
            {
                Tick = 120
            };
            this.CallingSettings.Add(callingSetting); ;
            // Selecting the new row lets the detail editor and DeleteSettingRow act on it.
            this.DetailItem = callingSetting;
        }

        private void SaveSetting(object obj)
        {
            bool isUseCalling = this.IsUseCalling;

            List<string> list = new List<string>();

            
            // The header is written first to match Init's parsing; bool renders as True or False,
            // which bool.Parse accepts.
            list.Add(isUseCalling + "|" + RefreshTickSeconds + "|" + IsFilterDept);

            foreach (var calling in this.CallingSettings)
            {
                // Rows for which IsNotEmpty returns false are left out of the file.
                if (!calling.IsNotEmpty()) continue;

                if (!string.IsNullOrEmpty(calling.DeptId) && DeptList != null && DeptList.ContainsKey(calling.DeptId))
                {
                    // DeptName is refreshed from DeptList, so the saved JSON carries the current
                    // department name.
                    calling.DeptName = DeptList[calling.DeptId]?.ToString();
                }

                string targetJson = Newtonsoft.Json.JsonConvert.SerializeObject(calling);

                list.Add(targetJson);
            }

            // A count of 1 means only the header survived. For example, calling enabled with two
            // empty rows gives a count of 1, so nothing is written.
            if (isUseCalling && list.Count.Equals(1))
            {
                WdMessageBox.Alert("请添加配置", "温馨提示");
                return;
            }

            // Saving with calling disabled reports false to CloseAction even though the file
            // changed.
            IsChanged = isUseCalling;

            // WriteAllLines replaces the whole file, so rows removed from the collection disappear
            // from it.
            File.WriteAllLines(this.path + "\\" + this.name, list);

            WdMessageBox.Alert("保存成功", "温馨提示");
        }

        private void DeleteSettingRow(object obj)
        {
            CallingSetting callingSetting = this.DetailItem;
            // Does nothing when no row is selected.
            if (callingSetting == null) return;
            this.CallingSettings.Remove(callingSetting);
        }

        /// <summary>
        /// 选择科室列表
        /// </summary>
        public Dictionary<object, object> DeptList
        {
            get => (Dictionary<object, object>)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 请选择科室
        /// </summary>
        public dynamic SelDept
        {
            get => this.GetValue();
            set => SetValue(value, nameof(SelDept));
        }

        public bool IsFilterDept
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }

        public CallingDisplaySettingViveModel()
        {
            path = @"Data";
            name = "屏显设置.txt";
        }
    }
}
