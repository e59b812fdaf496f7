/*
 * Backs a modal print dialog in three stages. The query conditions (print date, patient query type
 * and order type) drive a server query for patients. The selected patients drive a second query
 * for detail rows, and the checked detail rows are sent to a report. Setting PrintDate,
 * PatientType or YiZhuType calls LoadData, which replaces PatientList and then calls LoadPingQian
 * to rebuild PingQianList. InitSuccess keeps LoadData idle until Init has run, and IsDoingOperate
 * holds back LoadPingQian while select-all or clear loops change many patients. Detail rows are
 * untyped objects read and written through runtime-binder helpers.
 */
using btFy13pd5uf4WC4h18;
using Microsoft.CSharp.RuntimeBinder;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 病区评前打印
    /// </summary>
    public class PingQianPrintFgmVM : ModalViewModel
    {
        /// <summary>
        /// Stays false until Init has assigned PatientType. The LoadData calls made by the
        /// constructor's PrintDate assignment and by PatientType's setter inside Init therefore
        /// return at once. It turns true before YiZhuType is set, so that assignment runs the first
        /// real query.
        /// </summary>
        private bool InitSuccess;

        /// <summary>
        /// 住院号
        /// </summary>
        public string ZhuYuanNo { get; set; }
        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatientName { get; set; }
        /// <summary>
        /// true为交对打印，false为不交对打印
        /// </summary>
        public bool JiaoDuiPrint { get; set; }
        /// <summary>
        /// 是否正在执行查询条件中的CheckBox的全选、清空等操作，若执行上述操作，则不执行病人列表中checkbox的选择操作
        /// </summary>
        public bool IsDoingOperate { get; set; }

        /// <summary>
        /// Assigning PrintDate here already calls LoadData, which returns early because InitSuccess
        /// is still false.
        /// </summary>
        public PingQianPrintFgmVM()
        {
            Title = kgbOBx7BanbFa22Hp9.ol99ukmDA(31954);
            PrintDate = DateTime.Now;

            // PrintCommand uses ActionCommand and the others use Prism's DelegateCommand<object>.
            // Each handler gets the command parameter as an object tag and compares it against
            // fixed strings to choose what to act on.
            PrintCommand = new ActionCommand(OnPrintCommand);
            SelectAllCommand = new DelegateCommand<object>(OnSelectAllCommand);
            CleanCommand = new DelegateCommand<object>(OnCleanCommand);

            SelectedPatientCommand = new DelegateCommand<object>(OnSelectedPatientCommand);
            SelectedPingQianCommand = new DelegateCommand<object>(OnSelectedPingQianCommand);
        }

        /// <summary>
        /// Each bindable property keeps its value in the base class's keyed storage through
        /// GetValue and SetValue, and the getter and setter must use the same key string.
        /// </summary>
        public System.Windows.Input.ICommand SelectAllCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(6246)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(6246)); }
        }
        public System.Windows.Input.ICommand CleanCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(6282)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(6282)); }
        }
        public System.Windows.Input.ICommand SelectedPatientCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(31970)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(31970)); }
        }
        public System.Windows.Input.ICommand PrintCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32018)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32018)); }
        }
        public System.Windows.Input.ICommand SelectedPingQianCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32046)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32046)); }
        }

        /// <summary>
        /// 打印日期
        /// </summary>
        public DateTime PrintDate
        {
            get { return GetDateTime(kgbOBx7BanbFa22Hp9.ol99ukmDA(32096)); }
            // Every date change reruns the patient query with the current PatientType, and that
            // query then reloads the detail rows.
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32096)); LoadData(PatientType); }
        }

        /// <summary>
        /// 病人查询类型
        /// </summary>
        public Dictionary<string, string> PatientTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32118)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32118)); }
        }
        /// <summary>
        /// 病人查询类型
        /// </summary>
        public string PatientType
        {
            get { return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(32150)); }
            // The new value goes straight to LoadData, which compares it with PatientTypeMap's
            // keys to decide which filters to fill, so it should be one of those keys.
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32150)); LoadData(value); }
        }
        /// <summary>
        /// 医嘱查询类型
        /// </summary>
        public Dictionary<string, string> YiZhuTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32176)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32176)); }
        }
        /// <summary>
        /// 医嘱类型
        /// </summary>
        public string YiZhuType
        {
            get { return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(2176)); }
            // A change of order type reruns the patient query, not just the detail query, because
            // LoadData always ends by calling LoadPingQian with the new YiZhuType.
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(2176)); LoadData(PatientType); }
        }
        /// <summary>
        /// 病人数据列表
        /// </summary>
        public List<ZhuYuanRegisterInfo> PatientList
        {
            get { return (List<ZhuYuanRegisterInfo>)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32204)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32204)); }
        }
        /// <summary>
        /// 选中的病人
        /// </summary>
        public ZhuYuanRegisterInfo Patient
        {
            get { return (ZhuYuanRegisterInfo)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(18540)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(18540)); }
        }
        /// <summary>
        /// 病区评前数据
        /// </summary>
        public List<object> PingQianList
        {
            get { return (List<object>)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32230)); }
            set { SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32230)); }
        }
        /// <summary>
        /// 选中的病区评前数据
        /// </summary>
        public dynamic PingQian
        {
            // Holds the detail row the user last selected. OnSelectedPingQianCommand reads its
            // checked flag and copies it to the rows linked to it.
            get { return GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(32258)); }
            set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(32258));
            }
        }

        /// <summary>
        /// 初始化视图，初始化查询条件等
        /// </summary>
        public void Init()
        {
            // Should be called after ZhuYuanNo and PatientName are set, because the default
            // patient type shows PatientName and makes the first query filter by ZhuYuanNo.
            try
            {
                //交对打印
                JiaoDuiPrint = false;
                if (JiaoDuiPrint) Title += kgbOBx7BanbFa22Hp9.ol99ukmDA(32278);

                // The entry keyed by ol99ukmDA(232) shows the current patient's name, or empty
                // text when PatientName is null, and is the default. LoadData reads this key as
                // "filter by ZhuYuanNo and preselect every returned patient".
                PatientTypeMap = new Dictionary<string, string>()
                {
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(232), PatientName ?? "" },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(66), kgbOBx7BanbFa22Hp9.ol99ukmDA(22142) },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(0), kgbOBx7BanbFa22Hp9.ol99ukmDA(22154) },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(218), kgbOBx7BanbFa22Hp9.ol99ukmDA(32284) }
                };
                PatientType = kgbOBx7BanbFa22Hp9.ol99ukmDA(232);

                InitSuccess = true;

                YiZhuTypeMap = new Dictionary<string, string>()
                {
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(66), kgbOBx7BanbFa22Hp9.ol99ukmDA(3096) },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(0), kgbOBx7BanbFa22Hp9.ol99ukmDA(260) },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(218), kgbOBx7BanbFa22Hp9.ol99ukmDA(272) }
                };
                // The default order type is the key that LoadPingQian turns into an empty filter
                // string, so the first query requests all order types.
                YiZhuType = kgbOBx7BanbFa22Hp9.ol99ukmDA(66);
            }
            catch (Exception ex)
            {
                // If the failure happens before InitSuccess is set, it stays false, and later
                // changes to the date or types never query anything.
                ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(32296) + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 查询病人列表
        /// </summary>
        /// <param name="type">查询条件</param>
        public async void LoadData(string type)
        {
            // Callers fire and forget this async void method. Overlapping calls, for example quick
            // date changes, each run to the end, and whichever finishes last sets PatientList.
            if (!InitSuccess) return;
            Loading?.Show();
            try
            {
                // Filters depend on type. ZhuYuanNo is sent only for the ol99ukmDA(232) type and
                // the doctor id only for the ol99ukmDA(66) type; otherwise those entries are empty
                // strings. Hospital code, department and the date, formatted with the
                // ol99ukmDA(18) pattern plus a fixed suffix, are always sent.
                List<ZhuYuanRegisterInfo> list = await ZhuYuanUtils.ListPingQianPatient(new Dictionary<string, object>()
                {
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(68048), RenneZa.His.Common.His.his.HospitalCode },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(64874), type },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(4344), kgbOBx7BanbFa22Hp9.ol99ukmDA(232).Equals(type) ? ZhuYuanNo : "" },//住院号
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(82780), kgbOBx7BanbFa22Hp9.ol99ukmDA(66).Equals(type) ? RenneZa.His.Common.His.his.DoctorId + "" : "" },//非本人不受权限控制
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(4274), RenneZa.His.Common.His.his.DepartmentId + "" },//病区
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(82800), PrintDate.ToString(kgbOBx7BanbFa22Hp9.ol99ukmDA(18)) + kgbOBx7BanbFa22Hp9.ol99ukmDA(30158) }
                });
                // For the ol99ukmDA(232) type every returned patient starts selected, so detail
                // rows load at once. For other types all start unselected, and LoadPingQian then
                // leaves the detail list empty until the user picks patients. A null result leaves
                // PatientList null.
                list?.ForEach(p => { if (kgbOBx7BanbFa22Hp9.ol99ukmDA(232).Equals(type)) p.IsSelected = true; else p.IsSelected = false; });
                PatientList = list;
                // Runs after PatientList is replaced, so the detail rows follow the new patient
                // set.
                LoadPingQian();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(82822) + type + kgbOBx7BanbFa22Hp9.ol99ukmDA(82830) + ex.Message, IconType.Error);
            }
            finally { Loading?.Hide(); }
        }

        /// <summary>
        /// 加载外评前数据
        /// </summary>
        private async void LoadPingQian()
        {
            // Returns while IsDoingOperate is true, so per-row selection changes made by
            // select-all or clear don't each start a query. Those handlers call this once after
            // resetting the flag.
            if (IsDoingOperate) return;
            Loading?.Show();
            try
            {
                // Cleared first, so that when no patient is selected the grid ends empty instead
                // of showing rows from an earlier query.
                PingQianList = null;
                List<ZhuYuanRegisterInfo> li = PatientList?.FindAll(p => p.IsSelected);
                if (li == null || li.Count == 0) return;
                System.Text.StringBuilder sbSickCode = new System.Text.StringBuilder();
                // Builds the register-id filter: each id is wrapped in ol99ukmDA(63564) on both
                // sides, and the wrapped ids are separated by ol99ukmDA(36858). For ids 5 and 9,
                // with those strings written Q and S, the result is Q5QSQ9Q.
                li.ForEach(p => { if (sbSickCode.Length == 0) sbSickCode.Append(kgbOBx7BanbFa22Hp9.ol99ukmDA(63564) + p.RegisterId + kgbOBx7BanbFa22Hp9.ol99ukmDA(63564)); else sbSickCode.Append(kgbOBx7BanbFa22Hp9.ol99ukmDA(36858)).Append(kgbOBx7BanbFa22Hp9.ol99ukmDA(63564) + p.RegisterId + kgbOBx7BanbFa22Hp9.ol99ukmDA(63564)); });
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(4254), RenneZa.His.Common.His.his.HospitalCode);
                // The first flag follows JiaoDuiPrint and the second comes from a system constant.
                // YiZhuType is sent only when it differs from the all-types key. Unlike LoadData,
                // the date here uses HisUtils.DateFomatShort.
                param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82858), JiaoDuiPrint ? kgbOBx7BanbFa22Hp9.ol99ukmDA(0) : kgbOBx7BanbFa22Hp9.ol99ukmDA(66));
                param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82880), SysConstant.PingQianPrintByHowUse);
                param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(66996), sbSickCode.ToString());
                param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82892), !kgbOBx7BanbFa22Hp9.ol99ukmDA(66).Equals(YiZhuType) ? YiZhuType : "");
                param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82800), PrintDate.ToString(HisUtils.DateFomatShort));
                // Rows arrive as plain objects, and from here on every field is reached by name
                // through the dynamic helpers.
                List<object> data = await ZhuYuanUtils.ListPingQianDetail(param);
                object pYz = null;
                object lastCost = null;
                // Walks the rows in server order to mark groups. A row starts a new group when
                // there is no head yet, or when calling ol99ukmDA(13008) on the ol99ukmDA(66)
                // string with the row's ol99ukmDA(32336) value is true and the row's
                // ol99ukmDA(32352) value fails the same call against the head's. Grouping
                // therefore depends on the order the server returns.
                data.ForEach(cost =>
                {
                    if (pYz == null
                        || (InvokeDynamicMember(kgbOBx7BanbFa22Hp9.ol99ukmDA(66), kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), GetDynamicMember(cost, kgbOBx7BanbFa22Hp9.ol99ukmDA(32336)))
                            && !InvokeDynamicMember(GetDynamicMember(cost, kgbOBx7BanbFa22Hp9.ol99ukmDA(32352)), kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), GetDynamicMember(pYz, kgbOBx7BanbFa22Hp9.ol99ukmDA(32352)))))
                    {
                        pYz = cost;
                        SetDynamicMember(cost, kgbOBx7BanbFa22Hp9.ol99ukmDA(40288), kgbOBx7BanbFa22Hp9.ol99ukmDA(82684));
                        SetDynamicMember(cost, kgbOBx7BanbFa22Hp9.ol99ukmDA(58492), kgbOBx7BanbFa22Hp9.ol99ukmDA(58480));

                        // Example: rows A, B, C where A starts a group, B continues it and C
                        // starts a new one. When C arrives, lastCost is B, so B gets the
                        // end-of-group markers ol99ukmDA(82694) and ol99ukmDA(82706). A keeps the
                        // value it received when B was seen.
                        if (null != lastCost)
                        {
                            SetDynamicMember(lastCost, kgbOBx7BanbFa22Hp9.ol99ukmDA(40288), kgbOBx7BanbFa22Hp9.ol99ukmDA(82694));
                            SetDynamicMember(lastCost, kgbOBx7BanbFa22Hp9.ol99ukmDA(58492), kgbOBx7BanbFa22Hp9.ol99ukmDA(82706));
                        }
                    }
                    else
                    {
                        // A follower overwrites the head's ol99ukmDA(40288) marker, so a head with
                        // at least one follower ends with a value different from a lone head's.
                        SetDynamicMember(pYz, kgbOBx7BanbFa22Hp9.ol99ukmDA(40288), kgbOBx7BanbFa22Hp9.ol99ukmDA(82728));
                        SetDynamicMember(cost, kgbOBx7BanbFa22Hp9.ol99ukmDA(40288), kgbOBx7BanbFa22Hp9.ol99ukmDA(82738));
                        SetDynamicMember(cost, kgbOBx7BanbFa22Hp9.ol99ukmDA(58492), kgbOBx7BanbFa22Hp9.ol99ukmDA(82750));
                    }

                    lastCost = cost;
                });
                // The final row closes its group. Its ol99ukmDA(40288) marker gets the end value
                // unless its ol99ukmDA(58492) marker still holds the group-start value
                // ol99ukmDA(58480), which is the case for a one-row group at the end.
                if (lastCost != null && !InvokeDynamicMember(kgbOBx7BanbFa22Hp9.ol99ukmDA(58480), kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), GetDynamicMember(lastCost, kgbOBx7BanbFa22Hp9.ol99ukmDA(58492))))
                {
                    SetDynamicMember(lastCost, kgbOBx7BanbFa22Hp9.ol99ukmDA(40288), kgbOBx7BanbFa22Hp9.ol99ukmDA(82694));
                }
                // Every detail row starts checked through the member named by ol99ukmDA(142). The
                // select, clear and print handlers read or write the same member.
                data?.ForEach(pq => SetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(142), true));
                PingQianList = data;
            }
            catch (Exception ex)
            {
                ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(82908) + ex.Message, IconType.Error);
            }
            finally { Loading?.Hide(); }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="obj">操作标识，参数：Patient 全选病人列表，Pingqian 全选病区评前</param>
        private void OnSelectAllCommand(object obj)
        {
            // The ol99ukmDA(18540) tag targets the patient list and reloads the details once. Any
            // other tag checks every detail row in place without a query.
            if (Equals(kgbOBx7BanbFa22Hp9.ol99ukmDA(18540), obj))
            {
                // The flag brackets the loop so LoadPingQian is held back for each row and then
                // called once.
                IsDoingOperate = true;
                PatientList?.ForEach(p => p.IsSelected = true);
                IsDoingOperate = false;
                LoadPingQian();
            }
            else PingQianList?.ForEach(pq => SetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(142), true));
        }
        /// <summary>
        /// 清除所有选中
        /// </summary>
        /// <param name="obj">操作标识，参数：Patient 全选病人列表，Pingqian 全选病区评前</param>
        private void OnCleanCommand(object obj)
        {
            // Clearing all patients makes the following LoadPingQian leave PingQianList null. Any
            // other tag unchecks every detail row in place.
            if (Equals(kgbOBx7BanbFa22Hp9.ol99ukmDA(18540), obj))
            {
                IsDoingOperate = true;
                PatientList?.ForEach(p => p.IsSelected = false);
                IsDoingOperate = false;
                LoadPingQian();
            }
            else PingQianList?.ForEach(pq => SetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(142), false));
        }
        /// <summary>
        /// Reloads the detail rows whenever a patient's selection changes, unless IsDoingOperate is
        /// set.
        /// </summary>
        private void OnSelectedPatientCommand(object obj)
        {
            LoadPingQian();
        }
        private void OnSelectedPingQianCommand(object obj)
        {
            // Copies the selected row's checked flag to every row linked to it. A row is linked
            // when calling ol99ukmDA(13008) on the selected row's ol99ukmDA(32336) value with the
            // row's ol99ukmDA(32352) value returns true, or the same check holds with the two
            // fields swapped. Checking one member of a linked pair thus updates its partner.
            if (null == PingQian) return;
            PingQianList.ForEach(pq =>
            {
                if (InvokeDynamicMember(GetDynamicMember((object)PingQian, kgbOBx7BanbFa22Hp9.ol99ukmDA(32336)), kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), GetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(32352)))
                    || InvokeDynamicMember(GetDynamicMember((object)PingQian, kgbOBx7BanbFa22Hp9.ol99ukmDA(32352)), kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), GetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(32336))))
                {
                    SetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(142), GetDynamicMember((object)PingQian, kgbOBx7BanbFa22Hp9.ol99ukmDA(142)));
                }
            });
        }

        private async void OnPrintCommand(object obj)
        {
            System.Text.StringBuilder sbYZNo = new System.Text.StringBuilder();
            // Joins the ol99ukmDA(32352) values of checked rows with ol99ukmDA(36858), in list
            // order. When no row is checked, an alert is shown and nothing prints.
            PingQianList?.ForEach(pq => { if (GetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(142))) { if (sbYZNo.Length == 0) sbYZNo.Append(GetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(32352))); else sbYZNo.Append(kgbOBx7BanbFa22Hp9.ol99ukmDA(36858)).Append(GetDynamicMember(pq, kgbOBx7BanbFa22Hp9.ol99ukmDA(32352))); } });
            if (sbYZNo.Length == 0) { WdWinUtils.Alert(kgbOBx7BanbFa22Hp9.ol99ukmDA(82944), kgbOBx7BanbFa22Hp9.ol99ukmDA(6874)); return; }
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(68542), ZhuYuanNo);
            param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(44182), sbYZNo.ToString());
            // The date is sent twice: as a formatted string, and as a DateTime cut to that format
            // by formatting and parsing it back. PrintWithJiaoDui later casts the second form back
            // to DateTime.
            param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82968), PrintDate.ToString(kgbOBx7BanbFa22Hp9.ol99ukmDA(18)));
            param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82118), Convert.ToDateTime(PrintDate.ToString(kgbOBx7BanbFa22Hp9.ol99ukmDA(18))));
            param.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(82992), YiZhuType);
            // On both paths, comparing the parameter with ol99ukmDA(83010) chooses between two
            // report variants. The JiaoDui path is handed off without being awaited, so its errors
            // are shown from inside PrintWithJiaoDui.
            if (JiaoDuiPrint)
            {
                PrintWithJiaoDui(param, Equals(kgbOBx7BanbFa22Hp9.ol99ukmDA(83010), obj));
                return;
            }

            //区分病人信息列表打印还是费用明细列表打印
            try { await ReportHelper.PrintAsync(Equals(kgbOBx7BanbFa22Hp9.ol99ukmDA(83010), obj) ? HisModule.HisReport(ModuleId, kgbOBx7BanbFa22Hp9.ol99ukmDA(83010)) : HisModule.HisReport(ModuleId, kgbOBx7BanbFa22Hp9.ol99ukmDA(83018)), param); }
            catch (Exception ex) { ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(83032) + ex.Message, IconType.Error); }
        }

        /// <summary>
        /// 交对打印
        /// </summary>
        /// <param name="printParam"></param>
        /// <param name="isA4"></param>
        private async void PrintWithJiaoDui(Dictionary<string, object> printParam, bool isA4)
        {
            // Reuses the print parameters and adds the hospital code. It then splits the joined
            // order numbers on commas and keeps only the parts that parse as long for the extra
            // query.
            try
            {
                printParam[kgbOBx7BanbFa22Hp9.ol99ukmDA(46834)] = RenneZa.His.Common.His.his.HospitalCode;
                List<long> registerIds = new List<long>();
                string yzNos = printParam[kgbOBx7BanbFa22Hp9.ol99ukmDA(44182)].ToString();
                foreach (string yzNo in yzNos.Split(','))
                {
                    long tmp;
                    if (long.TryParse(yzNo, out tmp)) registerIds.Add(tmp);
                }
                DateTime printDate = (DateTime)printParam[kgbOBx7BanbFa22Hp9.ol99ukmDA(82118)];
                string printDateStr = printDate.ToString(kgbOBx7BanbFa22Hp9.ol99ukmDA(18));
                // The date sent here is formatted again from the DateTime that OnPrintCommand
                // stored.
                List<object> data = await ZhuYuanUtils.ListDateByJiaoDui(new Dictionary<string, object>()
                {
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(4254), RenneZa.His.Common.His.his.HospitalCode },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(83060), registerIds },
                    { kgbOBx7BanbFa22Hp9.ol99ukmDA(64304), printDateStr }
                });
                // With nothing returned, the user gets an alert and no report is printed.
                if (null == data || data.Count == 0)
                {
                    WdWinUtils.Alert(kgbOBx7BanbFa22Hp9.ol99ukmDA(83074), kgbOBx7BanbFa22Hp9.ol99ukmDA(6874));
                    return;
                }
                // The fetched rows go to the report as a single JSON string under
                // ol99ukmDA(83144). isA4 chooses between two report ids.
                printParam[kgbOBx7BanbFa22Hp9.ol99ukmDA(83144)] = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                await ReportHelper.PrintAsync(isA4 ? HisModule.HisReport(ModuleId, kgbOBx7BanbFa22Hp9.ol99ukmDA(83192)) : HisModule.HisReport(ModuleId, kgbOBx7BanbFa22Hp9.ol99ukmDA(83164)), printParam);

            }
            catch (Exception ex)
            {
                ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(83032) + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 按名称读取动态对象的成员
        /// </summary>
        private static dynamic GetDynamicMember(object target, string name)
        {
            // Creates a new call site on every call and binds with this class as the access
            // context. A member name that doesn't exist on the target fails at run time with a
            // RuntimeBinderException.
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, name, typeof(PingQianPrintFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// 按名称设置动态对象的成员
        /// </summary>
        private static void SetDynamicMember(object target, string name, object value)
        {
            // Binds the same way as GetDynamicMember. The assignment's result is discarded.
            CallSite<Func<CallSite, object, object, object>> site = CallSite<Func<CallSite, object, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.SetMember(CSharpBinderFlags.None, name, typeof(PingQianPrintFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            site.Target(site, target, value);
        }

        /// <summary>
        /// 按名称调用动态对象的单参数方法
        /// </summary>
        private static dynamic InvokeDynamicMember(object target, string name, object arg)
        {
            // Passes null type arguments, so only non-generic methods are bound, and the single
            // argument is resolved by its runtime type. The result is dynamic so callers can use
            // it directly as a bool condition.
            CallSite<Func<CallSite, object, object, object>> site = CallSite<Func<CallSite, object, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(PingQianPrintFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target, arg);
        }
    }
}
