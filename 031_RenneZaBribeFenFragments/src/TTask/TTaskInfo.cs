/*
 * Holds one scheduled task's configuration as values under upper-case keys in the base dictionary
 * model, with typed properties that read and write those keys. FromObject fills a new instance
 * from a dynamic record and keeps that record in TaskData. SaveData copies the keyed values out
 * into a fresh dictionary. The two paths cover different keys: FromObject leaves STATUS and
 * SCHEDULE_ID unset, SaveData writes STATUS but not SCHEDULE_ID, and neither touches Job or
 * TaskData, which are plain properties outside the dictionary.
 */
using RenneZa.Common.Model;
using System.Collections.Generic;

namespace RenneZa.BribeFen.Fragments.TTask
{
    /// <summary>
    /// 任务计划配置
    /// </summary>
    public class TTaskInfo : DictionaryModel
    {
        /// <summary>
        /// 标识
        /// </summary>
        public string Id { get { return GetString("ID"); } set
            {
                // Each property's getter and setter use the same key, so renaming a key means
                // changing it in both places and again in FromObject and SaveData.
                SetValue(value, "ID");
            } }

        /// <summary>
        /// 医院编码
        /// </summary>
        public string HospCode { get { return GetString("HOSP_CODE"); } set
            {
                SetValue(value, "HOSP_CODE");
            } }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get { return GetString("TASK_NAME"); } set
            {
                SetValue(value, "TASK_NAME");
            } }

        /// <summary>
        /// 任务调度
        /// </summary>
        public string ScheduleCron { get { return GetString("SCHEDULE_CRON"); } set
            {
                SetValue(value, "SCHEDULE_CRON");
            } }

        /// <summary>
        /// 接口脚本
        /// </summary>
        public string InterfaceFileName { get { return GetString("INTERFACE_FILENAME"); } set
            {
                SetValue(value, "INTERFACE_FILENAME");
            } }

        /// <summary>
        /// 接口脚本
        /// </summary>
        public string InterfaceFile { get { return GetString("INTERFACE_FILE"); } set
            {
                SetValue(value, "INTERFACE_FILE");
            } }

        /// <summary>
        /// 工作脚本
        /// </summary>
        public string WorkFileName { get { return GetString("WORK_FILENAME"); } set
            {
                SetValue(value, "WORK_FILENAME");
            } }

        /// <summary>
        /// 工作脚本
        /// </summary>
        public string WorkFile { get { return GetString("WORK_FILE"); } set
            {
                SetValue(value, "WORK_FILE");
            } }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int IsEnable { get { return GetInt("IS_ENABLE"); } set
            {
                SetValue(value, "IS_ENABLE");
            } }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get { return GetInt("STATUS"); } set
            {
                SetValue(value, "STATUS");
            } }

        /// <summary>
        /// 上次任务标识
        /// </summary>
        public string ScheduleId { get { return GetString("SCHEDULE_ID"); } set
            {
                SetValue(value, "SCHEDULE_ID");
            } }

        /// <summary>
        /// 默认日期偏移量
        /// </summary>
        public int DaysOffset { get { return GetInt("DAYS_OFFSET"); } set
            {
                SetValue(value, "DAYS_OFFSET");
            } }

        /// <summary>
        /// 计划定时
        /// </summary>
        public TTaskJob Job { get; set; }

        /// <summary>
        /// 原始任务数据
        /// </summary>
        public object TaskData { get; set; }




        /// <summary>
        /// 从动态对象转换
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static TTaskInfo FromObject(dynamic task)
        {
            TTaskInfo ti = new TTaskInfo();

            // Members of task are bound at run time, so a record lacking one of these members
            // fails with a runtime binder error here rather than at compile time.
            ti.Id = task.ID;
            ti.HospCode = task.HOSP_CODE;

            ti.Name = task.TASK_NAME;
            ti.ScheduleCron = task.SCHEDULE_CRON;

            ti.InterfaceFile = task.INTERFACE_FILE;
            ti.InterfaceFileName = task.INTERFACE_FILENAME;
            ti.WorkFileName = task.WORK_FILENAME;
            ti.WorkFile = task.WORK_FILE;
            // Appending an empty string turns any value into text before parsing, so a numeric 1
            // becomes "1" and then 1. A null value becomes an empty string, which makes int.Parse
            // throw a FormatException, as does any non-integer text.
            ti.IsEnable = int.Parse(task.IS_ENABLE + "");
            ti.DaysOffset = int.Parse(task.DAYS_OFFSET + "");
            // Keeps a reference to the source object, which still exposes any fields not mapped
            // above.
            ti.TaskData = task;

            return ti;
        }

        /// <summary>
        /// 将更改的数据保存起来
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> SaveData()
        {
            // A new dictionary is built on every call, so later changes to it do not flow back
            // into this instance.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["ID"] = Id;
            data["HOSP_CODE"] = HospCode;
            data["TASK_NAME"] = Name;
            data["SCHEDULE_CRON"] = ScheduleCron;
            data["INTERFACE_FILE"] = InterfaceFile;
            data["INTERFACE_FILENAME"] = InterfaceFileName;
            data["WORK_FILENAME"] = WorkFileName;
            data["WORK_FILE"] = WorkFile;
            data["IS_ENABLE"] = IsEnable;
            data["STATUS"] = Status;
            data["DAYS_OFFSET"] = DaysOffset;
            return data;
        }
    }

}
