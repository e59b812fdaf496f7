using System;
using System.Windows;
using System.Runtime.CompilerServices;


using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Emr.Models;

using RenneZa.Controls;
using Newtonsoft.Json;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEditYongYaoCommand(object obj)
        {
            #region 检查合法性
            // With nothing selected, warn and return before any dialog is built.
            if (SelectedYongYao == null)
            {
                ShowErrorMsg("未选择要修改的药物", IconType.Warning);
                return;
            }
            #endregion

            var fgm = new EditYongYaoShuYeFgm();
            var model = fgm.Model;

            // The surgery's start and end are copied in so the dialog can bound the entry's times
            // by them.
            model.SurgeryBegin = DataInfo.开始时间;
            model.SurgeryEnd = DataInfo.结束时间;

            model.Name = SelectedYongYao.药品名称;
            model.Begin = SelectedYongYao.开始时间;
            model.End = SelectedYongYao.结束时间;
            model.YongLiang = SelectedYongYao.用量;
            model.Unit = SelectedYongYao.计量;
            model.UseType = SelectedYongYao.静脉;
            model.IsSpan = SelectedYongYao.条码;
            // IsSpan and IsNotSpan both come from the one 条码 flag, so exactly one of them is true.
            model.IsNotSpan = !SelectedYongYao.条码;
            model.IsTag = SelectedYongYao.药贴;
            model.Type = SelectedYongYao.类型;

            // Init is called only after every field is copied from the selected entry.
            fgm.Model.Init();
            fgm.ActionSubmited += (mv) =>
            {

            };
            Fragment.FragmentStackPush(new FragmentHolder(fgm, false), -1);
        }
    }
}
