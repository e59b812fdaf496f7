/*
 * Extends the BaseReport entity with display and caching state: a selection flag, an upload status
 * text, and relative paths to the template folder and to the cached report, template, script and
 * query script. Every added value is a string or bool read and written through the base GetString,
 * GetBool and SetValue accessors.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// 报表模型
    /// </summary>
    public class ReportModel : BaseReport
    {

        /// <summary>
        /// 激活的报表
        /// </summary>
        public bool IsSelected { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 上传状态
        /// </summary>
        public string DealStatus { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 模板文件夹相对路径
        /// </summary>
        public string Path { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 报表缓存相对路径
        /// </summary>
        public string CachePath { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 报表模板缓存相对路径
        /// </summary>
        public string CacheContentPath { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 报表脚本缓存相对路径
        /// </summary>
        public string CacheScriptPath { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 报表查询脚本缓存相对路径
        /// </summary>
        public string CacheQueryPath { get { return GetString(); } set { SetValue(value); } }


        /// <summary>
        /// Sets none of the added values, so each one reads as whatever the accessors return for an
        /// unset entry until it is assigned.
        /// </summary>
        public ReportModel()
        {
        }
    }
}
