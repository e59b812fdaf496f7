/*
 * Hosts a patient record fragment: the constructor links the model and the diagnosis child control
 * back to this instance, callers load a patient through the model, Enter moves focus between
 * fields, and closing can be cancelled through a yes/no prompt.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.Api;
using RenneZa.Common.Util;
using System.Windows.Input;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenBingLiControlViewModel : ListViewModel<object>
    {
    }
    public partial class MenZhenBingLiControl : FragmentList
    {
        public Action<MzRegisterInfo> SaveBingLi;
        /// <summary>
        /// Read once in the constructor, so changing it only affects instances created afterwards.
        /// </summary>
        public static int MODULE_ID = 101700;

        public MenZhenBingLiControl()
        {
            InitializeComponent();
            // 设置模块id
            Model.ModuleId = MODULE_ID;
            // 给model实例化后需要加入，要不绑定无数据
            Model.Fragment = this;

            Model.Fragment1 = this;
            MzDiagnosisControl.ParentFragment = this;
        }

        public void SetPreviewMode(bool isPreview = false)
        {
            // The flag is stored inverted, so passing true sets IsPreview false and turns off the
            // prompt in IsNullOrEmptyBingLi.
            Model.IsPreview = !isPreview;
        }

        public void SetIsEnableCRB(bool IsEnableCRB = false)
        {
            Model.IsEnableCRB = IsEnableCRB;
        }

        /// <summary>
        /// 加载病历预览
        /// </summary>
        public async Task LoadBingLiRec(object patientInfo)
        {
            await Model.LoadPat(patientInfo);
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            var e = obj as KeyEventArgs;
            if (e == null) return;
            // Keys from txtChuli are left untouched, so Enter there is not turned into a focus
            // move.
            if (e.OriginalSource == txtChuli)
            {
                return;
            }

            if (e.Key == Key.Return && !e.Handled)
            {
                // Marking it handled before moving stops other handlers from acting on the same
                // Enter press.
                e.Handled = true;

                FocusUtil.MoveFocusToNext(this, () => OnFocusMoveOutside());
            }
        }

        public bool IsNullOrEmptyBingLi()
        {
            // Returns false only when IsPreview is set, JiWangShi is null or empty, and the user
            // does not answer Yes; otherwise true.
            if (Model.IsPreview && string.IsNullOrEmpty(Model.JiWangShi))
            {
                if (WdWinUtils.AskYesNo(HisMessage.血压_现病史为空是否保存病历, HisMessage.生成病历提示) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        public override void OnClosing(CancelEventArgs e)
        {
            if (!IsNullOrEmptyBingLi())
                e.Cancel = true;
        }

        public ObservableCollection<MzDiagRecord> GetIDCList()
        {
            return MzDiagnosisControl.GetIcdList();
        }

        public void SetIDCList()
        {
            // Pushes the model's ICD list into the diagnosis control; GetIDCList reads that
            // control's list back.
            MzDiagnosisControl.SetIcdList(Model.ICDList);
        }

    }
}
