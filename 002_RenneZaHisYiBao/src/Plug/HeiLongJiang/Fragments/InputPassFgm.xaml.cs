using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Common;
using RenneZa.His.YiBao.Plug.HeiLongJiang.APIs;
using RenneZa.His.YiBao.Plug.HeiLongJiang.APIs.Request;
using RenneZa.His.YiBao.Plug.HeiLongJiang.APIs.Response;
using RenneZa.His.YiBao.Plug.HeiLongJiang.APIs.TestTool;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Business;
using System.Windows;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
	/// InputPassFgm.xaml 的交互逻辑
	/// </summary>
	public partial class InputPassFgm : DialogFragmentModal
    {
        public InputPassFgm()
        {
            InitializeComponent();
            // Links the model back to this dialog, because OnCommandConfirm closes through
            // Fragment.
            Model.Fragment = this;
        }
        #region 方法

        /// <summary>
        /// Closes via OnCommandSubmit, so a confirmed password counts as a submit.
        /// </summary>
        public void Close(object obj)
        {
            OnCommandSubmit(obj);
        }
        #endregion
    }
}
