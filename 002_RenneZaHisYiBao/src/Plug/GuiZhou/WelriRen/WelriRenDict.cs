/*
 * Holds a static table of fixed string values for two codes, looked up first by code and then by
 * field name. All entries are literals, and nothing here computes or checks them.
 */
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.GuiZhou.WelriRen
{
    /// <summary>
    /// Has only a static member, so an instance carries no state of its own.
    /// </summary>
    public class WelriRenDict
    {
        /// <summary>
        /// Marking the field readonly only stops it from being reassigned. The outer and inner
        /// dictionaries stay mutable, so code that changes an entry changes it for every reader in
        /// the process. Indexing with an unknown code or field name throws KeyNotFoundException, so
        /// TryGetValue is needed wherever a key may be absent. Keys use the default ordinal
        /// comparer, so case must match exactly.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> DICT = new Dictionary<string, Dictionary<string, string>> {
            {
                //自费
                "330103",
                new Dictionary<string, string>
                {
                    {
                        "serial",
                        "SM2201116151666679000"
                    },
                    {
                        "certType",
                        "02"
                    },
                    {
                        "jbrylx",
                        "02"
                    },
                    {
                        "regnoref",
                        "2111160618"
                    },
                }
            },
            {
                //门诊慢特病
                "330106",
                new Dictionary<string, string>() {
                    {
                        "sbzbh",
                        "031321100800"
                    },
                    {
                        "sbdddm",
                        "038009"
                    },
                    {
                        "dastyy",
                        "13211000011321100345"
                    },
                    {
                        "chd_dzjl",
                        "07"
                    },
                    {
                        "xh",
                        "978"
                    },
                    {
                        "ddyydm",
                        "38009"
                    },
                    {
                        "lxdh",
                        "13800000000"
                    },
                    {
                        "lxdz",
                        "110101199001011234"
                    },
                    {
                        "qwh",
                        "01"
                    },
                    {
                        "ddddah",
                        "202111007812"
                    },
                }
            }
        };
    }
}
