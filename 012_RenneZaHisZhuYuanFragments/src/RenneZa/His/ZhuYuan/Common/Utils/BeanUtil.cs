/*
 * Builds a T from one DataRow: T is made through its parameterless constructor, and each public
 * property named like a column gets that column's value, with DBNull turned into null.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    public class BeanUtil
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T DataRow2Entity<T>(System.Data.DataRow r)
        {
            T t = default(T);

            t = Activator.CreateInstance<T>();
            PropertyInfo[] properties = t.GetType().GetProperties();//获取实体类对象的公有属性集合

            foreach (PropertyInfo p in properties)
            {
                if (r.Table.Columns.Contains(p.Name))
                {
                    object value = r[p.Name];
                    if (value.GetType() == typeof(DBNull))
                        value = null;
                    // The value is assigned with no type conversion, so the column type must fit
                    // the property type.
                    p.SetValue(t, value, null);//初始化对应的数据
                }
            }
            return t;
        }
    }
}
