/*
 * Code-behind for the card-reading dialog: it builds the view and binds a CardReaderFgmVM, given
 * the prompt-page path, as both DataContext and Model.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// CardReaderFgm.xaml 的交互逻辑
    /// </summary>
    public partial class CardReaderFgm : DialogFragmentModal
    {
        public CardReaderFgm(string thtmlpath)
        {
            InitializeComponent();

            this.DataContext = this.Model = new CardReaderFgmVM(thtmlpath, this);
        }
    }
}
