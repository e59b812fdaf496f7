/*
 * View model for a modal dialog that adds or edits one GyParameter. InitData must run first: it
 * sets the parameter being edited and the IsAdd flag. Choosing an item in the search box copies
 * that item's fields into ParameterItem. SaveData then checks the fields, saves through
 * GyParameterApi and updates the HIS parameter cache.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;


namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    public class AddOrModifyCanShuGuanLiVM : ModalViewModel
    {
        #region 数据
        public bool IsAdd
        {
            get => GetBool();
            set => SetValue(value);
        }

        /// <summary>
        /// 新增或修改参数管理数据
        /// </summary>
        public GyParameter ParameterItem
        {
            get => (GyParameter)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 弹出搜索选择的可选项数据
        /// </summary>
        public dynamic SearchBoxSelData
        {
            get => GetValue();
            set
            {
                SetValue(value, nameof(SearchBoxSelData));

                // Clearing the selection leaves ParameterItem as it is; any other value needs
                // ParameterItem to be non-null, so InitData must already have run.
                if (value == null) return;

                var item = ParameterItem;

                // Id goes through ToString and int.Parse, so any numeric type works, but text that
                // is not an integer throws.
                item.Id = int.Parse(value.Id.ToString());
                item.SysName = value.SysName;
                item.SysExplain = value.SysExplain;
                item.SysValue = value.SysValue;

                // HospitalCode is always set to the current hospital and IsCharge is reset,
                // whatever the selected item held.
                item.HospitalCode = Common.His.his.HospitalCode;
                item.IsCharge = false;
            }
        }



        /// <summary>
        /// 传递参数
        /// </summary>
        public string SysParam
        {
            get => GetString();
            set => SetValue(value);
        }
        #endregion

        #region 业务
        /// <summary>
        /// 初始化请求数据
        /// </summary>
        public void InitData(GyParameter parameter)
        {
            // If the hospital code is "H01" and IsWeiHuOrg is true, this gives "H01@M{0}", keeping
            // "{0}" as literal text.
            SysParam = Common.His.his.HospitalCode + "@" + (RenneZa.His.Common.His.IsWeiHuOrg ? "M" : "S") + "{0}";
            IsAdd = parameter == null;
            if (parameter == null) { parameter = new GyParameter(); }
            ParameterItem = parameter;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        internal async Task<bool> SaveData()
        {
            var item = ParameterItem;
            if (item == null) return false;
            if (string.IsNullOrEmpty(item.SysName))
            {
                Messager?.Warning("参数名称为空！");
                return false;
            }

            if (string.IsNullOrEmpty(item.SysValue))
            {
                Messager?.Warning("参数值为空！");
                return false;
            }

            try
            {
                // The cache is updated only after the save succeeds; any exception is shown as a
                // warning and the method returns false.
                await GyParameterApi.Save(item);
                HisModule.SetHisParam(item.Id, item.SysValue, false);
                Messager?.Success("添加模块成功！");
                return true;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
                return false;
            }
        }
        #endregion
    }
}
