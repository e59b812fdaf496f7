using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Data;
using NPOI.SS.UserModel;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using Renneza.Service.Client.Data;

namespace RenneZa.His.WeiHu.Fragments
{
    // Members the materials page's pieces call and no piece holds, written from their callers.
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        private HospitalModel hospitalModel;
        private VsBillLoading vsBillLoading;

        /// <summary>材料总数 (from the first page's answer)</summary>
        public int TotalCount { get => GetInt(); set => SetValue(value); }

        public int PageCurrent { get => GetInt(); set => SetValue(value); }

        public CollectionViewSource PageSource { get; } = new CollectionViewSource();

        public string YiBaoDuiMaName { get => GetString(); set => SetValue(value); }

        /// <summary>The match rows to save.</summary>
        public IEnumerable<object> SelectedItems { get => (IEnumerable<object>)GetValue(); set => SetValue(value); }

        /// <summary>医保对码服务的查询条件</summary>
        public string YbCategoryCode { get => GetString(); set => SetValue(value); }

        public string ApplicationId { get => GetString(); set => SetValue(value); }

        public string TgmAppId { get => GetString(); set => SetValue(value); }

        public int PageNum { get => GetInt(1); set => SetValue(value); }

        /// <summary>The host program's module window manager (none in this build).</summary>
        public WdProjectHost WdProject { get; set; }

        /// <summary>This page's module in the host program.</summary>
        public AbstractModule Module => AbstractModule.CreateModule(ModuleId.ToString(), "材料维护", 0);

        /// <summary>
        /// The hospital matched for: the one chosen, else the logged-in one.
        /// </summary>
        private void internalData()
        {
            if (hospitalModel == null)
            {
                hospitalModel = new HospitalModel(RenneZa.His.Common.His.his.HospitalCode);
            }
        }

        private async Task OnSelectHospChanged(object hospital)
        {
            hospitalModel = new HospitalModel(DataUtil.GetItemValue(hospital, "HospitalCode"));
            await LoadClYbMatchDatas();
        }

        /// <summary>
        /// Sends the selected match rows; isSync: they came from the upload list.
        /// </summary>
        private async Task SaveChanges(bool isSync)
        {
            internalData();
            var loader = new VsBillLoading(false)
            {
                PageFlag = isSync ? "SyncDuiMa" : "SaveDuiMa",
                HospitalId = hospitalModel.hisConfig.HisHosptialId,
                UserToken = hospitalModel.hisConfig.HisHosptialToken
            };
            var items = SelectedItems;
            if (await Task.Run(() => loader.LoadingMaterialDuiMaData(items)))
            {
                Messager?.Send("保存对码完成！");
                await LoadClYbMatchDatas();
            }
            else
            {
                Messager?.Send("保存对码数据失败！", IconType.Error);
            }
        }

        /// <summary>
        /// The first sheet's rows, keyed by the header row's texts; null when there is no data row.
        /// </summary>
        private static List<Dictionary<string, object>> OpenExcel(string fileName)
        {
            IWorkbook book;
            using (var file = File.OpenRead(fileName))
            {
                book = WorkbookFactory.Create(file);
            }
            var sheet = book.GetSheetAt(0);
            var header = sheet.GetRow(0);
            if (header == null || sheet.LastRowNum < 1)
            {
                return null;
            }
            var rows = new List<Dictionary<string, object>>();
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                var row = sheet.GetRow(i);
                if (row == null) continue;
                var values = new Dictionary<string, object>();
                for (int c = 0; c < header.LastCellNum; c++)
                {
                    var name = header.GetCell(c)?.ToString();
                    if (!string.IsNullOrEmpty(name))
                    {
                        values[name] = row.GetCell(c)?.ToString() ?? "";
                    }
                }
                rows.Add(values);
            }
            return rows;
        }
    }
}
