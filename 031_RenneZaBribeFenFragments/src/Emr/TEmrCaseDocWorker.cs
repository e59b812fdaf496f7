/*
 * Lets a user embed, design and fill list-editor tables inside a medical record document. Such a
 * table is a DeTable that carries three string properties: a type marker, a JSON template
 * (ListEditorProject) and JSON row data. AddListEditor inserts a new table. The view's menu asks
 * CanShowMenu and then calls OnMenuInvoke, which in design mode reopens the template designer and
 * otherwise opens the row editor. Both editing paths end in ResetTableData, which redraws the grid
 * and rewrites the row JSON, and BuildTableData reads the same properties back out as a code and a
 * JSON row list.
 */
using EMRView;
using HC.View;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataList;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;
using RenneZa.Emr.View;
using RenneZa.His.Common;

namespace RenneZa.BribeFen.Fragments.Emr
{
    /// <summary>
    /// 单机版病历单元交互处理
    /// </summary>
    public class TEmrCaseDocWorker : IWDEmrViewMenuCall
    {
        /// <summary>
        /// Property key for the table's type marker; this class handles a table only when the value
        /// equals DePropTypeListEditor.
        /// </summary>
        public static readonly string DePropType = "RenneZaEmredpt";

        /// <summary>
        /// Property key for the serialized ListEditorProject that defines the table's fields.
        /// </summary>
        public static readonly string DePropTemplate = "RenneZaEmredpte";

        /// <summary>
        /// 列表编辑器标识
        /// </summary>
        public static readonly string DePropTypeListEditor = "RenneZaEmredptlst";

        /// <summary>
        /// Property key for the rows, stored as a JSON array of objects written by ResetTableData.
        /// </summary>
        public static readonly string DePropData = "RenneZaEmredpd";

        private HCEmrView _View;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view">病历界面</param>
        public TEmrCaseDocWorker(WDEmrBaseView view)
            : base()
        {
            _View = view;
        }

