using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 机构级别(机构类型字典的键)
    /// </summary>
    public enum HospitalType
    {
        Self,
        Province,
        City,
        Area
    }

    internal static class ExpandoObjectExtensions
    {
        /// <summary>
        /// 取动态行的字段值，没有该字段时为 null
        /// </summary>
        public static object GetValue(this ExpandoObject row, string key)
        {
            return row != null && ((IDictionary<string, object>)row).TryGetValue(key, out var value) ? value : null;
        }
    }

    public partial class HospitalManageViewModel
    {
        public void InitData()
        {
            CommandDelRelation = new ActionCommand(OnCommandDelRelation);
            // 新增/修改机构: HospitalOptation compares its parameter with these two lookups, and only
            // they turn on the add mode (IsAddOrg) the save needs.
            CommandAddOrg = new ActionCommand(obj => HospitalOptation(ProtectedStrings.Get(12008)));
            CommandEditOrg = new ActionCommand(obj => HospitalOptation(ProtectedStrings.Get(12018)));
            LoadSetting();
        }

        public System.Windows.Input.ICommand CommandAddOrg { get => GetValue("CommandAddOrg") as System.Windows.Input.ICommand; set => SetValue(value, "CommandAddOrg"); }

        public System.Windows.Input.ICommand CommandEditOrg { get => GetValue("CommandEditOrg") as System.Windows.Input.ICommand; set => SetValue(value, "CommandEditOrg"); }

        /// <summary>
        /// 保存机构(新增或修改)
        /// </summary>
        internal void OnCommandSave(object obj) => Update();

        /// <summary>
        /// 保存住院号规则
        /// </summary>
        internal void OnCommandSaveGuiZe(object obj) => SaveOrUpdateProvinceRule();

        /// <summary>
        /// 保存 DIP 设置
        /// </summary>
        internal void SaveDipInfo(object obj) => SaveOrUpdateLicense();

        /// <summary>
        /// 删除选中的医保机构
        /// </summary>
        internal void OnCommandDelRelation(object obj) => OnDeleteYiBao();

        private WDTreeItem BuildAttributeNode(BaseHospitalType data)
        {
            return new WDTreeItem
            {
                ID = data.Value,
                PID = data.ParentId,
                Name = data.Name,
                Data = data
            };
        }

        /// <summary>
        /// 名称或拼音码包含关键字(不区分大小写)
        /// </summary>
        private bool FilterAttributeNode(WDTreeItem item, string keywords)
        {
            var data = item.Data as BaseHospitalType;
            string key = (keywords ?? "").ToLower();
            return (data?.Name ?? "").ToLower().Contains(key) || (data?.PyCode ?? "").ToLower().Contains(key);
        }
    }
}
