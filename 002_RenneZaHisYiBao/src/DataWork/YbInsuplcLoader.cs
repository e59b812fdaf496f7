/*
 * Turns the insurance-type map into a list with one object per entry, the key as InsuCode and the
 * value as InsuName.
 */
using System.Collections.Generic;
using BribeFen.TDataWork;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.DataWork
{
    /// <summary>
    /// 医保险种加载器
    /// </summary>
    public class YbInsuplcLoader: ITDataLoader
    {
        #region ITDataLoader 成员

        public override object Load(TDataWorkContext context)
        {
            List<object> list = new List<object>();
            foreach (KeyValuePair<string, string> kv in YBInsuplcMap.InsuplcMap)
            {
                // ExpandoObject exposes both fields by name with no declared class; an empty map
                // yields an empty list.
                dynamic item = new System.Dynamic.ExpandoObject();
                item.InsuCode = kv.Key;
                item.InsuName = kv.Value;
                list.Add(item);
            }
            return list;
        }

        #endregion
    }
}
