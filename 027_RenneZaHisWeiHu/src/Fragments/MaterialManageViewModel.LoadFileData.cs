using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SqlSugar.Extensions;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 获取医保对码
        /// </summary>
        private async void HandleMaterialYiBaoDuiMa(WdYaoPin material)
        {
            // With no material selected, nothing is requested and the current mappings stay as
            // they are.
            if (material == null) return;
            try
            {
                // If the request throws, the assignment is skipped and the previous mappings stay
                // in place.
                YiBaoDuiMaDatas = await ServiceRequestV2.Get("FuWu.DuiMaYiBao.Open")
                    .Arg("Classify", "Material")
                    .Arg("MedicalDrugCode", material.DrugCode)
                    .Arg("HisCoreType", material.HisCoreType)
                    .RequestList();

                //初始化医保对码动态属性
                foreach (dynamic item in YiBaoDuiMaDatas ?? new List<object>())
                {
                    //医保对码属性名称
                    item.YiBaoDuiMaProp = false;
                }
            }
            catch(Exception ex)
            {
                //防止因获取医保对码失效导致加载异常
                Messager?.Error(ex.Message);
            }
        }

        private async void LoadEditRowData()
        {
            try
            {
                Loading?.Show(null);

                //空值处理
                var row = MaterialEditRow;
                HaveEmptyData(row);

                //确保类型为医院编码类型
                row.HisCoreType = hospitalCoreType;

                //更新
                string resp = await ServiceRequestV2.Post("FuWu.Material.Save")
                    .AddDataValues(row, true)
                    .RequestOne<string>();
                Messager?.Success(resp);

                // The list entry is replaced only after the save succeeds; on failure the edit
                // stays open with IsEditing still true.
                MaterialDatas[EditIndex] = MaterialEditRow;

                IsEditing = false;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // The loading indicator is hidden on both success and failure.
                Loading?.Hide();
            }
        }

        //导入
        private async void LoadFileData()
        {
            #region 选择文件
            //实例化一个文件选择器对象
            OpenFileDialog fileDialog = new OpenFileDialog();
            //设置文件窗体标题
            fileDialog.Title = "请选择Excel文件";
            //关闭时还原当前目录
            fileDialog.RestoreDirectory = true;
            //设置文件类型  
            fileDialog.Filter = "Excel 工作簿（*.xlsx）|*.xlsx;'";
            //获取选择结果
            if (fileDialog.ShowDialog() != DialogResult.OK)
                return;
            #endregion

            string path = fileDialog.FileName;

            //记录文件中不存在的值
            StringBuilder messager = new StringBuilder();

            try
            {
                ISheet sheet = WorkbookFactory.Create(path).GetSheetAt(0);

                // A LastRowNum of 0 means at most the header row exists, so there are no data rows
                // to import.
                if (sheet.LastRowNum < 1)
                    throw new Exception("表格内无数据");

                #region 结构效验
                //表结构效验
                IRow Irow = sheet.GetRow(0);
                int index = 0;
                if (!"药品ID".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    // index has already been advanced, so the message gives the 1-based column
                    // number: a wrong first header reports column 1.
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"药品名称".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"药品类型".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"药品规格".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"价格".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"辅助单位".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"价格单位".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"转换关系".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"药品批文".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                if (!"厂家名称".Equals(Irow.GetCell(index++).ObjToString().Trim()))
                {
                    throw new Exception($"第{index}列结构效验不匹配！");
                }
                #endregion

                //需要更新或者添加的药品
                Dictionary<string, object> value = new Dictionary<string, object>();

                List<string> errorList = new List<string>();

                List<GyDictDrugInfo> list = new List<GyDictDrugInfo>();

                // LastRowNum is the zero-based index of the last row, so adding 1 gives the row
                // count; row 0 is the header and the loop starts at 1.
                int rows2 = sheet.LastRowNum + 1;
                for (int i = 1; i < rows2; i++)
                {
                    int j = 0;
                    // NPOI returns null for a row that was never written, so the first GetCell
                    // below throws and the row is reported by the catch at the end of the loop.
                    Irow = sheet.GetRow(i);
                    GyDictDrugInfo p = new GyDictDrugInfo();
                    try
                    {
                        long id = Irow.GetCell(j++).ObjToInt();
                        p.Id = id;

                        string drugCode = Irow.GetCell(j++).ObjToString().Trim();
                        p.DrugName = drugCode;
                        if (string.IsNullOrEmpty(drugCode))
                        {
                            errorList.Add($"{id} 药品名称为空");
                            // Each check ends the row at its first failure, so a row reports one
                            // error even if later fields are also invalid.
                            continue;
                        }

                        //生成码
                        p.SpellCode = PyWbCode.getPyCode(p.DrugName);
                        p.WuBiCode = PyWbCode.getWbCode(p.DrugName);

                        string kind = Irow.GetCell(j++).ObjToString().Trim();
                        var yprjj = ProjectTypeDatas
                            .FirstOrDefault(v => v.Value.Equals(kind));
                        // FirstOrDefault returns a pair with null key and null value when no
                        // display text matches, so that pair means the type is unknown.
                        if (yprjj.Equals(default(KeyValuePair<object, object>)))
                        {
                            errorList.Add($"{id} 药品类型异常");
                            continue;
                        }
                        // The sheet holds the display text, but the record stores the matching
                        // key.
                        p.DrugClassify = yprjj.Key.ToString();

                        string drugSpecs = Irow.GetCell(j++).ObjToString().Trim();
                        p.DrugSpecs = drugSpecs;
                        if (string.IsNullOrEmpty(drugSpecs))
                        {
                            errorList.Add($"{id} 药品规格为空");
                            continue;
                        }

                        string price = Irow.GetCell(j++).ObjToString().Trim();
                        p.Price = price;
                        if (string.IsNullOrEmpty(price) || !decimal.TryParse(price, out decimal priceValue) || priceValue <= 0)
                        {
                            errorList.Add($"{id} 药品价格异常");
                            continue;
                        }

                        string assist = Irow.GetCell(j++).ObjToString().Trim();
                        var px = ProjiectDanWeiMap
                            .FirstOrDefault(v => v.Value.Equals(assist));
                        // Both the assist unit and the price unit are looked up in the same unit
                        // map, by display text.
                        if (px.Equals(default(KeyValuePair<object, object>)))
                        {
                            errorList.Add($"{id} 药品辅助单位异常");
                            continue;
                        }
                        p.AssistUnit = px.Key.ToString();

                        string priceUnit = Irow.GetCell(j++).ObjToString().Trim();
                        var ppx = ProjiectDanWeiMap
                            .FirstOrDefault(v => v.Value.Equals(priceUnit));
                        if (ppx.Equals(default(KeyValuePair<object, object>)))
                        {
                            errorList.Add($"{id} 药品价格单位异常");
                            continue;
                        }
                        p.PriceUnit = ppx.Key.ToString();

                        string convertRelate = Irow.GetCell(j++).ObjToString().Trim();
                        p.ConvertRelate = convertRelate;
                        if (string.IsNullOrEmpty(convertRelate))
                        {
                            errorList.Add($"{id} 药品转换为空");
                            continue;
                        }

                        // The core type always comes from the hospital setting, never from the
                        // sheet.
                        p.HisCoreType = hospitalCoreType;

                        // The approval number is the only column with no check, so it can be
                        // empty.
                        string approvalNumber = Irow.GetCell(j++).ObjToString().Trim();
                        p.ApprovalNumber = approvalNumber;

                        string manufacturer = Irow.GetCell(j++).ObjToString().Trim();
                        p.Manufacturer = manufacturer;
                        if (string.IsNullOrEmpty(manufacturer))
                        {
                            errorList.Add($"{id} 药品厂家为空");
                            continue;
                        }

                        list.Add(p);
                    }
                    catch (Exception)
                    {
                        // This catch keeps one bad row from stopping the import. The message shows
                        // only the fields filled before the failure, and Id can still be 0.
                        errorList.Add($"{p.Id} {p.DrugName} 级别异常");
                    }
                }

                value.Add("Data", list);

                if (errorList.Count > 0)
                {
                    messager.AppendLine("读取失败项目：");
                    foreach (var item in errorList)
                    {
                        messager.AppendLine(item);
                    }
                }

                // The service is called only when at least one row passed; if every row failed,
                // only the read errors are shown.
                if (list.Count > 0)
                {
                    var resp = await ServiceRequestV2.Post("FuWu.Material.Import")
                        .Json()
                        .AddDataValues(value, true)
                        .RequestList<string>();
                    // Each returned string is an item the service rejected, so an empty list means
                    // every sent row was accepted.
                    if (resp.Count > 0)
                    {
                        messager.AppendLine("导入失败项目：");
                        foreach (var item in resp)
                        {
                            messager.AppendLine(item);
                        }
                    }
                }

                // The success text appears only when there are no read errors and no import
                // errors.
                if (messager.Length == 0)
                {
                    messager.Append("操作成功！");
                }

                WdWinUtils.Alert(messager.ToString(), "药品信息");
                messager = null;

            }
            catch (Exception ex)
            {
                // A missing sheet, an empty sheet, a header mismatch or a service failure all end
                // here, and none of them sends a partial import.
                WdWinUtils.Alert(ex.Message, "药品信息");
            }
        }

#if false // repeat: Save(object) is built from MaterialManageViewModel.Commands.cs (Save(object, bool isCommonName = false))
        private async void Save(object obj)
        {
            await Save(obj, false);
        }
#endif

    }
}