        /// <summary>
        /// 是否需要执行OnMenuInvoke方法显示菜单
        /// </summary>
        /// <param name="vTopData"></param>
        /// <param name="vTopItem"></param>
        /// <returns></returns>
        public bool CanShowMenu(HCCustomData vTopData, HCCustomItem vTopItem)
        {
            var vTable = vTopItem as EMRView.DeTable;
            // Only a table with a nonempty type marker can show this menu; any other item,
            // including one that is not a table, gives false.
            if (vTable != null && !string.IsNullOrEmpty(vTable[DePropType]))
            {
                var uiTypeVal = vTable[DePropType];
                if (!DePropTypeListEditor.Equals(uiTypeVal))
                {
                    return false; //有自己处理人
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 菜单被触发
        /// </summary>
        /// <param name="key"></param>
        /// <param name="vTopItem"></param>
        public void OnMenuInvoke(WDEmrViewMenuKey key, HCCustomItem vTopItem)
        {
            if (key == WDEmrViewMenuKey.Edit)
            {
                // Design mode edits the template itself; otherwise the user edits the rows.
                if (_View.DesignModeEx)
                {
                    this.EditListEditor(vTopItem as EMRView.DeTable);
                }
                else
                {
                    this.OnCallTableEdit(vTopItem as EMRView.DeTable);
                }
            }
        }

        private void OnCallTableEdit(EMRView.DeTable vTable)
        {
            var uiTypeVal = vTable[DePropType];
            // This check sits outside the try block, so an unknown type raises to the caller
            // instead of showing the alert.
            if (!DePropTypeListEditor.Equals(uiTypeVal))
            {
                throw new System.Exception("无法处理未知类型：" + uiTypeVal + "的表格交互操作。");
            }
            var jsonTemplate = vTable[DePropTemplate];
            var jsonData = vTable[DePropData];
            try
            {
                var project = JsonConvert.DeserializeObject<ListEditorProject>(jsonTemplate);
                var dataObjList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonData);
                project.Init();
                List<DataNodeField> fields = project.DataFields.ToDataNodeFields();
                // Each stored row dictionary is rebuilt through DataDriver.BuildObjectData using
                // the template's fields before the rows go to the dialog.
                List<object> oldDataList = dataObjList.Select(data => DataDriver.BuildObjectData(fields, data, false, new TExpandoObject(), false)).Cast<object>().ToList();
                List<object> result = TListObjectMgrFgmVM.ShowEditorDialog(project, oldDataList);
                // A null result leaves the table and its stored data untouched.
                if (result != null)
                {
                    ResetTableData(vTable, project.DataFields, result);
                }
            }
            catch (System.Exception ex)
            {
                WdWinUtils.Alert("编辑列表编辑器发生异常：" + ex.Message, "功能提示");
            }
        }

        private void ResetTableData(DeTable vTable, List<TDataField> dataFields, List<object> list)
        {
            try
            {
                _View.BeginUpdate();
                // At least three data rows are drawn even when fewer exist, plus one header row: 0
                // items gives 4 rows and 5 items gives 6.
                int rowCount = list.Count > 2 ? list.Count : 3;
                // The column count follows the field count, and each field becomes one column in
                // order.
                vTable.ResetRowCol(vTable.Width, rowCount + 1, dataFields.Count, default(bool));
                int r = 0, c = 0;
                for (c = 0; c < dataFields.Count; c++)
                {
                    TDataField field = dataFields[c];
                    // Row 0 is the header: each column shows its field name and is set read-only,
                    // like the data cells below.
                    vTable[r, c].CellData.InsertText(field.Name);
                    vTable[r, c].CellData.ReadOnly = true;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    IDictionary<string, object> data = (dynamic)list[i];
                    r = i + 1;
                    for (c = 0; c < dataFields.Count; c++)
                    {
                        TDataField field = dataFields[c];
                        // Values are looked up by field code, not by name, and a null value is
                        // written as an empty string.
                        vTable[r, c].CellData.InsertText(data[field.Code]?.ToString() ?? "");
                        vTable[r, c].CellData.ReadOnly = true;
                    }
                }
                // This stored JSON is what the row editor and BuildTableData read back next time.
                vTable[DePropData] = JsonConvert.SerializeObject(list);
            }
            finally
            {
                // EndUpdate runs in finally so the view leaves update mode even if filling the
                // table fails.
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// 添加列表编辑器
        /// </summary>
        public void AddListEditor()
        {
            var project = TListObjectMgrFgmVM.ShowDesignDialog("", "", "", "");
            // A null project inserts nothing.
            if (project == null)
            {
                return;
            }
            project.Init();
            // The table is placed between two breaks and right-aligned, and alignment is set back
            // to left after it.
            _View.InsertBreak();
            _View.ApplyParaAlignHorz(ParaAlignHorz.pahRight);
            var vTable = CreateTable(2, 2);
            vTable[DePropType] = DePropTypeListEditor;
            vTable[DePropTemplate] = JsonConvert.SerializeObject(project);
            _View.InsertItem(vTable);
            // Filling with an empty list resizes the 2x2 table to a header plus three blank rows
            // and stores an empty JSON array as its data.
            this.ResetTableData(vTable, project.DataFields, new List<object>());
            _View.InsertBreak();
            _View.ApplyParaAlignHorz(ParaAlignHorz.pahLeft);
        }

        private DeTable CreateTable(int rowCount, int columnCount, double width = -1)
        {
            HCRichData hcRichData = _View.ActiveSectionTopLevelData() as HCRichData;
            if (width <= 0)
            {
                // A width of 0 or less means the full width of the active section's top-level
                // data; a value below 1 is a fraction of it (0.5 of 600 gives 300); larger values
                // are used as pixels.
                width = hcRichData.Width;
            }
            else if (width < 1)
            {
                width *= hcRichData.Width;
            }
            return new DeTable(hcRichData, rowCount, columnCount, width < 0 ? hcRichData.Width : (int)width);
        }

        private void EditListEditor(EMRView.DeTable vTable)
        {
            var uiTypeVal = vTable[DePropType];
            if (!DePropTypeListEditor.Equals(uiTypeVal))
            {
                throw new System.Exception("无法处理未知类型：" + uiTypeVal + "的表格交互操作。");
            }
            var jsonTemplate = vTable[DePropTemplate];
            var jsonData = vTable[DePropData];
            try
            {
                var project = JsonConvert.DeserializeObject<ListEditorProject>(jsonTemplate);
                var dataObjList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonData);
                ListEditorProject newProject = TListObjectMgrFgmVM.ShowDesignEditDialog(project, "");
                if (newProject != null)
                {
                    vTable[DePropType] = DePropTypeListEditor;
                    vTable[DePropTemplate] = JsonConvert.SerializeObject(newProject);
                    // The new template may change the fields, so the old rows are dropped and the
                    // table is rebuilt with no data.
                    this.ResetTableData(vTable, newProject.DataFields, new List<object>());
                }
            }
            catch (System.Exception ex)
            {
                WdWinUtils.Alert("编辑列表编辑器属性发生异常：" + ex.Message, "功能提示");
            }
        }

        /// <summary>
        /// Gives null for a table that is not a list editor; otherwise the key is the project code
        /// and the value is the rows, passed through ListFieldDesign.ParseDataList, as JSON. There
        /// is no try block, so bad JSON raises to the caller.
        /// </summary>
        public static TKeyValue<string, string> BuildTableData(EMRView.DeTable vTable)
        {
            var uiTypeVal = vTable[DePropType];
            if (!TEmrCaseDocWorker.DePropTypeListEditor.Equals(uiTypeVal))
            {
                return null;
            }
            var jsonTemplate = vTable[DePropTemplate];
            var jsonData = vTable[DePropData];
            var project = JsonConvert.DeserializeObject<ListEditorProject>(jsonTemplate);
            var dataObjList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonData);
            project.Init();
            List<DataNodeField> fields = project.DataFields.ToDataNodeFields();
            List<object> oldDataList = dataObjList.Select(data => DataDriver.BuildObjectData(fields, data, false, new TExpandoObject(), false)).Cast<object>().ToList();
            oldDataList = ListFieldDesign.ParseDataList(project.FieldDesigns, oldDataList);
            return new TKeyValue<string, string> { Key = project.Code, Value = JsonConvert.SerializeObject(oldDataList) };
        }
    }
}
