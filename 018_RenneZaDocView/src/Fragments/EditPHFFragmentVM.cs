/*
 * Holds the editing state of the header and footer dialog: a required name, header and footer
 * flags, a remark, and a paper format picked from a fixed list. Each property reads and writes a
 * string key in the base model's value store. The constructor sets the title, turns the header
 * flag on and the footer flag off, and preselects A3.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Fragments
{
    public class EditPHFFragmentVM : ModalViewModel
    {
        public EditPHFFragmentVM() : base()
        {
            this.Title = "护理文档页眉页脚";
            this.IsHeader = true;
            this.IsFooter = false;

            this.PageFormatList = new List<string>() { "A4", "A5", "B5", "B4", "A3" };
            // The default A3 is one of the entries in the list above.
            this.PageFormat = "A3";
        }

        [Validate()]
        public string Name
        {
            get { return this.GetString("Name"); }
            set 
            { 
                SetValue(value, "Name");
                // The value is stored before the check, so an empty name is still kept; only the
                // Validate call, keyed on Name, flags it.
                Validate(() => !string.IsNullOrEmpty(value), "Name页眉页脚名称不能为空", "Name");
            }
        }

        /// <summary>
        /// 页眉
        /// </summary>
        public bool IsHeader
        {
            get { return GetBool("IsHeader"); }
            set { SetValue(value, "IsHeader"); }
        }

        /// <summary>
        /// 页尾
        /// </summary>
        public bool IsFooter
        {
            get { return GetBool("IsFooter"); }
            set { SetValue(value, "IsFooter"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

        /// <summary>
        /// 编辑器纸张格式
        /// </summary>
        public string PageFormat
        {
            get { return GetString("PageFormat"); }
            set { SetValue(value, "PageFormat"); }
        }

        public List<string> PageFormatList
        {
            // A stored null comes back as null, but any other value that is not a List<string>
            // makes this cast throw.
            get { return (List<string>)GetValue("PageFormatList"); }
            set { SetValue(value, "PageFormatList"); }
        }
    }
}
