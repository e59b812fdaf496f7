/*
 * A WPF list fragment that links its model back to itself and initializes the model's data, then
 * forwards patient loading and a flag to that model. Remote string commands either trigger a load
 * or read check results from the model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using RenneZa.Common.Command;

namespace RenneZa.His.YiJi.Fragments.LIS {
    /// <summary>
    /// LisControl.xaml 的交互逻辑
    /// </summary>
    public partial class LisControl : FragmentList, IRemoteInterface {
        public LisControl()
       {
            InitializeComponent();
            this.Model.Fragment = this;

            this.Model.InitData();
        }

        public async Task LoadLis(string patientCode, dynamic patientInfo)
        {
            await Model.ListPatientByMzCheck(patientCode, patientInfo);
        }

        public void MenZhenZhuYuanFlag(bool flag) {
            Model.MzZyFlag = flag;
        }

        public async Task<object> OnRemoteInvoke(string cmd, params object[] ps)
        {
            if ("loadLis".Equals(cmd))
            {
                // Only the first parameter is read; an empty argument array throws here, and a
                // null first argument passes null.
                await Model.LoadLis(ps[0]?.ToString(), null);
            }
            else if ("CheckResultList".Equals(cmd))
            {
                return Model.CheckResultList;
            }
            else if ("CheckResult".Equals(cmd))
            {
                return Model.CheckResult;
            }
            // Unknown commands, and a finished loadLis, both return null.
            return null;
        }

        /// <summary>
        /// Both factories set IsShowSelect and differ only in MzZyFlag. The initializer runs after
        /// the constructor, so InitData has already run before these values are set.
        /// </summary>
        public static LisControl CreateRemoteInterface() => new LisControl { Model = { IsShowSelect = true, MzZyFlag = true, } };
        public static LisControl CreateMzRemoteInterface() => new LisControl { Model = { IsShowSelect = true, MzZyFlag = false, } };
    }
}
