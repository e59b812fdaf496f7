/*
 * Loads and shows a patient's DIP grouping for one hospital code and register id: an analysis
 * result, per-category fee totals and a list of recommended groups. Init must finish first,
 * because it fills the shared static DIP_CONFIG and sets IsDipGroupEnable, which LoadGroupResult
 * checks before doing anything. LoadGroupResult stores the codes, calls Analyze, turns the result
 * into display texts, fee ranges and a progress value, and then runs LoadFeeCategoryAsync and
 * SearchGroups in that order. SearchGroups reads the stored HospCode and RegisterId, so the search
 * command only targets the patient from the last load. ResetGroupInfo clears the display texts
 * when there is no match or the load fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model.Dip;

namespace RenneZa.His.Dip.Fragments
{
    public class PatientDipGroupFgmVM : ModalViewModel
    {

        public PatientDipGroupFgmVM()
        {
            this.Title = "DIP入组详情";
            // The search button runs SearchGroups through OnSearchGroup, using the stored
            // HospCode, RegisterId and RecommendDiagCode.
            this.SearchGroupCommand = new ActionCommand(OnSearchGroup, 500);
        }

        #region 属性

        /// <summary>
        /// 当前入组结果（来自Analyze接口）
        /// </summary>
        public DipGroupResult GroupResult
        {
            get { return GetValue<DipGroupResult>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前分组信息
        /// </summary>
        public GyDictDipGroup DipGroup
        {
            get { return GetValue<GyDictDipGroup>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 推荐分组列表（来自Recommend接口）
        /// </summary>
        public List<DipGroupResultRecommend> RecommendGroups
        {
            get { return GetValue<List<DipGroupResultRecommend>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询参数：医院编码
        /// </summary>
        public string HospCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询参数：院内流水号
        /// </summary>
        public string RegisterId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 推荐分组查询：诊断名称
        /// </summary>
        public string RecommendDiagName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 推荐分组查询：诊断编码
        /// </summary>
        public string RecommendDiagCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选中的推荐组
        /// </summary>
        public DipGroupResultRecommend SelectedRecommendGroup
        {
            get { return GetValue<DipGroupResultRecommend>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询按钮命令
        /// </summary>
        public ICommand SearchGroupCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 盈亏颜色（绿正红负）
        /// </summary>
        public Brush ProfitLossColor
        {
            get { return GetValue<Brush>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-分组名称
        /// </summary>
        public string GroupName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-分组编码
        /// </summary>
        public string GroupCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-分组类型
        /// </summary>
        public string GroupTypeText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-地区类型
        /// </summary>
        public string AreaTypeText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-保险类型
        /// </summary>
        public string InsureTypeText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-主手术或操作名称
        /// </summary>
        public string MainSurgeryName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-主手术编码
        /// </summary>
        public string MainSurgeryCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-点数
        /// </summary>
        public string PointValueText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-总费用
        /// </summary>
        public string TotalFeeText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-支付标准
        /// </summary>
        public string PaymentStandardText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-盈亏
        /// </summary>
        public string ProfitLossText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入组结果-总费用/支付标准
        /// </summary>
        public string RatioText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// DIP进度条最大值
        /// </summary>
        public double TotalProgress { get; set; } = 0;

        /// <summary>
        /// DIP进度条值
        /// </summary>
        public double? ProgressValue
        {
            get { return GetValue<double?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// DIP进度条-中档范围
        /// </summary>
        public string MediumRangeText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否正在加载
        /// </summary>
        public bool? IsLoading
        {
            get { return GetValue<bool?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 低费用区间-上限
        /// </summary>
        public string LowFeeMaxText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 正常费用区间
        /// </summary>
        public string NormalFeeRangeText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 高费用区间-下限
        /// </summary>
        public string HighFeeMinText
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 西药费
        /// </summary>
        public string XiYaoFee
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中成药费
        /// </summary>
        public string ZhongChengYaoFee
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中药费(饮片)
        /// </summary>
        public string ZhongYaoFee
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 诊疗费
        /// </summary>
        public string ZhenLiaoFee
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 耗材费
        /// </summary>
        public string HaoCaiFee
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// DIP分组开关是否启用
        /// </summary>
        public bool? IsDipGroupEnable
        {
            get { return GetValue<bool?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// DIP配置
        /// </summary>
        public static GyDictDipConfig DIP_CONFIG { get; set; }

        #endregion 属性

        #region 方法

        /// <summary>
        /// 初始化页面
        /// </summary>
        public async Task Init()
        {
            try
            {
                // DIP_CONFIG is static, so the config is fetched once and shared by every
                // instance. A null reply is replaced with a config whose EnableSign is 0, so later
                // calls do not ask again.
                if (DIP_CONFIG is null)
                {
                    DIP_CONFIG = (await DipGroupApi.GetConfig(Common.His.his.HospitalCode)) ?? new GyDictDipConfig()
                    {
                        EnableSign = 0
                    };
                }
                // Only EnableSign equal to 1 enables grouping. If GetConfig throws, the catch
                // shows an error and IsDipGroupEnable keeps its earlier value, which is null on a
                // new instance.
                IsDipGroupEnable = DIP_CONFIG != null && DIP_CONFIG.EnableSign == 1;
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg($"DIP配置校验失败：{ex.Message}", IconType.Error);
            }
        }

        /// <summary>
        /// 拉取当前入组结果
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="registerId">院内流水号</param>
        public async Task LoadGroupResult(string hospCode, string registerId)
        {
            // A null or false flag counts as disabled. The return comes before the codes are
            // stored, so HospCode and RegisterId keep any earlier values.
            if (!IsDipGroupEnable.GetValueOrDefault()) return;

            // SearchGroups reads these properties rather than taking parameters, so they must be
            // set before step 3 and before the search command is used.
            HospCode = hospCode;
            RegisterId = registerId;
            try
            {
                // SearchGroups also sets IsLoading in its own try and clears it in its own
                // finally, so the flag goes false when the recommendation step ends and is set
                // false again below.
                IsLoading = true;

                // 1. 调用Analyze接口获取入组结果
                var result = await DipGroupApi.Analyze(hospCode, registerId);
                var groupResult = result.DipResult;
                GroupResult = groupResult;
                // DipGroup is kept even when DipResult is null. It is the source of the main
                // surgery name and code shown below.
                DipGroup = result.DipGroup;

                if (groupResult != null)
                {
                    // 基本信息
                    GroupName = groupResult.GroupName;
                    GroupCode = groupResult.GroupCode;
                    GroupTypeText = ConvertGroupType(groupResult.GroupType);
                    AreaTypeText = ConvertAreaType(groupResult.AreaType);
                    InsureTypeText = ConvertInsureType(groupResult.InsureType);
                    // When DipGroup has no MainSurgeryType, its MainSurgeryName is shown.
                    // Otherwise the type code is shown as text, for example "-1" becomes 无手术.
                    MainSurgeryName = string.IsNullOrEmpty(DipGroup?.MainSurgeryType) 
                        ? DipGroup?.MainSurgeryName
                        : ConvertGroupSurgeryType(DipGroup.MainSurgeryType);
                    MainSurgeryCode = DipGroup?.MainSurgeryCode;

                    // 费用信息
                    PointValueText = groupResult.PointValue?.ToString("F2") ?? "";
                    TotalFeeText = groupResult.TotalFee?.ToString("F2") ?? "";
                    PaymentStandardText = groupResult.PaymentStandard?.ToString("F2") ?? "";
                    // A null ProfitLoss gives empty text and Gray, because both lifted comparisons
                    // in the colour choice are false for null.
                    ProfitLossText = groupResult.ProfitLoss?.ToString("F2") ?? "";
                    // Ratio is a fraction, so 1.2345 is shown as "123.45%".
                    RatioText = groupResult.Ratio != null ? $"{groupResult.Ratio.Value * 100:F2}%" : "";

                    // 盈亏颜色：盈绿亏红
                    ProfitLossColor = groupResult.ProfitLoss > 0 ? Brushes.Green :
                        groupResult.ProfitLoss < 0 ? Brushes.Red : Brushes.Gray;

                    // Only the exact string "1" counts as surgical. Any other value, including
                    // null, gives the medical label.
                    MediumRangeText = groupResult.HasSurgery == "1" ? "中费手术" : "中费内科";

                    // DIP费用区间
                    if (groupResult.PaymentStandard != null)
                    {
                        // For a payment standard of 10000, the texts become 5000.00,
                        // 5000.00-20000.00 and 20000.00. When PaymentStandard is null, these three
                        // texts keep whatever they held before.
                        var p = groupResult.PaymentStandard.Value;
                        LowFeeMaxText = (p * 0.5m).ToString("F2"); ;
                        NormalFeeRangeText = $"{p * 0.5m:F2}-{p * 2:F2}";
                        HighFeeMinText = $"{p * 2:F2}";
                    }

                    // 进度条值
                    if (groupResult.Ratio != null)
                    {
                        // Ratio is turned into a percent, so 1.25 becomes 125.
                        var ratio = (double)groupResult.Ratio.Value * 100;
                        // TotalProgress defaults to 0 and is a plain property rather than a
                        // SetValue one. Unless the caller sets it before loading, every progress
                        // value comes out 0.
                        var mediumRange = TotalProgress / 3; // 中档范围（33.33%）

                        double progress;
                        // The bar is split into three equal bands: 0–50% fills the first third,
                        // 50–200% the second, and 200–400% the third. With TotalProgress 300: a
                        // ratio of 30 gives 60, 125 gives 100 + 75/150*100 = 150, and 300 gives
                        // 200 + 50 = 250.
                        if (ratio <= 50)
                        {
                            progress = ratio / 50 * mediumRange;
                        }
                        else if (ratio <= 200)
                        {
                            progress = mediumRange + ((ratio - 50) / 150 * mediumRange);
                        }
                        else
                        {
                            // Ratios above 400% give a value greater than TotalProgress. For
                            // example, 500 with TotalProgress 300 gives 350.
                            progress = mediumRange * 2 + ((ratio - 200) / 200 * mediumRange);
                        }
                        ProgressValue = progress;
                    }
                }
                else
                {
                    // With no matched group, the display is cleared and labelled. Steps 2 and 3
                    // below still run for the same register id.
                    ResetGroupInfo();
                    GroupName = "未匹配到DIP分组";
                    Message = "未匹配到DIP分组";
                    MessageLevel = IconType.Warning;
                }

                // 2. 拉取费用分类统计
                await LoadFeeCategoryAsync(hospCode, registerId);

                // 3. 拉取推荐组列表
                await SearchGroups();
            }
            catch (Exception ex)
            {
                // LoadFeeCategoryAsync and SearchGroups catch their own errors. This catch mainly
                // handles failures in Analyze and in building the display. After such a failure,
                // no fees or recommendations are loaded.
                ResetGroupInfo();
                GroupName = "获取入组结果失败：" + ex.Message;
                Message = "获取入组结果失败：" + ex.Message;
                MessageLevel = IconType.Warning;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 转换分组类型（码值→中文）
        /// </summary>
        private static string ConvertGroupType(string type)
        {
            // Unknown codes, including null, are returned unchanged.
            return type switch
            {
                "M" => "内科",
                "S" => "外科",
                "T" => "中医",
                "-1" => "基础组",
                _ => type
            };
        }

        /// <summary>
        /// 转换主手术类型（码值→中文）
        /// </summary>
        private static string ConvertGroupSurgeryType(string type)
        {
            // Codes other than the four listed pass through unchanged, and null stays null.
            return type switch
            {
                "-1" => "无手术",
                "M" => "手术-内科",
                "S" => "手术-外科",
                "T" => "手术-中医",
                _ => type
            };
        }

        /// <summary>
        /// 转换地区类型
        /// </summary>
        private static string ConvertAreaType(string areaType)
        {
            // Unlike ConvertGroupType, a null code becomes an empty string here.
            return areaType switch
            {
                "-1" => "基础",
                "M" => "内科",
                "S" => "外科",
                "T" => "中医",
                _ => areaType ?? ""
            };
        }

        /// <summary>
        /// 转换保险类型
        /// </summary>
        private static string ConvertInsureType(string insureType)
        {
            // Two codes map to each label: "1" and "-1" give 医保, "2" and "0" give 自费. Anything
            // else is shown as given, with null shown as empty.
            return insureType switch
            {
                "1" or "-1" => "医保",
                "2" or "0" => "自费",
                _ => insureType ?? ""
            };
        }

        /// <summary>
        /// 重置分组信息
        /// </summary>
        private void ResetGroupInfo()
        {
            // DipGroup, RecommendGroups and SelectedRecommendGroup are not touched here. They keep
            // their last values until reassigned.
            GroupResult = null;
            GroupName = GroupCode = GroupTypeText = AreaTypeText = InsureTypeText
                = MainSurgeryName = MainSurgeryCode = PointValueText = TotalFeeText
                = PaymentStandardText = ProfitLossText = RatioText = MediumRangeText
                = LowFeeMaxText = NormalFeeRangeText = HighFeeMinText = "";
            ProfitLossColor = Brushes.Gray;
            ProgressValue = null;
            XiYaoFee = ZhongChengYaoFee = ZhongYaoFee = ZhenLiaoFee = HaoCaiFee = "";
        }

        /// <summary>
        /// 拉取费用分类统计
        /// </summary>
        private async Task LoadFeeCategoryAsync(string hospCode, string registerId)
        {
            // Any failure here clears the fee texts and does not stop the
            // recommendation lookup.
            try
            {
                // A null model leaves the five fee texts as they were. These are either cleared by
                // ResetGroupInfo or left from the previous load.
                var model = await DipGroupApi.GetFeeCategory(hospCode, registerId);
                if (model != null)
                {
                    // Missing categories count as 0. Percentages are shares of the sum of these
                    // five categories, not of the analysis TotalFee.
                    decimal total = model.xiYaoFee.GetValueOrDefault() + model.zhongChengYaoFee.GetValueOrDefault() + model.zhongYaoFee.GetValueOrDefault() + model.zhenLiaoFee.GetValueOrDefault() + model.haoCaiFee.GetValueOrDefault();
                    XiYaoFee = FormatFeeWithPercent(model.xiYaoFee, total);
                    ZhongChengYaoFee = FormatFeeWithPercent(model.zhongChengYaoFee, total);
                    ZhongYaoFee = FormatFeeWithPercent(model.zhongYaoFee, total);
                    ZhenLiaoFee = FormatFeeWithPercent(model.zhenLiaoFee, total);
                    HaoCaiFee = FormatFeeWithPercent(model.haoCaiFee, total);
                }
            }
            catch
            {
                XiYaoFee = ZhongChengYaoFee = ZhongYaoFee = ZhenLiaoFee = HaoCaiFee = "";
            }
        }

        /// <summary>
        /// 格式化费用和百分比
        /// </summary>
        private static string FormatFeeWithPercent(decimal? fee, decimal total)
        {
            // A missing fee gives an empty text rather than 0.00.
            if (!fee.HasValue) return "";
            // A zero total gives 0% instead of dividing by zero. For a fee of 250 and a total of
            // 1000, the result is "250.00/25.00%".
            double percent = total > 0 ? (double)(fee.Value / total * 100m) : 0;
            return fee.Value.ToString("F2") + "/" + percent.ToString("F2") + "%";
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        private async void OnSearchGroup(object obj)
        {
            // This is an async void command handler. SearchGroups catches its own exceptions, so
            // none escape from here.
            await SearchGroups();
        }

        /// <summary>
        /// 查询推荐分组
        /// </summary>
        public async Task SearchGroups()
        {
            try
            {
                IsLoading = true;
                // An empty diagnosis code is sent as null. Longer codes are cut to their first
                // five characters, so "I21.001" is sent as "I21.0". RecommendDiagName is not sent.
                var code = string.IsNullOrEmpty(RecommendDiagCode) ? null :
                    RecommendDiagCode.Length >= 5 ? RecommendDiagCode.Substring(0, 5) : RecommendDiagCode;
                var result = await DipGroupApi.Recommend(HospCode, RegisterId, code);
                // A null reply becomes an empty list, so the loop below and any binding see a list
                // rather than null.
                RecommendGroups = result ?? new List<DipGroupResultRecommend>();

                // This is compared with each item's GroupId to flag the group that Analyze
                // matched. If there is no current result, nothing is flagged.
                var currentGroupId = GroupResult?.GroupId;

                foreach (var item in RecommendGroups)
                {
                    item.GroupTypeText = ConvertGroupType(item.GroupType);
                    item.PointValueText = item.PointValue?.ToString("F2") ?? "";
                    item.PaymentStandardText = item.PaymentStandard?.ToString("F2") ?? "";
                    item.ProfitLossText = item.ProfitLoss?.ToString("F2") ?? "";
                    item.RatioText = item.Ratio != null ? $"{item.Ratio.Value * 100:F2}%" : "";
                    // Ratio type codes 1, 2 and 3 get labels. Other values are shown unchanged.
                    item.RatioTypeText = item.RatioType switch
                    {
                        "1" => "覆盖",
                        "2" => "低费",
                        "3" => "高费",
                        _ => item.RatioType
                    };
                    // Item colours are colour names as strings, while the page-level
                    // ProfitLossColor is a Brush. A null ProfitLoss again gives Gray.
                    item.ProfitLossColor = item.ProfitLoss > 0 ? "Green" :
                        item.ProfitLoss < 0 ? "Red" : "Gray";
                    item.MainSurgeryTypeText = ConvertGroupSurgeryType(item.MainSurgeryType);
                    item.IsCurrentMatch = currentGroupId != null && currentGroupId == item.GroupId;
                }
            }
            catch (Exception ex)
            {
                // On failure, RecommendGroups keeps its previous list unless the assignment above
                // has already replaced it.
                this.ShowErrorMsg("查询推荐分组失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion 方法
    }
}
