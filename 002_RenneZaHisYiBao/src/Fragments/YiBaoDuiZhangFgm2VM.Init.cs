using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgm2VM
    {
        /// <summary>
        /// Loads the hospital's insurance types, puts the insurance context panel on the page and
        /// selects the first type, which hands the screen to that plug-in's InitDuiZhang. Failures
        /// are reported on the screen.
        /// </summary>
        public async void Init()
        {
            PropertyChanged += OnPropertyChangedEx;
            try
            {
                Dictionary<string, string> useMap = await YbDictSubApi.GetUseMap(Common.His.his.HospitalCode);
                if (useMap == null || useMap.Count == 0)
                {
                    WdWinUtils.Alert("未查到医保字典子表数据，维护程序：大表--医保-基础-字典子表！", "提示");
                    return;
                }
                YBTypeMap = useMap.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                string first = useMap.Keys.First();
                YBContextPanel panel = YBService.CreateYbContextPanel(new List<int> { int.Parse(first) });
                YBPanelVM = panel.Model;
                Fragment.ybPanel.Children.Clear();
                Fragment.ybPanel.Children.Add(panel);
                YBType = first;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化医保模块出错:" + ex.Message, IconType.Error);
            }
        }
    }
}
