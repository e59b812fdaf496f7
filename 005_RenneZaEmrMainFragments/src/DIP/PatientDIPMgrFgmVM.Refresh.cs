using System;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Runs a change of the shown list on the window's thread (select-all and clear call it).
        /// </summary>
        private void Refresh(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
