/*
 * A modal dialog lets the user pick a project JSON file and loads the projects it holds into its
 * view model. The view model keeps each bound property in a name-keyed store through GetValue and
 * SetValue, so each getter and setter must use the same key. OpenFileCommand sets FilePath and
 * then replaces Projects with the list read from that file. The dialog reads its view model from
 * its resources rather than creating one.
 */
using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    public class TOpenDataWorkProjectFgmVM : ModalViewModel
    {
        public TOpenDataWorkProjectFgmVM() : base()
        {
            // Wires the open-file action to OnOpenFileCommand, with the second argument passed to
            // ActionCommand as given.
            OpenFileCommand = new ActionCommand(OnOpenFileCommand, 500);
        }

        public List<global::BribeFen.TDataWork.TDataWorkProject> Projects
        {
            get { return (List<global::BribeFen.TDataWork.TDataWorkProject>)GetValue("Projects"); }
            set { SetValue(value, "Projects"); }
        }

        /// <summary>
        /// Nothing in this class assigns Project, Interface or Work.
        /// </summary>
        public global::BribeFen.TDataWork.TDataWorkProject Project
        {
            get { return (global::BribeFen.TDataWork.TDataWorkProject)GetValue("Project"); }
            set { SetValue(value, "Project"); }
        }

        public global::BribeFen.TDataWork.TDataWorkInterface Interface
        {
            get { return (global::BribeFen.TDataWork.TDataWorkInterface)GetValue("Interface"); }
            set { SetValue(value, "Interface"); }
        }

        public global::BribeFen.TDataWork.TDataWorker Work
        {
            get { return (global::BribeFen.TDataWork.TDataWorker)GetValue("Work"); }
            set { SetValue(value, "Work"); }
        }

        public System.Windows.Input.ICommand OpenFileCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("OpenFileCommand"); }
            set { SetValue(value, "OpenFileCommand"); }
        }

        public string FilePath
        {
            get { return GetString("FilePath"); }
            set { SetValue(value, "FilePath"); }
        }

        private void OnOpenFileCommand(object obj)
        {
            FilePath = FileUtils.OpenFile("", "请选择TSoft项目文件：BribeFen.Json", "文件(*.Json)|*.Json");
            // FilePath is assigned before this check, so an empty choice clears it, shows an error
            // and leaves Projects as it was.
            if (string.IsNullOrEmpty(FilePath))
            {
                ShowErrorMsg("选择文件为空！", IconType.Error);
                return;
            }

            // Replaces Projects with a new list rather than adding to it, and passes null for the
            // two other arguments.
            Projects = global::BribeFen.TDataWork.TDataWorkProject.FromFile(FilePath, null, null);
        }
    }

    public partial class TOpenDataWorkProjectFgm : DialogFragmentModal
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public TOpenDataWorkProjectFgmVM Model => (TOpenDataWorkProjectFgmVM)Resources["Model"];

        public TOpenDataWorkProjectFgm() : base()
        {
            InitializeComponent();
        }
    }
}
