/*
 * A view model for the dialog that edits a print format. Its fields are a name, header and footer
 * flags, a remark and a paper format chosen from a fixed list. The constructor sets the defaults:
 * the title, a header on, a footer off, and paper format "A5纵". Setting Name records a validation
 * error when the value is null or empty.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class EditPHFFragmentVM : ModalViewModel
    {
        public EditPHFFragmentVM()
        {
            this.Title = "编辑打印格式";
            IsHeader = true;
            IsFooter = false;
            // The default PageFormat set on the next line is one of these entries, so a selection
            // list bound to them starts with a valid choice.
            PageFormatList = new List<string> { "A3", "A2横", "A4纵", "A4横", "A5纵"};
            PageFormat = "A5纵";
        }
        /// <summary>
        /// 名称
        /// </summary>
        [ValidateAttribute]
        public string Name { get { return GetString("Name"); } set { SetValue(value, "Name"); this.Validate(() => !string.IsNullOrEmpty(value), "请输入打印格式", "Name"); } }
        /// <summary>
        /// 是否有页眉
        /// </summary>
        public bool IsHeader { get { return GetBool("IsHeader"); } set { SetValue(value, "IsHeader"); } }
        /// <summary>
        /// 是否有页脚
        /// </summary>
        public bool IsFooter { get { return GetBool("IsFooter"); } set { SetValue(value, "IsFooter"); } }
        /// <summary>
        /// 描述
        /// </summary>
        public string Remark { get { return GetString("Remark"); } set { SetValue(value, "Remark"); } }
        /// <summary>
        /// 纸张格式
        /// </summary>
        public string PageFormat { get { return GetString("PageFormat"); } set { SetValue(value, "PageFormat"); } }
        /// <summary>
        /// 纸张格式Lsit
        /// </summary>
        public List<string> PageFormatList { get { return (List<string>)GetValue("PageFormatList"); } set { SetValue(value, "PageFormatList"); } }

    }
}
