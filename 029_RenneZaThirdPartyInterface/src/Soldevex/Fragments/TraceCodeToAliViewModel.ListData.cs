/*
 * Loads one page of patients for Ali Health trace-code upload, using the view model's filter
 * properties, and fetches each record's trace codes on demand. ListData sends the search
 * dictionary to the API and then updates the paging state, showing errors as an alert rather than
 * throwing. TraceCodeToAli stores its result on the record itself.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using Renneza.Service.Client.Data;
using RenneZa.Common.Util;
using System.Windows;
using RenneZa.BribeFen;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// 数据列表
        /// </summary>
        public async Task ListData(int index)
        {
            try
            {
                // 搜索参数
                var p = new Dictionary<string, dynamic>()
                    {
                        {"begin", DateTimeUtil.DateTimeToLongTimeStamp(this.Begin).ToString() },
                        {"end", DateTimeUtil.DateTimeToLongTimeStamp(this.End).ToString() },
                        {"key",Key },
                        {"uploadStatus",this.UploadStatus },
                        {"mzOrZy",this.MzOrZy },
                        {"patientCostType",this.PatientCostType }
                    };
                // 列表数据
                var paged = await AliHealthTraceCodeApi.ListPatient(p, this.PageSize, index);
                // Paging state changes only after the call succeeds, so a failed request keeps the
                // previous page.
                this.PageIndex = index;
                this.PageTotal = paged.Total;
                this.PatientList = paged.DataList;
            }
            catch (Exception e)
            {
                WdMessageBox.Alert("出错:" + e.Message, "阿里健康追溯码上传");
            }
        }

        /// <summary>
        /// 查询阿里健康对应的追溯码
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        public async Task TraceCodeToAli(dynamic rec)
        {
            // A non-null list means the record was already loaded, so it is not queried again.
            if (rec == null || rec.traceCodeToAliList != null) return;
            // 查询阿里健康对应的追溯码
            string seqNo = rec.accountNo?.ToString();
            // Set before the await, so a repeat call during the query returns early; a blank
            // account number leaves this list empty.
            rec.traceCodeToAliList = new List<dynamic>();
            if (string.IsNullOrWhiteSpace(seqNo)) return;
            List<dynamic> list = await AliHealthTraceCodeApi.ListAliTracingCode(seqNo);
            // A null response keeps the empty list.
            if (list != null) rec.traceCodeToAliList = list;
        }
    }
}
