/*
 * A view model for a temperature-sheet dialog deletes and saves sheet records, loads one report
 * page, prints every weekly page in the search range, and stores the days-per-page setting. A page
 * is a seven-day window counted from SearchBegin. LoadReportByPage turns a page index into a date
 * range and passes it to InitData. Delete and save call LoadData after their API calls. Both
 * Form_Loaded and bulk printing set the shared PageIndex.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        private async void BtnDel()
        {
            // A null or zero Id means no saved row is selected, so the delete API is never called.
            if (TestInfo?.Id == null || TestInfo.Id == 0)
            {
                ShowErrorMsg("请选择要删除的行", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("确认删除此记录么？", "提示") != MessageBoxResult.Yes) return;
            await PatientTemperatureSheetAutoApi.Delete(TestInfo.Id);
            ShowErrorMsg("删除成功!", IconType.Success);
            LoadData();
        }

        private async void SaveTest()
        {
            if (!Validate()) return;
            var data = BuildTestData(TestInfo);
            data.PatientId = PatientId;
            data.TestTimeId = TestTime;
            data.TestDate = TestDate;
            // Days is 1-based and ignores time of day: a test on the admission date gives 1, and
            // one on the next day gives 2.
            data.Days = (TestDate.Value.Date - PatientInDate.Date).Days + 1;
            try
            {
                await PatientTemperatureSheetApi.Save(data);
                ShowErrorMsg("保存成功!", IconType.Success);
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败：" + ex.Message, IconType.Error);
            }
        }

        private async void Form_Loaded()
        {
            // A negative index is clamped so loading starts at the first page.
            if (PageIndex < 0)
            {
                PageIndex = 0;
            }
            await LoadReportByPage(PageIndex);
        }

        private async void BtnPrintAll_OnClick()
        {
            var beginDate = SearchBegin.Value; //查询开始日期
            var endDate = SearchEnd.Value; //查询结束日期
            var days = 0;
            try
            {
                // Each pass prints one week. With a begin date of the 1st and an end date of the
                // 15th, pages 0, 1 and 2 start on the 1st, 8th and 15th, so three pages print.
                while (endDate.Date >= beginDate.Date)// 如果不早于，就表示开始时间加了7天后还没有超过截至时间，就要生成打印文档
                {
                    // This keeps PageIndex on the page being printed, so it is left on the last
                    // printed page.
                    PageIndex = days;
                    await LoadReportByPage(days);//根据天数调用该函数来查询需要打印的数据

                    Report.Print(false);//打印表文件
                    days++;
                    beginDate = beginDate.AddDays(7);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("打印错误：" + ex.Message, IconType.Error);
            }

        }

        private async void UpdatePageSize()
        {
            try
            {
                await GyParameterApi.Save(new GyParameter
                {
                    Id = HisSysParam.SYS_PA_100118,
                    HospitalCode = His.his.HospitalCode,
                    SysName = "SysPa100118",
                    SysValue = Last4Fields,
                    SysExplain = "每页打印天数",
                });
                // The in-memory parameter cache changes only after the save succeeds, so a failed
                // save leaves the old value in use.
                His.his.SysParam[HisSysParam.SYS_PA_100118.ToString()] = Last4Fields;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 根据页码加载对应的报表数据
        /// </summary>
        /// <param name="pageIndex">页码</param>
        private async Task LoadReportByPage(int pageIndex)
        {
            // Page n starts 7n days after SearchBegin. For example, page 1 from the 1st starts on
            // the 8th and ends on the 14th.
            var beginDate = SearchBegin.Value.AddDays(pageIndex * 7);//每次都在起始时间后面加上7天，用来显示对应日期的生命体征
            var endDate = beginDate.AddDays(6);//截至日期是起始日期之后的第六天
            // The last page is clipped to SearchEnd, so it can span fewer than seven days.
            endDate = endDate > SearchEnd ? SearchEnd.Value : endDate;
            // TestDate is passed to InitData only when IsCaldaBex is set; otherwise null is
            // passed.
            await InitData(beginDate, endDate, IsCaldaBex ? TestDate : null);
        }
    }
}
