/*
 * Backs a dialog that gathers a project name, an indicator type and a parent field's name and
 * code, then turns them into an attribute set for a select-text element. Every property setter
 * stores its value first and then registers a required-field check under the property's name.
 * SelectFieldCommand opens an element picker in outline mode and copies the picked element into
 * fields chosen by the command parameter. BuildDiagSelectTextProperties reads the current values
 * into a fixed set of keys for the caller to use.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using System.Collections.Generic;
using RenneZa.Common.Model.View;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models;
using RenneZa.Emr.Main.Model;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 插入诊断选择文本的视图模型
    /// </summary>
    public class InsertDiagSelectTextFgmVM : ModalViewModel
    {
        public InsertDiagSelectTextFgmVM() : base()
        {
            this.Title = "插入特殊检查";
            // Keys are the values stored in Type and emitted as "type"; the Chinese strings are
            // display labels.
            this.DiagTypeMap = new Dictionary<string, string>
            {
                {"select", "选择"},
                {"numberrange", "数字范围" },
                {"formula", "公式" }
            };
            // Going through the setter runs its required check, which "select" passes, so the type
            // starts valid.
            this.Type = "select";
            this.SelectFieldCommand = new ActionCommand(OnSelectFieldCommand, 500);
        }
        public Dictionary<string, string> DiagTypeMap { get => (Dictionary<string, string>)GetValue("DiagTypeMap"); set => SetValue(value, "DiagTypeMap"); }

        /// <summary>
        /// 特殊检查项目名称
        /// </summary>
        [Validate]
        public string TextName
        {
            get => GetString("TextName");
            set
            {
                this.SetValue(value, "TextName");
                // The value is saved even when empty; the check only records an error under
                // "TextName".
                Validate(() => !string.IsNullOrEmpty(value), "必填项：项目名称", "TextName");
            }
        }
        /// <summary>
        /// 指标类型，取自DiagTypeMap中的键
        /// </summary>
        [Validate]
        public string Type
        {
            get => GetString("Type");
            set
            {
                this.SetValue(value, "Type");
                Validate(() => !string.IsNullOrEmpty(value), "必填项：指标类型", "Type");
            }
        }
        /// <summary>
        /// 上级字段名称
        /// </summary>
        [Validate]
        public string FieldName
        {
            get => GetString("FieldName");
            set
            {
                this.SetValue(value, "FieldName");
                Validate(() => !string.IsNullOrEmpty(value), "必填项：上级字段名称", "FieldName");
            }
        }
        /// <summary>
        /// 上级字段代码
        /// </summary>
        [Validate]
        public string FieldCode
        {
            get => GetString("FieldCode");
            set
            {
                this.SetValue(value, "FieldCode");
                Validate(() => !string.IsNullOrEmpty(value), "必填项：上级字段代码", "FieldCode");
            }
        }

        public ICommand SelectFieldCommand { get => (ICommand)GetValue("SelectFieldCommand"); set => SetValue(value, "SelectFieldCommand"); }
        private void OnSelectFieldCommand(object obj)
        {
            XuanZheElementListFragment t = new XuanZheElementListFragment();
            t.Model.Mode = DataElementMode.提纲;
            FragmentDialog dialog = new FragmentDialog(t, System.Windows.Application.Current.MainWindow);
            // ShowDialog returns bool?, so cancelling or closing the picker (false or null) leaves
            // every field as it was.
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            DataElement data = t.Model.SelectedDataElement; 
            // A picked element without a code is ignored rather than clearing existing values.
            if (string.IsNullOrEmpty(data.Code))
            {
                return;
            }
            // For parameter "FieldName" the element's Code goes into FieldName and its Name into
            // TextName; "FieldCode" sets only FieldCode, and any other parameter changes nothing.
            if ("FieldName".Equals(obj))
            { 
                FieldName = data.Code;
                TextName = data.Name;
                return;
            }
            if ("FieldCode".Equals(obj))
            {
                FieldCode = data.Code;
                return;
            }
        }

        /// <summary>
        /// Values are read as they stand without revalidating, so fields never set appear as null
        /// entries; the "data-" keys carry the parent field code and name.
        /// </summary>
        public Dictionary<string, string> BuildDiagSelectTextProperties()
        {
            return new Dictionary<string, string> {
                        { "tag",  "diagSelectText" },
                        { "value", "请选择" },
                        { "img" , "select" },
                        { "type" , Type},
                        { "data-fieldCode", FieldCode },
                        { "data-fieldName", FieldName }  };
        }

    }
}
