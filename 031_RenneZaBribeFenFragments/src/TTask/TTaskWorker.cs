/*
 * Pages through the rows of a list work and runs a task work once for each row, recording every
 * row as a task item with a name, start and end times, status and error. Run looks up the
 * interface, its list work, that work's request loader and the task work from the context. It then
 * writes start and end bounds into the loader's parameter dictionary, runs the list work, and
 * reads the paged result back from the context. Each page is handed to RunItems, which puts one
 * row at a time into the context before running the task work. The configurable values are read
 * and written through GetString, GetInt and SetValue under their JSON keys.
 */
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TTask;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;

namespace RenneZa.BribeFen.Fragments.TTask
{
    /// <summary>
    /// 任务工作者（依据数据，执行工作）
    /// </summary>
    public class TTaskWorker : ITDataWorker
    {
        /// <summary>
        /// 依据的工作接口
        /// </summary>
        [JsonProperty("Task_interface_id")]
        public string TaskInterfaceId
        {
            get { return GetString("Task_interface_id"); }
            set { SetValue(value, "Task_interface_id"); }
        }
        /// <summary>
        /// 执行的工作ID
        /// </summary>
        [JsonProperty("task_work_id")]
        public string TaskWorkId
        {
            get { return GetString("task_work_id"); }
            set { SetValue(value, "task_work_id"); }
        }
        /// <summary>
        /// 任务项名称表达式
        /// </summary>
        [JsonProperty("task_item_name_format")]
        public string TaskItemNameFormat
        {
            get { return GetString("task_item_name_format"); }
            set { SetValue(value, "task_item_name_format"); }
        }
        /// <summary>
        /// 每页个数
        /// </summary>
        [JsonProperty("page_size")]
        public int PageSize
        {
            get { return GetInt("page_size"); }
            set { SetValue(value, "page_size"); }
        }

        /// <summary>
        /// 工作接口
        /// </summary>
        private TDataMgrInterface WorkInterface { get; set; }
        /// <summary>
        /// 列表工作者
        /// </summary>
        private TDataWorker ListWork { get; set; }
        /// <summary>
        /// 任务工作者
        /// </summary>
        private TDataWorker TaskWork { get; set; }
        /// <summary>
        /// 列表工作者的请求服务加载器
        /// </summary>
        private TRequestServiceLoader ListLoader { get; set; }

        /// <summary>
        /// The list lives in the keyed store under "ITask", and Run replaces it on each firing.
        /// </summary>
        public List<TTaskItem> TaskItems
        {
            get { return (List<TTaskItem>)GetValue("ITask"); }
            set { SetValue(value, "ITask"); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public TTaskWorker()
        {
            PageSize = 50;
            TaskItems = new List<TTaskItem>();
        }

        /// <summary>
        /// 执行工作
        /// </summary>
        /// <param name="context"></param>
        public override void Run(TDataWorkContext context)
        {
            // 初始化任务列表: one worker serves every firing, so each run lists (and reports) only its own items.
            TaskItems = new List<TTaskItem>();
            int pageSize = this.PageSize;
            int pageIndex = 0;
            // The bounds are zero-based. With a page size of 50 and a total of 120, the requests
            // are 0–50, 50–100 and 100–150; after that start is 150, which is not below 120, so
            // the loop ends.
            int start = pageIndex;
            int end = start + pageSize;
            int resultTotal = 0;
            // The context entry must be a TDataMgrInterface. If Find matches no work or loader it
            // returns null, and the dereference on the next lines fails.
            WorkInterface = (TDataMgrInterface)context[this.TaskInterfaceId];
            ListWork = WorkInterface.Works.Find(w => w.Code.Equals(WorkInterface.ListSearchWorkId));
            ListLoader = (TRequestServiceLoader)ListWork.Loaders.Find(l => l.Code.Equals(WorkInterface.ListSearchLoaderId));
            TaskWork = WorkInterface.Works.Find(w => w.Code.Equals(TaskWorkId));
            // This is the object stored in the context under the loader's parameter id, so writing
            // start and end into it sets the bounds for the list work's next run.
            IDictionary<string, object> param = (IDictionary<string, object>)context[ListLoader.ParamDataId];
            do
            {
                // Cancellation is checked before every page; items already recorded stay in
                // TaskItems.
                if (context.IsCancel) { return; }
                param["start"] = start;
                param["end"] = end;

                // 执行，获取列表
                ListWork.Run(context);
                // The list work leaves its paged result in the context under the loader's DataId,
                // and the result's Total decides whether another page is fetched.
                TPaged<Object> result = (TPaged<Object>)context[ListLoader.DataId];
                resultTotal = result.Total;

                RunItems(context, result.DataList);

                // 获取下一页数据
                start = end;
                end += pageSize;
            } while (start < resultTotal);
        }

        /// <summary>
        /// 依次执行各个任务
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dataList"></param>
        private void RunItems(TDataWorkContext context, List<Object> dataList)
        {
            if (dataList == null || dataList.Count == 0) { return; }

            // Each row is passed as dynamic, so the call to the dictionary overload is bound at
            // run time.
            List<TTaskItem> items = dataList.Select(d => new TTaskItem()
            {
                Name = this.BuildTaskItemName((dynamic)d),
                Data = d,
            }).ToList();

            // Items are added before any of them run, so TaskItems also shows the items that are
            // still pending.
            TaskItems.AddRange(items);
            foreach (var item in items)
            {
                if (context.IsCancel) { return; }
                item.Begin = DateTime.Now;
                try
                {
                    // Exception and IsCancel are cleared before each item, so a previous item's
                    // error is not recorded against this one.
                    context.Exception = null;
                    context.IsCancel = false;
                    // The task work finds its current row under the interface's selected-item id.
                    context[WorkInterface.SelectedItemDataId] = item.Data;
                    TaskWork.Run(context);
                    // The task work reports failure through context.Exception rather than by
                    // throwing, so the exception is rethrown here and the catch records it on the
                    // item.
                    if (context.Exception != null) { throw context.Exception; }
                    item.Status = "成功";
                }
                catch (Exception e)
                {
                    item.Status = "错误";
                    item.Error = e.Message;
                }
                finally
                {
                    // End is set in finally, so it is recorded for both successful and failed
                    // items.
                    item.End = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// 构建任务项名称
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string BuildTaskItemName(IDictionary<string, object> data)
        {
            string name = TaskItemNameFormat;
            foreach (KeyValuePair<string, object> item in data)
            {
                // With the format "${name}-${id}" and a row where name=A and id=7, the name
                // becomes "A-7". Placeholders with no matching key stay as written, and a null
                // value removes its placeholder.
                name = name.Replace("${" + item.Key + "}", item.Value?.ToString());
            }
            return name;
        }
    }
}
