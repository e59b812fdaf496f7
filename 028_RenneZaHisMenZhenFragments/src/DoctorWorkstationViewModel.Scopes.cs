#pragma warning disable CS1591

namespace RenneZa.His.MenZhen.Fragments
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Microsoft.CSharp.RuntimeBinder;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;
    using RenneZa.His.MenZhen.ViewModel;

    /// <summary>
    /// 医生工作站
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
    private static class LateBound
    {
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> getMemberSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> invokeMemberSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

        internal static object GetMember(object target, string name)
        {
            // One call site is cached per member name. Under a race GetOrAdd may build a site
            // twice, but only one is kept. Members are bound as if accessed from
            // DoctorWorkstationViewModel.
            CallSite<Func<CallSite, object, object>> site = getMemberSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, n, typeof(DoctorWorkstationViewModel),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, target);
        }

        internal static object InvokeMember(object target, string name)
        {
            CallSite<Func<CallSite, object, object>> site = invokeMemberSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, n, null, typeof(DoctorWorkstationViewModel),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, target);
        }
    }

    private sealed partial class PatientCodeFilter
    {
#if false // another version's IsSamePatient: nothing calls it; it names patientCode, which no part has
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsSamePatient(object item) => patientCode.Equals(LateBound.GetMember(item, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(66708)));
#endif
    }

    private sealed class PatientKeyFilter
    {
        public object pateint;

        /// <summary>
        /// The key's ToString throws on a null key. A member result that is not a string becomes
        /// null, so the key never matches. The comparison is ordinal and case-sensitive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool KeyMatchesFirstMember(KeyValuePair<object, object> t) => string.Equals(t.Key.ToString(), LateBound.InvokeMember(LateBound.GetMember(pateint, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19994)), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4352)) as string);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool KeyMatchesSecondMember(KeyValuePair<object, object> t) => string.Equals(t.Key.ToString(), LateBound.InvokeMember(LateBound.GetMember(pateint, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31034)), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4352)) as string);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool KeyMatchesThirdMember(KeyValuePair<object, object> t) => string.Equals(t.Key.ToString(), LateBound.InvokeMember(LateBound.GetMember(pateint, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(59344)), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4352)) as string);
    }

    private sealed class SaveYzScope
    {
        public string flowCode;
        public List<MzYzRec> saveYzRecList;
        public List<MzYzCostRecViewModel> yzFyLst;
        public List<MzYzCostRec> saveYzCostList;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CollectYz(MzYzRecViewModel c)
        {
            // A new filter per order, so the predicate compares against this order's YzCode.
            YzCostFilter filter = new YzCostFilter();
            filter.c = c;
            // Only orders with Status up to 10 are saved. The order is added before its charges
            // are checked, so after the throw saveYzRecList already holds it.
            if (filter.c.Status <= 10)
            {
                // long.Parse throws on a null, non-numeric or out-of-range flowCode.
                filter.c.FlowNo = long.Parse(flowCode);
                saveYzRecList.Add(filter.c);

                List<MzYzCostRecViewModel> res = yzFyLst.FindAll(filter.HasSameYzCode);
                if (res == null || res.Count == 0)
                {
                    throw new Exception(filter.c.YzThing + "没找到该录入信息对应的费用信息，保存异常");
                }
                saveYzCostList.AddRange(res);
            }
        }
    }

    private sealed class YzCostFilter
    {
        public MzYzRecViewModel c;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasSameYzCode(MzYzCostRecViewModel t) => string.Equals(t.YzCode, c.YzCode);
    }

    private sealed class SaveCheckedYzScope
    {
        public DoctorWorkstationViewModel owner;
        public List<MzYzCostRecViewModel> yzFyLst;
        public bool isHaveCheck;
        public List<MzYzRec> saveYzRecList;
        public List<MzYzCostRec> saveYzCostList;
        public List<MzYzCostRec> saveYzCostList_ZY;
        public List<MzYzRec> saveYzRecList_ZY;
        public StringBuilder sbSelYzCode;
        public List<long> groupPackageIdArr;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CollectCheckedYz(MzYzRecViewModel c)
        {
            CheckedYzCostFilter filter = new CheckedYzCostFilter();
            filter.c = c;
            // isHaveCheck decides whether the selected or the unselected orders are saved.
            if (filter.c.Status <= 10 && filter.c.IsSelect == isHaveCheck)
            {
                // The dynamic conversion to long throws a RuntimeBinderException if the member is
                // null or not convertible. It is read again for every order, so all orders take
                // the visit's current value.
                long flowNo = (dynamic)LateBound.GetMember(owner.SelectedJiuZhenItem, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(16702));
                filter.c.FlowNo = flowNo;

                saveYzRecList.Add(filter.c);

                List<MzYzCostRecViewModel> res = yzFyLst.FindAll(filter.HasSameYzCode);
                if (res == null || res.Count == 0)
                {
                    throw new Exception(filter.c.YzThing + "没找到该录入信息对应的费用信息，保存异常");
                }
                saveYzCostList.AddRange(res);

                // Fare types 2 and 3 also go into the _ZY lists. These hold the same order and
                // charge objects, so a change through one list shows in the other.
                if (filter.c.FareType.Equals(2) || filter.c.FareType.Equals(3))
                {
                    saveYzCostList_ZY.AddRange(res);
                    saveYzRecList_ZY.Add(filter.c);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendSelectedYzCode(MzYzRecViewModel c)
        {
            if (c.IsSelect)
            {
                // The separator goes only between codes: "A" then "B" gives "A", separator, "B".
                if (sbSelYzCode.Length > 0)
                {
                    sbSelYzCode.Append(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17046));
                }
                sbSelYzCode.Append(c.YzCode);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddGroupPackageId(MzYzRec c)
        {
            long? dbId = c.DbId;
            // Null and -1 are skipped. Duplicates are kept.
            if (dbId.HasValue && dbId.Value != -1L)
            {
                groupPackageIdArr.Add(NumberUtil.ToLong(c.DbId, 0L));
            }
        }
    }

    private sealed class CheckedYzCostFilter
    {
        public MzYzRecViewModel c;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasSameYzCode(MzYzCostRecViewModel t) => string.Equals(t.YzCode, c.YzCode);
    }

    private sealed class SelectedYzScope
    {
        public List<string> selYzCodeLst;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CollectNewYzCode(MzYzRecViewModel c)
        {
            // Only Status exactly 10 counts, not the "up to 10" used when saving.
            if (c.Status == 10)
            {
                selYzCodeLst.Add(c.YzCode);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsSelectedYzCost(MzYzCostRecViewModel t) => selYzCodeLst.Contains(t.YzCode);
    }

    private sealed partial class ApplyPatientScope
    {
        public string patientName;
        public string patientIdCard;
        public string registerId;
        public string hisApplyCode;
        public DoctorWorkstationViewModel.SaveCheckedYzScope saveScope;
    }
    }
}
#pragma warning restore CS1591
