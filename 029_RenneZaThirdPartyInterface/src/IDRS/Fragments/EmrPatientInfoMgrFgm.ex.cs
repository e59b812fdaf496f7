/*
 * Drives a patient-record list screen. LoadListData runs the view's "LoadListList" query and
 * passes the patient rows to the response object to display. Selecting a row opens the EMR
 * fragment for that row's patient_id. LoadPatientVisitList fetches one patient's visits into the
 * shared patientVisits field. Each query is built from a resource on an EmrPatientInfoView, is
 * always disposed, and has its failures logged with its SQL text.
 */
namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.Controls;
    using RenneZa.His.Common.Helper;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography;
    using System.Windows.Controls;
    using RenneZa.Common.Helper;
    using Newtonsoft.Json;
    using RenneZa.His.Models;
    using RenneZa.ThirdParty.Api;
    using RenneZa.Api.V2;

    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        #region Command

        List<PatientVisit> patientVisits = new List<PatientVisit>();

        /// <summary>
        /// Date window set once when the object is built: from three months before now to tomorrow,
        /// so records from today are included.
        /// </summary>
        private ReportQuery rq = new ReportQuery()
        {
            QueryMonths = 3,
            QueryDateEnd = System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"),
            QueryDateStart = System.DateTime.Now.AddMonths(-3).ToString("yyyy-MM-dd")
        };

        /// <summary>
        /// Looked up once at construction from the logged-in user's department.
        /// </summary>
        string depCode = BaseInfoFinder.GetDepartment(LoginUserVM.DepartmentId).DepCode;

        /// <summary>
        /// 行选中事件
        /// </summary>
        public void RowSelectedMethod()
        {
            if (SelectedItem != null)
            {
                response.OpenEmrFrag(this, MicroKernel.GetService<YiBao.OpenEMRFragment>(), (SelectedItem as patinfo).patient_id);
            }
        }

        // 加载病人诊次
        public void LoadPatientVisitList(PatientVisit pv)
        {
            // The resource lookup sits outside the try, so a missing view or resource is neither
            // caught nor logged here.
            var query = ((View as EmrPatientInfoView).FindResource("LoadPatientList") as QueryDefitionNo2).CreateQuery();
            try
            {
                query.WhereAppend(SqlOperators.IsEqualTo, "PV.patient_id", pv.patient_id);
                // Sorts by descending VISIT_ID, so the newest visit comes first.
                query.OrderByAppendDesc(new Expression("VISIT_ID"));

                // Replaced only when the query succeeds. On failure the previous list stays.
                patientVisits = EntLib.ExecuteEntityList<PatientVisit>(query);
            }
            catch (Exception ex)
            {
                MicroKernel.GetService<ILogger>().Error(query.CommandText, ex);
            }
            finally
            {
                query.Dispose();
            }
        }

        #endregion

        #region methods

        public void LockScreenMethod()
        {
            // Each call creates a new Popup that shows the lock content for this view model.
            Popup popup = new Popup();
            popup.ShowLockContent(this);
        }

        protected void LoadListData()
        {
            List<patinfo> list = null;
            var query = ((View as EmrPatientInfoView).FindResource("LoadListList") as QueryDefitionNo2).CreateQuery();
            try
            {
                list = EntLib.ExecuteEntityList<patinfo>(query);
                response.LoadEmrListData(list, this);
            }
            catch (Exception ex)
            {
                MicroKernel.GetService<ILogger>().Error(query.CommandText, ex);
            }
            finally
            {
                query.Dispose();
            }
        }

        #endregion
    }
}
