/*
 * Pages through urgent-value records from the LIS API, filtered by hospital equipment and a date
 * range, and exposes them as ExpandoObject items. InitDatas loads the sex, age-unit, send-type and
 * equipment lookup maps, then sets haveInited. Until that happens, LoadPatintApplyDatas returns
 * without doing anything. Refreshes reach the loader through OnCommandRefresh, and errors on
 * either path go to MainFragment's messager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;

namespace RenneZa.Lis.Business.ViewModel {
    class UrgentValueModel : ListViewModel<ExpandoObject> {
        /// <summary>
        /// Must be assigned before LoadPatintApplyDatas runs, because that method reads Loading and
        /// Messager from it without a null-conditional.
        /// </summary>
        internal Fragment MainFragment;

        /// <summary>
        /// The getter passes DateTime.Now to GetDateTime. InitDatas later moves the begin date
        /// seven days back.
        /// </summary>
        public DateTime FilterBeginDate {
            get { return base.GetDateTime(DateTime.Now); }
            set { SetValue(value); }
        }
        public DateTime FilterEndDate {
            get { return base.GetDateTime(DateTime.Now); }
            set { SetValue(value); }
        }

        internal Dictionary<object, object> SendTypeDatas {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> SexDatas {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> AgeUtilDatas {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> HospitalEquipMap {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string HospitalEquipId {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Becomes true only after every lookup in InitDatas succeeds. If any call throws, it stays
        /// false and loading remains disabled.
        /// </summary>
        bool haveInited;

        /// <summary>
        /// Because this is async void, callers cannot await it. A refresh issued before it finishes
        /// is dropped by the haveInited guard.
        /// </summary>
        internal async void InitDatas() {
            try {
                var sexDatas = await LisApiUtils.SexDatas();
                // If the API returns null, the null-conditionals leave SexDatas null instead of
                // throwing.
                if (sexDatas?.Count > 0) sexDatas[0].Value = "";
                this.SexDatas = sexDatas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var age = await LisApiUtils.AgeUnitDatas();
                this.AgeUtilDatas = age?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var sendTypeDatas = await LisApiUtils.SendTypdDatas(StateType.Use, false);
                this.SendTypeDatas = sendTypeDatas?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);
                
                var l = (await LisApiUtils.HospitalEquipmentDatas(StateType.Use)).List<Valid.HospitalEquip>("Datas");
                // This inserts an entry with an empty Id at index 0. If the API list already
                // contains an empty Id, ToDictionary throws on the duplicate key, the catch
                // reports it, and haveInited stays false.
                l.Insert(0, new Valid.HospitalEquip() { Id = "", Name = "全部" });
                this.HospitalEquipMap = l.ToDictionary(k => (object)k.Id, v => (object)v.Name);
                // The end date keeps its default of now, so on the 10th of a month the range
                // starts on the 3rd.
                this.FilterBeginDate = DateTime.Now.AddDays(-7);

                haveInited = true;
            } catch (Exception x) {
                MainFragment?.Messager?.Send(x.Message);
            }
        }

        public override void OnCommandRefresh(object parameter) {
            base.OnCommandRefresh(parameter);
            // The base refresh runs first, and then the command parameter is passed on as the page
            // index.
            LoadPatintApplyDatas(parameter);
        }

        internal async void LoadPatintApplyDatas(object pageIndex) {
            if (!haveInited) return;
            try {
                MainFragment.Loading?.Show();
                // A parameter that is not a boxed int, including null, falls back to page 0.
                PageIndex = (pageIndex as int?) ?? 0;
                // Formatting as yyyy-MM-dd drops the time of day from both bounds.
                var beginDate = DateTimeUtil.DateFormatString(FilterBeginDate, "yyyy-MM-dd");
                var endDate = DateTimeUtil.DateFormatString(FilterEndDate, "yyyy-MM-dd");
                var re = await LisApiUtils.UrgentValueDatas(HospitalEquipId, beginDate, endDate, PageIndex, PageSize);
                PageTotal = re.One<int>("RecordCount");
                var l = re.List<ExpandoObject>("Datas");
                // Each load replaces Items with a new collection instead of modifying the existing
                // one.
                Items = new ObservableCollection<ExpandoObject>(l);
            } catch (Exception x) {
                MainFragment.Messager?.Send(x.Message);
            } finally {
                MainFragment.Loading?.Hide();
            }
        }
    }
}
