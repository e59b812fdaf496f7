/*
 * Sets up a fare settlement template form and returns it to the caller. InitDatas sets the title,
 * the use-range choices and a blank ExpandoObject record (empty ID, name and use range, sort 0),
 * then binds the submit command. Submitting hands the record to the ActionFragmentClosed callback
 * and closes the owning fragment. When the fragment loads, it stores itself on the model before
 * calling InitDatas.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;

using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 费用结算模版
    /// </summary>
    public class FareTemplateViewModel : ListViewModel<ExpandoObject>
    {
        #region props

        /// <summary>
        /// 关闭窗口回调
        /// </summary>
        public Func<object, Task> ActionFragmentClosed { get; set; }

        /// <summary>
        /// page
        /// </summary>
        internal Fragment Fragment { get; set; }

        /// <summary>
        /// 模板信息
        /// </summary>
        public dynamic TemplateInfo { get => GetValue(); set => SetValue(value, nameof(TemplateInfo)); }

        /// <summary>
        /// 数据范围
        /// </summary>
        public Dictionary<object, object> UseRangeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        private Dictionary<object, object> GetUseRange()
        {
            // The first entry's key is the same value InitDatas puts in TemplateInfo.UseRange, so
            // a new template starts on that entry.
            var list = new Dictionary<object, object>()
            {
                { "",      "" },
                { "1",    "门诊费用" },
                { "2",    "住院费用" }
            };

            return list;
        }

        /// <summary>
        /// 提交command
        /// </summary>
        public ICommand CommandSubmitModel 
        { 
            get => (ICommand)GetValue(); 
            set => SetValue(value);
        }    

        #endregion

        #region method

        internal void InitDatas()
        {
            Title = "结算模版";

            UseRangeDatas = GetUseRange();
            TemplateInfo = new ExpandoObject();
            TemplateInfo.ID = "";
            TemplateInfo.FareTemplateName = "";
            TemplateInfo.UseRange = "";
            TemplateInfo.Sort = 0;

            CommandSubmitModel = new ActionCommand(SubmitModel, 500);
        }

        /// <summary>
        /// Shows the loading indicator, awaits the callback and then closes the fragment. If the
        /// callback throws, Close is skipped, the message is shown as a warning and the form stays
        /// open.
        /// </summary>
        private async void SubmitModel(object obj)
        {
            try
            {
                if (Loading != null) Loading.Show();

                if (ActionFragmentClosed != null)
                {
                    await ActionFragmentClosed(TemplateInfo);
                }
                Fragment.Close();

            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                // Runs in finally, so the indicator is hidden whether the submit succeeds or
                // fails.
                Loading?.Hide();
            }
        }

        #endregion
    }

    public partial class FareTemplateFragment : FragmentList
    {
        public static int MODULE_ID = 805220;

        public FareTemplateFragment()
        {
            InitializeComponent();
            // The constructor copies the static MODULE_ID onto the model before any load happens.
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Must come before InitDatas and any submit, because SubmitModel calls Fragment.Close.
            Model.Fragment = this;
            Model.InitDatas();

        }
    }
}
