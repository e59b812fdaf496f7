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
            model.SurgeryBegin = DataInfo.SurgeryBegin;
            model.SurgeryEnd = DataInfo.SurgeryEnd;
            // Init sets Begin/End to the surgery window; it runs first so the entry's own times are kept.
            fgm.Model.Init();

            model.Name = SelectedYongYao.YaoMing;
            model.Begin = SelectedYongYao.BeginTime;
            model.End = SelectedYongYao.EndTime;
            model.YongLiang = SelectedYongYao.YaoLiang;
            model.Unit = SelectedYongYao.YaoLiangDW;
            model.UseType = SelectedYongYao.UseType;
            model.IsSpan = SelectedYongYao.IsEditeTime;
            // IsSpan and IsNotSpan both come from the one IsEditeTime flag, but the Type setter below then ticks
            // 单次 (IsNotSpan) for BH/CH/WH and 持续 (IsSpan) for any other type, so both can open ticked.
            model.IsNotSpan = !SelectedYongYao.IsEditeTime;
            model.IsTag = SelectedYongYao.IsTag;
            model.Type = SelectedYongYao.type;

            fgm.ActionSubmited += (mv) =>
            {
                // The picked entry is replaced by the edited one, written as 添加用药 writes it.
                YongYaoList.Remove(SelectedYongYao);
                AddYongYao(fgm);
            };
            Fragment.FragmentStackPush(new FragmentHolder(fgm, false), -1);
        }
    }
}
