/*
 * Lets a user edit one stored report layout in an embedded designer control and save its parts.
 * The fragment's constructor creates the report object, passes it and the designer to the view
 * model, and routes the designer's save event to SaveCommand. Init runs after ReportId is set: it
 * fetches the record and loads its layout into the designer on the UI thread. The save, script and
 * query commands each send an update with the id, the audit fields and one changed column, then
 * copy that value into the cached ReportInfo once the call succeeds. Update failures are shown as
 * messages and are not rethrown.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;
using RenneZa.His.Common.Api.Auto;
using System.Windows.Controls;
using System.Windows.Input;
using Axgrdes6Lib;
using gregn6Lib;
using RenneZa.Common.Model;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments.Report
{
    public class ReportDesignFragmentVM : ModalViewModel
    {
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ScriptConfigCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand QueryDesignCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
       
        public ICommand AddChildConfCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public BaseReport ReportInfo
        {
            get { return (BaseReport)GetValue(); }
            set { SetValue(value); }
        }

        public bool IsShowScript
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Key of the report record. It must be set before Init and is used as the Id of every
        /// update this view model sends.
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Set by the fragment constructor. OnAddChildConfCommand reaches the designer through it.
        /// </summary>
        public ReportDesignFragment Fragment { get; set; }

        public AxGRDesigner Designer { get; set; }

        /// <summary>
        /// The same object is assigned to Designer.Report, so the designer edits this object and
        /// SaveToStr reads its current layout.
        /// </summary>
        public GridppReport Report { get; set; }


        public ReportDesignFragmentVM()
        {
            SaveCommand = new ActionCommand(OnSaveCommand);
            ScriptConfigCommand= new ActionCommand(OnScriptConfigCommand);
            QueryDesignCommand = new ActionCommand(OnQueryDesignCommand);
            AddChildConfCommand = new ActionCommand(OnAddChildConfCommand);
            IsShowScript = false;
        }

        public async Task Init()
        {
            // Designer is set in the fragment constructor, so this only fails if Init is called on
            // a view model built some other way.
            if (Designer == null)
            {
                throw new Exception("控件加载失败");
            }
            ReportInfo = await BaseReportAutoApi.Get(ReportId);
            if (ReportInfo == null)
            {
                throw new Exception("未查询到报表数据");
            }
            // The await may resume off the UI thread, so loading the layout into the control is
            // sent back through the dispatcher.
            Application.Current.Dispatcher.Invoke(LoadContent);
        }

        private async void OnSaveCommand(object obj)
        {
            // Pushes edits still pending in the designer into Report before it is serialized.
            Designer.Post();
            var content = Report.SaveToStr();
            try
            {
                // The sent object holds only Id, the audit fields and ReportContent. The other
                // properties keep their default values.
                await BaseReportAutoApi.Update(new BaseReport
                {
                    Id = ReportId,
                    UpdateTime = DateTime.Now,
                    UpdateUserId = His.his.UserId,
                    ReportContent = content
                });
                // The cache changes only after the update succeeds, so a failed save leaves
                // ReportInfo with the last stored layout.
                ReportInfo.ReportContent = content;
                ShowErrorMsg(CommonConstant.SAVE_SUCCESS, IconType.Success); ;
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"保存失败:{ex.Message}", IconType.Error);
            }
        }

        private async void OnScriptConfigCommand(object obj)
        {

            var param_window = new EditReportParamsFgm();
            // The second argument is true when the report has no Pid.
            param_window.Model.Init(ReportInfo.Script ,ReportInfo.Pid==null);
            var win = new FragmentDialogWindow(param_window)
            {
                ResizeMode = ResizeMode.CanResize,
                Width = 1920,
                Height = 1034, MaxWidth = 1920, MaxHeight = 1034
            };
            var dialog_confirm = win.ShowDialog();
            // ShowDialog returns null or false when the window closes without confirming. In that
            // case nothing is built or saved.
            if (dialog_confirm.HasValue && dialog_confirm.Value)
            {
                var content = param_window.Model.SaveScript();
                try
                {
                    await BaseReportAutoApi.Update(new BaseReport
                    {
                        Id = ReportId,
                        UpdateTime = DateTime.Now,
                        UpdateUserId = His.his.UserId,
                        Script = content
                    });
                    ReportInfo.Script = content;
                    ShowErrorMsg(CommonConstant.SAVE_SUCCESS, IconType.Success); ;
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"保存失败:{ex.Message}", IconType.Error);
                }
            }
        }

        private async void OnQueryDesignCommand(object obj)
        {

            var param_window = new ReportQueryDesignFgm();
            param_window.Model.Init(ReportInfo.QueryConf);
            var win = new FragmentDialogWindow(param_window)
            {
                ResizeMode = ResizeMode.CanResize,
                Width = 1920,
                Height = 1034,
                MaxWidth = 1920,
                MaxHeight = 1034
            };
            var dialog_confirm = win.ShowDialog();
            if (dialog_confirm.HasValue&&dialog_confirm.Value)
            {
                // Builds the query configuration from the dialog's current state. It is sent and
                // cached in the same way as the script.
                var content = param_window.Model.BuildData();
                try
                {
                    await BaseReportAutoApi.Update(new BaseReport
                    {
                        Id = ReportId,
                        UpdateTime = DateTime.Now,
                        UpdateUserId = His.his.UserId,
                        QueryConf = content
                    });
                    ReportInfo.QueryConf = content;
                    ShowErrorMsg(CommonConstant.SAVE_SUCCESS, IconType.Success); ;
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"保存失败:{ex.Message}", IconType.Error);
                }
            }
        }

        public void LoadContent()
        {
            // With empty content the current Report is left unchanged. Reload runs in both cases
            // so the designer shows the report.
            if (!string.IsNullOrEmpty(ReportInfo.ReportContent))
            {
                Report.LoadFromStr(ReportInfo.ReportContent);
            }
            Designer.Reload();
        }

        private void OnAddChildConfCommand(object obj)
        {
            // This guard makes repeated calls do nothing, so the parameter is added at most once
            // per report.
            if (Report.ParameterByName("ChildReport") == null)
            {
                Report.AddParameter("ChildReport", GRParameterDataType.grptString);
                Report.ParameterByName("ChildReport").AsString = "ChildSubReport";
                // Fragment.Designer is the same control as Designer. Reload makes the new
                // parameter appear in it.
                Fragment.Designer.Reload();
            }
        }
    }

    /// <summary>
    /// ReportDesignFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDesignFragment:FragmentModal
    {
        public ReportDesignFragment()
        {
            InitializeComponent();
            Designer.SaveReport+=(sender, args) =>
            {
                // Turns off the designer's built-in save so that only SaveCommand stores the
                // layout.
                Designer.DefaultAction = false;
                Model.SaveCommand?.Execute(null);
            };
            Designer.OpenReport+= (sender, args)=>
            {

            };
            // The report must exist and be attached to Designer before Init, because LoadContent
            // loads into this object and reloads the control.
            Model.Report = new GridppReportClass();
            Model.Fragment = this;
            Model.Designer = Designer;
            Designer.Report = Model.Report;
        }
    }
}
