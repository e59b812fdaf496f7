using System.Runtime.InteropServices;
using System.Text;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// 操作ini文件的方法类。
    /// </summary>
    public class INIUtil
    {
        // 声明读写INI文件的API函数  
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
            string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName,
            string lpString, string lpFileName);

        /// <summary>
        /// 读取ini文件指定文件指定段落中的键值
        /// </summary>
        /// <param name="section">文件中的段落</param>
        /// <param name="key">欲读取项的键名</param>
        /// <param name="def">读取失败后返回的默认值</param>
        /// <param name="filePath">ini文件的完整路径和文件名</param>
        /// <returns></returns>
        public static string Read(string section, string key, string def, string filePath)
        {
            // The API copies at most nSize-1 characters plus a terminating null, so longer values
            // come back truncated to 1023 characters.
            StringBuilder temp = new StringBuilder(1024);
            // A missing file, section or key yields def. Without a directory in filePath, the API
            // looks in the Windows directory.
            GetPrivateProfileString(section, key, def, temp, 1024, filePath);
            return temp.ToString();
        }

        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="filePath">文件路径</param> 
        /// <returns>操作结果</returns>
        public static int Write(string section, string key, string value, string filePath)
        {
            // The result is nonzero on success and zero on failure. Strings are marshalled as
            // ANSI, so characters outside the current code page are not preserved.
            return WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// 删除段落
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="filePath">文件路径</param>
        /// <returns>返回操作结果</returns>
        public static int DeleteSection(string section, string filePath)
        {
            // A null key tells the API to remove the whole section.
            return Write(section, null, null, filePath);
        }

        /// <summary>
        /// 删除键
        /// </summary>
        /// <param name="section">段落名</param>
        /// <param name="key">键名</param>
        /// <param name="filePath">文件路径</param>
        /// <returns>返回操作结果</returns>
        public static int DeleteKey(string section, string key, string filePath)
        {
            // A null value tells the API to remove just this key.
            return Write(section, key, null, filePath);
        }
    }
}
