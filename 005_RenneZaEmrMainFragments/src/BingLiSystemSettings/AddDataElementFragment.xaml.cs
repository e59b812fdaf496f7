/*
 * A modal form for creating one data element: it collects a name, a standard code, a code and a
 * remark in a DataElementViewModel. On submit, validation runs first. Only when it passes does the
 * form call the base submit, then hand the model to whoever set ActionSubmited, then ask its
 * parent fragment to close it. DataElementMgrFragment's callback turns the model into a
 * DataElement through BuildResult.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Main.Model;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// AddDataElementFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AddDataElementFragment : FragmentModal
    {
        public static int MODULE_ID = 903011;
        /// <summary>
        /// 提交操作
        /// </summary>
        public Action<DataElementViewModel> ActionSubmited { get; set; }
        public AddDataElementFragment()
        {
            InitializeComponent();
            // Runs after InitializeComponent and tags the form's model with this form's module id.
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnCommandSubmit(object obj)
        {
            // When Validate returns false nothing else happens, so the form stays open with the
            // user's input.
            if(Model.Validate())
            {
                base.OnCommandSubmit(obj);
                // The callback runs before the close, so the subscriber reads the model while the
                // form is still on the stack; with no subscriber the form just closes.
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }

    public class DataElementViewModel : ModalViewModel
    {
       
        public DataElementViewModel()
        {
            // These three entries are the choices offered for StandardCode; StandardCode itself is
            // not preset here.
            this.StandardCodeList = new System.Collections.Generic.List<string> { "STANDARD_DATETIME", "STANDARD_CONTENT", "STANDARD_STRING"};
        }
        [ValidateAttribute]
        public string Name { get { return GetString("Name"); } set { SetValue(value, "Name"); this.Validate(() => !String.IsNullOrEmpty(value), "请输入元素名称", "Name"); } }
        public string StandardCode { get { return GetString("StandardCode"); } set { SetValue(value, "StandardCode"); } }
        public string Code { get { return GetString("Code"); } set { SetValue(value, "Code"); } }
        public string Remark { get { return GetString("Remark"); } set { SetValue(value, "Remark"); } }

        public List<string> StandardCodeList { get { return (List<string>)GetValue("StandardCodeList"); } set { SetValue(value, "StandardCodeList"); } }
        /// <summary>
        /// Copies only the four edited fields into a new DataElement; the entity's other fields,
        /// such as HospCode, are left unset here.
        /// </summary>
        public DataElement BuildResult()
        {
            return new DataElement
            {
                Name = this.Name,
                StandardCode = this.StandardCode,
                Code = this.Code,
                Remark = this.Remark,
            };
        }
    }
}
