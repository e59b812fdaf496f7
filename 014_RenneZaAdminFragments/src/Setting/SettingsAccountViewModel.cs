/*
 * Bindable view model holding the user's display Name and Account; both start as empty strings
 * until the account fragment fills them.
 */
using RenneZa.Common.Model.View;

namespace RenneZa.Admin.Fragments.Setting
{
    public class SettingsAccountViewModel : ViewModelModule
    {
        public string Name
        {
            get => GetString();
            set => SetValue(value);
        }
        public string Account
        {
            get => GetString();
            set => SetValue(value);
        }
        public SettingsAccountViewModel()
        {
            Name = string.Empty;
            Account = string.Empty;
        }
    }
}
