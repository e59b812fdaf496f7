/*
 * Moves input focus forward through the editable fields of the selected order item, and decides
 * whether the order-topic panel may open. Each Yz…Change method starts at a fixed point in one
 * field sequence. It sets the Focuse flag of the first field whose Vis flag is true, then returns
 * at once, so only one flag is raised per call. The methods share only SelectedYiZhuItem, and each
 * does nothing when it is null. OnOpeningZhuTuo and DoctZtGotFocus both rely on IsOpenDoctZhuTuo,
 * which allows the panel only for one drug-way and FyzCode pairing while DoctorZt is still blank.
 */
using System;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Controls.Component;
using RenneZa.His.Common.Enums;
using RenneZa.His.MenZhen.Models;
using System.Runtime.CompilerServices;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Models;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Walks the longest sequence, starting at the drug way field. For example, with
        /// IsDrugWayVis false and IsFrequenceVis true, only FrequenceFocuse is set and no later
        /// field is checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YzThingsChange()
        {
            // Reads the selection once into a local, so every check below sees the same item even
            // if SelectedYiZhuItem changes in the meantime.
            var yizhuItem = SelectedYiZhuItem;
            if (yizhuItem == null)
                return;

            // The order of these checks is the order in which fields receive focus. Moving a block
            // changes which field a user lands on next.
            if (yizhuItem.IsDrugWayVis) //用药途径
            {
                yizhuItem.DrugWayFocuse= true;
                return;
            }

            if (yizhuItem.IsFrequenceVis) //频率
            {
                yizhuItem.FrequenceFocuse = true;
                return;
            }

            if (yizhuItem.IsSingleNumVis) //单次剂量
            {
                yizhuItem.SingleNumFocuse = true;
                return;
            }
            if (yizhuItem.IsLiaoChengVis) //疗程
            {
                yizhuItem.LiaoChengFocuse = true;
                return;
            }
            if (yizhuItem.IsFuShuVis) //付数
            {
                yizhuItem.FuShuFocuse = true;
                return;
            }
            if (yizhuItem.IsTotalNumVis) //数量
            {
                yizhuItem.TotalNumFocuse = true;
                return;
            }
            if (yizhuItem.IsPiShiVis) //皮试
            {
                yizhuItem.PiShiFocuse = true;
                return;
            }
            if (yizhuItem.IsRecvDeptVis) //接收科室
            {
                yizhuItem.RecvDeptFocuse = true;
                return;
            }
            if (yizhuItem.IsRecvDeptVis) //协做执行科室
            {
                yizhuItem.AssistexecDeptFocuse = true;
                return;
            }

            if (yizhuItem.IsExpeditedVis) //是否加急
            {
                yizhuItem.IsExpeditedFocuse = true;
                return;
            }

            if (yizhuItem.IsDoctorZTVis) //医嘱主题
            {
                yizhuItem.DocZhuTuoFocuse = true;
                return;
            }

            if (yizhuItem.IsCheckBodyVis) //检查部位
            {
                yizhuItem.CheckBodyFoucse = true;
                return;
            }
            if (yizhuItem.IsSpecialUsageVis) //特殊用法
            {
                yizhuItem.SpecialUseFoucse = true;
                return;
            }
            if (yizhuItem.IsSendDateVis) //送检日期
            {
                yizhuItem.SendDateFoucse = true;
                return;
            }
            if (yizhuItem.IsSelfFundedVis) //是否自费
            {
                yizhuItem.SelfFundedFocuse = true;
                return;
            }
            // This is the last candidate. If no Vis flag in the chain is true, the method ends
            // without raising any focus flag.
            if (yizhuItem.IsLongPrescriptionVis) //是否长期开药
            {
                yizhuItem.IsLongPrescriptionFocuse = true;
                return;
            }
        }

        /// <summary>
        /// Same sequence as YzThingsChange but without the drug way step, so the search starts at
        /// frequency.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YzTuJingChange()
        {
            var yizhuItem = SelectedYiZhuItem;
            if (yizhuItem == null)
                return;


            // The first visible field wins here too. With frequency and single dose both visible,
            // only FrequenceFocuse is set.
            if (yizhuItem.IsFrequenceVis) //频率
            {
                yizhuItem.FrequenceFocuse = true;
                return;
            }

            if (yizhuItem.IsSingleNumVis) //单次剂量
            {
                yizhuItem.SingleNumFocuse = true;
                return;
            }
            if (yizhuItem.IsLiaoChengVis) //疗程
            {
                yizhuItem.LiaoChengFocuse = true;
                return;
            }
            if (yizhuItem.IsFuShuVis) //付数
            {
                yizhuItem.FuShuFocuse = true;
                return;
            }
            if (yizhuItem.IsTotalNumVis) //数量
            {
                yizhuItem.TotalNumFocuse = true;
                return;
            }
            if (yizhuItem.IsPiShiVis) //皮试
            {
                yizhuItem.PiShiFocuse = true;
                return;
            }
            if (yizhuItem.IsRecvDeptVis) //接收科室
            {
                yizhuItem.RecvDeptFocuse = true;
                return;
            }
            if (yizhuItem.IsRecvDeptVis) //协做执行科室
            {
                yizhuItem.AssistexecDeptFocuse = true;
                return;
            }

            if (yizhuItem.IsExpeditedVis) //是否加急
            {
                yizhuItem.IsExpeditedFocuse = true;
                return;
            }

            if (yizhuItem.IsDoctorZTVis) //医嘱主题
            {
                yizhuItem.DocZhuTuoFocuse = true;
                return;
            }

            if (yizhuItem.IsCheckBodyVis) //检查部位
            {
                yizhuItem.CheckBodyFoucse = true;
                return;
            }
            if (yizhuItem.IsSpecialUsageVis) //特殊用法
            {
                yizhuItem.SpecialUseFoucse = true;
                return;
            }
            if (yizhuItem.IsSendDateVis) //送检日期
            {
                yizhuItem.SendDateFoucse = true;
                return;
            }
            if (yizhuItem.IsSelfFundedVis) //是否自费
            {
                yizhuItem.SelfFundedFocuse = true;
                return;
            }
            if (yizhuItem.IsLongPrescriptionVis) //是否长期开药
            {
                yizhuItem.IsLongPrescriptionFocuse = true;
                return;
            }

        }

        /// <summary>
        /// Starts one step later again, at single dose, skipping both drug way and frequency.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YzPingLvChange()
        {
            var yizhuItem = SelectedYiZhuItem;
            if (yizhuItem == null)
                return;
            


            // If single dose is hidden, the search falls through to course, dose count and total
            // quantity, in that order.
            if (yizhuItem.IsSingleNumVis) //单次剂量
            {
                yizhuItem.SingleNumFocuse = true;
                return;
            }
            if (yizhuItem.IsLiaoChengVis) //疗程
            {
                yizhuItem.LiaoChengFocuse = true;
                return;
            }
            if (yizhuItem.IsFuShuVis) //付数
            {
                yizhuItem.FuShuFocuse = true;
                return;
            }
            if (yizhuItem.IsTotalNumVis) //数量
            {
                yizhuItem.TotalNumFocuse = true;
                return;
            }
            if (yizhuItem.IsPiShiVis) //皮试
            {
                yizhuItem.PiShiFocuse = true;
                return;
            }
            if (yizhuItem.IsRecvDeptVis) //接收科室
            {
                yizhuItem.RecvDeptFocuse = true;
                return;
            }
            if (yizhuItem.IsRecvDeptVis) //协做执行科室
            {
                yizhuItem.AssistexecDeptFocuse = true;
                return;
            }

            if (yizhuItem.IsExpeditedVis) //是否加急
            {
                yizhuItem.IsExpeditedFocuse = true;
                return;
            }

            if (yizhuItem.IsDoctorZTVis) //医嘱主题
            {
                yizhuItem.DocZhuTuoFocuse = true;
                return;
            }

            if (yizhuItem.IsCheckBodyVis) //检查部位
            {
                yizhuItem.CheckBodyFoucse = true;
                return;
            }
            if (yizhuItem.IsSpecialUsageVis) //特殊用法
            {
                yizhuItem.SpecialUseFoucse = true;
                return;
            }
            if (yizhuItem.IsSendDateVis) //送检日期
            {
                yizhuItem.SendDateFoucse = true;
                return;
            }
            if (yizhuItem.IsSelfFundedVis) //是否自费
            {
                yizhuItem.SelfFundedFocuse = true;
                return;
            }
            if (yizhuItem.IsLongPrescriptionVis) //是否长期开药
            {
                yizhuItem.IsLongPrescriptionFocuse = true;
                return;
            }
        }

        /// <summary>
        /// Starts past the receiving department. Its first step tests IsRecvDeptVis to choose the
        /// assisting execution department field, then continues with the same tail as the longer
        /// chains.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YzExecuteDeptChange()
        {
            var yizhuItem = SelectedYiZhuItem;
            if (yizhuItem == null)
                return;
            
            // When IsRecvDeptVis is true, the method stops here and never reaches the urgent or
            // order-topic checks.
            if (yizhuItem.IsRecvDeptVis) //协做执行科室
            {
                yizhuItem.AssistexecDeptFocuse = true;
                return;
            }

            if (yizhuItem.IsExpeditedVis) //是否加急
            {
                yizhuItem.IsExpeditedFocuse = true;
                return;
            }

            if (yizhuItem.IsDoctorZTVis) //医嘱主题
            {
                yizhuItem.DocZhuTuoFocuse = true;
                return;
            }

            if (yizhuItem.IsCheckBodyVis) //检查部位
            {
                yizhuItem.CheckBodyFoucse = true;
                return;
            }
            if (yizhuItem.IsSpecialUsageVis) //特殊用法
            {
                yizhuItem.SpecialUseFoucse = true;
                return;
            }
            if (yizhuItem.IsSendDateVis) //送检日期
            {
                yizhuItem.SendDateFoucse = true;
                return;
            }
            if (yizhuItem.IsSelfFundedVis) //是否自费
            {
                yizhuItem.SelfFundedFocuse = true;
                return;
            }
            if (yizhuItem.IsLongPrescriptionVis) //是否长期开药
            {
                yizhuItem.IsLongPrescriptionFocuse = true;
                return;
            }
        }

        /// <summary>
        /// A short chain of three fields only: check body part, special usage and send date. It
        /// includes the check body part field itself. If only the self-funded or long-prescription
        /// fields are visible, nothing receives focus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YzCheckPartChange()
        {
            var yizhuItem = SelectedYiZhuItem;
            if (yizhuItem == null)
                return;

            // Raising CheckBodyFoucse first means a visible body part field takes focus ahead of
            // special usage and send date.
            if (yizhuItem.IsCheckBodyVis) //检查部位
            {
                yizhuItem.CheckBodyFoucse = true;
                return;
            }
            if (yizhuItem.IsSpecialUsageVis) //特殊用法
            {
                yizhuItem.SpecialUseFoucse = true;
                return;
            }
            if (yizhuItem.IsSendDateVis) //送检日期
            {
                yizhuItem.SendDateFoucse = true;
                return;
            }
        }

        /// <summary>
        /// Only the send date field can receive focus from here. When it is hidden, the call has no
        /// effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YzSpecUseChange()
        {
            var yizhuItem = SelectedYiZhuItem;
            if (yizhuItem == null)
                return;

            if (yizhuItem.IsSendDateVis) //送检日期
            {
                yizhuItem.SendDateFoucse = true;
                return;
            }
        }
        /// <summary>
        /// Runs the panel-open check when the order-topic field gains focus. The bool result is
        /// discarded, so this call changes no state shown here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoctZtGotFocus(object obj)
        {
            IsOpenDoctZhuTuo();
        }

        /// <summary>
        /// 打开医嘱主体
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnOpeningZhuTuo(object obj)
        {
            // Any exception in the check is caught and sent to the parent fragment's messager as
            // an error, rather than thrown to whoever raised the opening event.
            try
            {
                // With no selected item the method returns before looking at the event, so the
                // panel opening is not cancelled.
                if (SelectedYiZhuItem == null)
                    return;

                // If obj is not a PanelOpeningEventArgs, e is null and the opening goes ahead
                // unchanged.
                var e = obj as PanelOpeningEventArgs;
                // The opening is cancelled only when the event args are present and
                // IsOpenDoctZhuTuo returns false.
                if (e != null && !IsOpenDoctZhuTuo())
                {
                    (e).Cancel = true;
                }
            }
            catch (Exception err)
            {
                // Both null-conditionals mean the error message is dropped without notice when
                // there is no parent fragment or no messager.
                this.Fragment.ParentFragment?.Messager?.Send(err.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Returns true only when a selected item exists and all three conditions below hold. It
        /// has no side effects, which is why DoctZtGotFocus can call it freely.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsOpenDoctZhuTuo()
        {
            // Defaults to false, so a null selection or any failed condition keeps the panel
            // closed.
            var isOpen = false;
            var selected = this.SelectedYiZhuItem;
            if (selected!=null)
            {
                // Each value from ol99ukmDA is compared against the item's code by calling Equals
                // on that value. The third test treats a DoctorZt that is null, empty or only
                // whitespace (for example " ") as not yet filled in. Once a topic is entered, the
                // check returns false.
                if (btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1740).Equals(selected.DrugWayCode) && btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1696).Equals(selected.FyzCode) && string.IsNullOrWhiteSpace(selected.DoctorZt))
                {
                    isOpen = true;
                }
            }

           // The caller cancels the panel opening when this value is false.
           return isOpen;
        }
    }
}
