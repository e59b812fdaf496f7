using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
#if false // repeats the constructor, built once from the fuller PatientAnesthesiaRecordMgrFgmVM.cs
        public PatientAnesthesiaRecordMgrFgmVM()
        {
        }
#endif

        private void Fgm_DataSourceChanged(object sz)
        {
            IDictionary<string, object> model = (IDictionary<string, object>)sz;
            // Find returns null when no entry has the same id, so an unmatched edit is ignored.
            IDictionary<string, object> expandoDict = (IDictionary<string, object>)YongYaoList.Find((object yItem) => (bool)((dynamic)yItem).id.Equals(((dynamic)sz).id));
            if (expandoDict == null)
            {
                return;
            }

            // Keys are copied first because assigning through the dictionary while enumerating its
            // own Keys would invalidate that enumeration. Only keys already on the stored entry
            // are updated; keys present only in the edited model are not added.
            var expandoDictClone = new HashSet<string>(expandoDict.Keys);
            foreach (var keyAsObj in expandoDictClone)
            {
                if (model.ContainsKey(keyAsObj))
                {
                    expandoDict[keyAsObj] = model[keyAsObj];
                }
            }
        }

        private void AddYongYao(EditYongYaoShuYeFgm fgm)
        {
            dynamic model = new ExpandoObject();
            model.YaoMing = fgm.Model.Name;
            model.BeginTime = fgm.Model.Begin;
            model.EndTime = fgm.Model.End;
            model.YaoLiang = fgm.Model.YongLiang;
            model.YaoLiangDW = fgm.Model.Unit;
            model.UseType = fgm.Model.UseType;
            model.IsEditeTime = fgm.Model.IsSpan;
            model.IsTag = fgm.Model.IsTag;
            model.type = fgm.Model.Type;
            YongYaoList.Add(model);
            // OrderBy is stable, so entries with equal type and IsEditeTime keep their insertion
            // order.
            YongYaoList = new List<object>(YongYaoList.OrderBy((object c) => (object)((dynamic)c).type).ThenBy((object c) => (object)((dynamic)c).IsEditeTime));
        }
    }
}
