/*
 * Backs a modal form that enters a new application bill for a patient or shows an existing one.
 * InitDatas loads the lookup dictionaries, the equipment list and the group-match rows through
 * LisApiUtils, then wires the commands, and only then sets HaveInited. In add mode, typing an
 * apply code queries the outside system. AddApplyInfo copies the returned row into ApplyInfo and
 * Patient, clears the current groups, and ApplyDetailCheckAdd maps each detail to a combination
 * through GroupMatchs. Group and equipment changes go to the host through the three Action fields,
 * and SaveApplyInfo validates and posts patient, bill and groups. IsAddApply selects new-bill
 * defaults or parsing of a loaded bill, and a save turns it off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Lis.Third;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Models;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.Business.ViewModel
{
    internal partial class ApplyBillModel : ModalViewModel
    {
        /// <summary>
        /// Set once in the constructor. The ApplyCode setter strips this text from a code and then
        /// skips the lookup, so AddApplyInfo prefixes it when writing a fetched code back, which
        /// avoids a second query.
        /// </summary>
        private readonly string ReseatCode;
        /// <summary>
        /// Full equipment list loaded by InitDatas; UpdateCanSelectEquip filters it into
        /// HospitalEquipDatas.
        /// </summary>
        private List<HospitalEquip> hospitalEquips;
        /// <summary>
        /// Match rows loaded by InitDatas; ApplyDetailCheckAdd searches them by interface source
        /// and third-party code.
        /// </summary>
        private List<InterfaceCompare> groupMatchs;
        /// <summary>
        /// Becomes true only as the last step of a successful InitDatas; any failed load leaves it
        /// false.
        /// </summary>
        internal bool HaveInited;
        /// <summary>
        /// Receives a group id after DeleteGroup removes that group, and for each old group when
        /// AddApplyInfo clears the list.
        /// </summary>
        internal Action<string> GroupDeleteAction;
        /// <summary>
        /// Called with the new id whenever EquipmentId is set to a non-null value while in add
        /// mode.
        /// </summary>
        internal Action<string> EquipmentSelectedAction;
        /// <summary>
        /// Arguments are a group or combination id, a flag and a text. HospitalGroupId passes false
        /// and the key-15174 string; ApplyDetailCheckAdd passes true and the row's apply code.
        /// </summary>
        internal Action<string, bool, string> GroupAddedAction;
        /// <summary>
        /// Like the other bound properties, it is kept in the base class's keyed store through
        /// GetBool and SetValue. IsAddApply writes it to match its own value.
        /// </summary>
        public bool AddInitFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24930)); }
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24930));
            }
        }
        /// <summary>
        /// Must be set before ApplyInfo is assigned, because the ApplyInfo setter reads it to pick
        /// defaults or to parse the stored date. Setting it also copies the value into
        /// AddInitFocus.
        /// </summary>
        public bool IsAddApply
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24958)); }
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24958));
                AddInitFocus = value;
            }
        }
        public PatientInfo Patient
        {
            get { return (PatientInfo) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11794)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11794)); }
        }
        public ApplyBill ApplyInfo
        {
            get { return (ApplyBill) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11812)); }
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11812));
                // A null bill is stored and nothing else happens. Otherwise a new bill gets the
                // current time and fixed default strings, and an existing bill has its date
                // parsed.
                if (value != null)
                {
                    if (IsAddApply)
                    {
                        value.PatientApplyDate = DateTime.Now;
                        value.EmergencyLevel = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15174);
                        value.TestSource = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24982);
                        value.PatientSource = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24992);
                        value.AgeUnit = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18574);
                    }
                    else
                    {
                        // ApplyDate must match the key-11516 format in the current culture. If it
                        // doesn't, ParseExact throws, and the age and equipment steps below are
                        // skipped.
                        DateTime applyDate = DateTime.ParseExact(value.ApplyDate, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11516),
                            System.Globalization.CultureInfo.CurrentCulture);
                        value.PatientApplyDate = applyDate;
                    }

                    if (!IsAddApply && value != null)
                    {
                        // An existing bill shows its numeric Age as text; a new bill starts with
                        // an empty age box.
                        value.PatientAge = value.Age.ToString();
                    }
                    else if (IsAddApply)
                    {
                        value.PatientAge = "";
                    }

                    // Routed through the EquipmentId setter. In add mode this writes the id back
                    // onto the bill and raises EquipmentSelectedAction.
                    EquipmentId = value.HospitalEquipId;
                }
            }
        }
        public ObservableCollection<AppplyGroup> ApplyGroupDatas
        {
            get { return (ObservableCollection<AppplyGroup>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11834)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11834)); }
        }
        public AppplyGroup ApplyGroupItem
        {
            get { return (AppplyGroup) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25000)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25000)); }
        }
        /// <summary>
        /// Emergency-level key to display text, built in InitDatas from
        /// LisApiUtils.EmergencyLevelDatas.
        /// </summary>
        internal Dictionary<object, object> EmergencyLevelDatas
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25032)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25032)); }
        }
        /// <summary>
        /// Dictionary built from LisApiUtils.OutSysTypeDatas by key and value; nothing else in this
        /// class reads it.
        /// </summary>
        internal Dictionary<object, object> OutSysTypeDatas
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25074)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25074)); }
        }
        /// <summary>
        /// Type id to type name. AddApplyInfo searches the names to choose PatientSource.
        /// </summary>
        internal Dictionary<object, object> SendTypeDatas
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17386)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17386)); }
        }
        /// <summary>
        /// Sex key to display text. The first entry's text is replaced in InitDatas, and
        /// AddApplyInfo matches incoming sex text against these values.
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15678)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15678)); }
        }
        /// <summary>
        /// Age-unit key to display text. AddApplyInfo matches an incoming unit against the values
        /// to find the key.
        /// </summary>
        public Dictionary<object, object> AgeUtilDatas
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(20584)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(20584)); }
        }
        public int AgeUtilIndex
        {
            get { return GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25108)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25108)); }
        }
        /// <summary>
        /// The equipment currently offered for selection, rebuilt by UpdateCanSelectEquip.
        /// HospitalEquipMap keeps every loaded id to name.
        /// </summary>
        public Dictionary<object, object> HospitalEquipDatas
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15202)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15202)); }
        }
        internal Dictionary<object, object> HospitalEquipMap
        {
            get { return (Dictionary<object, object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19062)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19062)); }
        }
        public string EquipmentId
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25136)); }
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25136));
                // In add mode ApplyInfo must already be assigned, because the id is copied onto
                // it. A null id is stored but neither copied nor announced, while an empty string
                // is both.
                if (IsAddApply && value != null)
                {
                    ApplyInfo.HospitalEquipId = value;
                    EquipmentSelectedAction?.Invoke(value);
                }
            }
        }
        internal List<HospitalEquip> HospitalEquips
        {
            get { return hospitalEquips; }
            set { hospitalEquips = value; }
        }
        internal List<object> HospitalGroupDatas
        {
            get { return (List<object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25162)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25162)); }
        }
        internal bool HospitalGroupFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25202)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25202)); }
        }
        /// <summary>
        /// The setter does not store the id. It raises HospitalGroupFocus, passes a non-null id to
        /// GroupAddedAction, and clears HospitalGroupName in every case, null included.
        /// </summary>
        public string HospitalGroupId
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25242)); }
            set
            {
                if (value != null)
                {
                    HospitalGroupFocus = true;
                    GroupAddedAction?.Invoke(value, false, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15174));
                }

                HospitalGroupName = "";
            }
        }
        internal string HospitalGroupName
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25276)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25276)); }
        }
        public List<object> HospitalDoctorDatas
        {
            get { return (List<object>) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25314)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25314)); }
        }
        /// <summary>
        /// ApplyInfo must be set. For a non-null item, the members named by keys 25410, 20824 and
        /// 12268 are each read dynamically, the key-25390 method is invoked on each, and the result
        /// is cast to string. The key-14404 member is read directly. A null item blanks all four
        /// fields.
        /// </summary>
        public object ApplyDoctorItem
        {
            get { return GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25356)); }
            set
            {
                ApplyBill applyInfo = ApplyInfo;
                if (value != null)
                {
                    applyInfo.ApplyDept = (string) InvokeDynamicMember(GetDynamicMember(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25410)), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25390));
                    applyInfo.ApplyDeptName = (string) GetDynamicMember(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14404));
                    applyInfo.ApplyDoctor = (string) InvokeDynamicMember(GetDynamicMember(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(20824)), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25390));
                    applyInfo.ApplyDoctorName = (string) InvokeDynamicMember(GetDynamicMember(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12268)), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25390));
                }
                else
                {
                    applyInfo.ApplyDept = "";
                    applyInfo.ApplyDeptName = "";
                    applyInfo.ApplyDoctor = "";
                    applyInfo.ApplyDoctorName = "";
                }
            }
        }
        internal string ApplyDoctorStyle
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25430)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25430)); }
        }
        internal string ApplyGroupStyle
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25466)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25466)); }
        }
        public bool TestSourceFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25500)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25500)); }
        }
        public bool PatientSourceFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25534)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25534)); }
        }

        public bool SexFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25574)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25574)); }
        }
        public bool AgeUnitFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25594)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25594)); }
        }
        public bool EmergencyLevelFocus
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25622)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25622)); }
        }

        /// <summary>
        /// The setter removes every occurrence of ReseatCode before storing. For example,
        /// ReseatCode followed by 12345 is stored as 12345 and starts no query, while a plain 12345
        /// is stored and runs FindApplyInfoByCode.
        /// </summary>
        public string ApplyCode
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11994)); }
            set
            {
                bool leasCodeExist = false;
                if (value != null && value.Contains(ReseatCode))
                {
                    leasCodeExist = true;
                    value = value.Replace(ReseatCode, "");
                }

                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11994));
                if (!leasCodeExist)
                {
                    FindApplyInfoByCode();
                }
            }
        }

        /// <summary>
        /// Assigned only inside this class, in InitDatas.
        /// </summary>
        public List<InterfaceCompare> GroupMatchs
        {
            get { return groupMatchs; }
            private set { groupMatchs = value; }
        }

        internal ICommand CommandDelGroup
        {
            get { return (ICommand) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15978)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15978)); }
        }
        public ICommand CommandComboBoxFocus
        {
            get { return (ICommand) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25664)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25664)); }
        }
        public ICommand CommandEquipCodeLostFocus
        {
            get { return (ICommand) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25708)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25708)); }
        }
        public ICommand CommandPatientInfo
        {
            get { return (ICommand) GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25762)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25762)); }
        }

        public ApplyBillModel()
        {
            ReseatCode = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25880);
        }

        /// <summary>
        /// Builds a C# runtime-binder call site that reads the property called name, as a dynamic
        /// member access would. A new site is created on every call, and a missing member throws
        /// RuntimeBinderException.
        /// </summary>
        private static object GetDynamicMember(object target, string name)
        {
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(ApplyBillModel),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// Same pattern, but invokes a parameterless method called name on target and returns its
        /// result.
        /// </summary>
        private static object InvokeDynamicMember(object target, string name)
        {
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(ApplyBillModel),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// async void, so callers cannot await it; completion shows only through HaveInited. Any
        /// exception, including ToDictionary meeting a duplicate key, becomes a Messager warning
        /// and leaves the later steps undone.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                // Add mode is turned off first so the UpdateCanSelectEquip call below returns
                // before touching ApplyInfo, which may still be null.
                IsAddApply = false;
                HospitalGroupDatas = new List<object>();
                List<WdDict> outList = await LisApiUtils.OutSysTypeDatas();
                OutSysTypeDatas = outList?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                List<ExamineType> sendList = await LisApiUtils.SendTypdDatas(StateType.Use);
                SendTypeDatas = sendList?.ToDictionary<ExamineType, object, object>(k => k.TypeId, v => v.TypeName);
                List<WdDict> sexList = await LisApiUtils.SexDatas();
                if (sexList?.Count > 0)
                {
                    // The display text of the first sex entry is overwritten before the dictionary
                    // is built.
                    sexList[0].Value = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(41986);
                }

                SexDatas = sexList?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                List<WdDict> ageList = await LisApiUtils.AgeUnitDatas();
                AgeUtilDatas = ageList?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                AgeUtilIndex = 0;
                List<WdDict> levelList = await LisApiUtils.EmergencyLevelDatas();
                EmergencyLevelDatas = levelList?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                ResponseEntityV2 entityV2 = await LisApiUtils.HospitalEquipmentDatas(StateType.Use);
                // Reads the equipment list from the response under the key-35756 name.
                List<HospitalEquip> equips = entityV2.List<HospitalEquip>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35756), true);
                HospitalEquips = equips;
                HospitalEquipMap = equips?.ToDictionary<HospitalEquip, object, object>(k => k.Id, v => v.Name);
                // An empty filter offers all loaded equipment.
                UpdateCanSelectEquip("");
                // A single call with arguments 1000 and 0 supplies every row GroupMatchs will
                // hold.
                entityV2 = await LisApiUtils.OutSysMathcDatas(1000, 0);
                GroupMatchs = entityV2.List<InterfaceCompare>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35756), true);
                HospitalDoctorDatas = HisLocalCacheUtil.DoctorDatas(true);
                ApplyDoctorStyle = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(41994);
                ApplyGroupStyle = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(42288);
                CommandDelGroup = new ActionCommand(DeleteGroup);
                CommandComboBoxFocus = new ActionCommand(ComboBoxFocus);
                CommandEquipCodeLostFocus = new ActionCommand(CheckEqupmentCodeExists);
                CommandPatientInfo = new ActionCommand(PatientInfo);
                HaveInited = true;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }

        /// <summary>
        /// Command handler. It does nothing when no group is selected; otherwise it removes the
        /// selected group, then reports its id. ApplyGroupDatas must be non-null whenever a group
        /// is selected.
        /// </summary>
        internal void DeleteGroup(object obj)
        {
            if (ApplyGroupItem == null)
            {
                return;
            }

            string groupId = ApplyGroupItem.Id;
            ApplyGroupDatas.Remove(ApplyGroupItem);
            GroupDeleteAction?.Invoke(groupId);
        }
        /// <summary>
        /// Overwrites the current selection with the first group whose Id equals groupId, then
        /// reuses the command path. If no group matches, the selection becomes null and nothing is
        /// removed; a null groupId throws.
        /// </summary>
        internal void DeleteGroup(string groupId)
        {
            ApplyGroupItem = ApplyGroupDatas.FirstOrDefault(a => groupId.Equals(a.Id));
            DeleteGroup(new object());
        }

        /// <summary>
        /// Ids are matched with string Contains. With equipIds "12,34", the ids 12 and 34 are kept,
        /// and so is an id such as 2 that appears inside the text. Outside add mode only the
        /// offered list changes.
        /// </summary>
        internal void UpdateCanSelectEquip(string equipIds)
        {
            List<HospitalEquip> hospitalEquips = string.IsNullOrEmpty(equipIds)
                ? HospitalEquips
                : HospitalEquips.FindAll(a => equipIds.Contains(a.Id));
            HospitalEquipDatas = hospitalEquips?.ToDictionary<HospitalEquip, object, object>(k => k.Id, v => v.Name);
            if (!IsAddApply)
            {
                return;
            }

            // Exactly one offered item is selected automatically. Any other count clears the
            // selection, and the empty string still raises EquipmentSelectedAction.
            if (HospitalEquipDatas.Count == 1)
            {
                string equipSelected = hospitalEquips[0].Id;
                EquipmentId = equipSelected;
                ApplyInfo.HospitalEquipId = equipSelected;
            }
            else
            {
                EquipmentId = "";
                ApplyInfo.HospitalEquipId = "";
            }
        }
        /// <summary>
        /// Copies PatientSource onto the patient before validating. A failed Patient or ApplyInfo
        /// check throws with that model's ErrorMessage. An empty or null group list sets an error
        /// and returns null without calling the server.
        /// </summary>
        internal async Task<ApplyPatientInfo> SaveApplyInfo(bool isAuthor)
        {
            ApplyPatientInfo applyPatientInfo = null;
            Patient.PatientSource = ApplyInfo.PatientSource;
            if (!Patient.Validate())
            {
                throw new Exception(Patient.ErrorMessage);
            }

            if (!ApplyInfo.Validate())
            {
                throw new Exception(ApplyInfo.ErrorMessage);
            }

            if ((ApplyGroupDatas?.Count ?? 0) == 0)
            {
                SetError(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(42430), new[]{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(42460),});
                return applyPatientInfo;
            }
            // State 3 is saved when isAuthor is true, otherwise 2. ExamineDept is taken from the
            // current His department id.
            ApplyInfo.State = isAuthor ? 3 : 2;
            ApplyInfo.ExamineDept = RenneZa.His.Common.His.his.DepartmentId;
            applyPatientInfo = await LisApiUtils.SaveApplyData(Patient, ApplyInfo, ApplyGroupDatas.ToList());
            // The saved record carries the ids the server gave a new bill and patient; the caller
            // saves the bill's projects against them, so they are kept on the bill and patient.
            ApplyBill savedBill = applyPatientInfo?.ApplyInfo;
            if (!string.IsNullOrEmpty(savedBill?.Id))
            {
                ApplyInfo.Id = savedBill.Id;
                ApplyInfo.RegId = savedBill.RegId ?? ApplyInfo.RegId;
                ApplyInfo.ApplyCode = savedBill.ApplyCode ?? ApplyInfo.ApplyCode;
                ApplyInfo.PatientId = savedBill.PatientId ?? ApplyInfo.PatientId;
            }
            if (!string.IsNullOrEmpty(applyPatientInfo?.Patient?.Id))
            {
                Patient.Id = applyPatientInfo.Patient.Id;
                Patient.PatientApplyId = applyPatientInfo.Patient.PatientApplyId ?? Patient.PatientApplyId;
            }
            // Leaving add mode clears AddInitFocus and stops later ApplyCode edits from querying.
            // Later EquipmentId changes also stop writing onto ApplyInfo.
            IsAddApply = false;

            return applyPatientInfo;
        }

        /// <summary>
        /// Compares the command parameter's text with five key strings in separate checks, raising
        /// the focus flag tied to each key it equals. A null parameter raises none.
        /// </summary>
        private void ComboBoxFocus(object obj)
        {
            string flag = obj?.ToString();
            if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(15174).Equals(flag))
            {
                EmergencyLevelFocus = true;
            }

            if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18574).Equals(flag))
            {
                TestSourceFocus = true;
            }

            if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18764).Equals(flag))
            {
                PatientSourceFocus = true;
            }

            if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18780).Equals(flag))
            {
                SexFocus = true;
            }

            if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(19368).Equals(flag))
            {
                AgeUnitFocus = true;
            }
        }

        private void CheckEqupmentCodeExists(object obj)
        {
        }
        /// <summary>
        /// Queries only in add mode when the trimmed code has at least 5 characters; " 1234 " trims
        /// to length 4, so no query runs. The untrimmed code is sent, and only the first returned
        /// row is used.
        /// </summary>
        private async void FindApplyInfoByCode()
        {
            try
            {
                if (IsAddApply && !string.IsNullOrWhiteSpace(ApplyCode) && ApplyCode.Trim().Length >= 5)
                {
                    List<HisApplyInfo> hisApplyInfo = await LisApiUtils.QueryApplyInfo(ApplyCode);
                    if (hisApplyInfo?.Count > 0)
                    {
                        await AddApplyInfo(hisApplyInfo[0]);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception whose GetMessage equals the key-41958 string is dropped silently;
                // any other is shown in an alert. Loading is hidden in every outcome.
                if (!btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(41958).Equals(e.GetMessage()))
                {
                    WdWinUtils.Alert(e.Message, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(16122));
                }
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Expects InitDatas to have filled SexDatas, AgeUtilDatas, SendTypeDatas and GroupMatchs.
        /// Sex and age unit arrive as display text and are turned back into keys. With no match, or
        /// a null value, the current setting stays.
        /// </summary>
        internal async Task AddApplyInfo(HisApplyInfo applyRow)
        {
            ApplyInfo.SourceCode = applyRow.Code;
            Patient.PatientName = applyRow.Name;
            foreach (KeyValuePair<object, object> sex in SexDatas)
            {
                if (applyRow.Sex == null)
                {
                    break;
                }

                if (applyRow.Sex.Equals(sex.Value.ToString()))
                {
                    // The matched sex key must parse as an int, or int.Parse throws.
                    Patient.Sex = int.Parse(sex.Key.ToString());
                    break;
                }
            }

            ApplyInfo.PatientAge = applyRow.Age.ToString();
            foreach (KeyValuePair<object, object> ageUtil in AgeUtilDatas)
            {
                if (applyRow.AgeUnit == null)
                {
                    break;
                }

                if (applyRow.AgeUnit.Equals(ageUtil.Value.ToString()))
                {
                    ApplyInfo.AgeUnit = ageUtil.Key.ToString();
                    break;
                }
            }

            // The ReseatCode prefix makes the ApplyCode setter store the plain code without
            // starting another query.
            ApplyCode = ReseatCode + applyRow.ApplyCode;
            ApplyInfo.ApplyCode = applyRow.ApplyCode;
            ApplyInfo.BedNumber = applyRow.BedNumber;
            Patient.CardNo = applyRow.CardNo;
            ApplyInfo.ApplyDept = applyRow.DeptId;
            // A missing sampling date falls back to five minutes before now; otherwise the text is
            // parsed in the long date format.
            if (!string.IsNullOrEmpty(applyRow.SamplingDate))
            {
                ApplyInfo.SamplingTime = DateTimeUtil.StringToFormatDate(applyRow.SamplingDate, DateTimeUtil.DateFormatLong);
            }
            else
            {
                ApplyInfo.SamplingTime = DateTime.Now.AddMinutes(-5);
            }

            ApplyInfo.ApplyDeptName = applyRow.DeptName;
            ApplyInfo.ApplyDoctor = applyRow.DoctorId;
            ApplyInfo.ApplyDoctorName = applyRow.DoctorName;
            ApplyInfo.Diagnosis = applyRow.Diag;
            Patient.Address = applyRow.Address;
            ApplyInfo.TestSource = applyRow.ApplyType == 3 ? LisConstant.CRM_FLAG : LisConstant.HIS_FLAG;
            // ApplyType 1, 2 and 3 each pick a search string. Any other type leaves it empty,
            // which every name contains, so the first send type is chosen.
            string type = "";
            if (applyRow.ApplyType == 1)
            {
                type = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29584);
            }
            else if (applyRow.ApplyType == 2)
            {
                type = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29592);
            }
            else if (applyRow.ApplyType == 3)
            {
                type = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29600);
            }

            KeyValuePair<object, object> sendType = SendTypeDatas.FirstOrDefault(a => a.Value.ToString().Contains(type));
            KeyValuePair<object, object> defaultType = default(KeyValuePair<object, object>);
            // A default pair means SendTypeDatas was empty; PatientSource then keeps its value.
            if (!defaultType.Equals(sendType))
            {
                ApplyInfo.PatientSource = sendType.Key.ToString();
            }

            // Each old group is reported through GroupDeleteAction before the list is cleared. The
            // 100 ms pause runs before the new details are added.
            ObservableCollection<AppplyGroup> groupDatas = ApplyGroupDatas ?? new ObservableCollection<AppplyGroup>();
            foreach (AppplyGroup res in groupDatas)
            {
                GroupDeleteAction?.Invoke(res.Id);
            }

            groupDatas.Clear();
            await Task.Delay(100);
            ApplyDetailCheckAdd(applyRow);
        }

        /// <summary>
        /// Adds details again only when code, patient name, card number, department and doctor all
        /// equal the values already loaded. Otherwise it alerts and adds nothing. Any of those five
        /// being null on applyRow throws.
        /// </summary>
        public void ReAddApplyDetail(HisApplyInfo applyRow)
        {
            if (!applyRow.Code.Equals(ApplyInfo.SourceCode) || !applyRow.Name.Equals(Patient.PatientName) ||
                !applyRow.CardNo.Equals(Patient.CardNo) || !applyRow.DeptId.Equals(ApplyInfo.ApplyDept) ||
                !applyRow.DoctorId.Equals(ApplyInfo.ApplyDoctor))
            {
                WdWinUtils.Alert(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25802), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(16122));
                return;
            }

            ApplyDetailCheckAdd(applyRow);
        }

        /// <summary>
        /// Uses the same rule as AddApplyInfo's TestSource: ApplyType 3 uses the CRM flag, any
        /// other type the HIS flag. A null detail list adds nothing, and existing groups are not
        /// checked for repeats.
        /// </summary>
        public void ApplyDetailCheckAdd(HisApplyInfo applyRow)
        {
            string source = applyRow.ApplyType == 3 ? LisConstant.CRM_FLAG : LisConstant.HIS_FLAG;
            foreach (ApplyDetail applyDetail in (applyRow.ApplyDetail ?? new List<ApplyDetail>()))
            {
                // The first match row with this source and the detail's third-party code wins. A
                // detail with no match triggers an alert naming it, and the loop continues with
                // the next detail.
                InterfaceCompare result = GroupMatchs.FirstOrDefault(a => a.InterfaceSource.Equals(source) && a.ThirdPartyCode.Equals(applyDetail.Code));
                if (result == null)
                {
                    WdWinUtils.Alert(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25840) + applyDetail.Name + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25850), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(16122));
                    continue;
                }

                GroupAddedAction?.Invoke(result.CombinationId, true, applyRow.ApplyCode);
            }
        }
        private void PatientInfo(object obj)
        {

        }
    }
}
