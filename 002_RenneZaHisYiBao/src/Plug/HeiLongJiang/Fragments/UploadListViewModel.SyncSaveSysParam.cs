using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using BribeFen;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using His = RenneZa.His.Common.His;

    //MGR4701 住院登记信息   
    public partial class UploadListViewModel : ListViewModel<object>
    {
#if false // another version: the settings work's submit handler on a work field (work.SubmitOk/SubmitFailed) no piece holds; nothing calls it
        /// <summary>
        /// 保存日志配置
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async void SyncSaveSysParam(IDictionary<string, object> input)
        {
            try
            {
                // A missing work_log_flag key throws here and is reported through SubmitFailed.
                // The value is stored as JSON text, so a string comes out quoted.
                var value = JsonConvert.SerializeObject(input["work_log_flag"]);

                await GyParameterApi.Save(new GyParameter
                {
                    Id = HisSysParam.SYS_PA_100257,
                    HospitalCode = His.his.HospitalCode,
                    SysName = "住院登记-高级功能-操作日志",
                    SysValue = value,
                    SysExplain = "住院登记-高级功能-操作日志"
                });

                // The in-memory parameter is updated only after the save returns, so a failed save
                // leaves the running value and the stored value matching.
                His.his.SysParam[HisSysParam.SYS_PA_100257.ToString()] = value;

                WdWinUtils.Alert("提示", "保存成功!");

                // The alert comes before the work is marked complete.
                work.SubmitOk();
            }
            catch (Exception err)
            {
                work.SubmitFailed(err);
            }
        }
#endif

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="input"></param>
        /// <param name="index"></param>
        private async void Page(IDictionary<string, object> input, int index)
        {
            try
            {
                var paged = await ZyRegisterInfoApi.ListPatientYbCase(new Dictionary<string, object> {
                    { "HospitalCode",His.his.HospitalCode},
                    { "UploadState",UploadStatus},
                    { "key",Key},
                    { "Begin",Begin},
                    { "End",End},
                }, PageSize, index);

                // Page state changes only after the fetch succeeds. On error, the previous page,
                // total and list stay shown.
                PageIndex = index;
                PageTotal = paged.Total;

                RecList = paged.DataList;
            }
            catch (Exception err)
            {
                ShowErrorMsg("加载数据出错: " + err.Message, IconType.Error);
            }
        }
    }
}
