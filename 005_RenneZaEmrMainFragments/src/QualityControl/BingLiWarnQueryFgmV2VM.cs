/*
 * Holds the state behind a modal list of the current doctor's warning records, and raises a
 * summary notice for any doctor. Init fills the lookup maps and starts the first load; the search
 * and refresh commands and a successful unlock request each reload through LoadData. LoadData
 * sends the date range and WarnType to PatientCaseQcRecApi.ListDoctorWarn and adds display fields
 * to each returned dynamic record. The static NotifyDoctor2WriteDoc counts one doctor's warnings
 * by state and by role and shows a notice that can open BingLiWarnQueryFgmV2.
 */
using System;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using System.Collections.Generic;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    /// <summary>
    /// Each property stores its value through GetValue and SetValue under its own name.
    /// </summary>
    public class BingLiWarnQueryFgmV2VM : ModalViewModel
    {
        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(nameof(RefreshCommand));
            set => SetValue(value, nameof(RefreshCommand));
        }

        public ICommand LockCommand
        {
            get => (ICommand)GetValue(nameof(LockCommand));
            set => SetValue(value, nameof(LockCommand));
        }

        public ICommand ApplyUnlockCommand
        {
            get => (ICommand)GetValue(nameof(ApplyUnlockCommand));
            set => SetValue(value, nameof(ApplyUnlockCommand));
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(nameof(SearchCommand));
            set => SetValue(value, nameof(SearchCommand));
        }

        public Dictionary<string, string> WarnTypeMap
        {
            get => (Dictionary<string, string>)GetValue(nameof(WarnTypeMap));
            set => SetValue(value, nameof(WarnTypeMap));
        }

        public string WarnType
        {
            get => GetString(nameof(WarnType));
            set => SetValue(value, nameof(WarnType));
        }

        public DateTime? BeginTime
        {
            get => (DateTime?)GetValue(nameof(BeginTime));
            set => SetValue(value, nameof(BeginTime));
        }

        public DateTime? EndTime
        {
            get => (DateTime?)GetValue(nameof(EndTime));
            set => SetValue(value, nameof(EndTime));
        }

        public List<object> DocList
        {
            get => (List<object>)GetValue(nameof(DocList));
            set => SetValue(value, nameof(DocList));
        }

        public dynamic Doc
        {
            get => GetValue(nameof(Doc));
            set => SetValue(value, nameof(Doc));
        }

        /// <summary>
        /// Keys are the same status strings that LoadData writes into each record's Status field.
        /// </summary>
        public Dictionary<object, object> StatusMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(StatusMap));
            set => SetValue(value, nameof(StatusMap));
        }

        public BingLiWarnQueryFgmV2VM()
        {
            // BeginTime keeps the current time of day, so the window starts one month ago at this
            // moment.
            BeginTime = DateTime.Now.AddMonths(-1);
            // EndTime is set to 23:59:59 of today.
            EndTime = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            SearchCommand = new ActionCommand(OnSearchCommand);
            ApplyUnlockCommand = new ActionCommand(OnApplyUnlockCommand);
        }

        /// <summary>
        /// Call Init after construction. It sets the maps and WarnType before the first LoadData,
        /// so that query already has a warn type.
        /// </summary>
        public void Init()
        {
            StatusMap = new Dictionary<object, object>
            {
                {"0","未解除" },
                {"2","已提交解除申请" },
                {"1","已解除" },
                {"-1","已锁定" }
            };

            WarnTypeMap = new Dictionary<string, string> {
                {"","所有任务" },
                {"AdvicePreaudit","医嘱预审" },
                {"DocumentPreaudit","检验检查结果续审" }
            };

            // Selects the WarnTypeMap entry whose key is the empty string.
            WarnType = "";

            LoadData();
        }

        /// <summary>
        /// This is async void and callers do not await it. Failures are caught here and shown as a
        /// message.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                DocList = await PatientCaseQcRecApi.ListDoctorWarn(new Dictionary<string, object>
                {
                    { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "DoctorId", RenneZa.His.Common.His.his.DoctorId },
                    { "BeginTime", BeginTime },
                    { "EndTime", EndTime?.Date.AddDays(1).AddSeconds(-1) },
                    { "WarnType",WarnType }//任务查询类型
                });
                // Each record is dynamic, so the fields set below are written onto the returned
                // objects themselves.
                DocList?.ForEach(doc =>
                {
                    dynamic d = doc;
                    var value = d.DocumentPreaudit;
                    // A negative DocumentPreaudit counts as overdue. A value of -3 gives
                    // OverdueValue 3 and RemainValue "-"; a value of 5 gives OverdueValue "-" and
                    // RemainValue 5.
                    if (value < 0)
                    {
                        d.OverdueValue = value * -1;
                        d.RemainValue = "-";
                    }
                    else
                    {
                        d.OverdueValue = "-";
                        d.RemainValue = value;
                    }

                    // Checks run in order of precedence. An UnlockTime gives "1". Otherwise IsLock
                    // and IsApply both 1 give "2", IsLock alone gives "-1", and anything else
                    // stays "0".
                    d.Status = "0";
                    if (d.UnlockTime != null)
                    {
                        d.Status = "1";
                    }
                    else if (d.IsLock == 1 && d.IsApply == 1)
                    {
                        d.Status = "2";
                    }
                    else if (d.IsLock == 1)
                    {
                        d.Status = "-1";
                    }

                    // ApplyState depends only on ApplyTime, so it can differ from what Status
                    // shows.
                    if (d.ApplyTime != null)
                    {
                        d.ApplyState = "已申请";
                    }
                    else
                    {
                        d.ApplyState = "未申请";
                    }
                });
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载解锁列表失败。错误：" + e.Message, IconType.Error);
            }
        }

        private async void OnApplyUnlockCommand(object obj)
        {
            // A request is allowed only for a selected record with Status "-1". A record already
            // at "2" is rejected too.
            if (Doc == null || !"-1".Equals(Doc.Status))
            {
                ShowErrorMsg("请选择已锁定的记录。", IconType.Error);
                return;
            }

            try
            {
                await PatientCaseQcRecApi.ApplyUnlock(Doc.Id);

                // Reloads the list so Status and ApplyState show what the server returns after the
                // request.
                LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("申请解除失败。错误：" + e.Message, IconType.Error);
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData();
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// Queries with IsNormal "1" and the given doctor id, with no date range or warn type. Any
        /// failure is only written to the console.
        /// </summary>
        public async static void NotifyDoctor2WriteDoc(string doctorId, Fragment fragment, IFragmentSwitcher switcher)
        {
            try
            {
                //质控通知
                var list = await PatientCaseQcRecApi.ListDoctorWarn(new Dictionary<string, object>
                {
                    { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "IsNormal", "1" },
                    { "DoctorId", doctorId }
                });

                // The first four counters split records by state and the last four split them by
                // which id field matches doctorId.
                int unlock = 0, apply = 0, locked = 0, normal = 0, zy = 0, kzr = 0, zz = 0, zr = 0;
                list?.ForEach(doc =>
                {
                    dynamic d = doc;

                    // Uses the same precedence as the Status logic in LoadData, so every record
                    // adds to exactly one of the four state counters.
                    if (d.UnlockTime != null)
                    {
                        unlock++;
                    }
                    else if (d.IsLock == 1 && d.IsApply == 1)
                    {
                        apply++;
                    }
                    else if (d.IsLock == 1)
                    {
                        locked++;
                    }
                    else
                    {
                        normal++;
                    }

                    // Only the first matching id field counts, in the order DoctorId,
                    // RoundDoctorId, LeaderDoctorId, DirectorDoctorId. A record matching none adds
                    // to no role counter.
                    if (doctorId.Equals(d.DoctorId + ""))
                    {
                        zy++;
                    }
                    else if (doctorId.Equals(d.RoundDoctorId + ""))
                    {
                        kzr++;
                    }
                    else if (doctorId.Equals(d.LeaderDoctorId + ""))
                    {
                        zz++;
                    }
                    else if (doctorId.Equals(d.DirectorDoctorId + ""))
                    {
                        zr++;
                    }
                });

                // The notice appears only when the list has at least one record.
                if (normal != 0 || unlock != 0 || apply != 0 || locked != 0)
                {
                    // The first figure is unlock + normal and the second is apply + locked. The
                    // role counts go into the second format in the order zz, zr, kzr, not the
                    // order they were counted in.
                    string msg = string.Format("当前患者有{0}条病历质控规则提示违规，{1}条病历质控规则已被锁定。其中责任医师待处理{2}条，", unlock + normal, apply + locked, zy) + string.Format("主治医师待处理{0}条，科/组长待处理{1}条，科主任/科主任委托人待处理{2}条", zz, zr, kzr);

                    fragment.Notifier.Builder(msg, "违规病历提醒", IconType.Error, 600000)
                        .Button("点击查看", () =>
                        {
                            // Opens the full warning list through the switcher that was passed in.
                            switcher.FragmentStart(typeof(BingLiWarnQueryFgmV2));
                        })
                        .Button("不再提醒", () =>
                        {

                        })
                        .Notice();
                }
            }
            catch (Exception ex)
            {
                // Errors are not shown to the user, so a failed query simply gives no notice.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
