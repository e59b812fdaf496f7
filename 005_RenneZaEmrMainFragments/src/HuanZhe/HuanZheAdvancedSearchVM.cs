/*
 * A modal view model holds the filter values for an advanced patient search and stores most of
 * them through the base class's GetValue and SetValue. Choosing a date span in SelectDateSpanType
 * overwrites BeginTime and EndTime, and the constructor picks 全部, so both bounds start null.
 * LoadData fills the sex, department, patient-type and BingQing dictionaries from the local cache,
 * each with a leading 全部 entry, and sets the default selections. Until LoadData runs, those
 * dictionaries stay unset; any failure is reported through Message, and WaitMessage is cleared
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// PatientDiag, HLLevel, BingQingCode and ZYDoctorId are plain auto-properties, so unlike the
    /// other properties they do not go through the base class's value store.
    /// </summary>
    public class HuanZheAdvancedSearchVM : ModalViewModel
    {
        public string Key
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<string, string> Sexs
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public int? Sex
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        public DateSpanType SelectDateSpanType
        {
            get { return (DateSpanType)GetValue(); }
            set
            {
                // The span type is stored before the range is computed, so it is saved even in the
                // branch that clears both bounds.
                SetValue(value);
                switch (value)
                {
                    case DateSpanType.今天:
                        // Formatting the current time with fixed clock digits and parsing it back
                        // drops the real time of day; DateTime.Parse ignores the leading space, so
                        // this gives midnight today to 23:59:59 today.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 23:59:59"));
                        break;
                    case DateSpanType.昨天:
                        // This is the same pattern shifted back one day.
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString(" yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString(" yyyy-MM-dd 23:59:59"));
                        break;
                    case DateSpanType.本月:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                        // The end is the first of next month minus one second. On 15 March
                        // this gives 1 March 00:00 to 31 March 23:59:59.
                        EndTime = DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM-01 00:00:00")).AddSeconds(-1);
                        break;
                    case DateSpanType.上月:
                        BeginTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
                        // The end is one second before this month's first. In March this
                        // gives 1 February 00:00 to the last February day at 23:59:59.
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00")).AddSeconds(-1);
                        break;
                    case DateSpanType.本年:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-01-01 00:00:00"));
                        // The year range runs from 1 January 00:00:00 to 31 December 23:59:59 of
                        // the current year.
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-12-31 23:59:59"));
                        break;
                    case DateSpanType.上午:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 00:00:00"));
                        // The morning range ends at exactly 12:00:00, and the afternoon range
                        // starts there, so the two share that instant.
                        EndTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 12:00:00"));
                        break;
                    case DateSpanType.下午:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 12:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 18:00:00"));
                        break;
                    case DateSpanType.晚上:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString(" yyyy-MM-dd 18:00:00"));
                        // The evening end is the next midnight, so on 5 May the range is 18:00
                        // that day to 00:00 on 6 May.
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(1).ToString(" yyyy-MM-dd 00:00:00"));
                        break;
                    case DateSpanType.全部:
                    // 全部 and any value not listed above clear both bounds, which means no time
                    // filter is set.
                    default:
                        BeginTime = null;
                        EndTime = null;
                        break;
                }
            }
        }

        public DateTime? BeginTime
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public DateTime? EndTime
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<string,string> KeShiList
        {
            get { return (Dictionary<string,string>)GetValue(); }
            set { SetValue(value); }
        }

        public string SelectedKeShi
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Dictionary<int,string> PatientTypeList
        {
            get { return (Dictionary<int,string>)GetValue(); }
            set { SetValue(value); }
        }

        public int? SelectedPatientType
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
        public string DateType
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public string PatientDiag { get; set; }

        public string HLLevel { get; set; }

        public string BingQingCode { get; set; }
        public Dictionary<string, string> BingQingDatas
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string ZYDoctorId { get; set; }

        public string OperatorParams
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        public HuanZheAdvancedSearchVM()
        {
            // Assigning through the property runs the switch, so BeginTime and EndTime start null.
            this.SelectDateSpanType = DateSpanType.全部;
            this.Title = "高级查询";
            this.DateType = "就诊时间";
        }
        internal void LoadData()
        {
            try
            {

                WaitMessage = "正在加载数据";
                // One shared entry with an empty Id is prepended to both the sex list and the
                // BingQing list, so choosing it yields the key "". ToDictionary throws if a cached
                // list already has an empty Id, and that exception is handled by the catch.
                var all = new CachedBaseDict { Id = "", Name = "全部" };
                var sexes = HisLocalCacheUtil.LoadBaseDict("xb");
                sexes.Insert(0, all);
                Sexs = sexes.ToDictionary(k => k.Id, v => v.Name);

                var departments = LocalCachedQuery<CachedDepartment>.New().Where("hospital_code", His.Common.His.his.HospitalCode).Query();
                departments.Insert(0, new CachedDepartment { Id = -1, Name = "全部" });
                // The placeholder id -1 maps to the key "", which matches the SelectedKeShi
                // default. Every other id becomes its decimal string, so department 12 gets the
                // key "12".
                KeShiList = departments.ToDictionary(k => k.Id == -1 ? "" : k.Id.ToString(), v => v.Name);
                SelectedKeShi = "";

                var patientLevelRight = HisLocalCacheUtil.HospitalYiBaoDatas();
                // An ExpandoObject supplies the 全部 row, and its PREFER_LEVEL of -1 matches the
                // SelectedPatientType default.
                dynamic right = new System.Dynamic.ExpandoObject();
                right.PREFER_LEVEL = -1;
                right.PREFER_NAME = "全部";
                patientLevelRight.Insert(0, right);

                // Each PREFER_LEVEL is parsed from its ToString text, so numbers and numeric
                // strings both work. Non-numeric text throws a FormatException, which is caught
                // below.
                PatientTypeList = patientLevelRight.Cast<dynamic>().ToDictionary(k => (int)int.Parse(k.PREFER_LEVEL.ToString()), v => (string)v.PREFER_NAME);
                SelectedPatientType = -1;

                var bingQingCodeList = HisLocalCacheUtil.LoadBaseDict("BQLX");
                bingQingCodeList.Insert(0, all);
                BingQingDatas = bingQingCodeList.ToDictionary(k => k.Id, v => v.Name);

                // The hospital code is followed by a trailing comma, for example "H01,".
                OperatorParams = His.Common.His.his.HospitalCode + ",";

            }
            catch (Exception e)
            {
                // An exception stops loading at the failing step; dictionaries assigned before
                // that step keep their new values.
                Message = "初始化警告信息，原因：" + e.Message;
                MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
            finally
            {
                // The wait message is cleared whether loading succeeded or failed.
                WaitMessage = null;
            }

        }
    }
}
