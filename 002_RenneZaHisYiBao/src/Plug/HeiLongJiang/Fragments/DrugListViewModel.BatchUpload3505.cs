/*
 * Uploads department transfer-in records (3505) to the medical insurance service, either one
 * record or a list. The single upload hands the record to UploadDeptIn3505 and shows any error to
 * the user. The batch upload works through records in order: it can keep only those with a
 * matching 3511 record, then calls the pre-upload callback, makes sure the registration exists,
 * loads the transfer-in data and uploads it, counting each success.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using RenneZa.His.Models;
using RenneZa.Controls;
using static RenneZa.His.YiBao.Common.Fragments.MgrComVM;
using static RenneZa.His.YiBao.Common.Util.Common.INsrdSvr;
using System.Net.Http;
using RenneZa.His.Common.Helper;
using System.Dynamic;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        // 上传科室转入(3505)
        public virtual async Task Upload3505(dynamic rec)
        {
            // Null records and records with any yb_txt value are skipped without a message.
            if (rec == null || rec.yb_txt != null)
                return;

            try
            {
                // Uses Patient.mzOrZy, not a value taken from the record.
                await UploadDeptIn3505(Patient.mzOrZy, rec);
            }
            catch (Exception e)
            {
                // Errors are shown, not rethrown, so the caller cannot tell that the upload
                // failed.
                ShowErrorMsg("科室转入申报异常:" + e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }


        // 批量上传科室转入(3505)
        public async Task<int> BatchUpload3505(List<object> recList, Action<int, object> uploadPreCall, string mzOrZy, bool onlyUploadBindingTRC, bool errContinu)
        {
            if (recList == null || recList.Count() == 0)
                return 0;

            // Counts only successful uploads and is also the index passed to the callback, so
            // after two successes and one failure the next callback gets 2.
            var count = 0;
            foreach (dynamic rec in recList)
            {
                try
                {
                    // 医保备案涉及三张单据:医保登记、科室转入单(3505)、转科单(3511)
                    if (onlyUploadBindingTRC)
                    {
                        // Takes the newest matching row by date_id; an empty or null move_type
                        // skips the record, which is then not counted.
                        var moveType = await DataRpc.FirstValueAsync<string>("select move_type from collect.yb_mgr3511_record"
                            + " where registration_id=? and c_type=? and ifnull(yb_txt,'')<>'' and isdtd is null"
                            + " order by date_id desc limit 1", rec.registration_id, (string)rec.mzOrZy);

                        if (string.IsNullOrEmpty(moveType))
                            continue;
                    }

                    // 上传3505前预处理..
                    uploadPreCall?.Invoke((int)count, rec);

                    // The registration is made sure of before the transfer-in data is fetched and
                    // uploaded.
                    await Patient.UploadEnsureRegister((int)rec.registration_id, (string)rec.mzOrZy);
                    var moveDeptIn = await Patient.GetMoveDeptIn(rec.yj_number);
                    var dic3505 = await Ez.UploadMzOrZyDeptChange(moveDeptIn, (string)rec.mzOrZy);

                    count++;
                }
                catch (Exception e)
                {
                    // When errContinu is false, the first failure stops the loop, and the message
                    // is prefixed with Patient.name rather than a value from the record.
                    if (!errContinu)
                        throw new Exception(string.Concat(Patient.name, e.Message));
                }
            }
            return count;
        }

    }
}
