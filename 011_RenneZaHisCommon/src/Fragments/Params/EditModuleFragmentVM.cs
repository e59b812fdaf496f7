using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments.Params
{
    /// <summary>
    /// 编辑模块：模块ID、名称、路径、备注及上级模块
    /// </summary>
    public class EditModuleFragmentVM : ModalViewModel
    {
        public EditModuleFragmentVM()
        {
            Title = "编辑模块";
        }

        /// <summary>All modules, for choosing the parent.</summary>
        public List<BaseModule> ModuleList { get => (List<BaseModule>)GetValue(nameof(ModuleList)); set => SetValue(value, nameof(ModuleList)); }
        public string ID { get => GetString(nameof(ID)); set => SetValue(value, nameof(ID)); }
        public string ParentModuleId { get => GetString(nameof(ParentModuleId)); set => SetValue(value, nameof(ParentModuleId)); }
        public string ParentModuleName { get => GetString(nameof(ParentModuleName)); set => SetValue(value, nameof(ParentModuleName)); }
        public string Name { get => GetString(nameof(Name)); set => SetValue(value, nameof(Name)); }
        public string Path { get => GetString(nameof(Path)); set => SetValue(value, nameof(Path)); }
        public string Remark { get => GetString(nameof(Remark)); set => SetValue(value, nameof(Remark)); }
        /// <summary>True when an existing module is edited (its ID is then fixed).</summary>
        public bool IsEdit { get => GetBool(nameof(IsEdit)); set => SetValue(value, nameof(IsEdit)); }
    }
}
