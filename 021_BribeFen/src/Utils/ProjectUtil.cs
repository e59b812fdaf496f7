/*
 * Loads text files for the running program, falling back to an embedded resource. ReadFile and
 * GetFilePath check the same candidate paths in the same order. The first is the path as given,
 * absolute or relative to the current directory. Next comes the path appended to the application
 * base directory, then a third candidate built the same way.
 */
using System;
using System.Text;

using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BribeFen.Utils
{
    public class ProjectUtil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadFile(Type resourceAssembly, string resourceFile)
        {
            // With a null file, no path candidate exists, so this overload goes straight to the
            // resource lookup.
            return ProjectUtil.ReadFile(null, resourceAssembly, resourceFile);
        }

        /// <summary>
        /// 加载工程文件（工作环境）
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadFile(string file, Type resourceAssembly = null, string resourceFile = null)
        {
            string result = "";
            string file1 = AppDomain.CurrentDomain.BaseDirectory + file;
            string file2 = AppDomain.CurrentDomain.BaseDirectory + "" + file; //特殊存储问题
            if (File.Exists(file))
            {
                result = File.ReadAllText(file);
            }
            else if (File.Exists(file1))
            {
                result = File.ReadAllText(file1);
            }
            else if (File.Exists(file2))
            {
                result = File.ReadAllText(file2);
            }
            else if (!string.IsNullOrEmpty(resourceFile) && resourceAssembly != null)
            {
                Console.WriteLine(resourceFile + "," + resourceAssembly);
                using (Stream res = Assembly.GetAssembly(resourceAssembly).GetManifestResourceStream(resourceFile))
                {
                    using (StreamReader sr = new StreamReader(res, Encoding.UTF8))
                    {
                        result = sr.ReadToEnd();
                    }
                }
            }
            // When nothing matches, the result is an empty string.
            return result;
        }

        /// <summary>
        /// 获取加在文件路径（工作环境）
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFilePath(string file)
        {
            string file1 = AppDomain.CurrentDomain.BaseDirectory + file;
            string file2 = AppDomain.CurrentDomain.BaseDirectory + "" + file; //特殊存储问题
            if (File.Exists(file))
            {
                return file;
            }
            else if (File.Exists(file1))
            {
                return file1;
            }
            else if (File.Exists(file2))
            {
                return file2;
            }
            // Unlike ReadFile, a miss returns null and no resource is consulted.
            return null;
        }
    }
}
