/*
 * Backs a view that pairs each lab record from the list service with one entry from a fixed local
 * dictionary. The search and page commands, and every successful delete or save, reload the whole
 * list for the current hospital code into LabList. The selected row (Lab) and the chosen
 * dictionary code and name (DictLabCode, DictLabName) are the shared state that both delete and
 * mapping read. A row counts as already paired when its Code is non-empty, and that choice decides
 * between delete being allowed and insert versus update.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public class DictLabMappingMgrFgmVM : ListViewModel<object> 
    {
        /// <summary>
        /// Wires the four commands before the dictionary is built, then fills LabDictMap with
        /// twenty entries whose "code" runs from "1" to "20". Each entry carries a "name" next to
        /// its code.
        /// </summary>
        public DictLabMappingMgrFgmVM()
        {
            SearchCommand = new ActionCommand(OnSearchCommand);
            PageCommand = new ActionCommand(OnPageCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            MappingCommand = new ActionCommand(OnMappingCommand);
            List<object> labDictMap = new List<object>();
            // Typing the variable as IDictionary lets the ExpandoObject take members through the
            // string indexer, so a bound view can read them as ordinary "code" and "name"
            // properties.
            IDictionary<string, object> item = null;
            item = new ExpandoObject();
            item["code"] = "1";
            item["name"] = "WBC白细胞数";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "2";
            item["name"] = "RBC红细胞数";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "3";
            item["name"] = "HGB血红细胞";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "4";
            item["name"] = "HCT血细胞比容测定";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "5";
            item["name"] = "MCV红细胞平均体积测定";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "6";
            item["name"] = "MCH红细胞平均血红细胞测定";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "7";
            item["name"] = "MCHC红细胞平均血红细胞记散度";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "8";
            item["name"] = "PLT血小板";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "9";
            item["name"] = "PDW红细胞体积分布宽度";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "10";
            item["name"] = "MPV平均血小板体积测定";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "11";
            item["name"] = "PLCR血小板大型细胞测定";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "12";
            item["name"] = "PCT血小板比积测定";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "13";
            item["name"] = "NEUT%中性粒细胞百分比";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "14";
            item["name"] = "LYMPH%淋巴细胞百分比";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "15";
            item["name"] = "MONO%单核细胞百分比";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "16";
            item["name"] = "EO%嗜酸性粒细胞百分比";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "17";
            item["name"] = "BASO%嗜碱性粒细胞百分比";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "18";
            item["name"] = "NEUT#中性粒细胞计数";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "19";
            item["name"] = "LYMPH#淋巴细胞计数";
            labDictMap.Add(item);
            item = new ExpandoObject();
            item["code"] = "20";
            item["name"] = "MONO#单核细胞计数";
            labDictMap.Add(item);
            // Assigned once, after all twenty entries are added, so the property setter gets the
            // complete list in a single call.
            LabDictMap = labDictMap;
        }

        public ICommand PageCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand SearchCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand MappingCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Read and written only through the base class's GetValue/SetValue storage, like the other
        /// command and list properties here.
        /// </summary>
        public List<object> LabDataSource { get => (List<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Holds the rows from the last successful load, replaced as a whole on each reload.
        /// </summary>
        public List<ThirdIdrsDictLabMapping> LabList { get => (List<ThirdIdrsDictLabMapping>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// The currently selected row. An empty Code means it has no pairing yet.
        /// </summary>
        public ThirdIdrsDictLabMapping  Lab { get => (ThirdIdrsDictLabMapping)GetValue(); set => SetValue(value); }

        public Fragment Fragment { get; set; }

        public List<object> LabDictMap { get => (List<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Together with DictLabName, holds the dictionary entry the user picked to pair with Lab.
        /// </summary>
        public string DictLabCode { get => GetString(); set => SetValue(value); }

        public string DictLabName { get => GetString(); set => SetValue(value); }

        public void Init()
        {
            try
            {
                // The wait message is set before the load starts and is cleared in finally.
                this.WaitMessage = "加载配置列表";
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载配置列表异常：" + ex.Message);
            }
            finally
            {
                this.WaitMessage = null;
            }
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it, and any failure of the list call is
        /// caught and shown here. The result is filtered only by the hospital code, and the count
        /// in the message uses ?. so a null list still produces a message.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                Loading?.Show("配置列表载入中");
                LabList = await ThirdIdrsDictLabMappingApi.List(RenneZa.His.Common.His.his.HospitalCode);
                // Although it goes through ShowErrorMsg, the Success icon makes this the
                // completion notice.
                ShowErrorMsg($"查询完成:{LabList?.Count}条配置列表", RenneZa.Common.Constant.IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询配置列表异常:" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        private void OnPageCommand(object obj)
        {
            LoadData(this.PageIndex);
        }

        /// <summary>
        /// A row can be deleted only when it is selected and already paired, that is, when Lab.Code
        /// is non-empty.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if ((Lab == null) || string.IsNullOrEmpty(Lab.Code))
            {
                ShowErrorMsg("请选择已配对的记录");
                return;
            }
            // Any answer other than Yes cancels the delete before the service is called.
            if (WdWinUtils.AskYesNo($"是否删除此配对记录?", "") != System.Windows.MessageBoxResult.Yes)
                return;
            try
            {
                // The record is removed by the row's HisCode, not by its paired Code.
                await ThirdIdrsDictLabMappingAutoApi.Delete(Lab.HisCode);
                ShowSuccessMsg("删除成功");
                LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除异常:" + ex.Message);
            }
            finally 
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Needs a selected row and a chosen dictionary code. An empty DictLabName is not checked
        /// and is sent as it is.
        /// </summary>
        private async void OnMappingCommand(object obj)
        {
            if ((Lab == null) || string.IsNullOrEmpty(DictLabCode))
            {
                ShowErrorMsg("请选择需要进行字典对照的项目");
                return;
            }
            try
            {
                // HospitalCode comes from the current hospital, HisCode and HisName come from the
                // selected row, and Code and Name come from the dictionary choice.
                ThirdIdrsDictLabMapping model = new ThirdIdrsDictLabMapping()
                {
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                    HisCode = Lab.HisCode,
                    HisName = Lab.HisName,
                    Code = DictLabCode,
                    Name= DictLabName,
                };
                // Example: a row with Code "" paired with dictionary code "3" is inserted. The
                // same row with Code "5" is updated to "3".
                if (string.IsNullOrEmpty(Lab.Code))
                    await ThirdIdrsDictLabMappingAutoApi.Insert(model);
                else
                    await ThirdIdrsDictLabMappingAutoApi.Update(model);
                ShowSuccessMsg("保存成功");
                // Reloads so that LabList, and the Code of each row, reflect the saved pairing.
                LoadData(this.PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存异常:" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
