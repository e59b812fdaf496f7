using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// Members the built pieces call and no piece declares.
    /// </summary>
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// The search box has the focus: the filter then also takes an exact 条码号 match.
        /// </summary>
        public bool IsFocused
        {
            get { return GetBool("IsFocused"); }
            set { SetValue(value, "IsFocused"); }
        }

        /// <summary>
        /// Uploads the chosen patient's listed lines (UpLoadTraceItems).
        /// </summary>
        public ICommand CommandUpLoadTraceItems
        {
            get { return new ActionCommand(o => UpLoadTraceItems(), 500); }
        }

        /// <summary>
        /// After a line's codes reached the platform: the hospital records them for the line (UpLoadTraceCode).
        /// </summary>
        private Task UploadTracingCodeAsync(dynamic patient, dynamic rec, List<string> codes, bool noError, bool uploadAll)
        {
            return UpLoadTraceCode(patient, rec, uploadAll, codes);
        }

        /// <summary>
        /// Once every line is uploaded: the patient's lines are read again.
        /// </summary>
        private Task RefreshFromPayStateWithoutThirdPay(dynamic patient)
        {
            return QueryDataList(patient);
        }
    }
}
