using System.ComponentModel;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Shared save state of the nursing record pages. The newborn record's colour button (BabyBLHuLiRecordFgm.xaml) stays
    /// hidden while <see cref="AllSaved"/> is false. Nothing in the project marks a record unsaved here, so it stays true.
    /// </summary>
    public class BRLockManager : INotifyPropertyChanged
    {
        public static BRLockManager Instance { get; } = new BRLockManager();

        private bool allSaved = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool AllSaved
        {
            get => allSaved;
            set
            {
                if (allSaved == value) return;
                allSaved = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllSaved)));
            }
        }
    }
}
