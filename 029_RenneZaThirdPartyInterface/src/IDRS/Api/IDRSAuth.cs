/*
 * Defines two enums for IDRS API calls. One is the request kind, Post or Delete. The other lists
 * twenty service identifiers: eighteen emr_ record types and two base_ entries for users and
 * departments.
 */
using System.Net.Http;

namespace RenneZa.ThirdParty.Interface.IDRS.Api
{
    public enum IDRSRequestType
    {
        Post,
        Delete
    }

    public enum IDRSServiceId
    {
        emr_patient_info,
        emr_activity_info,
        emr_inf_report,
        emr_outpatient_record,
        emr_outpatient_obs,
        emr_admission_info,
        emr_first_course,
        emr_daily_course,
        emr_admission_record,
        emr_discharge_info,
        emr_ex_clinical,
        emr_ex_clinical_item,
        emr_ex_lab,
        emr_ex_lab_item,
        emr_order,
        emr_order_item,
        emr_death_info,
        emr_vital_signs_record,
        base_user,
        base_dept


    }
}
