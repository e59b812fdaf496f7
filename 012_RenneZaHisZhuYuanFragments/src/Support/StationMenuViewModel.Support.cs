using System;
using System.Data;
using System.Dynamic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// After the nurse's signature (StopNurseAuthorFragment submits the chosen nurse row, columns Id and Name):
        /// the nurse stop runs as the unsigned path does, and the send confirms the orders in the nurse's name.
        /// </summary>
        private async void YiZhuOptPwdSubmit(dynamic nurse, YiZhuOptType optType)
        {
            try
            {
                string nurseId = Convert.ToString(nurse?.Id);
                string nurseName = Convert.ToString(nurse?.Name);
                if (optType == YiZhuOptType.NurseStop)
                {
                    await StationAbolishBtnHandle(YiZhuOptType.NurseStop, nurseId, nurseName, true);
                }
                else
                {
                    await NurseAuthorYiZhu(nurseId, nurseName);
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        /// <summary>
        /// The patient list is being queried again (set when another patient is chosen).
        /// </summary>
        internal bool IsQuery { get; set; }

        /// <summary>
        /// Posts a procedure call (PARM_ExcuteSql) to the server's procedure service at url; its result tables
        /// come back as a DataSet.
        /// </summary>
        private async Task<TResult> Post<TResult, TParam>(TParam param, string url) where TResult : ApiWrapperBase<DataSet>, new()
        {
            var resp = await ServiceRequestV2.Post(url).AddDataValues(param).RequestAsync();
            return new TResult { Data = WdSqlClient.ToDataSet(resp.Data) };
        }
    }
}
