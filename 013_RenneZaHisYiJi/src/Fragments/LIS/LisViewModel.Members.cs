using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisViewModel : ListViewModel<object>
    {
        /// <summary>当前病人编号</summary>
        public string PatientCode { get => GetString("PatientCode"); set => SetValue(value, "PatientCode"); }

        /// <summary>当前病人 Id</summary>
        public object PatientID { get => GetValue("PatientID"); set => SetValue(value, "PatientID"); }

        /// <summary>列表过滤条件</summary>
        public object Filter { get => GetValue("Filter"); set => SetValue(value, "Filter"); }

        /// <summary>列表是否滚动到末行</summary>
        public bool IsScollToEnd { get => GetBool("IsScollToEnd"); set => SetValue(value, "IsScollToEnd"); }

        /// <summary>勾选的检查</summary>
        public List<object> SelectedItems { get => (List<object>)GetValue("SelectedItems"); set => SetValue(value, "SelectedItems"); }

        /// <summary>新建医嘱的弹出框</summary>
        internal DisplayPopup Pop { get; set; }

        /// <summary>新建按钮的标题</summary>
        public string AddCommandLabel { get => GetString("AddCommandLabel"); set => SetValue(value, "AddCommandLabel"); }

        /// <summary>医技数据查询</summary>
        internal readonly YiJiDataProvider provider = new YiJiDataProvider();

        internal YiJiDataProvider Provider => provider;

        /// <summary>选中的检查改变：加载它的结果。</summary>
        private void UpdateEntity(object entity)
        {
            ListTestResult(entity);
        }

        /// <summary>沿属性路径（"A.B.C"）取值；路径上缺少成员时为 null。</summary>
        internal object GetPropertyValue(object target, string path)
        {
            foreach (var name in (path ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (target == null)
                {
                    return null;
                }
                if (target is IDictionary<string, object> row)
                {
                    row.TryGetValue(name, out target);
                    continue;
                }
                var property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                target = property?.GetValue(target);
            }
            return target;
        }

        /// <summary>按查询（"实体:条件"）与过滤取行。</summary>
        internal List<dynamic> GetValues(string query, object filter = null)
        {
            return provider.GetJArray(query, filter);
        }

        /// <summary>按查询取行并转成 T。</summary>
        internal List<T> GetValues<T>(string query, object filter = null)
        {
            return GetEntities<T>(provider.GetJArray(query, filter));
        }

        /// <summary>把一行转成 T（已是 T 时原样返回）。</summary>
        internal T GetEntity<T>(object row)
        {
            if (row == null)
            {
                return default(T);
            }
            if (row is T entity && (typeof(T) != typeof(object) || !(row is JToken)))
            {
                return entity;
            }
            return JToken.FromObject(row).ToObject<T>();
        }

        internal List<T> GetEntities<T>(IEnumerable<dynamic> rows)
        {
            return rows == null ? new List<T>() : rows.Select(r => GetEntity<T>((object)r)).ToList();
        }

        /// <summary>切回列表页（弹出框关闭后）：回到第一页并重新加载。</summary>
        internal bool PageSwitch(int pageIndex, int pageSize, int pageTotal)
        {
            PageIndex = pageIndex;
            _ = ListPatientByMzCheck(PatientCode, PatientInfo);
            return true;
        }

        /// <summary>报告打印所需的报告信息。</summary>
        internal ActionInfo BuildActionInfo_print(string code, string name)
        {
            return new ActionInfo(provider, code, name) { PatientCode = PatientCode };
        }

        /// <summary>文件是否正被别的程序打开（无法独占打开）。</summary>
        internal static bool FileOccupied(string fileName)
        {
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
