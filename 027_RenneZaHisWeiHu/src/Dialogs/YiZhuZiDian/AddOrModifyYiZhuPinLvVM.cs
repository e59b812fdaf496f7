/*
 * Holds the editable fields of a frequency-dictionary row and saves them. InitData copies the row
 * into bindable properties and derives executeCount, the number of comma-separated execution dates
 * expected. SaveData checks the short code and that count, then posts the update to the server.
 * Only after the request returns does it write the edited values back into the same row object.
 * InitData must run before SaveData, since SaveData relies on selectedRow and executeCount.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    public class AddOrModifyYiZhuPinLvVM : ModalViewModel
    {
        public string Id
        {
            get => GetString(nameof(Id));
            set => SetValue(value, nameof(Id));
        }

        public string Name
        {
            get => GetString(nameof(Name));
            set => SetValue(value, nameof(Name));
        }

        /// <summary>
        /// 简码
        /// </summary>
        public string ShortCode
        {
            get => GetString(nameof(ShortCode));
            set => SetValue(value, nameof(ShortCode));
        }

        /// <summary>
        /// 用药范围数据源
        /// </summary>
        public System.Collections.Generic.Dictionary<object, object> UseRangeDatas
        {
            get => GetValue(nameof(UseRangeDatas)) as System.Collections.Generic.Dictionary<object, object>;
            set => SetValue(value, nameof(UseRangeDatas));
        }

        /// <summary>
        /// 用药范围
        /// </summary>
        public string UseFlag
        {
            get => GetString(nameof(UseFlag));
            set => SetValue(value, nameof(UseFlag));
        }

        /// <summary>
        /// 执行日期
        /// </summary>
        public string PerformDate
        {
            get => GetString(nameof(PerformDate));

            set => SetValue(value, nameof(PerformDate));
        }

        /// <summary>
        /// The caller's own row object; SaveData updates it in place after a successful request.
        /// </summary>
        private GyDictFrequency selectedRow;
        /// <summary>
        /// Expected number of execution dates; 0 turns off the date check in SaveData.
        /// </summary>
        private int executeCount;

        public void InitData(GyDictFrequency data)
        {
            this.selectedRow = data;
            UseRangeDatas = new System.Collections.Generic.Dictionary<object, object>
            {
                {"2", "门急诊"}, {"1", "住院"}, {"-1", "门急诊,住院"}
            };
            Id = data.ItemCode;
            Name = data.ItemName;
            ShortCode = data.JcCode;
            UseFlag = data.MzZyFlag.ToString() ?? "";
            PerformDate = data.PerformDate;
            // executeCount is derived only when SpaceUnit is "2". If PsSpace is "2", it takes
            // PlTimes, so 3 means three dates. If PsSpace is "1", its current value is left
            // unchanged, and any other PsSpace gives 1. For any other SpaceUnit it keeps its
            // value, which is 0 on a fresh instance.
            var spaceUnit = data.SpaceUnit;
            if ("2".Equals(spaceUnit))
            {
                var psSpace = data.PsSpace;
                if ("2".Equals(psSpace.ToString() ?? ""))
                {
                    executeCount = data.PlTimes;
                }
                else if (!"1".Equals(psSpace.ToString() ?? ""))
                {
                    executeCount = 1;
                }
            }
        }

        internal async Task<bool> SaveData()
        {
            try
            {
                if (string.IsNullOrEmpty(ShortCode))
                {
                    WdWinUtils.Alert(Messager, "简码不可为空", IconType.Warning, "系统提示");
                    return false;
                }

                // Example: with executeCount 3, PerformDate "1,3,5" passes, "1,,5" fails on the
                // blank entry, and "1,3" fails because it has only 2 entries.
                if (executeCount > 0)
                {
                    string[] validdates = PerformDate.Split(',');
                    int length = validdates.Length;
                    foreach (string validdate in validdates)
                    {
                        if (string.IsNullOrWhiteSpace(validdate))
                        {
                            // Validation failures are thrown so the catch below shows them in the
                            // same warning alert and returns false.
                            throw new Exception("执行日期长度与执行次数不符,请检查后再试！");
                        }
                    }

                    if (length != executeCount)
                    {
                        throw new Exception("执行日期长度与执行次数不符,请检查后再试！");
                    }
                }

                // Sends only the code, short code, usage flag and dates; the name is not posted.
                await ServiceRequestV2.Post(ServiceApiRenneZa.YfServerUrl + "/Paragraph/UpdateFrequencyDict")
                    .Add("frequencyCode", Id)
                    .Add("jcCode", ShortCode)
                    .Add("mzZyFlag", UseFlag)
                    .Add("performDate", PerformDate)
                    .RequestAsync();
                // Reached only when the request completes without throwing. A non-numeric UseFlag
                // makes int.Parse throw into the catch, which returns false.
                selectedRow.JcCode = ShortCode;
                selectedRow.MzZyFlag = int.Parse(UseFlag);
                selectedRow.PerformDate = PerformDate;
                return true;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Warning, "系统提示");
            }
            return false;
        }
    }
}
