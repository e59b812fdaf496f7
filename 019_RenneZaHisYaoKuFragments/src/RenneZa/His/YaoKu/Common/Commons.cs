/*
 * Rounds decimals to three or four places depending on a system parameter, copies one dictionary's
 * entries into another, and turns a list of dynamic objects into a "list" XML element with one
 * numbered "item" per object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Common
{
    public class Commons
    {
        public static decimal YaoFuPingFort(decimal value)
        {
            int decimals = 3;
            // A parameter value of "1" selects four places, so 1.23456 becomes 1.2346 instead of
            // 1.235.
            if (HisModule.HisParam(400000, HisSysParam.SYS_PA_100050, "", false).Equals("1")) decimals = 4;

            return Math.Round(value, decimals);
        }

        public static void FillDynamicModel(IDictionary<string,object> model, IDictionary<string,object> durg)
        {
            foreach(var i in durg)
            {
                // Existing keys are overwritten; keys only in model are kept.
                model[i.Key] = i.Value;
            }
        }

        public static XElement DynamicsToXml(IList<dynamic> items)
        {
            XElement root = new XElement("list");
            for (int i = 0; i < items.Count; i++)
            {
                XElement item = new XElement("item");
                // The id is the 1-based position in the list.
                item.Add(new XElement("id", i+1));
                IDictionary<String, Object> dict = items[i];
                foreach(var c in dict)
                {
                    // Null values produce no element at all.
                    if (c.Value != null)
                    {
                        if (c.Value is string)
                        {
                            // NUL characters at either end of strings are removed.
                            item.Add(new XElement(c.Key, c.Value.ToString().Trim('\0')));
                        }
                        else
                        {
                            item.Add(new XElement(c.Key, c.Value));
                        }
                    }        
                }
                root.Add(item);
            }
            return root;
        }
    }
}
