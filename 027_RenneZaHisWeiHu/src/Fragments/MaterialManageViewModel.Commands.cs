/*
 * View-model half that pages material records in from a remote service, switches to an edit tab
 * for adding or changing one record, and saves or enables records through the same service.
 * Bindable values and commands are kept in the base class's keyed store through GetValue/SetValue,
 * so each property is only a key lookup. Every remote call goes through
 * EltaLiaService.Instance.CallGlobalMethodAsync, with an Identification that carries named
 * parameters. Saving reloads page 1, and a refresh runs LoadMaterialDatas with the page number.
 * Editing works on MaterialEditRow, and its name and identification-code fields are rewritten by
 * MaterialNameChanged and IdentificationChanged.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using Microsoft.Win32;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.WeiHu.Fragments {
    /// <summary>
    /// 外购项目ViewModel
    /// </summary>
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject> {

        /// <summary>
        /// Stored under the key "yiBaoMedicalItem". The value is dynamic, so the setter's read of
        /// value.YiBaoType is bound at run time and throws if the assigned object has no such
        /// member.
        /// </summary>
        public dynamic YiBaoDuiMaItem {
            get {
                return GetValue("yiBaoMedicalItem");
            }
            set {
                SetValue(value, "yiBaoMedicalItem");
                if (value != null) {
                    YiBaoType = value.YiBaoType;
                }
            }
        }

        /// <summary>
        /// 医保政策匹配备注
        /// </summary>
        public string YbMaterialName { get { return GetString("YbMaterialName"); } set { SetValue(value, "YbMaterialName"); } }

        /// <summary>
        /// The getter appends ".*" on every read, so an unset or null stored value reads as ".*"
        /// (two characters). A stored "abc" reads as "abc.*".
        /// </summary>
        public string ReqYiBaoMaterialParam {
            get {
                return GetString("ReqYiBaoMaterialParamter") + ".*";
            }
            set {
                SetValue(value, "ReqYiBaoMaterialParamter");
            }

        }

        /// <summary>
        /// 医保政策项目选择
        /// </summary>
        public ExpandoObject YiBaoMaterialItem {
            get {
                return GetValue("YiBaoMaterialItem") as ExpandoObject;
            }
            // The value is stored before the confirm prompt, so it stays assigned whichever way
            // the prompt goes. OnAddRelation(null) runs only when AlertConfirm returns false.
            set {
                SetValue(value, "YiBaoMaterialItem");
                if (value != null) {
                    if (WdWinUtils.AlertConfirm("确认修改医保对码信息吗？", "提示")) {
                        return;
                    }
                    OnAddRelation(null);
                }
            }
        }



        #region Command 商品页面
        /// <summary>
        /// 修改药品比对关系
        /// </summary>
        public ICommand CommandUpdate {
            // Each command property keys the store by its own name, and the "as" cast yields null
            // when nothing, or no ICommand, is stored under that key.
            get { return GetValue("CommandUpdate") as ICommand; }
            set { SetValue(value, "CommandUpdate"); }
        }
        /// <summary>
        /// 指定启用该药品
        /// </summary>
        public ICommand CommandEnable {
            get { return GetValue("CommandEnable") as ICommand; }
            set { SetValue(value, "CommandEnable"); }
        }
        /// <summary>
        /// 药品通用名点击时启用药品
        /// </summary>
        public ICommand CommandCommonEnable {
            get { return GetValue("CommandCommonEnable") as ICommand; }
            set { SetValue(value, "CommandCommonEnable"); }
        }
        /// <summary>
        /// 禁用该药品
        /// </summary>
        public ICommand CommandDisable {
            get { return GetValue("CommandDisable") as ICommand; }
            set { SetValue(value, "CommandDisable"); }
        }

        public ICommand CommandExportExcel {
            get { return GetValue("CommandExportExcel") as ICommand; }
            set { SetValue(value, "CommandExportExcel"); }
        }
        public ICommand CommandImportExcel {
            get { return GetValue("CommandImportExcel") as ICommand; }
            set { SetValue(value, "CommandImportExcel"); }
        }

        /// <summary>
        /// 保存药品
        /// </summary>
        public ICommand CommandSave {
            get { return GetValue("CommandSave") as ICommand; }
            set { SetValue(value, "CommandSave"); }
        }

        /// <summary>
        /// 修改药品
        /// </summary>
        public ICommand CommandEdit {
            get { return GetValue("CommandEdit") as ICommand; }
            set { SetValue(value, "CommandEdit"); }
        }

        /// <summary>
        /// 返回，取消修改药品
        /// </summary>
        public ICommand CommandBack {
            get { return GetValue("CommandBack") as ICommand; }
            set { SetValue(value, "CommandBack"); }
        }

        /// <summary>
        /// 医保政策项目查询
        /// </summary>
        public ICommand CommandAddRelation {
            get { return GetValue("CommandAddRelation") as ICommand; }
            set { SetValue(value, "CommandAddRelation"); }
        }

        /// <summary>
        /// 编辑界面中的对码关系
        /// </summary>
        public ICommand CommandSaveDuiMa {
            get { return GetValue("CommandSaveDuiMa") as ICommand; }
            set { SetValue(value, "CommandSaveDuiMa"); }
        }


        /// <summary>
        /// 查询
        /// </summary>

        public ICommand CommandQueryDatas {
            get { return GetValue("CommandQueryDatas") as ICommand; }
            set { SetValue(value, "CommandQueryDatas"); }
        }

        public ICommand CommandCopy {
            get { return GetValue("CommandCopy") as ICommand; }
            set { SetValue(value, "CommandCopy"); }
        }

        public ICommand CommandExportYiBaoExcel {
            get { return GetValue("CommandExportYiBaoExcel") as ICommand; }
            set { SetValue(value, "CommandExportYiBaoExcel"); }
        }

        public ICommand CommandMaterialNameChanged {
            get { return GetValue("CommandMaterialNameChanged") as ICommand; }
            set { SetValue(value, "CommandMaterialNameChanged"); }
        }

        public ICommand IdentificationCodeChanged {
            get { return GetValue("IdentificationCodeChanged") as ICommand; }
            set { SetValue(value, "IdentificationCodeChanged"); }
        }

        public ICommand CommandHistoryData {
            get { return GetValue("CommandHistoryData") as ICommand; }
            set { SetValue(value, "CommandHistoryData"); }
        }

        #endregion


        /// <summary>
        /// Executes the query command at once with no await. A null CommandQueryDatas throws
        /// NullReferenceException here.
        /// </summary>
        public async void InitDatas() {
            CommandQueryDatas.Execute(null);
        }

        /// <summary>
        /// The refresh parameter is the page number to load, for example 1 after a save.
        /// </summary>
        public override void OnCommandRefresh(object parameter) {
            LoadMaterialDatas(parameter);
        }
        /// <summary>
        /// 加载药品数据
        /// </summary>
        /// <param name="pageIndex"></param>
        internal async void LoadMaterialDatas(object pageIndex) {
            // Waits on a pool thread for at most 50 × 100 ms, about 5 seconds. The loop stops
            // early once TotalCount is above zero or the service reports it is connected. Each
            // pass delays before it checks, so even a later refresh waits at least 100 ms. The
            // query below runs even if the wait ends without a connection.
            await Task.Run(() => {
                for (int i = 0; i < 50; i++) {
                    Task.Delay(100).Wait();
                    if (TotalCount > 0) {
                        break;
                    } else {
                        if (!EltaLiaService.Instance.IsConnected) {
                        } else { break; }
                    }
                }
            });
            // The filter always asks for warehouse code "02". Page index and size come from the
            // argument and the PageSize property.
            var parameters = new Identification("ResWareHouses");
            parameters.AddString("wareHousInCode", "02");
            var request = new RequestPage(parameters);
            request.PageIndex = pageIndex.ObjToInt();
            request.PageSize = PageSize;

            var response = await EltaLiaService.Instance.CallGlobalMethodAsync("ItemServices.QueryMaterialsList", request);
            if (response.Successed) {
                // Only a page-1 load resets TotalCount from PageCounts, so moving to another page
                // keeps the total found earlier.
                if (pageIndex.ObjToInt() == 1) {
                    TotalCount = response.Data.PageCounts.ObjToInt();
                }
                // An empty or null item list leaves the previous MaterialDatas and PageSource in
                // place, but PageCurrent below still moves to the requested page.
                if (response.Data.Items != null && response.Data.Items.Count > 0) {
                    MaterialDatas = new ObservableCollection<WdYaoPin>(response.Data.Items);
                    PageSource.Source = MaterialDatas;
                    if (pageIndex.ObjToInt() == 1) {
                        PageSource.View.MoveCurrentToFirst();
                    }
                }
                PageCurrent = pageIndex.ObjToInt();
            }
        }


        private async void LoadYiBaoDuiMaDatas(WdYaoPin material) {
            // MaDC_Id is used as a flag here, and when it is true no matching query runs at all.
            if (material.MaDC_Id) {
                return;
            }
            //获取对应的查询条件
            var identification = new Identification("Query");
            identification.AddLong("material_id", material.uuid.ObjToLong());
            var req = new RequestData(identification);
            // First call: it fetches the stored matching hints for this material by its uuid. If
            // it fails, YbMaterialName and ReqYiBaoMaterialParam keep their earlier values, and
            // those values still feed the second query.
            var reqres=await EltaLiaService.Instance.CallGlobalMethodAsync("ItemServices.GetMaterialRelationParamders", req);
            if (reqres.Successed) {
                YbMaterialName = reqres.GetString("YbMaterialName");
                // The value is stored with ".*" already appended, and the getter adds another, so
                // a returned "X" reads back as "X.*.*".
                ReqYiBaoMaterialParam = reqres.GetString("ReqYiBaoMaterialParam")+".*";
            }
            var paremeters = new Identification("GetYiBaoZhengce");
            paremeters.AddString("DrugName", material.DrugName);
            // Because the getter always adds ".*", a length above 2 means the stored part is not
            // empty.
            if (ReqYiBaoMaterialParam.ObjToStr().Length>2) {
                paremeters.AddString("ReqYiBaoMaterialParam", ReqYiBaoMaterialParam);
            }
            if (YbMaterialName.ObjToStr().Length > 0) {
                paremeters.AddString("YbMaterialName", YbMaterialName);
            }

            paremeters.AddString("SpellCode", material.SpellCode);
            paremeters.AddString("WuBiCode", material.WuBiCode);
            paremeters.AddString("DosageForm", material.DosageForm);
            paremeters.AddString("Standard", material.Standard);
            paremeters.AddString("ProductionUnit", material.ProductionUnit);
            paremeters.AddString("YiBaoType", material.YiBaoType);
            paremeters.AddString("IsZiFeiYao", material.IsZiFeiYao);
            paremeters.AddString("IsNhiBxsyZfbl", material.IsNhiBxsyZfbl);
            // Second call: it sends the material's descriptive fields plus the optional hints, and
            // on success it replaces the candidate list and the matched name.
            var response = await EltaLiaService.Instance.CallGlobalMethodAsync("ItemServices.QueryMaterialsDuiMaList", new RequestData(paremeters));
            if (response.Successed) {
                YiBaoDuiMaDatas = response.Datas.Items;
                YiBaoDuiMaName= response.Datas.GetString("YiBaoDuiMaName");
            }
        }
        #region  命令操作 商品页面
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="obj"></param>
        public void OnCommandAdd(object obj) {
            // Starts an add: a fresh empty row goes into the editor, both edit flags are set, and
            // tab 1 is shown if a handler is attached. Any exception is swallowed.
            try {
                MaterialEditRow = new WdYaoPin();
                IsEditing = true;
                IsAdding = true;
                SelectTabControlIndex?.Invoke(1);
                AddMaterialFocus = true;
            } catch {

            }
        }

        /// <summary>
        /// 修改药品
        /// </summary>
        /// <param name="obj"></param>
        public void OnCommandUpdate(object obj) {
            // IndexOf gives -1 when the selected row is not in MaterialDatas. A null MaterialDatas
            // throws, the empty catch swallows it, and no tab switch or focus change then happens.
            try {

                EditIndex = MaterialDatas.IndexOf(MaterialDataRow);

                IsEditing = true;
                IsAdding = false;
                SelectTabControlIndex?.Invoke(1); EditMaterialFocus = true;
            } catch {

            }
        }

        internal void MaterialNameChanged(object obj) {
            // It reacts only while editing. Name changes outside edit mode leave the codes
            // untouched.
            if (!IsEditing) { return; }

            var dataRow = MaterialEditRow;
            if (dataRow == null) { return; }
            var name = MaterialEditRow.DrugName?.ToString();
            // A non-blank name has its upper-cased spelling and WuBi codes worked out on a pool
            // thread and written into the row captured above, even if the editor has moved to
            // another row by then. Conversion errors are swallowed and leave the old codes. A
            // blank name clears both codes at once.
            if (!string.IsNullOrWhiteSpace(name))
                Task.Run(() => {
                    try {
                        var pyCode = name.GetPYString();
                        dataRow.SpellCode = pyCode.ToUpper();

                        dataRow.WuBiCode = name.GetWbString().ToUpper();
                    } catch { }
                });
            else {
                dataRow.SpellCode = "";
                dataRow.WuBiCode = "";
            }
        }

        /// <summary>
        /// 判断打码位置
        /// </summary>
        /// <param name="obj"></param>
        internal void IdentificationChanged(object obj) {
            // Cuts each identification code down to IdentyCodeLength characters.
            var dataRow = MaterialEditRow;
            if (dataRow == null) { return; }
            var identyLength = dataRow.IdentyCodeLength;
            var value = dataRow.IdentificationCode;
            if (!string.IsNullOrWhiteSpace(value)) {
                // With "|" separators, each non-blank piece is cut and blank pieces are dropped.
                // With length 4, "ABCDEF|12||XY" becomes "|ABCD|12|XY", then "ABCD|12|XY" after
                // trimming. Running it again on that output gives the same string.
                if (value.Contains("|")) {
                    var idents = value.Split('|');
                    var idRes = "";
                    foreach (var item in idents) {
                        if (!string.IsNullOrWhiteSpace(item)) {
                            if (item.Length > identyLength) {
                                idRes += "|" + item.Substring(0, identyLength);
                            } else {
                                idRes += "|" + item;
                            }
                        }
                    }

                    dataRow.IdentificationCode = idRes.Trim('|');
                    return;
                } else {
                    // A single code is rewritten only when it is too long. With length 4, "ABCDEF"
                    // becomes "ABCD", and shorter codes are left as they are.
                    if (value.Length > identyLength) {
                        dataRow.IdentificationCode = value.Substring(0, identyLength);
                    }
                }
            }
        }


        /// <summary>
        /// 启用药品
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandSetEnable(object obj) {
            // After the warning is confirmed, the selected row's Id is sent to SaveMaterialData.
            // The local row is marked enabled only when the server reports success.
            if ("启用商品".WarningBool("提示")) {
                var parameters = new Identification("SetMaterialEnable");
                parameters.AddLong("Id", MaterialDataRow.Id.ObjToLong());
                var result = await EltaLiaService.Instance.CallGlobalMethodAsync("ItemServices.SaveMaterialData", new RequestData(parameters));
                if (result.Successed) {
                    MaterialDataRow.IsEnable = true;
                    WdMessageBox.Alert(result.Message, "提示");
                } else {
                    WdMessageBox.Alert(result.Message);
                }
            }
        }

        public async void CommonNameEnable(object obj) {
            if ("启用药品".WarningBool("提示")) {
                var parameters = new Identification("CommonNameEnable");
                // Sends the row's DrugCode, not its Id, under the parameter name "Id", and on
                // success marks only the selected row enabled locally.
                parameters.AddLong("Id", MaterialDataRow.DrugCode.ObjToLong());
                var result = await EltaLiaService.Instance.CallGlobalMethodAsync("ItemServices.CommonNameEnable", new RequestData(parameters));
                if (result.Successed) {
                    MaterialDataRow.IsEnable = true;
                    WdMessageBox.Alert(result.Message, "提示");
                } else {
                    WdMessageBox.Alert(result.Message);
                }
            }
        }


        /// <summary>
        /// 保存药品
        /// <param name="obj"></param>
        /// </summary>
        public async void OnCommandSave(object obj) {
            // A parameter of "保存" skips the first warning, while any other parameter must pass it.
            // Both paths then need OK on the second dialog.
            if ((obj.ObjToStr() == "保存") || "保存并继续新增".WarningBool("提示")) {
                // The refresh below also runs when Save returns early on a failed check.
                if (MessageBox.Show("确认要保存吗？", "提示", MessageBoxButton.OKCancel) != MessageBoxResult.OK) {
                    return;
                }
                // The list is reloaded from the first page once Save has finished.
                await Save(obj);
                OnCommandRefresh(1);
            }
        }



        /// <summary>
        /// 保存药品
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task Save(object obj, bool isCommonName = false) {
            // No edit row means nothing is saved or shown. An empty DrugName or WareHouse_Id stops
            // with an alert before any call.
            var dataRow = MaterialEditRow;
            if (dataRow == null) {
                return;
            }
            if (dataRow.DrugName.ObjToStr().Length == 0) {
                WdMessageBox.Alert("药品名称不能为空", "提示"); return;
            }
            

            if (dataRow.WareHouse_Id.ObjToStr().Length == 0) {
                WdMessageBox.Alert("库位必须选择"); return;
            }
            var iden = new Identification("SaveMaterialData");
            // The whole edit row is sent as one object under "MaterialData".
            iden.AddClass("MaterialData", dataRow);

            var result = await EltaLiaService.Instance.CallGlobalMethodAsync("ItemServices.SaveMaterialData", new RequestData(iden));
            // The titled alert appears only for a successful common-name save. OnCommandSave never
            // sets isCommonName, so its results, success or failure, show untitled.
            if (isCommonName && result.Successed) {
                WdMessageBox.Alert(result.Message, "提示");
            } else {
                WdMessageBox.Alert(result.Message);
            }
        }

        /// <summary>
        /// 修改药品
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandEdit(object obj) {
            // Only shows the edit tab and sets focus. EditIndex and the edit row stay as they are.
            SelectTabControlIndex?.Invoke(1);
            EditMaterialFocus = true;
        }





        #endregion
    }
}
