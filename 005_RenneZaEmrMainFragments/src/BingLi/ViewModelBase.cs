using System;
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Runs a page's start-up once its content is loaded (PatientHandoverRecordMgrFgm).
    /// </summary>
    public static class ViewModelBase
    {
        /// <summary>Runs the action on the element's first Loaded, or at once when it is loaded already.</summary>
        public static void InitContentLoaded(FrameworkElement element, Action action)
        {
            if (element.IsLoaded)
            {
                action();
                return;
            }
            RoutedEventHandler handler = null;
            handler = (s, e) =>
            {
                element.Loaded -= handler;
                action();
            };
            element.Loaded += handler;
        }
    }
}
