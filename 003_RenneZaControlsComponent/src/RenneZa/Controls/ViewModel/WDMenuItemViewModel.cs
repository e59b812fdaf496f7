using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Model;

namespace RenneZa.Controls.ViewModel
{
    /// <summary>
    /// 菜单项模型 (an item of a Menu/ContextMenu bound by ItemsSource)
    /// </summary>
    public class WDMenuItemViewModel : DictionaryModel
    {
        /// <summary>
        /// Children is created here so callers can add to it at once.
        /// </summary>
        public WDMenuItemViewModel()
        {
            this.Children = new ObservableCollection<WDMenuItemViewModel>();
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Header { get => GetString(nameof(Header)); set => SetValue(value, nameof(Header)); }
        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Command { get => (ICommand)GetValue(nameof(Command)); set => SetValue(value, nameof(Command)); }
        /// <summary>
        /// 命令参数
        /// </summary>
        public object CommandParameter { get => GetValue(nameof(CommandParameter)); set => SetValue(value, nameof(CommandParameter)); }
        /// <summary>
        /// 是否分隔线
        /// </summary>
        public bool IsSeparator { get => GetBool(nameof(IsSeparator)); set => SetValue(value, nameof(IsSeparator)); }
        /// <summary>
        /// 子菜单
        /// </summary>
        public ObservableCollection<WDMenuItemViewModel> Children { get => (ObservableCollection<WDMenuItemViewModel>)GetValue(nameof(Children)); set => SetValue(value, nameof(Children)); }
    }
}
