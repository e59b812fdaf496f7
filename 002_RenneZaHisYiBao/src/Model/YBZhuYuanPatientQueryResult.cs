/*
 * Carries the outcome of an inpatient query: the patient list, a ShowFields string map and a
 * public delegate field that maps a key string to a patient list. Nothing here fills the
 * collections or calls the delegate.
 */
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 住院病人查询结果
    /// </summary>
    public class YBZhuYuanPatientQueryResult : YBObject
    {
        /// <summary>
        /// A handler takes one key string and returns a list of YBZhuYuanPatientQueryPatient.
        /// </summary>
        public delegate List<YBZhuYuanPatientQueryPatient> QueryResultFilterHandle(string key);

        private List<YBZhuYuanPatientQueryPatient> wth;
        private Dictionary<string, string> wti;

        /// <summary>
        /// This is a plain public field, not an event, so any holder can replace or call it. It is
        /// null until assigned, and calling it then throws NullReferenceException.
        /// </summary>
        public YBZhuYuanPatientQueryResult.QueryResultFilterHandle OnQueryResultFilterEvent;

        /// <summary>
        /// 患者列表
        /// </summary>
        public List<YBZhuYuanPatientQueryPatient> PatientList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wth; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wth = value; } }
        /// <summary>
        /// 显示数据
        /// </summary>
        public Dictionary<string, string> ShowFields { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wti; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wti = value; } }

        /// <summary>
        /// The constructor leaves PatientList and ShowFields null, so callers must assign them
        /// before reading or adding to them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public YBZhuYuanPatientQueryResult()
        {
        }
    }
}
