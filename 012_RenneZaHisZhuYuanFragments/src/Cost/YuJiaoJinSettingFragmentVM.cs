/*
 * Backs a modal screen for the hospital's advance-payment minimum settings, where each row applies
 * to either a medical insurance type (Type 0) or a department (any other Type; new rows use 1).
 * LoadData builds the department and insurance lookup maps from the local cache and fetches the
 * hospital's settings. It fills in display names and removes already-configured codes from the
 * maps. The add and edit commands pass those same map instances to an edit fragment in a dialog,
 * then insert or update through the API when the dialog returns true. Delete asks for confirmation
 * first, and every successful change calls LoadData again to rebuild the maps and the list.
 */
using RenneZa.Common.Constant;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using System;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Input;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 预交金设置
    /// </summary>
    public class YuJiaoJinSettingFragmentVM: ModalViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public YuJiaoJinSettingFragmentVM()
        {
            // Every command ignores its parameter; edit and delete act on the selected row in
            // Setting.
            RefreshCommand = new ActionCommand(OnSearchCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
        }

        #region 命令
        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 新增命令
        /// </summary>
        public ICommand AddCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand EditCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        #endregion


        #region 值
        /// <summary>
        /// 列表数据
        /// </summary>
        public List<ZyAdvancePaymentConfModel> SettingList
        {
            // The whole list is replaced on each load rather than edited in place.
            get => (List<ZyAdvancePaymentConfModel>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 当前行
        /// </summary>
        public ZyAdvancePaymentConfModel Setting
        {
            // Selected row; edit and delete refuse to run while it is null.
            get => (ZyAdvancePaymentConfModel)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 科室下拉
        /// </summary>
        public Dictionary<object, object> KeShiMap
        {
            // Department Id as a string maps to the department name; after a load only departments
            // without a setting remain.
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 医保类型
        /// </summary>
        public Dictionary<object, object> MedicalTypeMap
        {
            // Insurance code as a string maps to its type value; after a load only codes without a
            // setting remain.
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        #endregion

        #region 初始化管理
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
                // Only exceptions thrown before LoadData's first await reach this handler; later
                // ones are reported inside LoadData.
                ShowErrorMsg("初始化异常:" + ex.Message, IconType.Error);
            }
            finally
            { WaitMessage = null; }
        }
        /// <summary>
        /// 获取字典并且刷新列表
        /// </summary>
        private async void LoadData()
        {
            try
            {
                var departments = LocalCachedQuery<CachedDepartment>.New().Query();
                // Both maps are rebuilt from scratch here, which restores entries removed by the
                // previous load before the pass below removes the configured ones again.
                KeShiMap = departments.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                MedicalTypeMap = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary(k => (object)k.Code.ToString(), v => (object)v.Type);
                var confs = await ZyAdvancePaymentConfApi.List(His.his.HospitalCode);
                // The JSON round trip converts the API result into model objects that carry the
                // display fields TypeName and TypeCodeName.
                SettingList = JsonConvert.DeserializeObject<List<ZyAdvancePaymentConfModel>>(JsonConvert.SerializeObject(confs));
                // Example: a Type 0 row with TypeCode "310" takes its display name from
                // MedicalTypeMap["310"], and "310" is then removed so the add dialog cannot offer
                // it again. A code that is missing from its map throws, and the catch below
                // reports it.
                SettingList.ForEach(s => {
                    if (s.Type == 0)
                    {
                        s.TypeName = "医保类型";
                        s.TypeCodeName = MedicalTypeMap[s.TypeCode].ToString();
                        MedicalTypeMap.Remove(s.TypeCode);//已设置医保类型不允许重复设置
                    }
                    else
                    {
                        s.TypeName = "科室";
                        s.TypeCodeName = KeShiMap[s.TypeCode].ToString();
                        KeShiMap.Remove(s.TypeCode);//已设置科室不允许重复设置
                    }
                });
                // The row count is shown as a success message after each load.
                ShowErrorMsg($"获取到数据量：{SettingList?.Count}", IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("BAD:" + ex.Message, IconType.Error);
            }
        }
        #endregion
        #region 命令管理

        /// <summary>
        /// 查询
        /// </summary>
        private void OnSearchCommand(object obj)
        {
            LoadData();
        }


        /// <summary>
        /// 删除
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if(Setting == null) {
                ShowErrorMsg($"请先选择要操作的数据", IconType.Error);
                return;
            }
            // Deletion goes ahead only on an explicit Yes; closing or answering No leaves the row.
            var res= WdWinUtils.AskYesNo(($"是否要删除设置值：{Setting.TypeName}？"), "确认");
            if (res != MessageBoxResult.Yes)
                return;
            try
            {
                // The row is identified by the triple of Type, TypeCode and HospitalCode.
                await ZyAdvancePaymentConfAutoApi.Delete(Setting.Type,Setting.TypeCode, Setting.HospitalCode);
                WdWinUtils.Alert("设置删除成功");
                // Reloading puts the deleted code back into its map, so it can be chosen again.
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("操作失败：" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 编辑
        /// </summary>
        private async void OnEditCommand(object obj)
        {
            if (Setting == null)
            {
                ShowErrorMsg($"请先选择要操作的数据", IconType.Error);
                return;
            }
            try
            {
                var editFgm = new YuJiaoJinSettingEditFgm();
                // The dialog gets the same map instances, which already exclude every configured
                // code, including this row's own.
                editFgm.Model.KeShiMap = KeShiMap;
                editFgm.Model.MedicalTypeMap = MedicalTypeMap;
                editFgm.Model.IsEdit = true;
                // The radio flags come from the row's Type, so a Type 0 row opens as an
                // insurance-type setting.
                editFgm.Model.IsMedicalType = Setting.Type==0;
                editFgm.Model.IsKeShi = !editFgm.Model.IsMedicalType;
                editFgm.Model.TypeId = Setting.TypeCode;
                editFgm.Model.TypeName = Setting.TypeName;
                editFgm.Model.MinMoney = (decimal)Setting.MinMoney;
                var dialog = new RenneZa.Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog(editFgm);
                var res = dialog.ShowDialog();
                if (res == true)
                {
                    // The selected row is passed alongside the new values, which are built from
                    // the dialog fields with Type set to 1 for department and 0 for insurance
                    // type.
                    await ZyAdvancePaymentConfApi.Update(Setting,
                        new ZyAdvancePaymentConf
                        {
                            HospitalCode = His.his.HospitalCode,
                            Type = editFgm.Model.IsKeShi ? 1 : 0,
                            TypeCode = editFgm.Model.TypeId,
                            MinMoney = editFgm.Model.MinMoney
                        });
                    WdWinUtils.Alert("设置成功");
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("操作失败：" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 增加
        /// </summary>
        private async void OnAddCommand(object obj)
        {
            // Adding is blocked only when both maps are empty; one non-empty map is enough to open
            // the dialog.
            if (MedicalTypeMap.Count == 0 && KeShiMap.Count == 0)
            {
                WdWinUtils.Alert("无可用的科室信息");
                return;
            }
            try
            {
                var editFgm = new YuJiaoJinSettingEditFgm();
                editFgm.Model.KeShiMap = KeShiMap;
                editFgm.Model.MedicalTypeMap = MedicalTypeMap;
                // A new setting opens with the insurance-type option selected by default.
                editFgm.Model.IsMedicalType = true;
                editFgm.Model.IsKeShi = false;
                var dialog = new RenneZa.Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog(editFgm);
                var res = dialog.ShowDialog();
                if (res == true) 
                {
                    // Type comes from the dialog's IsKeShi flag, so choosing a department stores 1
                    // and choosing an insurance type stores 0.
                    await ZyAdvancePaymentConfAutoApi.Insert(new ZyAdvancePaymentConf
                    {
                        HospitalCode = His.his.HospitalCode,
                        Type = editFgm.Model.IsKeShi ? 1 : 0,
                        TypeCode = editFgm.Model.TypeId,
                        MinMoney = editFgm.Model.MinMoney
                    });
                    WdWinUtils.Alert("设置成功");
                    // Reloading removes the newly configured code from its map, so it cannot be
                    // added twice from this screen.
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("操作失败：" + ex.Message, IconType.Error);
            }
        }
        #endregion

    }
}
