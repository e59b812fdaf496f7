/*
 * Builds the department schedule types and turns stored schedule codes into what a grid cell
 * shows. InitScheduleType reads five time ranges from module parameters, appends extra types from
 * a JSON parameter, then adds fixed stop-work and holiday types. DayInfo and DateCheck both search
 * that collection by TypeCode. DayInfo fills a cell's label, background and tooltip into a row
 * dictionary by column index, and DateCheck returns a type's begin and end times after checking
 * their order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RenneZa.His.Common.Fragments.Schedule
{
    public class ScheduleUtil
    {

        /// <summary>
        /// 初始化日程类型
        /// </summary>
        /// <param name="moduleId"></param>
        /// <returns></returns>
        public static ObservableCollection<DeptScheduleType> InitScheduleType(int moduleId)
        {
            // Insertion order is the order callers see: built-ins 1 to 5, then configured extras,
            // then 98 and 99.
            var dateSetting = new ObservableCollection<DeptScheduleType>()
            { };
            // The parameter is one "begin-end" text, e.g. "08:00-12:00" splits into "08:00" and
            // "12:00"; a value with no '-' yields one element and morning[1] throws
            // IndexOutOfRangeException.
            var morning = HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100232, "08:00-12:00").Split('-');
            var morningScheduleType = new DeptScheduleType()
            {
                TypeCode= 1,
                TypeName="上午出诊",
                ShortName="上",
                Begin=morning[0],
                End = morning[1],
                Background="Green",
                IsEnable=true
            };
            dateSetting.Add(morningScheduleType);
            var afternoon = HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100233, "14:00-17:00").Split('-');
            var afternoonScheduleType = new DeptScheduleType()
            {
                TypeCode = 2,
                TypeName = "下午出诊",
                ShortName = "下",
                Begin = afternoon[0],
                End = afternoon[1],
                Background = "Blue",
                IsEnable=true
            };
            dateSetting.Add(afternoonScheduleType);
            var night = HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100234, "18:00-21:00").Split('-');
            var nightScheduleType = new DeptScheduleType()
            {
                TypeCode = 3,
                TypeName = "晚上出诊",
                ShortName = "晚",
                Begin = night[0],
                End = night[1],
                Background = "DeepBlue",
                IsEnable=true
            };
            dateSetting.Add(nightScheduleType);
            var outpatient = HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100235, "08:00-16:00").Split('-');
            var outpatientScheduleType = new DeptScheduleType()
            {
                TypeCode = 4,
                TypeName = "门诊时间",
                ShortName = "门",
                Begin = outpatient[0],
                End = outpatient[1],
                Background = "Sage",
                IsEnable=true
            };
            dateSetting.Add(outpatientScheduleType);
            var appointment = HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100236, "08:00-12:00").Split('-');
            var appointmentScheduleType = new DeptScheduleType()
            {
                TypeCode = 5,
                TypeName = "预约号间",
                ShortName = "预",
                Begin = appointment[0],
                End = appointment[1],
                Background = "Rose",
                IsEnable=true
            };
            dateSetting.Add(appointmentScheduleType);
            // An empty parameter makes DeserializeObject return null, so ?? substitutes an empty
            // list and nothing is added; malformed JSON throws. Extras are not checked against
            // codes already present, and later lookups take the first match.
            foreach (var item in (JsonConvert.DeserializeObject<List<DeptScheduleType>>(HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100334, "")) ?? new List<DeptScheduleType>()))
            {
                dateSetting.Add(item);
            }
            // Whole-day types with IsHidden set and IsEnable left unset, unlike the five
            // built-ins.
            var closeScheduleType = new DeptScheduleType()
            {
                TypeCode = 98,
                TypeName = "停班",
                ShortName = "停",
                Begin = "00:00",
                End = "23:59",
                Background = "Purple",
                IsHidden=true
            };
            dateSetting.Add(closeScheduleType);
            var holidayScheduleType = new DeptScheduleType()
            {
                TypeCode = 99,
                TypeName = "节假日",
                ShortName = "节",
                Begin = "00:00",
                End = "23:59",
                Background = "Yellow",
                IsHidden = true
            };
            dateSetting.Add(holidayScheduleType);
            return dateSetting;

        }
        /// <summary>
        /// 日期格子初始化
        /// </summary>
        /// <param name="dateSetting">设定项目</param>
        /// <param name="item">显示格子</param>
        /// <param name="index">序号</param>
        public static void DayInfo(ObservableCollection<DeptScheduleType> dateSetting, IDictionary<string, object> item, int index)
        {
            //日程内容
            var type = item["ss" + index]?.ToString();
            // Cells are read from key "ss" plus index; all three outputs start empty so a cell
            // with no or unknown code is cleared rather than keeping old text.
            var scheduleContent = ""; 
            var scheduleBackground = "";
            var scheduleToolTop = "";

            if (!string.IsNullOrEmpty(type))
            {
                // Codes are compared as text, e.g. a stored 3 becomes "3" and matches the night
                // type, giving "晚", "DeepBlue" and tooltip "18:00-21:00" unless Remark is set.
                var scheduleType = dateSetting.FirstOrDefault(a => type.Equals(a.TypeCode.ToString()));
                if (scheduleType != null)
                {
                    scheduleContent = scheduleType.ShortName;
                    scheduleBackground = scheduleType.Background;
                    //保存提示内容
                    scheduleToolTop = string.IsNullOrEmpty(scheduleType.Remark) ? scheduleType.Begin + "-" + scheduleType.End : scheduleType.Remark;
                }
            }
            // Output keys reuse the index, e.g. index 5 writes scheduleContent5,
            // scheduleBackground5 and scheduleToolTop5.
            item["scheduleContent" + index] = scheduleContent;
            item["scheduleBackground" + index] = scheduleBackground;
            item["scheduleToolTop" + index] = scheduleToolTop;
        }
        /// <summary>
        /// 类型校验
        /// </summary>
        /// <param name="dateSetting">类型</param>
        /// <param name="type">当前日程类型</param>
        /// <returns></returns>
        public static Dictionary<string, object> DateCheck(ObservableCollection<DeptScheduleType> dateSetting, int type)
        {
            var leeds = new Dictionary<string, object>();
            // No matching type leaves currentShedule null, and reading Begin then throws
            // NullReferenceException.
            var currentShedule = dateSetting.FirstOrDefault(a => a.TypeCode == type);
            // Both times go on the same fixed day so only time of day is compared; e.g. "08:00"
            // parses as 08:00:00 on that day.
            var currentScheduleBegin = DateTime.Parse("2021-01-01 " + currentShedule.Begin + ":00");
            var currentScheduleEnd = DateTime.Parse("2021-01-01 " + currentShedule.End + ":00");
            // Only a begin strictly later than end throws, so equal times pass; a range crossing
            // midnight such as 22:00-02:00 is rejected.
            if (currentScheduleBegin.CompareTo(currentScheduleEnd) > 0)
            {
                throw new Exception("出诊类型开始时间不能大于结束时间。");
            }
            // The returned values are the stored strings, not the parsed DateTime values.
            leeds.Add("startDate", currentShedule.Begin);
            leeds.Add("endDate", currentShedule.End);
            return leeds;
        }
    }
}
