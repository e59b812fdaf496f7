/*
 * Code-behind for the card-reading dialog. The parameterless constructor builds the XAML view and
 * fills the model's card-type choices. The iniPath overload also links the model back to this
 * dialog.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
	/// CardReaderFgm.xaml 的交互逻辑
	/// </summary>
	public partial class CardReaderFgm : DialogFragmentModal
    {
        public CardReaderFgm()
        {
            InitializeComponent();
            Model.Init();
        }

        /// <summary>
        /// The model needs Fragment and iniPath for its reader command to close this dialog and
        /// save the card type.
        /// </summary>
        public CardReaderFgm(string iniPath):this()
        {
            Model.Fragment = this;
            Model.iniPath = iniPath;
        }
        #region 方法

        public void Close(object obj)
        {
            OnCommandSubmit(obj);
        }
        #endregion
    }
}
