/*
 * Password-entry dialog. Its constructor links the view model back to this dialog, so the model's
 * confirm command can close it through Close.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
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
            Model.Fragment = this;
        }
        #region 方法

        public void Close(object obj)
        {
            OnCommandSubmit(obj);
        }
        #endregion
    }
}
