/*
 * Resolves types from strings and creates instances of them by reflection. A string with a
 * semicolon names an assembly and a type to load explicitly. Any other string is searched for
 * among the assemblies already loaded in the current application domain.
 */
using System;
using System.Linq;

using System.Reflection;

namespace BribeFen.Utils
{
    public class TypeUtil
    {
        /// <summary>
        /// 动态创建对象
        /// </summary>
        /// <param name="typeNameOrPath">格式1：程序集名;完全类名，格式2：完全类名/格式：Type</param>
        /// <returns></returns>
        public static object CreateInstanceDynamic(string typeNameOrPath)
        {
            Type t = GetTypeDynamic(typeNameOrPath);
            if (t == null) return null;
            // Activator needs a public parameterless constructor; an unresolved type gives null
            // instead of an exception.
            return Activator.CreateInstance(t);
        }

        /// <summary>
        /// 加载类型
        /// </summary>
        /// <param name="typeNameOrPath">类型名/路径</param>
        /// <returns></returns>
        public static Type GetTypeDynamic(string typeNameOrPath)
        {
            Type t = null;
            if (typeNameOrPath.Contains(";"))
            {
                //动态加载	
                string[] dlls = typeNameOrPath.Split(new char[] { ';' });
                // For "Lib;Lib.Foo", assembly Lib is loaded and Lib.Foo is looked up in it; parts
                // after the second are ignored, and a missing type gives null.
                t = Assembly.Load(dlls[0]).GetType(dlls[1]);
            }
            else
            {
                t = GetTypeByName(typeNameOrPath);
            }
            return t;
        }

        /// <summary>
        /// 加载类型
        /// </summary>
        /// <param name="typeName">格式/名称</param>
        /// <returns></returns>
        public static Type GetTypeByName(string typeName)
        {
            Type resType = null;

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            int len = assemblies.Length;
            // 已加载的dll文件
            for (int i = 0; i < len; i++)
            {
                // The first pass looks for an exact full-name match in each assembly, in load
                // order.
                resType = assemblies[i].GetType(typeName);
                if (resType != null)
                {
                    return resType;
                }
            }

            // 已加载的dll文件
            for (int j = 0; j < len; j++)
            {
                Type[] types = assemblies[j].GetTypes();
                int tlen = types.Length;
                for (int m = 0; m < tlen; m++)
                {

                    // The second pass also accepts the short name, so "Foo" finds the first loaded
                    // type named Foo in any namespace.
                    if (types[m].Name.Equals(typeName) || types[m].FullName.Equals(typeName))
                    {
                        return types[m];
                    }
                }
            }
            return resType;
        }
    }

}
