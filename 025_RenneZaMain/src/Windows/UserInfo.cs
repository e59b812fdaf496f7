using System.Collections.Generic;
using RenneZa.Common.Model;

namespace RenneZa.Main.Windows
{
    /// <summary>
    /// 当前登录用户信息：主窗口标题栏、状态栏显示的内容及用户的菜单数据
    /// </summary>
    public class UserInfo : DictionaryModel
    {
        /// <summary>
        /// 用户名（含工号）
        /// </summary>
        public string UserName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrganName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否是管理机构的用户
        /// </summary>
        public bool IsAdmin
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 用户菜单（服务器返回的平铺记录，null 时主窗口向服务器重新获取）
        /// </summary>
        public List<object> MenuDatas
        {
            get { return GetValue() as List<object>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 科室名称
        /// </summary>
        public string DeptName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 职称
        /// </summary>
        public string ZhiCheng
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 登录时间
        /// </summary>
        public string LoginTime
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 线路名称
        /// </summary>
        public string LineName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    }
}
