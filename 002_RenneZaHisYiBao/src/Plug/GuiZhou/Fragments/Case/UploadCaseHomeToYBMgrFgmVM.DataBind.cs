/*
 * Loads one page of rows through ZyRegisterInfoApi.ListYhYbUploadCost and stores the paging state
 * and rows on the view model. It then normalizes each dynamic row: a non-empty hmxmbm picks a
 * tempName label, while an empty one gets both hmxmbm and tempName derived from xmmc. Failures
 * become an error message, and the loading indicator is hidden on every path.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// PageIndex and PageTotal change only after the call returns, so a failed fetch keeps the
        /// previous page's values.
        /// </summary>
        public override async Task DataBind(int index)
        {
            try
            {
                try
                {
                    LoadingEx?.Show("获取数据中。。。");
                    Paged<object> result = await ZyRegisterInfoApi.ListYhYbUploadCost(BuildQueryData(), PageSize, index);
                    PageIndex = index;
                    PageTotal = result.Total;
                    PatientList = result.DataList;
                    // A null DataList leaves PatientList null and skips normalization.
                    if (PatientList != null)
                    {
                        foreach (dynamic current in PatientList)
                        {
                            if (!string.IsNullOrEmpty(current.hmxmbm))
                            {
                                // The checks run in order and the first lookup whose Contains
                                // accepts the code sets tempName; a code that none of them accepts
                                // keeps its existing tempName.
                                if (StringTable.StringLookup.Lookup(798).Contains(current.hmxmbm))
                                    current.tempName = StringTable.StringLookup.Lookup(207074);
                                else if (StringTable.StringLookup.Lookup(804).Contains(current.hmxmbm))
                                    current.tempName = StringTable.StringLookup.Lookup(129716);
                                else if (StringTable.StringLookup.Lookup(125596).Contains(current.hmxmbm))
                                    current.tempName = StringTable.StringLookup.Lookup(436736);
                                else if (StringTable.StringLookup.Lookup(125652).Contains(current.hmxmbm))
                                    current.tempName = StringTable.StringLookup.Lookup(283288);
                            }
                            else
                            {
                                // A null xmmc gives false, and so does a name without the keyword;
                                // a match at any position counts. Both false cases fall back to
                                // the 798 code and label.
                                dynamic matched = current.xmmc?.IndexOf(StringTable.StringLookup.Lookup(436766)) >= 0;
                                current.hmxmbm = matched ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                                current.tempName = matched ? StringTable.StringLookup.Lookup(283344) : StringTable.StringLookup.Lookup(207074);
                            }
                            // Every row starts unselected after a rebind.
                            current.IsChecked = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This also catches errors thrown while normalizing rows; PatientList is
                    // already assigned then, so the rows after the failing one stay unnormalized.
                    ShowErrorMsg("获取第三方上传费用出错：" + ex.Message, Constant.IconType.Error);
                }
            }
            finally
            {
                LoadingEx?.Hide();
            }
        }
    }
}
