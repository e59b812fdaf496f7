using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.DocView.Interface;
using RenneZa.DocView.Models;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 医生工作站
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
        #region 病例相关
#if false // another version's ReloadCaseContent: nothing calls it; it names CreateCaseDoc, which no part has
        /// <summary>
        /// 刷新病例内容
        /// </summary>
        public async void ReloadCaseContent()
        {
            try
            {
                // A visit is used only while the visit tab (index 1) is selected.
                dynamic jiuzhen = PatientTabIndex == 1 ? SelectedJiuZhenItem : null;
                if (jiuzhen == null)
                {
                    return;
                }
                // Kept false while the document is created and loaded.
                _CanReloadCaseDoc = false;
                Int64 patientId = 0;
                // If the id does not parse, patientId stays 0.
                Int64.TryParse(jiuzhen.PatientId.ToString(), out patientId);
                string filename = jiuzhen.Name;
                // A result below 1 means no document was produced, so nothing is loaded.
                int docid = await CreateCaseDoc(patientId, -1, filename);
                if (docid < 1)
                {
                    return;
                }
                await LoadCaseContent(patientId, docid);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("刷新病历内容失败,原因如下：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on every exit, including the early returns and errors, so the flag is
                // always true afterwards.
                _CanReloadCaseDoc = true;
            }
        }
#endif

        /// <summary>
        /// 删除当前病例
        /// </summary>
        public async void DeleteCurrentCaseDoc()
        {
            var doc = CaseItem;
            if (doc == null)
            {
                return;
            }
            // Nothing is deleted unless the doctor confirms.
            if (!WdMessageBox.WinConfirm("你确定要删除病历记录\"" + doc.Name + "\"吗?", "删除病历"))
            {
                return;
            }
            //删除病历
            await MzDocView.DeleteDoc(doc.PatientId, doc.DocId);
            //刷新病历列表
            await MzReloadMzCase(null);
        }
        #endregion
    }
}
