using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 费用类别对照: the third-party cost-type codes (code to name) offered for a HIS cost type;
    /// picking one copies its code and name into DssFylxbm and DssName.
    /// </summary>
    public class CostTypeDictMgrFgmVM : ModalViewModel
    {
        /// <summary>第三方费用类型 (code, name)</summary>
        public Dictionary<string, string> ThirdDictMap
        {
            get { return (Dictionary<string, string>)GetValue("ThirdDictMap"); }
            set { SetValue(value, "ThirdDictMap"); }
        }

        /// <summary>The selected third-party code (the grid's SelectedValue).</summary>
        public string ThirdDictId
        {
            get { return GetString("ThirdDictId"); }
            set { SetValue(value, "ThirdDictId"); }
        }

        /// <summary>第三方费用类型名称</summary>
        public string DssName
        {
            get { return GetString("DssName"); }
            set { SetValue(value, "DssName"); }
        }

        /// <summary>第三方费用类型编码</summary>
        public string DssFylxbm
        {
            get { return GetString("DssFylxbm"); }
            set { SetValue(value, "DssFylxbm"); }
        }

        /// <summary>
        /// Loads the cost-type mappings and keeps each third-party code once, with the first name
        /// read for it.
        /// </summary>
        public async void Init()
        {
            ThirdDictMap = new Dictionary<string, string>();
            try
            {
                var rows = await ThirdFylxDzApi.List("", "") ?? new List<dynamic>();
                var map = new Dictionary<string, string>();
                foreach (IDictionary<string, object> row in rows.OfType<IDictionary<string, object>>())
                {
                    row.TryGetValue("DssFylxbm", out var code);
                    row.TryGetValue("DssName", out var name);
                    if (code != null && !string.IsNullOrEmpty(code.ToString()) && !map.ContainsKey(code.ToString()))
                    {
                        map[code.ToString()] = name?.ToString();
                    }
                }
                ThirdDictMap = map;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载费用类别失败：" + ex.Message, IconType.Error);
            }
        }
    }
}
