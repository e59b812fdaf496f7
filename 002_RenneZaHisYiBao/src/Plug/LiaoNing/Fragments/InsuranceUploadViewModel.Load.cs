/*
 * Fetches one page of the hospital's patient insurance cases, filtered by upload status, key and
 * date range, and stores that page's index, total and records in the list state; any failure
 * becomes an error message instead of an exception.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{

    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
        public async void Load(int index = 0)
        {
            try
            {
                var paged = await ZyRegisterInfoApi.ListPatientYbCase(new Dictionary<string, object>
                {
                    {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    {"uploadState", UploadStatus },
                    {"key", Key },
                    {"begin", Begin },
                    {"end", End },
                }, this.PageSize, index);
                // Paging state changes only after the request succeeds, so a failed load leaves
                // the previous page shown.
                this.PageIndex = index;
                this.PageTotal = paged.Total;
                this.RecList = paged.DataList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取信息出错:" + ex.Message, IconType.Error);
            }
        }
    }
}
