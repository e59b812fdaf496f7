/*
 * Holds one job's run times, success and fail counts, status and error text, and converts them to
 * a dictionary for saving or rebuilds them from a dynamic object whose fields arrive as text.
 */
using System;
using System.Collections.Generic;
using BribeFen.TDataWork;

namespace RenneZa.BribeFen.Fragments.TTask
{
    public class TTaskJob
    {
        public DateTime? Begin { get; set; }
        public DateTime? End { get; set; }
        public int SuccessCount { get; set; }
        public int FailCount { get; set; }
        public int Status { get; set; }
        public string JobId { get; set; }
        public string TaskId { get; set; }
        public string ErrorMsg { get; set; }
        public TDataWorkContext WorkContext { get; set; }
        public TTaskWorker TaskWorker { get; set; }

    
        /// <summary>
        /// Keys come from nameof, so renaming a property changes its saved key; WorkContext and
        /// TaskWorker are left out.
        /// </summary>
        public Dictionary<string, object> SaveData()
        {
            return new Dictionary<string, object>
            {
                {nameof(TaskId), TaskId},
                {nameof(JobId), JobId},
                {nameof(Begin), Begin},
                {nameof(End), End},
                {nameof(SuccessCount), SuccessCount},
                {nameof(FailCount), FailCount},
                {nameof(Status), Status},
                {nameof(ErrorMsg), ErrorMsg}
            };
        }

        /// <summary>
        /// Null or empty text yields null dates and zero counts or status, while non-empty text
        /// that cannot be parsed throws from DateTime.Parse or int.Parse.
        /// </summary>
        public static TTaskJob FromObject(dynamic job)
        {
            return new TTaskJob()
            {
                TaskId = job.TaskId,
                JobId = job.JobId,
                Begin = !string.IsNullOrEmpty(job.Begin) ? DateTime.Parse(job.Begin) : null,
                End = !string.IsNullOrEmpty(job.End) ? DateTime.Parse(job.End) : null,
                SuccessCount = !string.IsNullOrEmpty(job.SuccessCount) ? int.Parse(job.SuccessCount) : 0,
                FailCount = !string.IsNullOrEmpty(job.FailCount) ? int.Parse(job.FailCount) : 0,
                Status = !string.IsNullOrEmpty(job.Status) ? int.Parse(job.Status) : 0,
                ErrorMsg = job.ErrorMsg
            };
        }
    }
}
