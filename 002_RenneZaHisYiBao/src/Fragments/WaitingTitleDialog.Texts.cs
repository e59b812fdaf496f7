namespace RenneZa.His.YiBao.Fragments
{
    public partial class WaitingTitleDialog
    {
        /// <summary>The dialog's title; may be set from a worker thread.</summary>
        public string FragmentDialogTitle
        {
            get { return Dispatcher.Invoke(() => Model.Title); }
            set { Dispatcher.Invoke(() => Model.Title = value); }
        }

        /// <summary>The waiting text under the title; may be set from a worker thread.</summary>
        public string FragmentDialogContent
        {
            get { return Dispatcher.Invoke(() => Model.Text); }
            set { Dispatcher.Invoke(() => Model.Text = value); }
        }
    }
}
