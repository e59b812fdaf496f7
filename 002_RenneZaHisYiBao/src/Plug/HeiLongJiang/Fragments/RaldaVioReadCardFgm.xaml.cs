/*
 * Card-reading dialog. When it closes, it saves the model's IsHaErBinCard value under the
 * configuration key from HeiLongJiangCache.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
	/// RaldaVioReadCardFgm.xaml 的交互逻辑
	/// </summary>
	public partial class RaldaVioReadCardFgm : DialogFragmentModal
    {
        public RaldaVioReadCardFgm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The flag is written when the dialog closes, and the override leaves e unchanged.
        /// </summary>
        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            HisConfiguration.SetConfig(HeiLongJiangCache.HaErBinCard_Config, Model.IsHaErBinCard);
        }
    }
}
