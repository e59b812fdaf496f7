using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's OnLoadedAsync: nothing calls it; MzZhuangTai.CXSQ exists nowhere
        public async Task OnLoadedAsync(dynamic val)
        {
            JiuZhenList = await QueryPatientList("");
            if (JiuZhenList != null && JiuZhenList.Count > 0)
            {
                // First throws when no patient has status CXSQ, so a non-empty list must hold one;
                // nothing here catches it.
                var current = JiuZhenList.First(p => p.MzZhuanTai == MzZhuangTai.CXSQ);
                SelectedJiuZhenItem = JiuZhenList[JiuZhenList.IndexOf(current)];
                SwithPatient(SelectedJiuZhenItem);
            }
        }
#endif

#if false // another version's SwithPatient: nothing calls it; it carries an attribute (NotifyPropertyChanged) and an API (MzYzRecApi.ListPatientYz) no part has
        [NotifyPropertyChanged(ErrorLog = true)]
        public virtual async void SwithPatient(dynamic jiuZhenItem)
        {
            dynamic current = GetCurrentPatient();
            if (current == null)
            {
                YiZhuList = null;
                return;
            }

            // On failure YiZhuList keeps its earlier value.
            try
            {
                List<dynamic> yizhu;
                yizhu = await MzYzRecApi.ListPatientYz(Common.His.his.HospitalCode, current.JieZhenKlh + "");
                var tree = new List<object>();
                var list = yizhu;
                // Orders with FuYzXh 0 are roots; an order joins a root when its FuYzXh equals
                // that root's YaoJiXh (root YaoJiXh 7 takes every order with FuYzXh 7). Only one
                // level is built, and orders matching no root are left out.
                list.FindAll(p => p.FuYzXh == 0).ForEach(root =>
                {
                    var x = root.Clone();
                    x.children = new List<object>();
                    list.FindAll(o => o.FuYzXh == root.YaoJiXh && o.Id != root.Id).ForEach(p => x.children.Add(p.Clone()));
                    tree.Add(x);
                });
                YiZhuList = tree;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取病人医嘱信息失败\n：" + ex.Message, IconType.Error);
            }
        }
#endif
    }
}
