/*
 * View model for the booking call dialog. It holds the booking data, a proposed call time and the
 * calling user's name. Init checks that the booking data has been supplied.
 */
using System;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.YuYue
{
    /// <summary>
    /// 预约呼叫界面的视图模型
    /// </summary>
    public class YuYueCallFragmentVM : ModalViewModel
    {
        public YuYueCallFragmentVM()
        {
            Title = "预约呼叫";
            // The default time is five minutes ahead, so a dialog created at 10:00 proposes 10:05.
            Date = DateTime.Now.AddMinutes(5);
        }


        /// <summary>
        /// 呼叫信息
        /// </summary>
        public dynamic YuYueInfo
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(YuYueInfo)); }
        }

        /// <summary>
        /// 预约时间
        /// </summary>
        public DateTime? Date
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 呼叫人
        /// </summary>
        public string CallUserName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            try
            {
                // A missing YuYueInfo is caught straight away and shown as an error message, so
                // Init never throws to its caller.
                if (YuYueInfo == null) throw new ArgumentException("数据源不能为空");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化预约呼叫界面失败：" + ex.Message, IconType.Error);
            }
        }
    }
}
