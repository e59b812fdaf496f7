using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 接收记录编辑: the acceptance result and date, prefilled from the first selected record;
    /// submit hands both to ActionSubmited (which applies them to every selected record) and
    /// closes the page.
    /// </summary>
    public class AcceptEditFragment : FragmentModal
    {
        public AcceptEditFragment()
        {
            Model = new AcceptEditViewModel();
            DataContext = Model;
            var form = new Grid { Margin = new Thickness(12) };
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(240) });
            MaintainEditFragment.AddRow(form, "接收结果", new TextBox(), TextBox.TextProperty, nameof(AcceptEditViewModel.Result));
            MaintainEditFragment.AddRow(form, "接收日期", new DatePicker(), DatePicker.SelectedDateProperty, nameof(AcceptEditViewModel.Date));
            Content = ModalLayout.Build(form);
        }

        public AcceptEditViewModel Model { get; }

        protected override async void OnCommandSubmit(object obj)
        {
            try
            {
                if (Model.ActionSubmited != null) await Model.ActionSubmited(Model.Result, Model.Date);
                Close();
            }
            catch (Exception e)
            {
                Model.Message = e.Message;
                Model.MessageLevel = IconType.Error;
            }
        }
    }

    public class AcceptEditViewModel : ModalViewModel
    {
        /// <summary>
        /// 接收结果
        /// </summary>
        public string Result
        {
            get { return GetString(nameof(Result)); }
            set { SetValue(value, nameof(Result)); }
        }

        /// <summary>
        /// 接收日期
        /// </summary>
        public DateTime Date
        {
            get { return GetDateTime(DateTime.Today, nameof(Date)); }
            set { SetValue(value, nameof(Date)); }
        }

        public Func<string, DateTime, Task> ActionSubmited { get; set; }

        /// <summary>
        /// Prefills the form: the result text, and the date when the text given is one (today otherwise).
        /// </summary>
        public void InitDatas(string result, string date)
        {
            Result = result;
            Date = DateTime.TryParse(date, out var d) ? d : DateTime.Today;
        }
    }
}
