/*
 * Defines what a list view model exposes: the selected item, the items, paging values, a message
 * with its level, and add, delete and refresh commands.
 */
using System.Collections;
using System.Windows.Input;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Fragments
{
    /// <summary>
    /// 列表ViewModel接口
    /// </summary>
    public interface IListViewModel
    {
        object SelectedItem { get; set; }
        IList Items { get; set; }

        int PageSize { get; set; } // 分页条数
        int PageIndex { get; set; } // 分页序号
        int PageTotal { get; set; } // 分页总数

        string Message { get; set; } // 消息
        /// <summary>
        /// IconType here is the Constant enum (None to Error), not the Attach icon enum.
        /// </summary>
        IconType MessageLevel { get; set; } // 消息级别

        ICommand CommandAdd { get; set; }
        ICommand CommandDel { get; set; }
        ICommand CommandRefresh { get; set; }
    }
}
