/*
 * Uploads one record through doUploadRecCall with Patient.mzOrZy, unless the record has Details,
 * in which case those items are only unchecked.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        public async Task doUploadRec(dynamic rec)
        {
            if (rec == null)
            {
                return;
            }
            // Any record with a non-null Details collection is never uploaded here: each item's
            // IsChecked is cleared and the method returns.
            if (rec.Details != null)
            {
                foreach (var item in rec.Details)
                {
                    item.IsChecked = false;
                }
                return;
            }
            // Upload failures are shown as an error message rather than rethrown to the awaiting
            // caller.
            try
            {
                await doUploadRecCall(Patient.mzOrZy, rec);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("上传记录发生错误" + ex.Message, IconType.Error);
            }
        }
    }
}
