/*
 * Holds the fields of a template being edited. Name, level and content are required and are
 * re-checked on every set, while the remark is optional. LevelMap is filled once in the
 * constructor with short level codes mapped to their display text.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings {
    /// <summary>
    /// EditHuLiTemplateFragmentVM 的 Model
    /// </summary>
    public class EditHuLiTemplateFragmentVM : ModalViewModel {
        public EditHuLiTemplateFragmentVM() {
            // Values are typed object even though each is a string.
            LevelMap = new Dictionary<string, object>{
                {"ZD" , "字典" },
                {"GR" , "个人" },
                {"CM" , "常模" },
            };
        }

        [Validate]
        public string Name {
            get => GetString("Name");
            // The value is stored before it is checked, so an empty or null name is kept and
            // marked invalid rather than rejected.
            set { SetValue(value, "Name"); Validate(() => !string.IsNullOrEmpty(value), "模板名称", "Name"); }
        }
        [Validate]
        public string Level {
            get => GetString("Level");
            // Same rule as Name: an empty level is stored, then flagged.
            set { SetValue(value, "Level"); Validate(() => !string.IsNullOrEmpty(value), "模板级别", "Level"); }
        }
        [Validate]
        public string Content {
            get => GetString("Content");
            // Same rule again: an empty content is stored, then flagged.
            set { SetValue(value, "Content"); Validate(() => !string.IsNullOrEmpty(value), "模板内容", "Content"); }
        }
        public string Remark {
            get => GetString("Remark");
            set => SetValue(value, "Remark");
        }
        public Dictionary<string, object> LevelMap {
            get => (Dictionary<string, object>)GetValue("LevelMap");
            set => SetValue(value, "LevelMap");
        }

    }
}
