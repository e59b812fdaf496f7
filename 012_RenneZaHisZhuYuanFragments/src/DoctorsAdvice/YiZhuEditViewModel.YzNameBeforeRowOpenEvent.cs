/*
 * Runs before the name cell's panel opens for the row being edited. A "medicine" row opens a
 * prescription-detail fragment on the parent stack instead and never continues the original panel.
 * Any other row gets its name-column style applied and, unless IsZt is set, waits for the local
 * cache refresh, filters the data source by the row's type code, then lets the panel open.
 */
using System;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;


namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {

        public async void YzNameBeforeRowOpenEvent(object obj)
        {
            // If obj is not a PanelOpeningEventArgs, this is null and the panel is never told to
            // continue.
            var rowEditEvent = obj as PanelOpeningEventArgs;
            var editRow = YiZhuEditRow;

            // Returning here skips ContinueOpen, so the panel stays closed.
            if (editRow == null || string.IsNullOrEmpty(editRow.YzTypeCode))
            {
                ShowErrorMsg("医嘱数据异常，编辑区域无医嘱分类编码");
                return;
            }
            var rowType = RowTypeName(editRow);

            if ("medicine".Equals(rowType))
            {
                // When YiZhuType is 1 the user must confirm first; declining leaves the panel
                // closed.
                if (YiZhuType == 1)
                {
                    if (!WdWinUtils.WinConfirm("退药后当前配方截至使用时间将为目前，继续退药?"))
                    {
                        return;
                    }
                }

                
                // Only the non-null open entries are handed to the fragment.
                var openYiZhuDatas = OpenYiZhuDatas.FindAll(s => s != null);
                editRow.SetDisenableColumn();
                editRow.TotalUnit = "克";
                editRow.IsWeightUnitEdit = false;
                editRow.GyTuJinDatas = GyTuJinMap;
                editRow.GyPinLvDatas = GyPinLvMap;
                ZhongYaoChuFangFragment fragment = new ZhongYaoChuFangFragment(editRow, YiZhuType, GyPinLvDatas,deleteFareIds);
                fragment.Model.Title = "处方明细";
                fragment.Model.OpenYiZhuViewDatas = openYiZhuDatas;
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
                return;
            }
            else
            {
                SearchBoxColumnStyleUtils.YzNameItemStyle(editRow, rowType, IsShowCountryYbInfo, ModuleId);
                
                // This return also happens before ContinueOpen, so no panel opens for such rows.
                if (editRow.IsZt) return;
            }

            try
            {
                Loading?.Show(null);
                // ConfigureAwait(true) resumes on the captured context, so the UI calls that
                // follow run there.
                await HisLocalCacheUtil.WaitRefreshed().ConfigureAwait(true);
                FilterYiZhuDataSource(editRow.YzTypeCode);

            }
            catch (Exception)
            {

            }
            finally
            {
                // The exception above is swallowed, so the loading indicator is hidden and the
                // panel continues even when the refresh or filtering fails.
                Loading?.Hide();
                rowEditEvent?.ContinueOpen();
            }
        }
    }
}
