/*
 * Manages matching between local hospital material records and medical-insurance material entries,
 * with each row held as a dynamic object. HaveEmptyData validates a material's required fields and
 * unit formats. The commands load existing matches from the service, copy a selected insurance
 * item into a match row, import an Excel file, pull pending upload data and save matches. Saving
 * goes either through a VsBillLoading worker or through SaveChanges, and both read their rows from
 * SelectedItems. YiBaoDuiMaDatas holds the current matches; it is reloaded after a successful save
 * and loaded on demand before a duplicate check.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using SqlSugar;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using MessageBox = System.Windows.MessageBox;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        public MaterialManageViewModel()
        {
            
        }
        /// <summary>
        /// Missing required fields throw an Exception whose message names the field, so a caller's
        /// catch can show it; DrugCode is required only when IsAdding is false. The format checks
        /// after that report through Messager and return normally, so a caller sees no failure from
        /// them.
        /// </summary>
        private void HaveEmptyData(WdYaoPin material)
        {
            if (!IsAdding)
            {
                if (string.IsNullOrEmpty(material.DrugCode?.ToString()))
                {
                    throw new Exception("药品编码不能为空！");
                }
            }
            if (string.IsNullOrEmpty(material.DrugName?.ToString()))
            {
                throw new Exception("药品名称不能为空！");
            }
            if (string.IsNullOrEmpty(material.SpellCode?.ToString()))
            {
                throw new Exception("医保助记符不能为空！");
            }
            if (string.IsNullOrEmpty(material.WuBiCode?.ToString()))
            {
                throw new Exception("医保五笔码不能为空！");
            }
            if (string.IsNullOrEmpty(material.DrugClassify?.ToString()))
            {
                throw new Exception("医保药品分类不能为空！");
            }
            if (string.IsNullOrEmpty(material.DrugSpecs?.ToString()))
            {
                throw new Exception("药品规格不能为空！");
            }
            if (string.IsNullOrEmpty(material.Price?.ToString()))
            {
                throw new Exception("药品价格不能为空！");
            }
            if (string.IsNullOrEmpty(material.AssistUnit?.ToString()))
            {
                throw new Exception("单位不能为空！");
            }
            if (string.IsNullOrEmpty(material.PriceUnit?.ToString()))
            {
                throw new Exception("单价数量单位不能为空！");
            }
            if (string.IsNullOrEmpty(material.ConvertRelate?.ToString()))
            {
                throw new Exception("包装换算关系不能为空！");
            }
            if (string.IsNullOrEmpty(material.Manufacturer?.ToString()))
            {
                throw new Exception("生产厂家不能为空！");
            }
            // Accepts one or more CJK ideographs in U+4E00–U+9FA5, ASCII letters, digits or
            // underscores; for example "盒" or "box_10" pass, while "10/盒" fails on the slash.
            var re_string = @"^[\u4E00-\u9FA5A-Za-z0-9_]+$";
            if (!Regex.IsMatch(material.AssistUnit?.ToString(), re_string))
            {
                Messager?.Send("单位中含有特殊符号！", IconType.Error);
                return;
            }
            if (!Regex.IsMatch(material.PriceUnit?.ToString(), re_string))
            {
                Messager?.Send("单价数量单位中含有特殊符号！", IconType.Error);
                return;
            }
            if (!Regex.IsMatch(material.ConvertRelate?.ToString(), re_string))
            {
                Messager?.Send("换算关系中含有特殊符号！", IconType.Error);
                return;
            }

            // When the package unit and the price unit are the same, for example both "盒", the
            // conversion must be exactly the string "1", so "1.0" or "01" are rejected.
            if (material.AssistUnit.ToString().Equals(material.PriceUnit?.ToString()))
            {
                if (!"1".Equals(material.ConvertRelate?.ToString()))
                {
                    Messager?.Send("如果单位相等则换算关系必须为1！", IconType.Error);
                    return;
                }
            }
        }
        /// <summary>
        /// Copies the insurance item currently held in YiBaoMaterialItem into a match row of
        /// YiBaoDuiMaDatas; if no item is selected, only a warning is shown.
        /// </summary>
        public void OnAddRelation(object obj)
        {
            dynamic yiBaoItem = YiBaoMaterialItem;
            if (yiBaoItem == null)
            {
                Messager?.Warning("请先在医保耗材库中选中一种数据！");
                return;
            }
            dynamic its = YiBaoDuiMaDatas.FirstOrDefault(x => x == null);
            // The item's DrugName and DrugSpecs go into the Yibao-prefixed fields, and IsFalse is
            // set to true, the same flag SynchronizationData sets on every row it saves.
            its.HisCode = yiBaoItem.HisCode?.ToString();
            its.YibaoDrugCode = yiBaoItem.YibaoDrugCode?.ToString();
            its.YibaoDrugName = yiBaoItem.DrugName?.ToString();
            its.YibaoDrugSpecs = yiBaoItem.DrugSpecs?.ToString();
            its.IsFalse = true;
        }
        /// <summary>
        /// 保存对码
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandSaveDuiMa(object obj)
        {
            // The method is async void, so an exception escaping it would not reach any caller;
            // this catch turns every failure into a Messager error.
            try
            {
                internalData();
                // The loader is created once and then reused, with its properties overwritten on
                // every save.
                if (vsBillLoading == null)
                {
                    vsBillLoading = new VsBillLoading(false);
                }
                vsBillLoading.PageFlag = "SaveDuiMa";
                vsBillLoading.HospitalId = hospitalModel?.hisConfig?.HisHosptialId;
                vsBillLoading.UserToken = hospitalModel?.hisConfig?.HisHosptialToken;
                vsBillLoading.UploadToezJgty = 0;
                var result = false;
                // LoadingMaterialDuiMaData runs on a thread-pool thread so the UI stays
                // responsive, and it receives whatever SelectedItems holds at that moment.
                await Task.Run(() =>
                {
                    result = vsBillLoading.LoadingMaterialDuiMaData(SelectedItems);
                });
                if (result)
                {
                    Messager?.Send("保存对码完成！");
                    // Reloading after success keeps YiBaoDuiMaDatas in step with the saved data,
                    // which the duplicate check in SaveRowDuiMa relies on.
                    await LoadClYbMatchDatas();
                }
                else
                {
                    Messager?.Send("保存本地药品对码数据失败！", IconType.Error);
                }
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Fetches the rows pending upload with the hospital token and saves all of them through
        /// SaveChanges(true).
        /// </summary>
        public async void SynchronizationData(object obj)
        {
            try
            {
                internalData();
                var resultModel = await Service1Client.GetAddCLUploadDataAsync(hospitalModel.hisConfig.HisHosptialToken);
                // Any code other than 100 counts as failure; the service message is thrown and
                // then shown by the catch below.
                if (resultModel?.code != 100)
                {
                    throw new Exception(resultModel.msg);
                }
                var datas = resultModel.entityList?.ToList();
                if (datas == null || datas.Count == 0)
                {
                    Messager?.Send("无数据同步", IconType.Error);
                    return;
                }
                // Each row is treated as a string-keyed dictionary, as an ExpandoObject is, so
                // IsFalse can be added or overwritten on every row before saving.
                foreach (object table in datas)
                {
                    IDictionary<String, Object> row = (IDictionary<String, Object>)table;
                    row["IsFalse"] = true;
                }
                SelectedItems = datas;
                await SaveChanges(true);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Lets the user pick one Excel file, reads it with OpenExcel off the UI thread and sends
        /// the result to the service for import.
        /// </summary>
        internal async void OnCommandImport(object obj)
        {
            try
            {
                var openFileDialog = new OpenFileDialog { Multiselect = true, Filter = "Microsoft Excel (2003)(*.xls)|*.xls|Microsoft Excel (2007以后)(*.xlsx)|*.xlsx" };

                string filePath = System.IO.Directory.GetCurrentDirectory();
                // The starting folder is an Excel folder under the parent of the current
                // directory. For C:\Apps\His\bin, configPath is C:\Apps\His, and because
                // configPath is already rooted, Path.Combine drops dirRoot and yields
                // C:\Apps\His\Excel.
                string configPath = filePath.Substring(0, filePath.LastIndexOf(@"\"));
                string dirRoot = System.IO.Path.GetPathRoot(filePath);
                var initialDirectory = System.IO.Path.Combine(dirRoot, @configPath, "Excel");
                openFileDialog.Title = "选择Excel";
                openFileDialog.InitialDirectory = initialDirectory;
                if (openFileDialog.ShowDialog() == true)
                {
                    var fileNames = openFileDialog.FileNames;
                    // The dialog allows multiple selection, so choosing more than one file is
                    // rejected here with a message rather than by the dialog.
                    if (fileNames.Length > 1)
                    {
                        new MessageBoxHelper().ShowInformation("请选择单个文件进行导入！");
                        return;
                    }
                    var fileName = fileNames[0];
                    var data = await Task.Run(() => { return OpenExcel(fileName); });
                    // A null result from OpenExcel ends the import without any message from this
                    // method.
                    if (data == null)
                    {
                        return;
                    }
                    var resultModel = await Service1Client.ImportYibaoClData(data, hospitalModel.hisConfig.HisHosptialToken);
                    if (resultModel.code == 100)
                    {
                        Messager?.Send(resultModel.msg);
                    }
                    else
                    {
                        Messager?.Send(resultModel.msg, IconType.Error);
                    }
                }
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Replaces YiBaoDuiMaDatas with the server's current material matches; on failure the
        /// previous list is kept and the error is shown.
        /// </summary>
        internal async Task LoadClYbMatchDatas()
        {
            try
            {
                YiBaoDuiMaDatas = await Service1Client.GetMatchClYbDatas(hospitalModel.hisConfig.HisHosptialToken);
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Saves one row's insurance match. It refuses a code that is already matched locally, then
        /// asks the service for mapping records of that code and, if none conflicts, saves the row
        /// through SaveChanges(false).
        /// </summary>
        private async Task SaveRowDuiMa(dynamic rowData)
        {
            if (YiBaoDuiMaDatas == null)
            {
                await LoadClYbMatchDatas();
            }
            // 检查是否存在对码
            bool sf = YiBaoDuiMaDatas.Any(x => x.YibaoDrugCode == rowData.YibaoDrugCode);
            // A local match with the same YibaoDrugCode stops the save with a warning.
            if (sf)
            {
                Messager?.Warning("有重复对码数据，请先联系药品对码管理员删除重复对码数据后再进行对码操作！");
                return;
            }

                dynamic itemData = rowData;
                ResponseEntityV2 resultData = null;

            // The query filters on the row's YibaoDrugCode with TargetPageType clMatch and the
            // current paging values; errors from this call are not caught here and pass to the
            // caller.
            resultData = await Service1Client.GetMappingDuimaYbData(
                $"HospitalId={hospitalModel.hisConfig.HisHosptialId}&YbCategoryCode={YbCategoryCode}&ApplicationId={ApplicationId}&TgmAppId={TgmAppId}" +
                $"&SearchKey={itemData.YibaoDrugCode}&SearchType=&&TargetPageType=clMatch&DataKeyName=yibaoDrugCode&ColumnType=yiBao&YbFlag=1&PageNum={PageNum}&PageSize={PageSize}&HftyToken={hospitalModel.hisConfig.HisHosptialToken}");
            if (resultData.Code != 100)
            {
                Messager?.Send(resultData.Message, IconType.Error);
                return;
            }

            var datas = resultData.Dynamics();
            try
            {
                foreach (object data in datas)
                {
                    // Each record must have YibaoDrugCode as its last key, and its last value is
                    // taken as the returned code; a value equal to the row's own code means the
                    // match already exists on the server and aborts the save.
                    var key = ((IDictionary<string, Object>) data).Keys.Last();
                    if (key != "YibaoDrugCode")
                    {
                        throw new Exception("服务端数据结构出错");
                    }

                    var value = ((IDictionary<string, Object>) data).Values.Last();

                    if ((string) value == (string) itemData.YibaoDrugCode)
                    {
                        throw new Exception("已经存在医保的关联项数据，如果变更关联项联系对码管理员");
                    }

                    // Otherwise the row takes the returned code, so when several records come
                    // back, the last one's value is the one that gets saved.
                    itemData.YibaoDrugCode = value;
                    itemData.HisCode = rowData.HisCode;
                }

                // SaveChanges reads its rows from SelectedItems, so the single row is placed there
                // first.
                SelectedItems = new List<ExpandoObject>() {itemData};
                await SaveChanges(false);
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }
    }
}
