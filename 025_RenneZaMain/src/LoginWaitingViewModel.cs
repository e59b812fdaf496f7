using RenneZa.Common.Model;

namespace RenneZa.Main
{
    /// <summary>
    /// 登录等待窗口视图模型
    /// </summary>
    public class LoginWaitingViewModel : DictionaryModel
    {
        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 应用名称
        /// </summary>
        public string ApplicationName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 等待提示信息
        /// </summary>
        public string WaitMessage
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    }
}
