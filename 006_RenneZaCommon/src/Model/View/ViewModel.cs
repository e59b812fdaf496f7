/*
 * Adds three service references to DictionaryModel: loading, notifier and messager. They are kept
 * in ordinary private fields rather than in the keyed storage that ViewModelModule uses, so
 * setting them makes no SetValue call. NoInlining keeps each accessor a real method call.
 */
namespace RenneZa.Common.Model.View
{
    using System.Runtime.CompilerServices;
    using Interfaces;
    using INotifier = Interfaces.INotifier;

    public class ViewModel : DictionaryModel
    {
        private ILoading loading;

        public ILoading Loading
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.loading;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.loading = value;
        }

        private INotifier notifier;

        public INotifier Notifier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.notifier;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.notifier = value;
        }

        private IMessager messager;

        public IMessager Messager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.messager;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.messager = value;
        }
    }
}
