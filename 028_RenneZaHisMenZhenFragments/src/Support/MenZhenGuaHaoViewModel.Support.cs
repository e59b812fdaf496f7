using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// The registration screen's members its pieces use and none of them declares.
    /// </summary>
    public partial class MenZhenGuaHaoViewModel
    {
        /// <summary>API route that finds a patient's medical record number by ID number.</summary>
        public const string YLZH_BY_SFZ_API = "MzRegisterInfo/GetYlzhBySfz";

        /// <summary>The insurance prescription the drug lines are collected into.</summary>
        private YBMenZhenChuFang ybChuFang = new YBMenZhenChuFang { ChuFangItemDetails = new List<YBMenZhenChuFangDetails>() };

        /// <summary>The scanned health-code text (贵州健康码).</summary>
        public string ContentText { get => GetString(); set => SetValue(value); }

        /// <summary>The registration queue shown in the list.</summary>
        public ObservableCollection<object> ItemsSource { get => (ObservableCollection<object>)GetValue(); set => SetValue(value); }

        /// <summary>Parameters the screen was opened with (e.g. "补录费用").</summary>
        public string PageParameters { get => GetString() ?? ""; set => SetValue(value); }

        /// <summary>The screen's dispatcher (the UI thread's).</summary>
        public Dispatcher Dispatcher => System.Windows.Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        /// <summary>The registration button runs the registration.</summary>
        internal void OnCommandRegister(object obj)
        {
            Register();
        }

        /// <summary>A local setting of this module, stored as JSON under "{ModuleId}.{key}".</summary>
        private T Config<T>(string key) where T : new()
        {
            string json = HisConfiguration.GetConfig(ModuleId + "." + key, "");
            return string.IsNullOrWhiteSpace(json) ? new T() : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>Fills the medical record number from the server by the ID number.</summary>
        private BackgroundEventArgs ValidBySfz(string zjhm)
        {
            var resp = ServiceRequestV2.Get(YLZH_BY_SFZ_API)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .Arg("zjhm", zjhm).Request();
            if (!resp.Status) return new BackgroundEventArgs { Result = false, ErrorMessage = resp.ServiceResult };
            Ylzh = resp.ResponseEntity?.Data?.ToString();
            return new BackgroundEventArgs { Result = true };
        }
    }
}
