/*
 * Lists the runs of one task within a date range and shows the items of the selected run in a
 * modal view model. Init stores the manager and task id, sets the default range, and loads. The
 * search command reloads with the current dates. Loading passes the range and id to the manager
 * and then copies its TaskJobs list. Selecting a run asks the same manager for its items, so Init
 * must run before search or selection.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using System.Collections.Generic;
using RenneZa.BribeFen.Fragments.TTask;
using BribeFen.TTask;
using RenneZa.Common.Command;
using System.Windows.Input;
using RenneZa.BribeFen.Fragments.TMapping;

namespace RenneZa.BribeFen.Fragments.TTask
{
    public class TTaskJobFgmVM : ModalViewModel
    {
        private string taskId;
        private TTaskMgrFgmVM taskMgr;

        public TTaskJobFgmVM()
        {
            SearchCommand = new ActionCommand(OnSearchCommand,500);
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue();
            set { SetValue(value); }
        }

        public List<TTaskJob> TaskJobs
        {
            get => (List<TTaskJob>)GetValue();
            set { SetValue(value); }
        }

        public TTaskJob TaskJob
        {
            get => (TTaskJob)GetValue();
            // The value is stored first, so the item list is refreshed for the new selection.
            set { SetValue(value); OnJobSelected(value); }
        }

        public List<TTaskItem> TaskItems
        {
            get => (List<TTaskItem>)GetValue();
            set { SetValue(value); }
        }

        public TTaskItem TaskItem
        {
            get => (TTaskItem)GetValue();
            set { SetValue(value); }
        }

        public string TaskId { get => taskId; set => taskId = value; }
        public TTaskMgrFgmVM TaskMgr { get => taskMgr; set => taskMgr = value; }

        public void Init(TTaskMgrFgmVM taskMgrFgmVm, string taskId)
        {
            TaskMgr = taskMgrFgmVm;
            TaskId = taskId;
            // Six days back plus today gives a seven-day window; the time of day is dropped later
            // in LoadData.
            this.Begin = DateTime.Now.AddDays(-6);
            this.End = DateTime.Now;
            LoadData();

        }

        private void LoadData()
        {
            try
            {
                var dic = new Dictionary<string, object>();
                // Null dates are passed as null; otherwise the range is widened to whole days,
                // e.g. End 10th 14:30 becomes 10th 23:59:59.
                dic["TASKBEGIN"] = Begin?.Date;
                dic["TASKEND"] = End?.Date.AddDays(1).AddSeconds(-1);
                dic["TASKID"] = TaskId;
                TaskMgr.LoadTaskJobs(dic);
                // Clearing first makes the assignment below a real change even when the manager
                // returns the same list instance.
                this.TaskJobs = null;
                this.TaskJobs = TaskMgr.TaskJobs;
            }
            catch (Exception ex)
            {
                // If the manager throws, TaskJobs keeps its previous value.
                ShowErrorMsg("加载异常:" + ex.Message, IconType.Error);
            }
        }

        private void OnJobSelected(TTaskJob job)
        {
            // A cleared selection yields an empty list instead of a manager query.
            if (job == null)
            {
                TaskItems = new List<TTaskItem>();
                return;
            }
            TaskItems = TaskMgr.GetTaskItems(job);
        }

        void OnSearchCommand(object obj)
        {
            LoadData();
        }
    }

    /// <summary>
    /// TTaskJobFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TTaskJobFgm : FragmentModal
    {
        public TTaskJobFgm()
        {
            InitializeComponent();

        }
    }
}
