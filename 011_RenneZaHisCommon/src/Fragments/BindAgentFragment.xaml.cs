/*
 * Collects the agent's name, phone and ID number in a modal that also holds the guardian's
 * details. Toggling IsSelfPatient copies the guardian values into the agent fields or blanks them.
 * This happens only after the fragment has loaded. On submit, the three agent fields are checked
 * for blanks. The ActionSubmited callback is then awaited and the fragment asks its parent to
 * close it. Any failure, including a failed check, is shown as an alert and leaves the modal open.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Common.Command;
using RenneZa.Api.V2;
using Newtonsoft.Json;
using RenneZa.Common.Model.View;
using RenneZa.Common;

namespace RenneZa.His.Common.Fragments
{
    public class BindAgentViewModel : ModalViewModel
    {

        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string AgentName { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 经办人联系电话
        /// </summary>
        public string AgentTelphone { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 经办人身份证号码
        /// </summary>
        public string AgentIdNo { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 监护人姓名
        /// </summary>
        public string ParentName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 监护人联系电话
        /// </summary>
        public string ParentTelphone { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 监护人身份证号码
        /// </summary>
        public string ParentIdNo { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// When set to true after load, the agent fields take the guardian's name, phone and ID;
        /// when set to false, all three are cleared.
        /// </summary>
        public bool IsSelfPatient
        {
            get => GetBool(); set
            {
                SetValue(value);
                // Before load, only the flag is stored, so setting it during initialisation cannot
                // overwrite the constructor's agent values.
                if (IsInited)
                {
                    if (value)
                    {
                        AgentName = ParentName;
                        AgentTelphone = ParentTelphone;
                        AgentIdNo = ParentIdNo;
                    }
                    else
                    {
                        AgentName = "";
                        AgentTelphone = "";
                        AgentIdNo = "";
                    }
                }
            }
        }
        /// <summary>
        /// Set once in OnFragmentLoaded; nothing shown resets it.
        /// </summary>
        internal bool IsInited;
    }

    public partial class BindAgentFragment : FragmentModal
    {

        /// <summary>
        /// Receives the agent's name, phone and ID. When null, a valid submit simply closes the
        /// modal.
        /// </summary>
        public Func<string, string, string, Task> ActionSubmited { get; set; }

        /// <summary>
        /// Sets agent and guardian fields directly; IsSelfPatient is untouched, so the agent values
        /// stay as passed.
        /// </summary>
        public BindAgentFragment(string name, string phone, string idNo, string p_name, string p_phone, string p_idNo)
        {
            InitializeComponent();

            Model.AgentName = name;
            Model.AgentTelphone = phone;
            Model.AgentIdNo = idNo;

            Model.ParentName = p_name;
            Model.ParentTelphone = p_phone;
            Model.ParentIdNo = p_idNo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.IsInited = true;
            // The submit command exists only from load onward.
            Model.CommandSubmit = new ActionCommand(MaintainSubmit, 500);
        }



        /// <summary>
        /// Checks run in order name, phone, ID, and the first blank stops the rest; for example, a
        /// name of "  " alerts "经办人姓名无效".
        /// </summary>
        internal async void MaintainSubmit(object obj)
        {
            try
            {
                var name = Model.AgentName;
                var phone = Model.AgentTelphone;
                var idNo = Model.AgentIdNo;

                if (string.IsNullOrWhiteSpace(name))
                {
                    throw new Exception("经办人姓名无效");
                }
                if (string.IsNullOrWhiteSpace(phone))
                {
                    throw new Exception("经办人手机号码无效");
                }
                if (string.IsNullOrWhiteSpace(idNo))
                {
                    throw new Exception("经办人身份证号码无效");
                }
                if (ActionSubmited != null)
                {
                    await ActionSubmited(name, phone, idNo);
                }
                // Reached only if every check and the callback succeed; a throwing callback keeps
                // the modal open and shows its message.
                ParentFragment?.FragmentClose(this);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
    }
}
