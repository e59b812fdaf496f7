/*
 * A modal dialog and its view model that fetch outpatient visit records for the current hospital
 * within a date range and an optional keyword, then require the user to select one. Init and the
 * search command both run LoadData, which reads Begin, End and Keywords and replaces DataList with
 * the service result. Validate blocks confirmation until SelectedDataItem is set. Every bindable
 * property is stored through GetValue or SetValue under its own name as key.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Constant;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Command;
using System.Windows.Input;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// Interaction logic for MzJiuZhenPatientRecFgm.xaml
    /// </summary>
    public partial class MzJiuZhenPatientRecFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 102003;

        public MzJiuZhenPatientRecFgm():base()
        {
            InitializeComponent();
            // Tags the dialog's model with this screen's module id once the XAML components exist.
            Model.ModuleId = MODULE_ID;
        }
    }
    public class MzJiuZhenPatientRecFgmVM : ModalViewModel
    {
        public List<object> DataList
        {
            get { return (List<object>)GetValue("DataList"); }
            set { SetValue(value, "DataList"); }
        }

        public dynamic SelectedDataItem
        {
            get { return GetValue("SelectedDataItem"); }
            set { SetValue(value, "SelectedDataItem"); }
        }

        public string Keywords
        {
            get { return GetString("Keywords"); }
            set { SetValue(value, "Keywords"); }
        }

        public ICommand SearchCommand { get; set; }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }
        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }
        public string OperatorParams
        {
            get { return GetString("OperatorParams"); }
            set { SetValue(value, "OperatorParams"); }
        }

        public string OperatorId
        {
            get { return GetString("OperatorId"); }
            set { SetValue(value, "OperatorId"); }
        }
        public string Operator
        {
            get { return GetString("Operator"); }
            set { SetValue(value, "Operator"); }
        }

        public MzJiuZhenPatientRecFgmVM() : base()
        {
            Title = "入院病程记录处理";
            SelectedDataItem = null;
            // The default window starts 30 days before now, normalised by DateTimeToStart, and
            // ends at DayToEnd.
            Begin = DateTimeUtil.DateTimeToStart(DateTime.Now.AddDays(-30));
            End = DateTimeUtil.DayToEnd();

            // The search command routes to OnSearch, which awaits the same LoadData used by Init.
            SearchCommand = new ActionCommand(OnSearch, 500);

        }
        private async void OnSearch(object obj)
        {
            await LoadData();
        }


        public async void Init()
        {
            try
            {
                WaitMessage = "加载就诊列表中...";
                // Sets the hospital code plus a trailing comma before the first load.
                OperatorParams = RenneZa.His.Common.His.his.HospitalCode + ",";
                await LoadData();
            }
            catch (Exception e)
            {

                ShowErrorMsg("在加载界面时发生错误：" + e.Message, IconType.Error);

            }
            finally
            {
                // Runs after LoadData finishes or throws, so the wait message never stays on
                // screen.
                WaitMessage = null;
            }

        }

        private async Task LoadData()
        {
            try
            {
                Loading?.Show("正在加载数据");

                // An empty or null Keywords sends an empty keyword. Otherwise the text is
                // upper-cased, trimmed and wrapped in percent signs, so " zhang " becomes
                // "%ZHANG%".
                string keyword = "";
                if (!string.IsNullOrEmpty(Keywords))
                {
                    keyword = "%" + Keywords.ToUpper().Trim() + "%";
                }

                //获取门诊医生就诊列表数据
                List<object> list = await Renneza.Service.Client.ServiceRequestV2.Get("JieZhenRecSvr.GetLists")
                     .Arg("Begin", Begin?.ToString(DateTimeUtil.DateFormatStart))
                     .Arg("End", End?.ToString(DateTimeUtil.DateFormatEnd))
                     .Arg("HospCode", RenneZa.His.Common.His.his.HospitalCode)
                     .Arg("KeyWord", keyword)
                     .RequestList<object>("Data");

                // Reached only when the request succeeds. On an error the previous DataList stays
                // bound and only a message is shown.
                DataList = list;
            }
            catch (Exception e)
            {

                ShowErrorMsg("加载患者列表时发生错误：" + e.Message, IconType.Error);

            }
            finally
            {
                // Loading may be null. When it is set, hiding it in finally clears the indicator
                // on success and on error alike.
                Loading?.Hide();
            }
        }


        public override bool Validate()
        {
            // With no row chosen, an error is recorded under the "Validation" key and the base
            // checks are skipped.
            if (SelectedDataItem == null)
            {
                AddError("Validation", "请选择就诊患者");
                return false;
            }

            return base.Validate();
        }



    }
}
