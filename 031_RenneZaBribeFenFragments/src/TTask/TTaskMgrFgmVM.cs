/*
 * Runs a task-management screen that lists scheduled data tasks page by page and lets the user
 * schedule them with Quartz cron triggers, stop them, run configured interface commands on them,
 * and inspect their jobs. Init must run first: it parses the project file, finds the task project
 * and the config interface, loads the work managers and starts the scheduler. Every list, command
 * and job record goes through works of that config interface, run on contexts built by NewContext.
 * Quartz creates its own instance of this class for each fire, so Execute reaches the screen's
 * state through the static Instance. Execute then records, runs and logs one job of the task.
 */
using Quartz;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen.Fragments.TDataWork.Command;
using RenneZa.BribeFen.Utils;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Worker;
using BribeFen.Utils;
using Newtonsoft.Json;
using BribeFen.TTask;

namespace RenneZa.BribeFen.Fragments.TTask
{
    /// <summary>
    /// ViewModel
    /// </summary>
    public class TTaskMgrFgmVM : ListViewModel<object>, IJob
    {
        /// <summary>
        /// The last view model to call Init. Quartz's job factory builds a fresh TTaskMgrFgmVM for
        /// each trigger fire, and that instance has none of these fields set, so Execute reads the
        /// task table and runs work through this one.
        /// </summary>
        private static TTaskMgrFgmVM Instance;
        /// <summary>
        /// 接口管理器
        /// </summary>
        private WorkDriverManager configWorkDriverManager;
        /// <summary>
        /// 接口管理器
        /// </summary>
        private TDataMgrInterface configInterface;
        /// <summary>
        /// 调度器
        /// </summary>
        private ISchedulerFactory factory;
        /// <summary>
        /// Created and started in Init; it stays null when Init throws before that point, and
        /// StopSchedule allows for that.
        /// </summary>
        private IScheduler scheduler;
        /// <summary>
        /// 调度任务
        /// </summary>
        private Dictionary<string, TTaskInfo> scheduleTasks = new Dictionary<string, TTaskInfo>();

        /// <summary>
        /// Every project parsed from the project file. NewContext scans all of them, not just the
        /// task project, when it builds PARAM_INFO.
        /// </summary>
        private List<TDataWorkProject> taskProjects;
        private string taskProjectId;
        private TDataWorkProject taskProject;
        private TTaskMgrFgm mgrFgm;

