/*
 * Defines the view model and modal dialog for picking a stop date-time when reprinting orders in
 * batch. The view model keeps each setting in its base class's store under a string key equal to
 * the property name, and checks that Begin has a value each time it is set. The dialog builds its
 * XAML content, then stamps its model with a module id read from a static field.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;


namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class YiZhuCaldaBexByStopDateTimeFgmVM : ModalViewModel
    {
        public YiZhuCaldaBexByStopDateTimeFgmVM()
        {
            // The title is set once at construction; nothing else in this class changes it.
            Title = "批量续打医嘱";
        }

        /// <summary>
        /// 付款方式列表
        /// </summary>
        public List<ExpandoObject> PayTypeList
        {
            get { return GetValue<List<ExpandoObject>>("PayTypeList"); }
            // Getter and setter share the same key string, so renaming the key on one side only
            // would split the property.
            set { SetValue(value, "PayTypeList"); }
        }


        /// <summary>
        /// 是否开发票
        /// </summary>
        public bool IsShowFaPiao
        {
            get { return GetBool("IsShowFaPiao"); }
            set { SetValue(value, "IsShowFaPiao"); }
        }
        #region Get/Set

        public String FromYiZhuName
        {
            get { return GetString("FromYiZhuName"); }
            set { SetValue(value, "FromYiZhuName"); }
        }

        [Validate]
        public DateTime? Begin
        {
            get { return GetValue<DateTime?>("Begin"); }
            set
            {
                SetValue(value, "Begin");
                // Validation runs after the value is stored, so a null is kept and flagged with
                // the message rather than rejected.
                Validate(() => value.HasValue, "请选择停止时间", "Begin");
            }
        }

        #endregion

        /// <summary>
        /// 是否使用新模板
        /// </summary>
        public bool UsenNewTemplate
        {
            get { return GetBool("UsenNewTemplate"); }
            set { SetValue(value, "UsenNewTemplate"); }
        }
         
        /// <summary>
        /// 是否打印后提示
        /// </summary>
        public bool IsPrintAfter
        {
            get { return GetBool("IsPrintAfter"); }
            set { SetValue(value, "IsPrintAfter"); }
        }

        /// <summary>
        /// Empty, so calling it has no effect.
        /// </summary>
        public void Init()
        {
        }
    }

    /// <summary>
    /// 住院选择医嘱停止时间界面
    /// </summary>
    public partial class YiZhuCaldaBexByStopDateTimeFgm : DialogFragmentModal
    {
        public YiZhuCaldaBexByStopDateTimeFgm()
        {
            InitializeComponent();

            // MODULE_ID is a mutable static field read at this point, so changing it affects only
            // dialogs constructed afterward.
            Model.ModuleId = MODULE_ID;
        }

        public static int MODULE_ID = 805010;
    }

}
