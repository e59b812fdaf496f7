using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments.RA
{
    public class FinishAssistanceFragmentVM : ModalViewModel
    {
        public FinishAssistanceFragmentVM()
        {
            this.Title = "完成指派";
            // Keys are the stored result codes (the number the save parses) and values are the
            // labels shown to the user.
            this.ResultStatusMap = new Dictionary<string, string>
            {
                { "1" , "好"},
                { "2", "差"},
                { "3", "其他"}
            };
            // Preselects "好", so the required ResultStatus is valid without a user choice.
            this.ResultStatus = "1";
        }

        [Validate]
        public string DealResult
        {
            get { return GetString("DealResult"); }
            set
            {
                SetValue(value, "DealResult");
                // DealResult is optional. Null or empty passes, and only text over 200 characters
                // fails.
                Validate(() => { return string.IsNullOrEmpty(value) || value.Length <= 200; }, "ResultStatus超出长度范围", nameof(DealResult));
            }
        }

        /// <summary>
        /// 处理结果字典
        /// </summary>
        public Dictionary<string, string> ResultStatusMap
        {
            get { return (Dictionary<string, string>)GetValue("ResultStatusMap"); }
            set { SetValue(value, "ResultStatusMap"); }
        }

        /// <summary>
        /// 处理结果
        /// </summary>
        [Validate]
        public string ResultStatus
        {
            get { return GetString("ResultStatus"); }
            set
            {
                SetValue(value, "ResultStatus");
                Validate(() => { return !string.IsNullOrEmpty(value); }, "ResultStatus不能为空", nameof(ResultStatus));
            }
        }
    }
}
