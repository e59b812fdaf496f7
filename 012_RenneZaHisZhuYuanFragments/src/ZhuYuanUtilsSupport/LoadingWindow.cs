using System.Windows;
using RenneZa.Common.Controls;
using RenneZa.Common.Interfaces;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// A small window showing a loading message while templates load.
    /// </summary>
    public class LoadingWindow : Window, ILoading
    {
        private readonly LoadingControl loadingControl = new LoadingControl();

        public LoadingWindow()
        {
            Width = 300;
            Height = 120;
            WindowStyle = WindowStyle.None;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = loadingControl;
        }

        public void Show(string loading = null)
        {
            loadingControl.Show(loading);
            if (!IsVisible)
                base.Show();
        }

        public new void Hide()
        {
            loadingControl.Hide();
            base.Hide();
        }
    }

    /// <summary>
    /// Default-value keys of the order standing-book columns ("SGL:2,ZSL:10").
    /// </summary>
    public enum YiZhuStandingBooksColumn1
    {
        /// <summary>单次量 (SingleNum)</summary>
        SGL,
        /// <summary>总量 (TotalNum)</summary>
        ZSL,
    }
}
