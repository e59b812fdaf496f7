/*
 * Collects a new data element through a modal form. The view model keeps each field in the base
 * class's keyed store through GetString/GetValue and SetValue. It re-checks Name on every
 * assignment and seeds three standard-code keys when constructed. When the user submits, the
 * fragment validates the model and runs base submission. It then passes the model to the
 * ActionSubmited callback and asks its parent to close it. BuildResult copies the entered fields
 * into a DataElement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    /// <要素视图模型>
    /// 要素视图模型
    /// </要素视图模型>
    public class DataElementViewModel : ModalViewModel
    {
        /// <构造函数>
        /// 构造函数
        /// </构造函数>
        public DataElementViewModel() : base()
        {
            // Every new model starts with these three key strings, so the standard-code choices
            // exist before any value is set.
            StandardCodeList=new List<string>()
            {"EMR_CODE_STANDARD_HOSP","EMR_CODE_STANDARD_PROV","EMR_CODE_STANDARD_NATIONAL"};
        }

        /// <名称>
        /// 名称
        /// </名称>
        [Validate]
        public string Name
        {
            get { return GetString("Name"); }
            set
            {
                SetValue(value, "Name");
                // The value is stored first and checked afterwards, so a null or empty name is
                // still kept and is only flagged under SHOW_ELEMENT_TIP for Name.
                Validate(() =>!string.IsNullOrEmpty(value), "SHOW_ELEMENT_TIP","Name");
            }
        }

        /// <标准代码>
        /// 标准代码
        /// </标准代码>
        public string StandardCode
        {
            get { return GetString("StandardCode"); }
            set { SetValue(value, "StandardCode"); }
        }

        /// <编码>
        /// 编码
        /// </编码>
        public string Code
        {
            get { return GetString("Code"); }
            set { SetValue(value, "Code"); }
        }

        /// <备注>
        /// 备注
        /// </备注>
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

        /// <标准代码列表>
        /// 标准代码列表
        /// </标准代码列表>
        public List<string> StandardCodeList
        {
            // The cast relies on the setter only ever storing a List<string> under this key.
            get { return (List<string>)GetValue("StandardCodeList"); }
            set { SetValue(value, "StandardCodeList"); }
        }

        /// <创建结果>
        /// 创建结果
        /// </创建结果>
        public DataElement BuildResult()
        {
            // Only the four entered fields are copied, and StandardCodeList is not carried into
            // the result.
            return new DataElement
            {
                Name = Name,
                StandardCode = StandardCode,
                Code = Code,
                Remark =Remark
            };
        }
    }

    /// <添加要素片段>
    /// 添加要素片段
    /// </添加要素片段>
    public partial class AddDataElementFragment : FragmentModal
    {
        /// <模块ID>
        /// 模块ID
        /// </模块ID>
        public static int MODULE_ID=903011;

        /// <要素提交动作>
        /// 要素提交动作
        /// </要素提交动作>
        public Action<DataElementViewModel> ActionSubmited { get; set; }

        /// <构造函数>
        /// 构造函数
        /// </构造函数>
        public AddDataElementFragment()
        {
            InitializeComponent();
            // The module id is set once, right after the components load.
            Model.ModuleId = MODULE_ID;
        }

        /// <当提交命令>
        /// 当提交命令
        /// </当提交命令>
        protected override void OnCommandSubmit(object obj)
        {
            // When validation fails, nothing else runs and the modal stays open. When it passes,
            // base submission comes first, then the callback, then the close.
            if (Model.Validate()) {
                base.OnCommandSubmit(obj);
                ActionSubmited?.Invoke(Model);
                // Without a parent, the callback still fires but the fragment is not closed.
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
