/*
 * Backs a paged list of fare change records queried by date range and user. InitData fills the
 * doctor, order-type and payment-type lookup maps and sets a default seven-day range, and only
 * then marks the model ready. LoadLogDatas is triggered by the refresh command and sends no
 * request until that flag is set. Both methods are async void, so callers cannot await them, and
 * failures only show up as a warning through Messager.
 */
using System;
using System.Dynamic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System.Linq;
using Renneza.Service.Client;
using System.Windows.Controls;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Util;
using log4net;
using static RenneZa.His.Common.His;

namespace RenneZa.His.Common.Fragments
{
    public class FareChangeRecordModel : ListViewModel<ExpandoObject>
    {

        #region fields

        /// <summary>
        /// Set only at the end of a successful InitData; any exception there leaves it false, and
        /// every refresh is then ignored.
        /// </summary>
        bool isInited = false;
        public List<GyFareChargeRecord> FareChangeRecordDatas { get { return (List<GyFareChargeRecord>)GetValue("FareChangeRecordDatas"); } set { SetValue(value, "FareChangeRecordDatas"); } }
        #endregion
        #region methods


        public string UserParams { get { return GetString("UserParams"); } set { SetValue(value, "UserParams"); } }


        public string UserId { get { return GetString("UserId"); } set { SetValue(value, "UserId"); } }


        public DateTime Begin { get { return GetDateTime(DateTime.Now, "Begin"); } set { SetValue(value, "Begin"); } }

        public DateTime End { get { return GetDateTime(DateTime.Now, "End"); } set { SetValue(value, "End"); } }
        /// <summary>
        /// 医生字典
        /// </summary>
        public Dictionary<object, object> DoctorMap { get { return (Dictionary<object, object>)GetValue("DoctorMap"); } set { SetValue(value, "DoctorMap"); } }

        /// <summary>
        /// 医嘱类型字典
        /// </summary>
        public Dictionary<object, object> YzTypeMap { get { return (Dictionary<object, object>)GetValue("YzTypeMap"); } set { SetValue(value, "YzTypeMap"); } }
        public Dictionary<object, object> TypeMap { get { return (Dictionary<object, object>)GetValue("TypeMap"); } set { SetValue(value, "TypeMap"); } }

        internal async void InitData()
        {
            try
            {
                UserParams = his.HospitalCode + ":" + CloudCloseUtil.READ_SECRET;
                var doctorMapList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, null, "");
                // ToDictionary throws on a repeated user id, which lands in the catch and leaves
                // the model uninitialised.
                DoctorMap = doctorMapList.ToDictionary(k => k.用户ID.ToString(), v => v.姓名);

                // The order-type list is fetched with code 0010. Because of this await, the caller
                // continues before the remaining maps and dates are set.
                List<GyDictYzType> yzTypes = await ServiceRequestV2.Get("/basicinfo/InpDoctInfoLoad").Arg("P_CODE", "0010").RequestList<GyDictYzType>("");
                YzTypeMap = yzTypes.ToDictionary(k => (object)k.ItemCode, v => (object)v.ItemName);
                TypeMap = new Dictionary<object, object> { { "0", "医保" }, { "1", "自费" } };
                // The default range covers seven calendar days: run at 14:30 on day 10, Begin is
                // day 4 at 00:00:00 and End is day 10 at 23:59:59.
                Begin = DateTime.Now.AddDays(-6).Date.AddHours(0).AddMinutes(0).AddSeconds(0);
                End = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                isInited = true;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }
        public override void OnCommandRefresh(object parameter)
        {
            base.OnCommandRefresh(parameter);
            LoadLogDatas(parameter);
        }
        internal async void LoadLogDatas(object pageIndex)
        {
            try
            {
                // A refresh that arrives before InitData has finished is dropped, not queued.
                if (!isInited)
                {
                    return;
                }
                // Paging uses the PageIndex and PageSize properties rather than the argument.
                // Dates are sent as timestamps from DateTimeUtil, and an empty UserId is sent as
                // "%".
                var response = await ServiceRequestV2.Get("/fareChangeRecord/list")
                   .Arg("page", PageIndex.ToString())
                   .Arg("limit", PageSize.ToString())
                   .Arg("begin", DateTimeUtil.DateTimeToLongTimeStamp(Begin).ToString())
                   .Arg("end", DateTimeUtil.DateTimeToLongTimeStamp(End).ToString())
                   .Arg("kzrbh", string.IsNullOrEmpty(UserId) ? "%" : UserId).RequestAsync();
                // PageTotal is updated before the page's rows replace FareChangeRecordDatas.
                PageTotal = response.TotalRecord();
                FareChangeRecordDatas = response.PageList<GyFareChargeRecord>();
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }

        }

        #endregion
    }
}
