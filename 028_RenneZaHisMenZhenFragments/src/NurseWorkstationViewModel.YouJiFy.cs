/*
 * Builds a postage-fee report for the current patient from the selected order rows and fills the
 * "yjfyd.rpx" template with it. Selected order codes become a comma list, and rows whose FyzCode
 * is "F" add a "code*count(天)" entry to a semicolon list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Path = System.IO.Path;
using Button = System.Windows.Controls.Button;
using ContentType = System.Net.Mime.ContentType;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel: ListViewModel<object>
    {


        /// <summary>
        /// 邮寄费用
        /// </summary>
        public async void YouJiFy()
        {
            // Does nothing when the tab index is 0, no patient is loaded, or the order list is
            // null or empty.
            if (TaCtlIndex == 0 || PatientInfo == null || (PatientYzDatas?.Count ?? 0) == 0)
                return;

            var dy = new Dictionary<string, object>();
            var report = HisModule.HisReport(ModuleId, "yjfyd.rpx", "");
            if (string.IsNullOrEmpty(report))
            {
                Messager?.Info("邮递费用单模板丢失！");
                return;
            }
            var sb = new StringBuilder(100);

            // Keyed by YzCode, so a duplicate selected code keeps only the last count.
            var kbs = new Dictionary<string, object>();
            foreach (var v in PatientYzDatas)
            {
                if (v.IsSelect)
                {
                    sb.Append(v.YzCode + ",");
                    if ("F".Equals(v.FyzCode))
                    {
                        kbs[v.YzCode] = GetPlCount(v.FrequenceCode);
                    }
                }
            }
            if (sb.Length == 0)
                return;//没有费用项目
            // Drops the trailing comma, so "A,B," becomes "A,B".
            sb.Length -= 1;
            var sb2 = new StringBuilder(100);
            foreach (var kb in kbs)
            {
                sb2.Append($"{kb.Key}*{kb.Value}(天);");
            }
            // With no "F" rows, xmmc stays an empty string.
            if (sb2.Length > 0)
                sb2.Length -= 1;
            dy.Add("xmmc", sb2.ToString());//项目名称
            dy.Add("hzxm", PatientInfo.brxm);//患者姓名
            dy.Add("xmcode", sb.ToString());//项目编码
            dy.Add("dqsj", DateTime.Now.ToString("yyyy-MM-dd"));//当前时间
            // The template id is set before the fill that uses it.
            this.Reporter.SetTemplateId(report);
            await this.Reporter.FillDataByTemplate(dy, "", null);
        }
    }
}
