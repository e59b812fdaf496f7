using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 006's dialog window, keeping the page it shows.
    /// </summary>
    internal class FragmentWindow : FragmentDialogWindow
    {
        public readonly FragmentModal contentFragment;

        public FragmentWindow(FragmentModal content, Window owner) : base(content, owner)
        {
            contentFragment = content;
        }
    }

    /// <summary>
    /// Consultation request of the ward station: the program's consult page (department and doctor), the
    /// request posted for the patient with the chosen department and doctor; the result goes to
    /// FragmentChildResult (1, the department).
    /// </summary>
    internal class DepartConsultFragment : DeptConsultFragment
    {
        public Func<int, dynamic, int> FragmentChildResult { get; set; }

        public DepartConsultFragment(string registerId, int consultType = 1)
        {
            ActionSubmited = async (deptId, doctorId) =>
            {
                await ServiceRequestV2.Post("/ZyYiZhu/NurseMenu/DeptConsultSubmit").Add("registerId", registerId)
                    .Add("deptId", deptId).Add("doctorId", doctorId).Add("consultType", consultType).RequestAsync();
                FragmentChildResult?.Invoke(1, deptId);
            };
        }
    }

    /// <summary>
    /// Standard (type 2: multi-department) consultation request: the consult request page with its type.
    /// </summary>
    internal class StanderdConsultationFragment : DepartConsultFragment
    {
        public StanderdConsultationFragment(int consultType, string registerId) : base(registerId, consultType)
        {
        }
    }

    /// <summary>
    /// Confirmation of the ward's re-check of the patient: submit answers 0, cancel 1.
    /// </summary>
    internal class PatientFheFragment : FragmentModal
    {
        public Func<int, dynamic, int> FragmentChildResult { get; set; }

        public PatientFheFragment()
        {
            DataContext = new ModalViewModel { Title = "患者复核" };
            Content = new TextBlock { Text = "确认复核当前患者？", Margin = new Thickness(20) };
        }

        protected override void OnCommandSubmit(object obj)
        {
            FragmentChildResult?.Invoke(0, null);
        }

        protected override void OnCommandCancel(object obj)
        {
            FragmentChildResult?.Invoke(1, null);
        }
    }

    internal enum FragmentMessageType
    {
        Callback,
    }

    internal interface IFragmentMessage
    {
        Fragment FromFragment { get; }
        Fragment ToFragment { get; }
        FragmentMessageType MsgType { get; }
        object MsgData { get; }
    }

    /// <summary>
    /// A result a page hands on through its messager.
    /// </summary>
    internal class FragmentMessage : IFragmentMessage
    {
        public Fragment FromFragment { get; set; }
        public Fragment ToFragment { get; set; }
        public FragmentMessageType MsgType { get; set; }
        public object MsgData { get; set; }
    }

    internal static class FragmentMessageExtensions
    {
        /// <summary>
        /// Hands the message's data on to the page's messager as a notice.
        /// </summary>
        public static void Notify(this IMessager messager, IFragmentMessage message)
        {
            messager?.Send(Convert.ToString(message.MsgData));
        }
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareFragment
    {
        /// <summary>
        /// The batch day-fee's times (the day-cost panel's copies), as the ward station's batch day fee hands them in.
        /// </summary>
        public int ExecTimes { get; set; }

        /// <summary>
        /// The batch day-fee's order time text (the day-cost panel's date).
        /// </summary>
        public string QunumName { get; set; }
    }
}
