using System;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
        /// <summary>
        /// Callers cannot await an async void method, so every failure is reported through
        /// ShowErrorMsg.
        /// </summary>
        public async void GetList()
        {
            try
            {
                Loading?.Show("正在查询...");
                // On failure the previous list stays unchanged.
                QingSanRecList = await Api.HisYiBaoApi.GetQingSuanRec(YBType, Begin, End, Common.His.his.HospitalCode);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生错误：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public async void GetDetails(Models.Db.YbQingSuanRecord value)
        {
            try
            {
                Loading?.Show("正在查询...");
                QingSuanDetailList = await Api.HisYiBaoApi.GetQingSuanRecDetail(YBType, value.SerialNumber.ToString());
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生错误：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

#if false // another version: the clearing submit on a combine record (CurCombine), HisYiBaoApi.QingSuan, a follow-up list and dialog navigation (navigate/okResult/hide) that stand nowhere; nothing calls it
        public async void Qingsuan()
        {
            try
            {
                var submitParam = new Model.YBQingSuanParam
                {
                    SerialNumber = this.CurCombine.ComSerialNumber,
                    YbType = this.YBType
                };

                Loading?.Show("正在清算");

                var submitResult = await Api.HisYiBaoApi.QingSuan(submitParam);
                // Hidden here, not in a finally, because both success paths navigate or close; the
                // catch hides it on failure.
                Loading?.Hide();

                // A non-empty result keeps the dialog open and moves to the Untystrinpalram view;
                // only an empty result closes it with a null result.
                if (submitResult.Count > 0)
                {
                    this.untystrinpalramList = submitResult;
                    navigate("Untystrinpalram");
                    return;
                }

                this.okResult(null);
                this.hide();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message);
                Loading?.Hide();
            }
        }
#endif
    }
}
