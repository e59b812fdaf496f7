using System;
using System.Collections.ObjectModel;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments.Rabies
{
    /// <summary>
    /// 狂犬疫苗接种管理：the hospital's rabies-vaccination records of a date range, a page at a time.
    /// </summary>
    public class RabiesMgrFgmVM : ListViewModel<object>
    {
        /// <summary>API route of the rabies-vaccination record list.</summary>
        public const string LIST_API = "api/Rabies/List";

        public DateTime BeginDate { get => GetDateTime(); set => SetValue(value); }

        public DateTime EndDate { get => GetDateTime(); set => SetValue(value); }

        /// <summary>姓名、身份证号或门诊号</summary>
        public string Keyword { get => GetString(); set => SetValue(value); }

        public void Init()
        {
            BeginDate = DateTimeUtil.DateTimeToStart(DateTime.Now.AddDays(-7));
            EndDate = DateTimeUtil.DateTimeToEnd(DateTime.Now);
            CommandRefresh = new ActionCommand(OnCommandRefresh, 500);
        }

        public override async void OnCommandRefresh(object parameter)
        {
            // A pager's page is asked for; anything else (查询) asks for the first page.
            PageIndex = parameter as int? ?? 0;
            try
            {
                Loading?.Show();
                var page = await ServiceRequestV2.Get(LIST_API)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .Arg("beginDate", BeginDate.ToString(DateTimeUtil.DateFormatLong))
                    .Arg("endDate", EndDate.ToString(DateTimeUtil.DateFormatLong))
                    .Arg("keyword", Keyword ?? "")
                    .Arg("pageIndex", PageIndex)
                    .Arg("pageSize", PageSize)
                    .ListPageDynamics();
                PageTotal = page?.Total ?? 0;
                Items = new ObservableCollection<object>(page?.DataList ?? new System.Collections.Generic.List<object>());
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
