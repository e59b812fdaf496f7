namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// What the cost-detail list hands its callback: the list's view model (its data and filter
    /// state) and the command the user chose.
    /// </summary>
    public class YiBaoCostDetailListFgmVMArgs
    {
        public YiBaoCostDetailListFgmVM ViewModel { get; set; }

        public YiBaoCostDetailListFgmVMCommand Command { get; set; }
    }
}