        /// <summary>
        /// 构造方法
        /// </summary>
        public TTaskMgrFgmVM()
        {
            // Wiring the commands here is enough for binding, but their handlers rely on
            // ConfigInterface and the projects, so they only do useful work after Init.
            SearchCommand = new ActionCommand(OnSearchCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            InterfaceCommand = new ActionCommand(OnInterfaceCommand);
            RunCommand = new ActionCommand(OnRunCommand);
            JobDetailCommand = new ActionCommand(OnJobDetailCommand);
        }

        /// <summary>
        /// 接口操作命令
        /// </summary>
        public ICommand InterfaceCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandPage
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 任务列表
        /// </summary>
        public List<TTaskInfo> TaskList
        {
            get { return (List<TTaskInfo>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中任务列表
        /// </summary>
        public TTaskInfo SelectedTask
        {
            get { return (TTaskInfo)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 状态映射
        /// </summary>
        public Dictionary<object, object> StatusMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 状态映射
        /// </summary>
        public Dictionary<object, object> EnableMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 配置工作管理器
        /// </summary>
        public WorkDriverManager ConfigWorkDriverManager { get => configWorkDriverManager; set => configWorkDriverManager = value; }
        /// <summary>
        /// 配置接口
        /// </summary>
        public TDataMgrInterface ConfigInterface { get => configInterface; set => configInterface = value; }

        /// <summary>
        /// 运行命令
        /// </summary>
        public ICommand RunCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 调度任务
        /// </summary>
        private Dictionary<string, TTaskInfo> ScheduleTasks { get => scheduleTasks; set => scheduleTasks = value; }
        private List<TDataWorkProject> TaskProjects { get => taskProjects; set => taskProjects = value; }
        private string TaskProjectId { get => taskProjectId; set => taskProjectId = value; }
        private TDataWorkProject TaskProject { get => taskProject; set => taskProject = value; }

        /// <summary>
        /// 任务作业详情命令
        /// </summary>
        public ICommand JobDetailCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 管理的碎片
        /// </summary>
        public TTaskMgrFgm MgrFgm { get => mgrFgm; set => mgrFgm = value; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="projectFile"></param>
        /// <param name="taskProjectId"></param>
        /// <param name="configProjectId"></param>
        /// <param name="configInterfaceId"></param>
        public void Init(string projectFile, string taskProjectId, string configProjectId, string configInterfaceId)
        {
            // Set before anything else, so a scheduler fire can reach this instance even if a
            // later step of Init fails.
            Instance = this;
            TaskProjectId = taskProjectId;
            try
            {
                //状态映射
                EnableMap = new Dictionary<object, object>
                {
                    { 0 , "未启用" },
                    { 1 , "已启用" }
                };
                StatusMap = new Dictionary<object, object>
                {
                    { 0 , "未调度" },
                    { 1 , "已调度" }
                };
                //解析工程
                TaskProjects = TDataWorkProject.FromFile(projectFile);
                // Find returns null when no project has this code. RunTaskJob later looks up task
                // interfaces in this project.
                TaskProject = TaskProjects.Find(p => p.Code.Equals(TaskProjectId));
                //接口管理配置
                //接口管理器
                var TDataTaskProject = TaskProjects.Find(p => p.Code.Equals(configProjectId));
                //接口管理器
                ConfigInterface = TDataTaskProject.Interfaces.Find(itf => itf.Code.Equals(configInterfaceId)) as TDataMgrInterface;
                // When a config manager file is set, its USE_QDS work's "数据类型映射" dictionary is
                // loaded into the converter type list. This happens before the interface manager
                // loads.
                if(!string.IsNullOrEmpty(ConfigInterface.ConfigMgrFile))
                {
                    string workText = ProjectUtil.ReadFile(ConfigInterface.ConfigMgrFile);
                    WorkDriverManager cfgmgr = new WorkDriverManager();
                    cfgmgr.LoadWork(workText);
                    global::BribeFen.Model.TConverterTypeList.Load(cfgmgr.GetWork("USE_QDS").DataDriver.DictMap["数据类型映射"], true);
                }
                // The interface work manager is optional. NewContext stores it under the file name
                // only when InterfaceMgrFile is set, so null here just means no such entry.
                if (!string.IsNullOrEmpty(ConfigInterface.InterfaceMgrFile))
                {
                    ConfigWorkDriverManager = new WorkDriverManager();
                    string text = ProjectUtil.ReadFile(ConfigInterface.InterfaceMgrFile);
                    ConfigWorkDriverManager.LoadWork(text);
                }
                else
                {
                    ConfigWorkDriverManager = null;
                }
                factory = new global::Quartz.Impl.StdSchedulerFactory();
                // Result blocks until the factory returns the scheduler. Starting it here means
                // triggers added later by ScheduleTask fire as soon as their cron matches.
                scheduler = factory.GetScheduler().Result;
                scheduler.Start();
                // The first page loads only after the scheduler is running. Any exception above
                // skips every later step and appears as one error message.
                LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg("：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="index"></param>
        private void LoadData(int index)
        {
            try
            {
                //查询
                int size = PageSize;
                // Page bounds are 1-based and inclusive. With PageSize 20 and index 2, start is 41
                // and end is 60.
                int start = size * index + 1;
                int end = size * (index + 1);
                var searchParams = new Dictionary<string, object> {
                    { "start",start },
                    { "end",end },
                    { "his_code",RenneZa.His.Common.His.his.HospitalCode }
                };
                // The interface's list work runs with these under its search loader's parameter
                // id; the loader's paged result fills the task list.
                TDataWorker listWork = ConfigInterface.Works.Find(w => w.Code.Equals(ConfigInterface.ListWorkId));
                TDataWorker searchWork = ConfigInterface.Works.Find(w => w.Code.Equals(ConfigInterface.ListSearchWorkId));
                var loader = (RenneZa.BribeFen.Fragments.TDataWork.Loader.TRequestServiceLoader)searchWork.Loaders.Find(l => l.Code.Equals(ConfigInterface.ListSearchLoaderId));
                var context = NewContext(ConfigInterface, loader.ParamDataId, searchParams);
                listWork.Run(context);
                // The search loader leaves a paged result under its DataId. Total drives the pager
                // and DataList holds the raw rows.
                var paged = (global::BribeFen.Model.TPaged<object>)context[loader.DataId];
                PageIndex = index;
                PageTotal = paged.Total;
                // Each raw row becomes a TTaskInfo. A null DataList gives an empty list, so the
                // grid is cleared.
                TaskList = paged.DataList?.Select(task => TTaskInfo.FromObject(task)).ToList() ?? new List<TTaskInfo>();
            }
            catch (Exception e)
            {
                ShowErrorMsg("：" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 查询按钮事件处理
        /// </summary>
        /// <param name="obj">分页不用</param>
        private void OnSearchCommand(object obj)
        {
            // A search always starts again from the first page.
            LoadData(0);
        }

        /// <summary>
        /// 页码按钮命令事件处理
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPage(object obj)
        {
            // Only an Int32 page index triggers a reload; any other parameter is ignored.
            if(obj is Int32)
            {
                int i = (Int32)obj;
                LoadData(i);
            }
        }

        /// <summary>
        /// 接口操作
        /// </summary>
        /// <param name="obj"></param>
        private void OnInterfaceCommand(object obj)
        {
            // The command parameter is the code of a command defined on the config interface.
            string commandCode = obj?.ToString();
            // Without a config interface the command does nothing and shows no message.
            if (null == ConfigInterface)
            {
                return;
            }
            if (string.IsNullOrEmpty(commandCode))
            {
                ShowErrorMsg("接口未配置", IconType.Error);
                return;
            }
            // The code must match a configured command, and that command's StartWorkId must match
            // a work. Either miss gives the same "接口未配置" message.
            TDataCommand command = ConfigInterface.Commands.Find(c => c.Code.Equals(commandCode));
            if (null == command)
            {
                ShowErrorMsg("接口未配置", IconType.Error);
                return;
            }
            TDataWorker work = ConfigInterface.Works.Find(w => w.Code.Equals(command.StartWorkId));
            if (null == work)
            {
                ShowErrorMsg("接口未配置", IconType.Error);
                return;
            }
            // Only manager commands carry the extra selection check and confirmation prompt. A
            // plain TDataCommand runs straight away.
            TDataMgrCommand mgrCommand = command as TDataMgrCommand;
            if (null != mgrCommand)
            {
                if (mgrCommand.IsCheckSelectedItemNotNull && null == SelectedTask)
                {
                    ShowErrorMsg("请先选择任务！", IconType.Error);
                    return;
                }
                if (!string.IsNullOrEmpty(mgrCommand.Ask)
                    && WdWinUtils.AskYesNo(mgrCommand.Ask, "操作确认") != System.Windows.MessageBoxResult.Yes)
                {
                    // Answering anything other than Yes to the prompt cancels the command before
                    // any work starts.
                    return;
                }
            }
            //异步处理
            System.Threading.Tasks.Task.Run(() =>
            {
                TDataWorkContext context = null;
                try
                {
                    // The selected task's data goes into the context under SelectedItemDataId. It
                    // is null when no task is selected and the command did not require one.
                    context = NewContext(ConfigInterface, ConfigInterface.SelectedItemDataId, SelectedTask?.TaskData);
                    work.Run(context);
                    // A work that sets IsCancel ends quietly, with no success message and no
                    // reload.
                    if (context.IsCancel)
                    {
                        return;
                    }
                    ShowErrorMsg("操作成功！", IconType.Info);
                    //刷新数据
                    if (mgrCommand?.IsReloadData ?? false)
                    {
                        // The reload keeps the current page instead of going back to page 0.
                        LoadData(PageIndex);
                    }
                }
                catch (Exception e)
                {
                    ShowErrorMsg("操作执行失败：" + e.Message, IconType.Error);
                }
            });
        }

        /// <summary>
        /// 任务作业列表（LoadTaskJobs 的结果）
        /// </summary>
        public List<TTaskJob> TaskJobs
        {
            get { return (List<TTaskJob>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询任务作业: runs the config interface's LOAD_JOB command (the counterpart of
        /// SAVE_JOB) with the filter as the selected item, and turns the rows its start work loads
        /// into TaskJobs. Errors go to the caller.
        /// </summary>
        /// <param name="param">TASKID, TASKBEGIN, TASKEND</param>
        public void LoadTaskJobs(Dictionary<string, object> param)
        {
            // LOAD_JOB must exist on the config interface with a resolvable start work; otherwise
            // this throws, unlike the other handlers, which show a message.
            TDataCommand command = ConfigInterface?.Commands.Find(c => c.Code.Equals("LOAD_JOB"));
            TDataWorker work = command == null ? null : ConfigInterface.Works.Find(w => w.Code.Equals(command.StartWorkId));
            if (null == work)
            {
                throw new Exception("接口未配置");
            }
            var context = NewContext(ConfigInterface, ConfigInterface.SelectedItemDataId, param);
            work.Run(context);
            // The result is read from the start work's first loader. It may be a paged result or a
            // plain sequence, and anything else ends as an empty list.
            object loaded = context[work.Loaders.First().DataId];
            var rows = loaded is global::BribeFen.Model.TPaged<object> paged ? paged.DataList : (loaded as IEnumerable<object>)?.ToList();
            // FromObject parses the job's dates and counts from text, so each value is given as
            // text.
            TaskJobs = rows?.Select(row =>
            {
                IDictionary<string, object> text = new System.Dynamic.ExpandoObject();
                // Each row must be a string-keyed dictionary such as an ExpandoObject. Null values
                // stay null instead of becoming text.
                foreach (var kv in (IDictionary<string, object>)row)
                {
                    text[kv.Key] = kv.Value?.ToString();
                }
                return TTaskJob.FromObject(text);
            }).ToList() ?? new List<TTaskJob>();
        }

        /// <summary>
        /// 保存任务作业
        /// </summary>
        /// <param name="job"></param>
        private void SaveTaskJob(TTaskJob job)
        {
            // Called twice per job by the scheduled path: once from Execute with only the start
            // filled, and once at the end of RunTaskJob with status, counts and end time.
            string commandCode = "SAVE_JOB";
            if (null == ConfigInterface)
            {
                // Without a config interface the job is silently not saved.
                return;
            }
            TDataCommand command = ConfigInterface.Commands.Find(c => c.Code.Equals(commandCode));
            if (null == command)
            {
                ShowErrorMsg("接口未配置", IconType.Error);
                return;
            }
            TDataWorker work = ConfigInterface.Works.Find(w => w.Code.Equals(command.StartWorkId));
            if (null == work)
            {
                ShowErrorMsg("接口未配置", IconType.Error);
                return;
            }
            //异步处理
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // The job's SaveData result is passed as the selected item, the same slot
                    // LoadTaskJobs uses for its filter.
                    var context = NewContext(ConfigInterface, ConfigInterface.SelectedItemDataId, job.SaveData());
                    work.Run(context);
                }
                catch (Exception e)
                {
                    ShowErrorMsg("保存数据失败：" + e.Message, IconType.Error);
                }
            });
        }

        /// <summary>
        /// Builds the context each work runs on. It holds the optional parameter under paramId and,
        /// when an interface is given, the dictionary ids, the interface's works and the interface
        /// work manager. It always adds PARAM_INFO, built from every loaded project.
        /// </summary>
        private TDataWorkContext NewContext(TDataMgrInterface workInterface, string paramId = null, object param = null)
        {
            var context = new TDataWorkContext(SystemParams.GetSystemParams);
            //参数
            if (!string.IsNullOrEmpty(paramId))
            {
                context[paramId] = param;
            }
            //数据字典缓存
            if (null != workInterface)
            {
                // Ids from each work are joined with a leading comma, which is stripped below.
                // Works giving "A" and "B,C" yield ",A,B,C" and then "A,B,C"; with no ids the
                // value is "".
                string dictIds = "";
                workInterface.Works.ForEach(w =>
                {
                    string ids = TDbObjectFillWorker.BuildDictIds(w);
                    if (!string.IsNullOrEmpty(ids))
                    {
                        dictIds += "," + ids;
                    }
                });
                dictIds = !string.IsNullOrEmpty(dictIds) ? dictIds.Substring(1, dictIds.Length - 1) : "";
                context.RuntimeParams[SystemParams.SystemDictIdsName] = dictIds;
                //工作
                context.Works = workInterface.Works;
                //数据
                if (!string.IsNullOrEmpty(workInterface.InterfaceMgrFile))
                {
                    // Works find the interface work manager by looking up the manager file's path
                    // as a context key.
                    context[workInterface.InterfaceMgrFile] = ConfigWorkDriverManager;
                }
            }
            //参数数据
            var commands = new Dictionary<string, object>();
            var workers = new Dictionary<string, object>();
            // PARAM_INFO lists every interface that has works tagged CONVERT_PARAM, mapping
            // interface code to name, and each such work's code to its name. A repeated code keeps
            // the name seen last.
            foreach (TDataWorkProject p in TaskProjects)
            {
                foreach (var itf in p.Interfaces)
                {
                    var itfWorkers = itf.Works.FindAll(w => "CONVERT_PARAM".Equals(w.Tag));
                    if (itfWorkers.Count > 0)
                    {
                        commands[itf.Code] = itf.Name;
                        foreach (var work in itfWorkers)
                        {
                            workers[work.Code] = work.Name;
                        }
                    }
                }
            }
            var paramInfo = new Dictionary<string, Dictionary<string, object>> {
                { "COMMANDS", commands } ,{ "WORKERS", workers }
            };
            context["PARAM_INFO"] = paramInfo;
            return context;
        }

        /// <summary>
        /// 运行命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnRunCommand(object obj)
        {
            if (null == SelectedTask)
            {
                return;
            }
            // Only the exact string "STOP" stops the task. Any other parameter, including null,
            // schedules it.
            if ("STOP".Equals(obj))
            {
                StopScheduleTask(SelectedTask);
            }
            else
            {
                ScheduleTask(SelectedTask);
            }
        }

        /// <summary>
        /// 任务碎片
        /// </summary>
        /// <param name="obj"></param>
        private void OnJobDetailCommand(object obj)
        {
            // With no selected task nothing opens.
            if(null == SelectedTask)
            {
                return;
            }
            var fgm = new TTaskJobFgm();
            // The job fragment gets this view model, so it can call LoadTaskJobs and GetTaskItems
            // for the chosen task.
            fgm.Model.Init(this, SelectedTask.Id);
            // MgrFgm must be set by the owning fragment before this command runs.
            MgrFgm.FragmentStackPush(new FragmentHolder(fgm));
        }

        /// <summary>
        /// 调度任务
        /// </summary>
        /// <param name="taskInfo"></param>
        private void ScheduleTask(TTaskInfo taskInfo)
        {
            // A task already in the schedule table is left alone, so scheduling twice neither adds
            // a second trigger nor resets its ScheduleId.
            if (ScheduleTasks.ContainsKey(taskInfo.Id))
            {
                return;
            }
            // The new ScheduleId becomes the JobId of every run this scheduling fires. All those
            // runs write to the same log file, and Stop followed by Schedule starts a new one.
            taskInfo.ScheduleId = Guid.NewGuid().ToString();
            // The task enters the table before the trigger exists, so Execute can look it up by
            // id; the catch removes it again on failure.
            ScheduleTasks[taskInfo.Id] = taskInfo;
            try
            {
                // Job and trigger share the key of task name and task id, which StopScheduleTask
                // rebuilds to find them. The cron text comes straight from the task, and an
                // invalid expression throws into the catch.
                IJobDetail job = JobBuilder.Create<TTaskMgrFgmVM>().WithIdentity(taskInfo.Name, taskInfo.Id).Build();
                ITrigger trigger = TriggerBuilder.Create()
                    .WithIdentity(taskInfo.Name, taskInfo.Id)
                    .WithCronSchedule(taskInfo.ScheduleCron)
                    .UsingJobData("CODE", taskInfo.Id)
                    .Build();
                scheduler.ScheduleJob(job, trigger);
                taskInfo.Status = 1;
            }
            catch (Exception e)
            {
                ScheduleTasks.Remove(taskInfo.Id);
                ShowErrorMsg("调度任务失败：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 按照设定要求执行
        /// </summary>
        /// <param name="context"></param>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            // CODE was put on the trigger's job data by ScheduleTask, and the merged map exposes
            // it here.
            string taskId = context.MergedJobDataMap.Get("CODE").ToString();
            // Reads the table of the Init instance, since this object is the one Quartz created.
            TTaskInfo taskInfo = Instance.ScheduleTasks[taskId];
            TTaskJob taskJob = new TTaskJob
            {
                TaskId = taskId,
                JobId = taskInfo.ScheduleId,
                Begin = DateTime.Now
            };
            taskInfo.Job = taskJob;
            // The job is saved with its begin time before running, so it is recorded even if the
            // run never finishes.
            Instance.SaveTaskJob(taskJob);
            Instance.RunTaskJob(taskInfo, taskJob);
            // The work has already run by the time this returns, so Quartz gets an already
            // completed task.
            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// 运行任务作业
        /// </summary>
        /// <param name="task"></param>
        /// <param name="job"></param>
        private void RunTaskJob(TTaskInfo task, TTaskJob job)
        {
            // The task's InterfaceFile and WorkFile are used as codes to find the interface in the
            // task project and the work within it. The work's TTaskWorker provides the item counts
            // and log lines.
            TDataMgrInterface itf = TaskProject.Interfaces.Find(i => i.Code.Equals(task.InterfaceFile)) as TDataMgrInterface;
            TDataWorker tdw = itf.Works.Find(w => w.Code.Equals(task.WorkFile));
            TTaskWorker tw = tdw.Workers.Find(w => w is TTaskWorker) as TTaskWorker;
            var context = NewContext(itf);
            // The task worker finds the interface it pages and runs by its code in the context.
            TaskProject.Interfaces.ForEach(i => context[i.Code] = i);
            // The run covers one whole day shifted by DaysOffset from the job's start day. A job
            // begun mid-morning on day D with offset -1 gets D-1 at 00:00:00 through D-1 at
            // 23:59:59.
            context["BEGIN_DATE"] = job.Begin?.Date.AddDays(task.DaysOffset);
            context["END_DATE"] = job.Begin?.Date.AddDays(task.DaysOffset + 1).AddSeconds(-1);
            // Keeping the context and worker on the job lets StopScheduleTask cancel the run and
            // GetTaskItems read live items while it goes on.
            job.WorkContext = context;
            job.TaskWorker = tw;
            try
            {
                tdw.Run(context);
                job.Status = 1;
                job.ErrorMsg = "";
            }
            catch (Exception e)
            {
                // Status 1 marks success and 2 marks failure, with the exception text kept as the
                // error.
                job.Status = 2;
                job.ErrorMsg = e.Message;
            }
            finally
            {
                job.End = DateTime.Now;
                // The counts are taken in finally, so a failed run (Status 2) still records the
                // items finished before the error. Items with any status other than 成功 or 错误
                // (as TTaskWorker marks them) are in neither count.
                job.SuccessCount = tw.TaskItems.FindAll(ti => "成功".Equals(ti.Status)).Count;
                job.FailCount = tw.TaskItems.FindAll(ti => "错误".Equals(ti.Status)).Count;
            }
            //记录结果文件
            try
            {
                // Logs live under the application base directory as taskId/jobId.log, the path
                // GetTaskItems reads back.
                var taskDir = System.AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + task.Id;
                System.IO.Directory.CreateDirectory(taskDir);
                var logFile = taskDir + Path.DirectorySeparatorChar + job.JobId + ".log";
                // Every item not marked "UNKNOW" is written as one JSON line, the format
                // GetTaskItems parses line by line.
                var lines = tw.TaskItems.FindAll(t => !"UNKNOW".Equals(t.Status)).Select(JsonConvert.SerializeObject);
                System.IO.File.AppendAllLines(logFile, lines);
            }
            catch (Exception e)
            {
                // A logging failure only reaches the console. The job is still saved below.
                Console.WriteLine(e.Message);
            }
            //保存作业数据
            SaveTaskJob(job);
        }

        /// <summary>
        /// 中断任务
        /// </summary>
        /// <param name="taskInfo"></param>
        private void StopScheduleTask(TTaskInfo taskInfo)
        {
            // A failed scheduler call shows a message and skips the rest of the steps.
            try
            {
                //中断调度
                if (scheduler.CheckExists(new JobKey(taskInfo.Name, taskInfo.Id)).Result)
                {
                    // Unscheduling removes the trigger, so no new runs start; a run already going
                    // on is not stopped by this.
                    scheduler.UnscheduleJob(new TriggerKey(taskInfo.Name, taskInfo.Id));
                }
                if (ScheduleTasks.ContainsKey(taskInfo.Id))
                {
                    var job = ScheduleTasks[taskInfo.Id];
                    if (null != job.Job)
                    {
                        // Flags the context of the task's latest job as cancelled. Works that
                        // check IsCancel, as OnInterfaceCommand does, see it.
                        job.Job.WorkContext.IsCancel = true;
                    }
                    ScheduleTasks.Remove(taskInfo.Id);
                    // Removing the entry lets the next ScheduleTask call schedule the task again
                    // with a new ScheduleId.
                    taskInfo.Status = 0;
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("中断调度失败：" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 停止作业
        /// </summary>
        public void StopSchedule()
        {
            // After shutdown, this scheduler cannot be started again, so Init is required before
            // any further scheduling. When Init failed before creating it, there is none to stop.
            scheduler?.Shutdown();
        }

        /// <summary>
        /// 获取任务项
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public List<TTaskItem> GetTaskItems(TTaskJob job)
        {
            //当作业运行时，必然存在调度项
            if (ScheduleTasks.ContainsKey(job.TaskId) && ScheduleTasks[job.TaskId].Job != null && ScheduleTasks[job.TaskId].Job.JobId.Equals(job.JobId))
            {
                // The live worker items are returned only when the job is the current job of a
                // still-scheduled task.
                return ScheduleTasks[job.TaskId].Job.TaskWorker.TaskItems;
            }
            //查找日志文件
            var taskDir = System.AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + job.TaskId;
            // Creating the directory here means a lookup for a task that never ran leaves an empty
            // folder behind.
            System.IO.Directory.CreateDirectory(taskDir);
            var logFile = taskDir + Path.DirectorySeparatorChar + job.JobId + ".log";
            if (System.IO.File.Exists(logFile))
            {
                var lines = System.IO.File.ReadLines(logFile);
                var taskItems = new List<TTaskItem>();
                foreach (string line in lines)
                {
                    try
                    {
                        // A line that fails to parse is written to the console and skipped, so the
                        // list holds only lines that parsed.
                        var obj = JsonConvert.DeserializeObject<TTaskItem>(line);
                        taskItems.Add(obj);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                return taskItems;
            }
            // Null, not an empty list, means neither a live job nor a log file exists.
            return null;
        }
    }
}
