/*
 * Builds the key/value parameters for printing a patient registration form from one dynamic
 * patient row. Dates are reduced to yyyy-MM-dd, the stay length is counted in days, and empty
 * discharge date, discharge department or insurance number fall back to the caller's date, the
 * current department or the card number.
 */
namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;

    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        #region 打印登记表

        /**
         * 功能描述 病人登记表
         */
        private Dictionary<string, object> BuildPatientPrintParams(dynamic dr, DateTime dateTime)
        {
            Dictionary<string, object> print_params = new Dictionary<string, object>();
            print_params.Add("入院日期", Convert.ToDateTime(dr.入院日期).ToString("yyyy-MM-dd"));
            // Truncating to the date makes the day count below ignore the time of day.
            DateTime _时间 = DateTime.Parse(Convert.ToDateTime(dr.入院日期).ToString("yyyy-MM-dd"));

            DateTime _出院时间;
            if (dr.出院日期.Equals(""))
            {
                // A patient with no discharge date is counted up to the supplied date, while the
                // printed discharge date stays blank.
                _出院时间 = dateTime;
                print_params.Add("出院日期", string.Empty);
            }
            else
            {
                _出院时间 = DateTime.Parse(Convert.ToDateTime(dr.出院日期).ToString("yyyy-MM-dd"));
                print_params.Add("出院日期", Convert.ToDateTime(dr.出院日期).ToString("yyyy-MM-dd"));
            }
            // The count is inclusive: admission and discharge on the same day gives 0 + 1 = 1.
            print_params.Add("住院日数", (_出院时间 - _时间).Days + 1);
            print_params.Add("业务号", dr.业务号.ToString());
            if (dr.出院科室.Equals(""))
            {
                print_params.Add("出院科室", dr.科室);
            }
            else
            {
                print_params.Add("出院科室", dr.出院科室);
            }
            print_params.Add("入院科室", dr.入院科室);
            // 床位 is split at the hyphen; the segment before the first one is used.
            print_params.Add("病房号", dr.床位.ToString().Split(new char[] { '-' })[0]);
            print_params.Add("病人姓名", dr.病人姓名);
            print_params.Add("性别", dr.性别);
            // The bed value needs a hyphen; without one, index 1 throws IndexOutOfRangeException.
            print_params.Add("床号", dr.床位.ToString().Split(new char[] { '-' })[1]);
            print_params.Add("年龄", dr.年龄);
            if (dr.医保号.Equals(""))
            {
                print_params.Add("医保号", dr.卡号);
            }
            else
            {
                print_params.Add("医保号", dr.医保号);
            }
            print_params.Add("用户名", His.his.UserName);
            // The indexer sets the value without throwing if the key already exists, unlike Add.
            print_params["备注"] = dr.备注;
            print_params["入院诊断"] = dr.入院诊断;
            // The full DateTime is kept here, time included, unlike the formatted 入院日期 string.
            print_params.Add("入院时间", Convert.ToDateTime(dr.入院日期));
            print_params.Add("打印时间", string.Empty);
            return print_params;
        }

        #endregion
    }
}
