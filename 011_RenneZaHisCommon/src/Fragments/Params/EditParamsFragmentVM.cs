/*
 * Holds the editable state of a modal parameter dialog, each property read and written through the
 * base class's keyed GetValue and SetValue calls under its own name. Setting SelectedParam copies
 * the chosen object's Name, Code and Remark into the editable properties. Those assignments go
 * through the Name and Code setters, so their non-empty checks run again on every selection.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.His.Common.Fragments.Params
{
    public class EditParamsFragmentVM : ModalViewModel
    {
        public EditParamsFragmentVM()
            : base()
        {
            Title = "参数设置";
        }
        [Validate]
        public string Name
        {
            get { return GetString("Name"); }
            set
            {
                SetValue(value, "Name");
                Validate(() => !string.IsNullOrEmpty(value), "名称不能为空", "Name");
            }
        }

        [Validate]
        public int? Code
        {
            get { return (int?)GetValue("Code"); }
            set
            {
                SetValue(value, "Code");
                Validate(() => value != null, "编码不能为空", "Code");
            }
        }

        public object SelectedParam
        {
            get { return GetValue("SelectedParam"); }
            set
            {
                SetValue(value, "SelectedParam");
                // Members are resolved at run time, so a null selection clears all three fields,
                // which then fails the Name and Code checks, and an object missing one of these
                // members throws from the dynamic binder.
                Name = (value as dynamic)?.Name;
                Code = (int?)(value as dynamic)?.Code;
                Remark = (value as dynamic)?.Remark;
            }
        }

        public string ModuleName
        {
            get { return GetString("ModuleName"); }
            set { SetValue(value, "ModuleName"); }
        }

        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }
    }
}
