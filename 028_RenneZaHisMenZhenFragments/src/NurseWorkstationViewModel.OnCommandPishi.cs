/*
 * Loads a patient's orders for the nurse workstation, builds the infusion sheet from them, and
 * handles group check-boxes and skin tests. LoadYzDatas fills TuJinDatas and PatientYzDatas from
 * the "MenZhen" component. It then calls LoadShuYeDan, which copies matching orders into
 * PatientYzShuYeDan. GetGroupYz defines a group: the order whose YzCode equals a code, plus every
 * order whose FyzCode equals it. Both SetYzGroupFlag and OnYzCheckedCommand rely on that rule.
 * OnCommandPishi works on SelectedYiZhuItem and opens a result fragment for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 加载医嘱数据
        /// </summary>
        private async void LoadYzDatas()
        {
            // The request is a dynamic object, so its member names must match what the server-side
            // handler reads.
            dynamic p = new ExpandoObject();
            //病人信息
            p.patientInfo = PatientInfo;
            p.yzType = 3;
            p.isLoadTuJinDatas = true;

            //医嘱信息
            CallingResult result = (await this.GetComponentData("MenZhen", "GetPatientYzListForNurse", p)).ToCallingResult();

            // On failure nothing is changed, and the lists keep their earlier contents.
            if (result.success)
            {
                // The routes come first: setting PatientYzDatas builds the infusion sheet from them.
                if (result.data.tuJinDatas != null)
                {
                    // When the response has no route data, TuJinDatas keeps its previous value
                    // rather than being cleared.
                    TuJinDatas = result.data.tuJinDatas.ToObject<List<object>>();
                }
                //所有用药医嘱信息
                PatientYzDatas = result.data.patientYzData.ToObject<List<MzYzRecViewModel>>();

                // LoadShuYeDan reads both TuJinDatas and PatientYzDatas, so it must run after both
                // are assigned.
                LoadShuYeDan();
                LoadPrintDatas();

            }
        }
        /// <summary>
        /// 设置医嘱组标记
        /// </summary>
        /// <param name="yiZhuModels"></param>
        private void SetYzGroupFlag(ObservableCollection<MzYzRecViewModel> yiZhuModels)
        {
            if (yiZhuModels == null || yiZhuModels.Count == 0)
            {
                return;
            }
            // Each distinct non-blank parent code names one candidate group.
            var yzCodeList = yiZhuModels.Where(x => !string.IsNullOrWhiteSpace(x.FyzCode)).Select(y => y.FyzCode).Distinct();
            foreach (var yzCode in yzCodeList)
            {
                var group = GetGroupYz(yzCode, yiZhuModels);
                // A group of one gets no flag and keeps whatever GroupFlag it already had.
                if (group.Count() == 1)
                {
                    continue;
                }
                int i = 1;

                // The head is found by its YzCode, not its position. For members [A (head), B, C]
                // in collection order, A gets Begin, B gets Middle at i=2, and C gets Over at i=3.
                foreach (var gr in group)
                {
                    if (gr.YzCode.Equals(yzCode))
                    {
                        gr.GroupFlag = SysConstant.YzGroupBegin;
                    }
                    else if (i == group.Count())
                    {
                        gr.GroupFlag = SysConstant.YzGroupOver;
                    }
                    else
                    {
                        gr.GroupFlag = SysConstant.YzGroupMiddle;
                    }
                    i++;
                }
            }
        }
        /// <summary>
        /// 勾选输液单
        /// </summary>
        /// <param name="obj"></param>
        internal void OnYzCheckedCommand(object obj)
        {
            var row = YzShuYeDanRow;
            if (row == null)
            {
                return;
            }

            // Only the exact text "True" selects, which is what a boxed true converts to. Any
            // other value, including null, clears the selection.
            var value = obj?.ToString();

            var yzCode = row.YzCode;

            // A row whose FyzCode equals YzGroupSolo is looked up by its own code. Any other row
            // is looked up by its parent code, so the whole group toggles together.
            if (!SysConstant.YzGroupSolo.Equals(row.FyzCode))
            {
                yzCode = row.FyzCode;
            }

            var yzList = GetGroupYz(yzCode, PatientYzShuYeDan);

            foreach (var rec in yzList)
            {
                rec.IsSelect = string.Equals(value, "True");
            }
        }

        /// <summary>
        /// 皮试
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandPishi(object obj)
        {
            try
            {
                var yzArr = SelectedYiZhuItem;
                if (yzArr == null)
                {
                    Messager.Info("请选择医嘱!");
                    return;
                }
                // Only orders flagged with IsPs "1" can be skin-tested.
                if (yzArr.IsPs != "1")
                {
                    Messager.Info("医嘱：" + yzArr.YzThing + "该医嘱不是皮试药物");
                    return;
                }
                dynamic result = null;

                // An existing skin-test value is carried into the fragment so it opens pre-filled.
                if (yzArr.PsValue != null)
                {
                    if (WdWinUtils.AlertConfirm("重新皮试将会删除原皮试记录(YZID=" + yzArr.YzCode + "),该操作不可逆。", "警告"))

                        return;

                    result = new ExpandoObject();
                    result.psValue = yzArr.PsValue;
                    result.psDate = yzArr.PsDate.Value;

                    // For an operator text "x/y", the room code becomes "y". Text without a slash
                    // is used whole, and a null operator gives an empty room code.
                    string[] items = yzArr.PsOperator?.ToString().Split('/');

                    if (items != null && items.Length > 1)
                    {
                        result.psRoomCode = items[1];
                    }
                    else
                    {
                        result.psRoomCode = items != null ? items[0] : "";
                    }

                    result.psBatch = yzArr.PsBatch;
                }
                else
                {
                    // With no earlier result, the fragment starts from fresh defaults timestamped
                    // now.
                    result = new ExpandoObject();
                    result.psValue = true;
                    result.typeFlag = false;
                    result.psResult = "0";
                    result.psDate = DateTime.Now;
                    result.psRoomCode = "";
                    result.psBatch = "";
                }

                PiShiResultFragment view = new PiShiResultFragment(PatientInfo, yzArr, result);
                Fragment.FragmentStackPush(new FragmentHolder(view, false), -1);
            }
            catch (Exception ex)
            {
                // Any exception raised in this flow is shown to the user as an error alert instead
                // of propagating.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "警告");
            }
        }
        /// <summary>
        /// 获取同组医嘱
        /// </summary>
        /// <param name="yzCode"></param>
        /// <param name="yiZhuModels"></param>
        /// <returns></returns>
        private List<MzYzRecViewModel> GetGroupYz(string yzCode, ObservableCollection<MzYzRecViewModel> yiZhuModels)
        {
            // Returns null, not an empty list, for a blank code or an empty collection.
            if (string.IsNullOrWhiteSpace(yzCode) || yiZhuModels == null || yiZhuModels.Count == 0)
            {
                return null;
            }
            return yiZhuModels.Where(y => yzCode.Equals(y.FyzCode) || yzCode.Equals(y.YzCode)).ToList();
        }


        /// <summary>
        /// 加载输液单的值
        /// </summary>
        private void LoadShuYeDan()
        {
            // Only records with submit mode "1" feed the infusion sheet. If there are none, the
            // sheet keeps its previous contents.
            // The server's rows are JSON objects: their values are compared as text.
            var list = TuJinDatas.FindAll(x => "1".Equals(Convert.ToString(x.order_submit_mode)));
            if (list == null || list.Count == 0)
            {
                return;
            }
            var datas = new ObservableCollection<MzYzRecViewModel>();
            foreach (var yzRow in PatientYzDatas)
            {
                // A match needs oplistcode to equal HyzListCode and feeoplistcode to equal
                // HyzCode, both compared as strings.
                var x = list.FirstOrDefault(w => (Convert.ToString(w.oplistcode) == yzRow.HyzListCode && Convert.ToString(w.feeoplistcode) == yzRow.HyzCode));

                if (!(x == null))
                {
                    // Matched orders start checked and are added in PatientYzDatas order.
                    yzRow.IsSelect = true;
                    datas.Add(yzRow);
                }
            }
            // The sheet is replaced with a new collection rather than edited in place.
            PatientYzShuYeDan = datas;
        }
        /// <summary>
        /// 加载打印的值
        /// </summary>
        private async void LoadPrintDatas()
        {

        }

    }
}
