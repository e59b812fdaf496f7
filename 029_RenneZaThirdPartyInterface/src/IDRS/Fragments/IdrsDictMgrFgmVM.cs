/*
 * Provides a modal view model for mapping HIS dictionary entries to third-party IDRS dictionary
 * codes. Init reads an embedded CSV of third-party types and codes into ThirdTypeMap and DICT_MAP.
 * Setting ThirdType picks that type's code table and loads its HIS rows through LoadData.
 * Selecting a row copies its code and name into editable fields, and Save inserts or updates the
 * mapping and then reloads. Export writes one CSV per type. Init has to run before exporting,
 * because ExportDict looks up file names in ThirdTypeMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.BribeFen.Utils;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// Holds two lookup tables. DICT_MAP is keyed by third-party type id and maps each third-party
    /// code to its name, as read by Init. HisDictMap maps a third-party type id to the HIS
    /// dictionary id passed to the mapping APIs; an empty value means the type loads as an empty
    /// list.
    /// </summary>
    public class IdrsDictMgrFgmVM : ModalViewModel
    {
        //字典映射列表
        readonly Dictionary<string, Dictionary<string, string>> DICT_MAP = new Dictionary<string, Dictionary<string, string>>();

        //系统字典映射关系
        static Dictionary<string, string> HisDictMap = new Dictionary<string, string>
        {
            {"0101", "IdrsDictApi.HYBH"},
            { "0102", "IdrsDictApi.XBDM" },
            { "010200","IdrsDictApi.MZ" },
            { "0103", "IdrsDictApi.ZZLX" },
            { "0105", "" },
            { "0106", "" },
            { "0107", "" },
            { "020502", "" },
            { "0207", "IdrsDictApi.BQLX" },
            { "020701", "" },
            { "020801", "" },
            { "020901", "" },
            { "021001", "" },
            { "021101", "" },
            { "021201", "" },
            { "021301", "" },
            { "021601", "" },
            { "021701", "" },
            { "021801", "" },
            { "021901", "" },
            { "022101", "" },
            { "022201", "IdrsDictApi.DICT_022201" },
            { "022501", "" },
            { "022601", "" },
            { "0200","IdrsDictApi.YLFKZF" }
        };

        /// <summary>
        /// 初始化映射关系
        /// </summary>
        public IdrsDictMgrFgmVM()
        {
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
            ExportCommand = new ActionCommand(OnExportCommand, 500);
        }

        /// <summary>
        /// Rows returned by the mapping list API; each is read dynamically for code, name, hisCode
        /// and hisName by SelectedItem, save and export.
        /// </summary>
        public List<object> ItemList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }

        public dynamic SelectedItem
        {
            get { return GetValue(); }
            set
            {
                // Choosing a row copies its current third-party code and name into DictCode and
                // DictName, which are the values the save command sends; a null selection clears
                // both.
                SetValue(value, nameof(SelectedItem));
                DictName = value?.name;
                DictCode = value?.code;
            }
        }

        /// <summary>
        /// 第三方字典类型映射
        /// </summary>
        public Dictionary<object, object> ThirdTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 第三方字典类型
        /// </summary>
        public String ThirdType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Picks the code table for the chosen type; an unknown or empty type gets an empty
                // table rather than null. LoadData then refreshes the rows, returning early for an
                // empty type.
                if (!string.IsNullOrEmpty(value) && DICT_MAP.ContainsKey(value))
                {
                    ThirdDictMap = DICT_MAP[value];
                }
                else
                {
                    ThirdDictMap = new Dictionary<string, string>();
                }
                LoadData();
            }
        }

        public String DictName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public String DictCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ExportCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<string, string> ThirdDictMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string ThirdDictId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 初始化字典映射关系
        /// </summary>

        public void Init()
        {
            try
            {
                // The CSV is read from the resources built into this assembly; if the name doesn't
                // match, the stream is null, StreamReader throws, and the catch reports it.
                using (Stream stream = Assembly.GetAssembly(this.GetType()).GetManifestResourceStream("RenneZa.ThirdPartyInterface.IDRS.Document.evaluationMapping.csv"))
                {
                    using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                    {
                        string[] lines = sr.ReadToEnd().Split('\n');

                        // These locals shadow the properties of the same names; the type map
                        // reaches the property only after the whole file is read.
                        var ThirdTypeMap = new Dictionary<Object, Object>();
                        var ThirdDictMap = new Dictionary<string, string>();
                        String key = "";
                        foreach (string line in lines)
                        {
                            // Blank lines are skipped. Any other line needs at least five
                            // comma-separated fields, and column 1 is never read. A shorter line
                            // throws and ends the load with the error message.
                            if (string.IsNullOrWhiteSpace(line))
                            {
                                continue;
                            }
                            var str = line.Split(',');
                            var thirdTypeId = str[0];
                            var thirdTypeNa = str[2];
                            var thirdDictId = str[3];
                            var thirdDictNa = str[4].Replace("\r", "");
                            // Rows are grouped by consecutive type id: when column 0 changes, the
                            // finished table is stored under the previous id and a new one is
                            // started. Rows A/x, A/y, B/z give DICT_MAP["A"] = {x, y} and, after
                            // the loop, DICT_MAP["B"] = {z}. Rows of one type are expected
                            // together, since a later run of the same id replaces its earlier
                            // table.
                            if (!string.IsNullOrEmpty(key) && !key.Equals(thirdTypeId))
                            {
                                DICT_MAP[key] = ThirdDictMap;
                                ThirdDictMap = new Dictionary<string, string>();
                            }
                            // The first name seen for a type id is kept; ExportDict uses it as the
                            // file name.
                            if (!ThirdTypeMap.ContainsKey(thirdTypeId))
                            {
                                ThirdTypeMap[thirdTypeId] = thirdTypeNa;
                            }

                            // A repeated code within one type keeps the last name read.
                            ThirdDictMap[thirdDictId] = thirdDictNa;
                            key = thirdTypeId;
                        }
                        // Stores the last group, which no type change inside the loop reaches.
                        // With no data lines, key is still empty and an empty table is stored
                        // under the empty key.
                        DICT_MAP[key] = ThirdDictMap;
                        this.ThirdTypeMap = ThirdTypeMap;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("字典映射失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 保存映射关系
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSaveCommand(object obj)
        {
            // Without a selected row there is nothing to map, so save returns silently.
            if (SelectedItem == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(DictCode) || string.IsNullOrEmpty(DictName))
            {
                ShowErrorMsg("请检查字典Code或名称", IconType.Error);
                return;
            }

            try
            {
                // Indexing HisDictMap throws KeyNotFoundException for a type id absent from it,
                // and the catch reports that as a save failure.
                var param = new ThirdIdrsDictMapping()
                {
                    HisDictId = HisDictMap[ThirdType],
                    HisDictCode = SelectedItem.hisCode,
                    DictId = ThirdType,
                    DictCode = DictCode,
                    DictName = DictName
                };

                // An empty code on the row means no third-party mapping exists yet, so a new
                // record is inserted; otherwise the existing one is updated.
                if (string.IsNullOrEmpty(SelectedItem.code))
                {
                    await ThirdIdrsDictMappingAutoApi.Insert(param);
                }
                else
                {
                    await ThirdIdrsDictMappingAutoApi.Update(param);
                }
                ShowSuccessMsg("保存成功");
                // Reloads so the list shows the saved code and name.
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败：" + ex.Message, IconType.Error);
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// 导出已映射字典
        /// </summary>
        /// <param name="obj"></param>
        private async void OnExportCommand(object obj)
        {
            try
            {
                var outpuFolder = FileUtils.OpenFolder("");
                // The parameter "all" exports one file per type in ThirdTypeMap, in order. An
                // exception from any export stops the loop and leaves files already written in
                // place. Any other parameter exports only the current type.
                if ("all".Equals(obj))
                {

                    foreach (var typeId in ThirdTypeMap)
                    {
                        await ExportDict(typeId.Key.ToString(), outpuFolder);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(ThirdType))
                    {
                        await ExportDict(ThirdType, outpuFolder);
                    }
                    else
                    {

                        ShowErrorMsg("请先选择第三方字典", IconType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("导出失败：" + ex.Message, IconType.Error);
            }
        }

        public async Task ExportDict(string typeId, string outpuFolder)
        {
            // A null result from the list API is treated as an empty list.
            var list = await ThirdIdrsDictMappingApi.List(HisDictMap[typeId])
                ?? new List<dynamic>();


            var strLi = new List<string>();
            strLi.Add("hisCode,hisName,thirdCode,thirdName");
            // With no HIS rows, the third-party table from DICT_MAP is written with its code and
            // name repeated on both the HIS side and the third-party side of each line.
            if (!list.Any())
            {
                foreach (var item in DICT_MAP[typeId])
                {
                    strLi.Add($"{item.Key},{item.Value},{item.Key},{item.Value}");
                }
            }
            else
            {
                foreach (dynamic item in list)
                {
                    // An empty mapped code or name falls back to the HIS value, so for hisCode
                    // "01", hisName "A" and no mapping the line is "01,A,01,A".
                    var code = string.IsNullOrEmpty(item.code) ? item.hisCode : item.code;
                    var name = string.IsNullOrEmpty(item.name) ? item.hisName : item.name;
                    strLi.Add($"{item.hisCode},{item.hisName},{code},{name}");
                }
            }


            // The type name comes from ThirdTypeMap, filled by Init, and File.WriteAllLines
            // replaces any existing file of that name.
            var path = $"{outpuFolder}\\{ThirdTypeMap[typeId]}.csv";

            File.WriteAllLines(path, strLi.ToArray(), Encoding.UTF8);

            ShowSuccessMsg($"导出成功:{path}");
        }

        /// <summary>
        /// 加载第三方字典映射表
        /// </summary>
        private async void LoadData()
        {
            // Being async void, callers don't wait for this; ItemList changes when the API
            // returns.
            if (string.IsNullOrEmpty(ThirdType))
            {
                return;
            }
            try
            {
                var hisDictId = HisDictMap[ThirdType];
                // Types mapped to an empty HIS id show an empty list without calling the API.
                if (string.IsNullOrEmpty(hisDictId))
                {
                    this.ItemList = new List<dynamic>();
                    return;
                }

                var list = await ThirdIdrsDictMappingApi.List(hisDictId);
                this.ItemList = list;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载失败：" + ex.Message, IconType.Error);
            }
        }
    }
}
