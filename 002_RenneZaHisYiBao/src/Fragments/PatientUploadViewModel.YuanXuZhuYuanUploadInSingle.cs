/*
 * Uploads one record for the current Patient. It skips a null record or one that already has an
 * UploadResult. Otherwise it passes Patient.MzOrZy, the patient's RegisterId and the record to
 * YuanXu_SaveDeleteDatabaseBackRecord, and shows any exception as an error message instead of
 * letting it escape.
 */
using System;
using System.Threading.Tasks;

using RenneZa.His.YiBao.Model;

using System.Windows.Forms;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 正面辅考上传
    /// </summary>
    public partial class PatientUploadViewModel : ListViewModel<object>
    {
        #region 入院上传
        /// <summary>
        /// 入院上传
        /// </summary>
        /// <param name="rec">决定上传搞些记录</param>
        /// <returns></returns>
        private async Task YuanXuZhuYuanUploadInSingle(dynamic rec)
        {
            // A non-null UploadResult marks the record as already handled, so it is not sent
            // again.
            if (rec == null || rec.UploadResult != null)
            {
                return;
            }

            try
            {

                // Viewing Patient as dynamic means RegisterId is looked up at run time.
                dynamic patientEntity = Patient;

                await YuanXu_SaveDeleteDatabaseBackRecord(Patient.MzOrZy, patientEntity.RegisterId, rec);

            }
            catch (Exception e)
            {
                // Catching here keeps failures from faulting the returned task, and the user sees
                // the exception text instead.
                ShowErrorMsg("订单上传异常:" + e.Message, IconType.Error);
            }
        }
        #endregion

    }

}
