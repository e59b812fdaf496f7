/*
 * Static helpers that copy dictionary entries into another dictionary, turn a list of dynamic
 * dictionaries into an Items/Item XML tree, and copy public field values of one object onto
 * same-named writable public properties of another by reflection. The methods share no state and
 * need no call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RenneZa.Common;

namespace RenneZa.His.WeiHu.CommonUtils
{
    public class Commons
    {
        /// <summary>
        /// Existing keys in model are overwritten, so on duplicates the value from durg wins.
        /// </summary>
        public static void FillDynamicModel(IDictionary<string, object> model, IDictionary<string, object> durg)
        {
            foreach (var item in durg)
            {
                model[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Each Item gets a 1-based Idx and then one child per non-null entry, filtered by
        /// containerKeys when it is given; for example {A=1, B=null} at index 0 with no keys gives
        /// Item(Idx=1, A=1).
        /// </summary>
        public static XElement DynamicsToXml(IList<dynamic> items, string[] containerKeys = null)
        {
            XElement root = new XElement("Items");
            for (int i = 0; i < items.Count; i++)
            {
                XElement item = new XElement("Item");
                item.Add(new XElement("Idx", i + 1));
                IDictionary<string, object> values = items[i];
                foreach (KeyValuePair<string, object> kv in values)
                {
                    if (kv.Value != null)
                    {
                        if (containerKeys == null || containerKeys.Contains(kv.Key))
                        {
                            item.Add(new XElement(kv.Key, kv.Value));
                        }
                    }
                }
                root.Add(item);
            }
            return root;
        }

        /// <summary>
        /// Matches names case-sensitively and assigns each field value without conversion.
        /// </summary>
        public static void CopyValue(object origin, object target)
        {
            PropertyInfo[] propertyTargets = target.GetType().GetProperties();
            FieldInfo[] fi = origin.GetType().GetFields();
            for (int i = 0; i < fi.Length; i++)
            {
                for (int j = 0; j < propertyTargets.Length; j++)
                {
                    if (fi[i].Name == propertyTargets[j].Name && propertyTargets[j].CanWrite == true)
                    {
                        propertyTargets[j].SetValue(target, fi[i].GetValue(origin), null);
                    }
                }
            }
        }
    }
}
