/*
 * Validates the selected retail record, fetches its insurance upload rows, and opens a text input
 * panel whose submission passes the first eligible row to UploadData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.Api.V2.His;

using RenneZa.His.Models.View;


namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        public async Task Init()
        {
            try
            {
                var p = Patient;
                var rec = SelectedRec;
                if (rec == null)
                    throw new Exception("请先选中零售单, 再进入!");
                if (rec.isUploaded || rec.yb_uploaded)
                    throw new Exception("已上传医保信息的小票不能进行医保-零售单冲账");

                // presNum uses realMzBillNum, or relMzBillNum when that is null.
                var listOriginRecs = await (Task<List<object>>)RaldaVioYbApi.ListYbUploadXiaoShouTracingCode(new Dictionary<string, object>
                {
                    {"hosCode",RenneZa.His.Common.His.his.HospitalCode},
                    {"presNum",rec.realMzBillNum??rec.relMzBillNum},
                    {"tlcnum",rec.treatmentListCertificateNum },
                });

                if(listOriginRecs==null || listOriginRecs.Count() <= 0)
                    throw new Exception("未找到该医保小票! 无法冲账");

                // Keeps rows whose rowstate isn't "2" and whose type is 1; dynamic access throws
                // at runtime if a row lacks these members.
                listOriginRecs = listOriginRecs.FindAll(a =>
                    ((dynamic)a).rowstate != "2" && ((dynamic)a).type == 1
                );
                if (!listOriginRecs.Any())
                    throw new Exception("该小票的医保信息, 已经退费!");

                var args = new TextInputPanel("冲账流程", "您是否需要进行", "");
                // Runs only when the panel is submitted, with the entered tracing code.
                args.Task = async tracingCode => await UploadData(listOriginRecs[0], tracingCode);

                MgrPanelVm.Fragment.FragmentStackPush(new FragmentHolder(args, false), -1);
            }
            catch (Exception e)
            {
                // Validation throws and remote failures all end here with a fixed prefix rather
                // than propagating.
                ShowErrorMsg("打开冲账模块失败: " + e.Message);
            }
        }
    }
}
