/*
 * Code-behind for the need-apply list. On load it initialises its view model and starts a
 * dispatcher timer that reloads apply data every three minutes. OnFragementClos stops the timer
 * and drops it, and a double-click asks the model to add to the apply.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.Common.Model;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class NeedApplyListFragment 
    {
        DispatcherTimer timer;

        public NeedApplyListFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitDatas();
            timer = new DispatcherTimer();
            timer.Tick += this.LoadApplyInfo;
            timer.Interval = TimeSpan.FromMinutes(3);
            timer.Start();
        }

        /// <summary>
        /// This is async void so it can serve as a Tick handler. The timer keeps ticking every
        /// three minutes whether or not the previous load has finished.
        /// </summary>
        private async void LoadApplyInfo(object sender, EventArgs e)
        {
            await this.Model.LoadApplyDatas(null);
        }

        public void OnFragementClos()
        {
            // The null check makes a call before load, or a repeated call, do nothing.
            if (timer != null)
            {
                timer.IsEnabled = false;
                timer.Stop();
                timer = null;
            }
        }

        private void MouseDouble_ChangeNo(object sender, MouseButtonEventArgs e)
        {
            Model.AddToApply(null);
        }
    }
}
