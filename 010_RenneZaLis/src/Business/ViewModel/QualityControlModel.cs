/*
 * Drives a quality-control screen where choosing equipment, then a sample, then a sample project
 * narrows the data until one month of instrument results is checked against QC rules and drawn as
 * a chart with a one-row day table. Each selection setter stores its value and then starts an
 * async void loader that reads it, so selections cascade without awaiting one another. InitDatas
 * must run first, since it creates the maps and loads the rule, function, equipment and project
 * lists that every later step looks up. A selected result can be edited through a text panel and
 * posted back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// Bindable properties read and write through the base GetValue/SetValue helpers; several
    /// setters also start loads, so assigning a selection has side effects beyond storing it.
    /// </summary>
    class QualityControlModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Used only by ChangeQcResult to push the edit panel, so it must be assigned before that
        /// method runs.
        /// </summary>
        internal Fragment fragment;
        /// <summary>
        /// Maps equipment id to display name, holding only equipment that has an entry in
        /// EquipFunctionDatas; RedrawQualityCtrlImage looks up the selected id here to caption the
        /// chart.
        /// </summary>
        public Dictionary<object, object> HospitalEquipMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        // 当前选中的医院设备ID
        public string HospitalEquipId
        {
            get => GetString();
            set
            {
                // Stored first because both loaders read HospitalEquipId; the two loaders are
                // async void and are not awaited, so they run side by side once each reaches its
                // first await.
                SetValue(value);
                // 清空缓存
                QcTordaVioatas = new List<QcSampleProject>();
                SampleInfoMap?.Clear();
                // 加载函数规则
                LoadFunctionRuleDatas();
                // 加载质控样本
                LoadSampleDatas();
            }
        }

        # region QC 规则
        /// <summary>
        /// Loaded once in InitDatas; LoadFunctionRuleDatas attaches the matching QcRule to each
        /// function rule by RuleId.
        /// </summary>
        List<QcRule> QcRuleDatas { get; set; }

        // 计算过的数据缓存
        public List<QcFuncRule> QcFunctionRuleDatas { get => (List<QcFuncRule>)GetValue(); set => SetValue(value); }

        // 计算过的数据缓存
        public Dictionary<object, object> FunctionRuleMap { get; set; }
        #endregion

        # region QC 方法
        /// <summary>
        /// Links a hospital equipment id to its FunctionId; only the first entry per equipment is
        /// used by LoadFunctionRuleDatas.
        /// </summary>
        List<QcEquipFunction> EquipFunctionDatas { get; set; }

        // 质控方法
        Dictionary<object, object> QcFunctionMap { get; set; } 

        // 方法名称
        public string QcFunctionName { get => GetString(); set => SetValue(value); }
        #endregion

        # region 项目
        // 医院项目
        List<ExamineProject> HospitalProjects { get; set; }
        #endregion

        # region 样本信息
        /// <summary>
        /// Every sample for the selected equipment, gathered across all pages; both
        /// LoadSampleTordaVioatas and the redraw find the selected sample here by Id.
        /// </summary>
        List<QcSampleInfo> SampleInfoDaas { get; set; }

        // 样本信息映射
        public Dictionary<object, object> SampleInfoMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        // 选中的样本ID
        public string SampleInfoId
        {
            get => GetString();
            set
            {
                // The value is stored before loading because LoadSampleTordaVioatas reads
                // SampleInfoId.
                SetValue(value);
                LoadSampleTordaVioatas();
            }
        }

        // 样本信息提示
        public string SampleInfoTip { get => GetString(); set => SetValue(value); }
        #endregion

        # region 样本项目
        // 质控项目
        public List<QcSampleProject> QcTordaVioatas { get => (List<QcSampleProject>)GetValue(); set => SetValue(value); }

        // 选中的质控项目，查询图像
        public QcSampleProject QcProjectItem
        {
            get => (QcSampleProject)GetValue();
            set
            {
                // Stored before loading because LoadQCEquipmentDatas reads QcProjectItem; a null
                // selection is stored but loads nothing.
                SetValue(value);
                LoadQCEquipmentDatas();
            }
        }
        #endregion
        # region 查询

        /// <summary>
        /// Start of the displayed month; its yyyyMM text is sent as BeginTime and prefixed to each
        /// day when matching MachineDate in the redraw.
        /// </summary>
        public DateTime BeginDate
        {
            get => GetDateTime();
            set
            {
                SetValue(value);
                // DateChanged may set EndDate, which re-enters that setter and calls DateChanged
                // again. The second call finds EndDate already at its final value, so the
                // recursion stops.
                if (value != DateTime.MinValue)
                {
                    DateChanged();
                }
            }
        }

        /// <summary>
        /// Keeps EndDate in BeginDate's month and no later than MaxDate, e.g. BeginDate on day 10
        /// of a 30-day month with EndDate in the next month gives EndDate on day 30 of BeginDate's
        /// month.
        /// </summary>
        void DateChanged()
        {
            var end = EndDate;
            var begin = BeginDate;
            if (begin.Year != end.Year || begin.Month != end.Month)
            {
                // 时间不同则重新选择时间为开始时间的当月
                var temp = new DateTime(begin.Year, begin.Month, 1);
                // The first of the month plus one month minus one day is that month's last day,
                // which covers 28 to 31 day months and leap years alike.
                end = temp.AddMonths(1).AddDays(-1);
            }

            if (end > MaxDate)
            {
                // 时间不能超过有效时间
                end = MaxDate;
            }
            // Writing only on change is what ends the recursion through the EndDate setter, which
            // calls back into DateChanged.
            if (end != EndDate)
            {
                EndDate = end;
            }
        }

        /// <summary>
        /// DateChanged recomputes from BeginDate, so an EndDate set to another month is pulled back
        /// to the last day of BeginDate's month.
        /// </summary>
        public DateTime EndDate
        {
            get => GetDateTime();
            set
            {
                SetValue(value);
                if (value != DateTime.MinValue)
                {
                    DateChanged();
                }
            }
        }

        // 最小时间
        public DateTime MinDate { get => GetDateTime(); set => SetValue(value); }
        // 最大时间
        public DateTime MaxDate { get => GetDateTime(); set => SetValue(value); }

        /// <summary>
        /// The view must assign this before a redraw, since SetImageSource writes its Source.
        /// </summary>
        public System.Windows.Controls.Image ResultImage { get; internal set; }
        #endregion

        # region 质控数据
        // 质控统计数据
        public ObservableCollection<object> EquipDaysResultDatas { get => (ObservableCollection<object>)GetValue(); set => SetValue(value); }

        // 质控结果数据
        public List<QcEquipResult> EquipChannelResultDatas { get => (List<QcEquipResult>)GetValue(); set => SetValue(value); }
        // 选中的回控数据
        public QcEquipResult EquipChannelResultItem { get => (QcEquipResult)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Set from the month length in the redraw so the day table can hide missing days; a 30-day
        /// month gives HaveDay31 false and the other three true.
        /// </summary>
        public bool HaveDay28 { get => GetBool(); set => SetValue(value); }
        public bool HaveDay29 { get => GetBool(); set => SetValue(value); }
        public bool HaveDay30 { get => GetBool(); set => SetValue(value); }
        public bool HaveDay31 { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// Created in InitDatas; invoking it redraws from the results already in
        /// EquipChannelResultDatas without a new request.
        /// </summary>
        public ICommand CommandLoadDaysResult { get => (ICommand)GetValue(); set => SetValue(value); }
        #endregion

        # region 命令
        public ICommand CommandQcFunctionRule { get => (ICommand)GetValue(); set => SetValue(value); }
        #endregion
        # region 数据加载
        /// <summary>
        /// Fills the lookup data the later loaders depend on, awaiting each request in turn; any
        /// exception is shown as a warning and leaves the remaining fields unset.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                Loading?.Show();
                FunctionRuleMap = new Dictionary<object, object>();
                HospitalEquipMap = new Dictionary<object, object>();
                EquipDaysResultDatas = new ObservableCollection<object>();

                QcRuleDatas = await LisApiUtils.QcRuleDatas();
                // Entries with an empty Id are dropped before any lookup.
                EquipFunctionDatas = (await LisApiUtils.EquipFunctionDatas()).FindAll(a => !string.IsNullOrEmpty(a.Id));

                var ret = await LisApiUtils.HospitalEquipmentDatas(StateType.Use);
                foreach (var item in ret.List<HospitalEquip>("HospitalEquipList"))
                {
                    // Keeps only equipment with a function entry, so any id picked from this map
                    // has one; a repeated equipment id keeps the last name.
                    if (EquipFunctionDatas.FirstOrDefault(a => a.HospitalEquipId.Equals(item.Id)) != null)
                    {
                        HospitalEquipMap[item.Id] = item.Name;
                    }
                }
                // 质控方法
                var methodDatas = await LisApiUtils.QcFunctionDatas();
                // ToDictionary throws on a repeated Id, which the catch turns into a warning
                // before HospitalProjects is loaded.
                QcFunctionMap = methodDatas.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                HospitalProjects = await LisApiUtils.QueryHospitalProjects();
                // Created only after every load above succeeds; if one throws, the command stays
                // unset.
                CommandLoadDaysResult = new ActionCommand(RedrawQualityCtrlImage, 500);
            }
            catch (Exception exp)
            {
                Messager?.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        // 加载方法对应的质控规则数据
        async void LoadFunctionRuleDatas()
        {
            // Resolves the selected equipment to its FunctionId, shows that function's name, and
            // fills QcFunctionRuleDatas from a per-function cache or from the service.
            try
            {
                Loading?.Show();
                var equipId = HospitalEquipId;
                if (!string.IsNullOrEmpty(equipId))
                {
                    var equip = EquipFunctionDatas.FirstOrDefault(a => a.HospitalEquipId.Equals(equipId));
                    if (equip != null)
                    {
                        // 选中的医院设备的方法名称
                        QcFunctionName = QcFunctionMap[equip.FunctionId]?.ToString();
                        // FunctionRuleMap caches rule lists by function id, so equipment sharing a
                        // function reuses the same list object without another request.
                        string functionId = equip.FunctionId;
                        if (FunctionRuleMap.ContainsKey(functionId))
                        {
                            QcFunctionRuleDatas = (List<QcFuncRule>)FunctionRuleMap[functionId];
                        }
                        else
                        {
                            var ret = await LisApiUtils.QcFunctionRuleDatas(functionId);
                            foreach (var f in ret)
                            {
                                // A rule with no matching QcRule keeps a null RuleInfo.
                                var rule = QcRuleDatas.FirstOrDefault(a => a.Id.Equals(f.RuleId));
                                f.RuleInfo = rule;
                            }
                            QcFunctionRuleDatas = ret;
                            FunctionRuleMap.Add(functionId, ret);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Messager.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        // 加载质控样本
        internal async void LoadSampleDatas()
        {
            // Reads page 0 (200 per page) to learn Total, then fetches the remaining pages one
            // after another and joins them into one list.
            try
            {
                Loading?.Show();
                var equipId = HospitalEquipId;
                if (!string.IsNullOrEmpty(equipId))
                {
                    int pageSize = 200, pageIndex = 0;
                    var ret = await LisApiUtils.SampleInfoDatas(equipId, "", false, pageSize, pageIndex);
                    var datas = ret.List<QcSampleInfo>("QcSampleInfoList");
                    var total = ret.One<int>("Total");
                    // Ceiling division: Total 450 gives 2 + 1 = 3 pages, so the loop fetches pages
                    // 1 and 2; Total 400 gives 2; Total 0 gives 0 and the loop is skipped.
                    var pageCount = total / pageSize + ((total % pageSize > 0) ? 1 : 0);
                    for (int i = 1; i < pageCount; i++)
                    {
                        ret = await LisApiUtils.SampleInfoDatas(equipId, "", false, pageSize, i);
                        var dts = ret.List<QcSampleInfo>("QcSampleInfoList");
                        datas.AddRange(dts);
                    }
                    SampleInfoDaas = datas;
                    // Display text is the QC name plus the batch in parentheses; a repeated Id
                    // makes ToDictionary throw, shown as a warning.
                    SampleInfoMap = datas.ToDictionary(k => (object)k.Id, v => (object)(v.QualityControlName + "(批次" + v.Batch + ")"));
                }
            }
            catch (Exception exp)
            {
                Messager?.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        // 加载质控样本项目
        async void LoadSampleTordaVioatas()
        {
            // For the selected sample, sets the tip and date bounds, resets BeginDate, then loads
            // its projects and joins each to a hospital project.
            try
            {
                Loading?.Show();
                var sampleId = SampleInfoId;
                if (!string.IsNullOrEmpty(sampleId))
                {
                    var sample = SampleInfoDaas.FirstOrDefault(a => a.Id.Equals(sampleId));
                    if (sample != null)
                    {
                        var begin = sample.StartDate;
                        var end = sample.EndDate;
                        SampleInfoTip = string.Format("批次名称【{0}】质控时间【{1}~{2}】", sample.Batch, begin, end);
                        // MaxDate is set before any date write because DateChanged, run by the
                        // EndDate and BeginDate setters, caps EndDate at MaxDate.
                        MinDate = begin;
                        MaxDate = end;
                        EndDate = end;
                    }
                    // Runs even when no sample matched, in which case MinDate, MaxDate and the tip
                    // keep their earlier values.
                    BeginDate = DateTimeUtil.GetMonthsFirstDay();
                    var datas = await LisApiUtils.SampleTordaVioatas(sampleId, HospitalEquipId);
                    foreach (var sampleProject in datas)
                    {
                        // A project with no matching hospital project keeps a null ProjectInfo.
                        var inspectionProject = HospitalProjects.FirstOrDefault(a => a.Id.Equals(sampleProject.ProjectId));
                        sampleProject.ProjectInfo = inspectionProject;
                    }
                    QcTordaVioatas = datas;
                }
            }
            catch (Exception exp)
            {
                Messager.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        // 加载质控结果
        async void LoadQCEquipmentDatas()
        {
            // Queries results for the selected project's equipment and channel over the month
            // range and redraws; unlike the other loaders it shows no loading indicator.
            try
            {
                var item = QcProjectItem;
                if (item != null)
                {
                    // 查询项目名称
                    var begin = BeginDate.ToString("yyyyMM");
                    // If no hospital project matches, project is null and reading ChannelName
                    // throws, which the catch shows as a warning.
                    var project = HospitalProjects.FirstOrDefault(a => a.Id.Equals(item.ProjectId));
                    EquipChannelResultDatas = await Renneza.Service.Client.ServiceRequestV2.Get(LisConstant.QC_EQUIP_RESULT_DATAS)
                        .Arg("HospitalEquipId", item.HospitalEquipId)
                        .Arg("ChannelName", project.ChannelName)
                        .Arg("BeginTime", begin)
                        .Arg("EndTime", EndDate.ToString("yyyyMM"))
                        .RequestList<QcEquipResult>("QcEquipResultList");
                    RedrawQualityCtrlImage(null);
                }
            }
            catch (Exception exp)
            {
                Messager?.Warning(exp.Message);
            }
        }



        /// <summary>
        /// 重绘质控图
        /// </summary>
        /// <param name="obj"></param>
        void RedrawQualityCtrlImage(Object obj)
        {
            // With no results it returns before clearing, leaving the previous table row and image
            // in place.
            List<QcEquipResult> datas = this.EquipChannelResultDatas;
            if (datas == null || datas.Count == 0)
            {
                return;
            }
            EquipDaysResultDatas.Clear();
            var begin = this.BeginDate.ToString("yyyyMM");
            QcSampleProject item = this.QcProjectItem;

            // Indexing throws if HospitalEquipId is not a key of HospitalEquipMap.
            var equip = HospitalEquipMap[HospitalEquipId];
            var sampleInfo = this.SampleInfoDaas.FirstOrDefault((a) => a.Id.Equals(SampleInfoId));

            // 设置当月天数
            int monthDays = DateTimeUtil.GetMonthDays(this.BeginDate);
            HaveDay31 = (monthDays == 31);
            HaveDay30 = (monthDays > 29);
            HaveDay29 = (monthDays > 28);
            HaveDay28 = (monthDays > 27);

            // 当前项目的均值 标准差 CV
            var target = double.Parse(item.TargetValue);
            var standard = double.Parse(item.StandardDeviation);
            var ccv = double.Parse(item.Ccv);

            // Must run before the day loop, because it sets the ChannelResult and IsOutControl
            // values read below.
            CalcResultOutOfControl(this.QcFunctionRuleDatas, datas, target, standard, ccv);

            // One slot per day of BeginDate's month; days without a result stay false.
            bool[] outArray = new bool[monthDays];

            // 日期数据数组
            double[] yValues = new double[monthDays];
            // 将数据填充到天数结果集合
            IDictionary<string, object> day = new ExpandoObject();
            for (int i = 1; i < monthDays + 1; i++)
            {
                // Pads to two digits so the key is yyyyMM plus the day (day 5 gives "05"); only
                // the first result for a day is used.
                var date = i < 10 ? ("0" + i.ToString()) : i.ToString();
                var t = datas.FirstOrDefault((a) => a.MachineDate.Equals(begin + date));
                if (t == null)
                {
                    day.Add("Day" + i.ToString(), "");
                    // A day without a result gets an empty cell in the row and double.MaxValue in
                    // the chart data.
                    yValues[i - 1] = double.MaxValue;
                }
                else
                {
                    // Keys run Day1 up to DayN for an N-day month, matching the HaveDay flags.
                    day.Add("Day" + i.ToString(), t.ChannelResult);
                    yValues[i - 1] = t.ChannelResult;
                    outArray[i - 1] = t.IsOutControl;
                }
            }

            // 添加一行
            day.Add("Target", target);
            day.Add("Standard", standard);
            day.Add("Ccv", ccv);

            // The table holds exactly this single row after the Clear above.
            this.EquipDaysResultDatas.Add(day);

            // Renders the chart to a file whose name goes to SetImageSource; an empty name there
            // gives a warning instead of an image.
            var file = LisImageUtils.QualityControlImage(sampleInfo, item, BeginDate.ToString("yyyy年MM月"), equip.ToString(), yValues, outArray, width: 600, height: 1400, xStart: 30, yStart: 60);
            SetImageSource(file);
        }


        /// <summary>
        /// 计算是否超出控制范围
        /// </summary>
        void CalcResultOutOfControl(List<QcFuncRule> rules, List<QcEquipResult> equipResults, double targetValue, double standardDeviation, double ccv)
        {
            // 清空标识和规则
            foreach (var equipResult in equipResults)
            {
                // Flags are reset and ChannelResult re-parsed from ProjectResult on every call, so
                // an edited ProjectResult takes effect at the next redraw; Parse throws on
                // non-numeric text.
                equipResult.IsOutControl = false;
                equipResult.OutControlRule = "";
                equipResult.ChannelResult = double.Parse(equipResult.ProjectResult);
            }
            // Rules run in list order and each flagged result's OutControlRule grows by
            // format#name$, so several rules can stack on one result.
            foreach (var funcRule in rules)
            {
                // over1 stops evaluation after a rule that found something, over2 after a rule
                // that found nothing; both are checked once the rule's branch ends.
                var over1 = funcRule.RuleOver == 0;
                var over2 = funcRule.NotAccRuleOver == 0;
                var invalid = false;
                var rule = funcRule.RuleInfo;
                var format = rule.RuleFormat;
                var NValue = int.Parse(rule.NValue);
                // Threshold distance from target, e.g. XValue "2" with standard deviation 1.5
                // gives 3.0.
                var xs = double.Parse(rule.XValue) * standardDeviation;
                if (format.Equals("1_2s"))
                {
                    // Candidates are results farther than xs from the target, in either direction.
                    var all = equipResults.FindAll(a =>
                    {
                        var t = Math.Abs(a.ChannelResult - targetValue) > xs;
                        return t;
                    });
                    if (all.Count > 0)
                    {
                        if (NValue == 1)
                        {
                            foreach (var item in all)
                            {
                                item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                item.IsOutControl = true;
                            }
                            invalid = true;
                        }
                        else
                        {
                            // Flags the NValue-th member of each run of candidates that sit at
                            // adjacent positions in equipResults; adjacency is by list position,
                            // not date. With NValue 2 and candidates at positions 3, 4 and 7,
                            // position 4 is flagged and 7 is not.
                            for (int i = 0; i < all.Count; i++)
                            {
                                int index = equipResults.IndexOf(all[i]);
                                int c = 1;
                                while (c < NValue)
                                {
                                    if (i + c >= all.Count)
                                    {
                                        break;
                                    }
                                    QcEquipResult next = all[i + c];
                                    int nextIndex = equipResults.IndexOf(next);
                                    if (index + c != nextIndex)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        c++;
                                        if (c == NValue)
                                        {
                                            var item = next;
                                            item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                            next.IsOutControl = true;
                                            invalid = true;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                // 1_3s
                else if (format.Equals("1_3s"))
                {
                    // Compares the spread between largest and smallest result with xs rather than
                    // the distance from target; equipResults is non-empty when called from the
                    // redraw, so Max and Min do not throw.
                    var maxValue = equipResults.Max(a => a.ChannelResult);
                    var minValue = equipResults.Min(a => a.ChannelResult);

                    // Values 10, 13 and 17 with xs 6 give a spread of 7, so every result equal to
                    // 17 or 10 is flagged when over1 holds; otherwise the rule only counts as
                    // triggered.
                    if (maxValue - minValue > xs)
                    {
                        invalid = true;
                        if (over1)
                        {

                            var maxArr = equipResults.FindAll(a => a.ChannelResult == maxValue);
                            var minArr = equipResults.FindAll(a => a.ChannelResult == minValue);

                            foreach (var equipResult in maxArr)
                            {
                                var item = equipResult;
                                item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                equipResult.IsOutControl = true;
                            }
                            foreach (var equipResult in minArr)
                            {
                                var item = equipResult;
                                item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                equipResult.IsOutControl = true;
                            }
                        }
                    }
                }
                // 4_1s
                else if (format.Equals("4_1s"))
                {
                    // Ignores xs: uses the same adjacent-run logic as 1_2s, on results above
                    // target here and below target next, each side separately; results equal to
                    // target belong to neither.
                    var gtEquipResults = equipResults.FindAll((a) => a.ChannelResult > targetValue);
                    for (int i = 0; i < gtEquipResults.Count; i++)
                    {
                        int index = equipResults.IndexOf(gtEquipResults[i]);
                        int c = 1;
                        while (c < NValue)
                        {
                            if (i + c >= gtEquipResults.Count)
                            {
                                break;
                            }
                            QcEquipResult next = gtEquipResults[i + c];
                            int nextIndex = equipResults.IndexOf(next);
                            if (index + c != nextIndex)
                            {
                                break;
                            }
                            else
                            {
                                c++;
                                if (c == NValue)
                                {
                                    var item = next;
                                    item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                    next.IsOutControl = true;
                                    invalid = true;
                                }
                            }
                        }
                    }
                    var ltEquipResults = equipResults.FindAll((a) => a.ChannelResult < targetValue);
                    for (int i = 0; i < ltEquipResults.Count; i++)
                    {
                        int index = equipResults.IndexOf(ltEquipResults[i]);
                        int c = 1;
                        while (c < NValue)
                        {
                            if (i + c >= ltEquipResults.Count)
                            {
                                break;
                            }
                            QcEquipResult next = ltEquipResults[i + c];
                            int nextIndex = equipResults.IndexOf(next);
                            if (index + c != nextIndex)
                            {
                                break;
                            }
                            else
                            {
                                c++;
                                if (c == NValue)
                                {
                                    var item = next;
                                    item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                    next.IsOutControl = true;
                                    invalid = true;
                                }
                            }
                        }
                    }
                }
                // L6T
                else if (format.Equals("L6T") && equipResults.Count > 1)
                {
                    // Looks for a run of results moving in one direction; equal neighbours count
                    // as continuing either way. With strictly rising values and NValue 4 the first
                    // flag lands on position 3.
                    var lastValue = equipResults[0].ChannelResult;
                    var isIncrement = lastValue < equipResults[1].ChannelResult;
                    for (int i = 1; i < equipResults.Count; i++)
                    {
                        int c = 1;
                        // With NValue 2 or less this loop never runs, so the rule flags nothing.
                        while (c < NValue - 1)
                        {
                            if (i + c >= equipResults.Count)
                            {
                                break;
                            }
                            if (isIncrement)
                            {
                                if (lastValue > equipResults[i + c].ChannelResult)
                                {
                                    // 成了减数增加
                                    isIncrement = false;
                                    // On a direction change, lastValue resets to the entry before
                                    // the break and the outer loop's increment resumes at the
                                    // entry that broke the trend.
                                    i = i + c - 1;
                                    lastValue = equipResults[i].ChannelResult;
                                    break;
                                }
                                else
                                {
                                    lastValue = equipResults[i + c].ChannelResult;
                                }
                            }
                            else
                            {
                                if (lastValue < equipResults[i + c].ChannelResult)
                                {
                                    // 变成了数减数增加
                                    isIncrement = true;
                                    i = i + c - 1;
                                    lastValue = equipResults[i].ChannelResult;
                                    break;
                                }
                                else
                                {
                                    lastValue = equipResults[i + c].ChannelResult;
                                }
                            }
                            c++;
                            if (c == NValue - 1)
                            {
                                var item = equipResults[i + c - 1];
                                item.IsOutControl = true;
                                item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                invalid = true;
                            }

                        }
                    }
                }
                // 10X̅_CV
                else if (format.Equals("10X̅_CV"))
                {
                    // MValue is how many out-of-range results are needed inside a window of NValue
                    // positions starting at each candidate.
                    var NValue2 = int.Parse(rule.MValue);

                    var all = equipResults.FindAll(a => Math.Abs(a.ChannelResult - targetValue) > xs);
                    for (int i = 0; i < all.Count; i++)
                    {
                        int index = equipResults.IndexOf(all[i]);
                        int c = 1;
                        int c1 = 1;
                        while (c < NValue)
                        {
                            if (i + c >= all.Count)
                            {
                                break;
                            }
                            QcEquipResult next = all[i + c];
                            int nextIndex = equipResults.IndexOf(next);
                            // With NValue 10 and MValue 2, candidates at positions 2 and 8 differ
                            // by 6, which is inside the window, so position 8 is flagged.
                            if (nextIndex - index >= NValue)
                            {
                                break;
                            }
                            // c1 starts at 1 and is raised before the check, so an MValue below 2
                            // never flags.
                            c1++;
                            if (c1 == NValue2)
                            {
                                var item = next;
                                item.OutControlRule = item.OutControlRule + format + "#" + rule.Name + "$";
                                next.IsOutControl = true;
                                invalid = true;
                                break;
                            }
                            c++;
                        }
                    }
                }

                if (invalid)
                {
                    if (over1)
                    {
                        return;
                    }
                }
                else if (over2)
                {
                    return;
                }
            }
        }


        /// <summary>
        /// 获取天数索引  20170101 -> 1, 20170120 -> 20
        /// </summary>
        /// <param name="machineDay"></param>
        int MachineDayIndex(string machineDay)
        {
            // Returns the digits after the first six characters as an int; a string shorter than
            // six characters makes Substring throw.
            return int.Parse(machineDay.Substring(6));
        }

        void SetImageSource(string fileName)
        {
            // An empty name gives a warning and leaves ResultImage unchanged.
            if (string.IsNullOrEmpty(fileName))
            {
                Messager?.Warning("请选择图片");
                return;
            }
            // Image.FromFile keeps the file locked until the image is disposed, so the pixels are
            // copied into a new Bitmap and converted before both are disposed below.
            System.Drawing.Image img = System.Drawing.Image.FromFile(fileName);
            Bitmap bitmap = new Bitmap(img);
            var bitmapSource = BitmapUtil.BitmapToBitmapImage(bitmap);
            // A frozen bitmap is read-only and can be used across threads; the WriteableBitmap is
            // built from it before the GDI objects are released.
            bitmapSource.Freeze();
            var writeBitmap = new System.Windows.Media.Imaging.WriteableBitmap(bitmapSource);
            img.Dispose();
            bitmap.Dispose();
            ResultImage.Source = writeBitmap;
        }


        // 修改质控结果
        internal void ChangeQcResult()
        {
            // Does nothing without a selected result; the panel opens prefilled with the current
            // ProjectResult text.
            var item = EquipChannelResultItem;
            if (item == null)
            {
                return;
            }
            TextInputPanel panel = new TextInputPanel("修改", "修改质控结果", item.ProjectResult);
            panel.ActionSubmited += (value) =>
            {
                // An empty submission is ignored; otherwise the Id captured from the selection at
                // open time is sent.
                if (!string.IsNullOrEmpty(value))
                {
                    UpdateQcResult(item.Id, value);
                }
            };
            fragment.FragmentStackPush(new FragmentHolder(panel, false));
        }
        async void UpdateQcResult(string id, string value)
        {
            // Posts the new ProjectResult for the given Id; only a reply of 1 counts as success.
            try
            {
                Loading?.Show();
                int ret = await ServiceRequestV2.Post(LisConstant.EQUIP_RESULT_UPDATE)
                        .Add("Id", id, false)
                        .Add("ProjectResult", value, false)
                        .RequestOne<int>();
                if (ret == 1)
                {
                    // Only the in-memory ProjectResult changes here; the chart and flags update at
                    // the next redraw, which re-parses ProjectResult. Any reply other than 1 shows
                    // no message and changes nothing.
                    EquipChannelResultItem.ProjectResult = value;
                    Messager?.Success("修改成功");
                }
            }
            catch (Exception exp)
            {
                Messager?.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }


        #endregion
        /// <summary>
        /// Does no setup; InitDatas performs it and must be called before any selection is made.
        /// </summary>
        public QualityControlModel()
        {
        }
    }
}
