/*
 * Static delegate slots that other code assigns so this code can edit patient info, obtain a view
 * as a DependencyObject, or fetch a remote interface object; unassigned slots are null.
 */
using System.Threading.Tasks;
using System.Windows;

namespace RenneZa.Emr.Main.Commons
{
    public class EmrAdapter
    {
        public delegate Task<object> OnEditPatientInfoHanlder(params object[] Params);

        public delegate DependencyObject GetHisZhuYuanViewHanlder(params object[] Params);

        public delegate object GetYiJiRemoteInterfaceHandle();

        public static GetHisZhuYuanViewHanlder OnGetHisZhuYuanYiZhuPrintViewEvent;

        public static OnEditPatientInfoHanlder OnEditPatientInfoEvent;

        public static GetYiJiRemoteInterfaceHandle OnGetYiJiRemoteInterfaceEvent;
    }
}
