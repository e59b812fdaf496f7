/*
 * Makes a WPF PasswordBox's text bindable by mirroring it into an attached Password property,
 * because PasswordBox.Password is not a dependency property. Setting Attach to true subscribes
 * PasswordChanged, which copies the box text into the attached property. A binding that writes the
 * attached property sends the value back into the box through OnPasswordPropertyChanged. The
 * private IsUpdating flag is raised only while PasswordChanged runs, so the callback knows the
 * value came from the box and does not assign it back.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Common.Helper
{
    public class PasswordHelper
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password"
            , typeof(string), typeof(PasswordHelper), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged)
        );

        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach"
            , typeof(bool), typeof(PasswordHelper), new PropertyMetadata(false, Attach)
        );

        /// <summary>
        /// Per-box flag that is true only while PasswordChanged's SetPassword call runs.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached(
            "IsUpdating"
            , typeof(bool)
            , typeof(PasswordHelper));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // Unhooking first keeps the assignment below from re-entering PasswordChanged, and the
            // remove-then-add pair leaves at most one subscription from this path.
            passwordBox.PasswordChanged -= PasswordChanged;

            // When true, the change came from the box itself, whose text already equals the new
            // value.
            if (!GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }

            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is PasswordBox passwordBox)
            {
                // A change from true to false unsubscribes and a change from false to true
                // subscribes; a sender that is not a PasswordBox is ignored.
                if ((bool)e.OldValue)
                {
                    passwordBox.PasswordChanged -= PasswordChanged;
                }

                if ((bool)e.NewValue)
                {
                    passwordBox.PasswordChanged += PasswordChanged;
                }
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // The flag around SetPassword makes OnPasswordPropertyChanged skip writing the value
            // back into this box. It is cleared right after, so later binding updates reach the
            // box again.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
